/// <summary>
/// The rewarded-video side of AdsManager's providers.
/// </summary>
public class VideoAddManager : MSingleton<VideoAddManager> {
    /// <summary>
    /// Nothing is shown here; providers cache their videos themselves.
    /// </summary>
    public void ShowNextVideo() {
    }
}

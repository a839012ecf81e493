/// <summary>
/// The rewarded-video side of AdsManager's providers.
/// </summary>
public class VideoAddManager : MSingleton<VideoAddManager> {
    public IAdProvider nextVideoProvider;

    /// <summary>
    /// Picks the provider whose rewarded video plays next (null while none is ready). Nothing is
    /// shown here; providers cache their videos themselves.
    /// </summary>
    public void ShowNextVideo() {
        nextVideoProvider = MSingleton<AdsManager>.Instance.Providers.Find(o => o.HasRewardedVdo());
    }
}

/// <summary>
/// The rewarded-video side of AdsManager's providers.
/// </summary>
public class VideoAddManager : MSingleton<VideoAddManager> {
    /// <summary>
    /// While the video-gem bonus is unclaimed, shows the first ready rewarded video; one watched to
    /// the end claims the bonus. Nothing happens when no provider has a video ready.
    /// </summary>
    public void ShowNextVideo() {
        if(MSingleton<GameData>.Instance.hasClaimedVideoGemBonus) {
            return;
        }

        var provider = MSingleton<AdsManager>.Instance.Providers.Find(o => o.HasRewardedVdo());
        if(provider == null) {
            return;
        }

        provider.ShowRewardedVideo(delegate(bool watched) {
            if(watched) {
                GsController.ClaimBonus(BonusCode.VIDEO_GEM, delegate(bool claimed) {
                    MSingleton<GameData>.Instance.hasClaimedVideoGemBonus = claimed;
                });
            }
        });
    }
}

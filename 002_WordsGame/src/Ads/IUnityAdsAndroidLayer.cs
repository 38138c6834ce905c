/*
 * Platform contract for rewarded and interstitial ads, in which the rewarded loaded flag can also
 * be set from outside.
 */
namespace WordsGame.Ads
{
    public interface IUnityAdsAndroidLayer
    {
        bool IsRewardedAdLoaded { get; set; }

        void LoadRewardedVideo();
        void ShowRewardedVideo();

        void LoadInterstitial();
        bool IsInterstitialLoaded { get; }
        void ShowInterstitial();
    }
}

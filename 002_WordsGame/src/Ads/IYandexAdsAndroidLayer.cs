/*
 * Platform contract for rewarded and interstitial ads, with a settable initialization flag and a
 * separate loaded flag for each ad kind.
 */
namespace WordsGame.Ads
{
    public interface IYandexAdsAndroidLayer
    {
        bool IsInitialized { get; set; }

        bool IsRewardedAdLoaded { get; }
        void LoadRewardedVideo();
        void ShowRewardedVideo();
        void LoadInterstitial();

        bool IsInterstitialLoaded { get; }
        void ShowInterstitial();
    }
}

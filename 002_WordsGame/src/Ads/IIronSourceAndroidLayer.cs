/*
 * Platform contract for showing rewarded videos and for loading, checking and showing interstitial
 * ads.
 */
namespace WordsGame.Ads
{
    public interface IIronSourceAndroidLayer
    {
        bool IsRewardedAdLoaded { get; }
        void ShowRewardedVideo();

        void LoadInterstitial();
        bool IsInterstitialLoaded { get; }
        void ShowInterstitial();
    }
}

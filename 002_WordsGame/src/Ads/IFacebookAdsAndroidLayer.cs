/*
 * Platform contract for loading a video ad, checking that it has loaded and showing it.
 */
namespace WordsGame.Ads
{
    public interface IFacebookAdsAndroidLayer
    {
        bool IsAdLoaded { get; }
        void LoadVideo();
        void ShowVideo();
    }
}

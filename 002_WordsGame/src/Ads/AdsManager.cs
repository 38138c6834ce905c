/*
 * Gates full-screen interstitial ads. At construction it reads the ads-disabled flag from the
 * database and starts relaying the "InterstitialClosed" message as an event. After that, an ad may
 * show only once more than sixty seconds have passed since the last one. Callers check NeedShowAds
 * and then call ShowInterstitial, which restarts the sixty-second window only when an ad was
 * loaded and shown.
 */
using System;
using WordsGame.DataBase;
using Xamarin.Forms;

namespace WordsGame.Ads
{
    public class AdsManager
    {
        #region Fields

        private IUnityAdsAndroidLayer _iUnityAdsAndroidLayer;
        /// <summary>
        /// MinValue makes the first time check pass, so the first ad can show right away.
        /// </summary>
        private DateTime _lastTimeAdShownUtc = DateTime.MinValue;
        private DbLayer _dbLayer;
        private const Int32 TIME_THRESHOLD_SEC = 60;
        #endregion

        #region Properties

        /// <summary>
        /// True only strictly after the last show plus 60 s; e.g. shown at 12:00:00, this becomes
        /// true just after 12:01:00.
        /// </summary>
        private Boolean _isTimeToShowReached => (_lastTimeAdShownUtc + TimeSpan.FromSeconds(TIME_THRESHOLD_SEC)) < DateTime.UtcNow;

        public Boolean IsAdsDisabled { get; set; }

        #endregion

        #region Public methods

        public AdsManager()
        {
            _iUnityAdsAndroidLayer = DependencyService.Get<IUnityAdsAndroidLayer>();
            _dbLayer = TinyIoC.TinyIoCContainer.Current.Resolve<DbLayer>();
            IsAdsDisabled = _dbLayer.GetIsAdsDisabled();

            // Nothing in this class unsubscribes, so this instance keeps receiving the message for
            // as long as the subscription exists.
            MessagingCenter.Subscribe<MessagingInstance>(this, "InterstitialClosed", (sender) =>
            {
                InterstitialClosed?.Invoke();
            });
        }

        public Boolean NeedShowAds
        {
            get
            {
                return !IsAdsDisabled && _isTimeToShowReached;
            }
        }
        
        public event Action InterstitialClosed;

        public Boolean IsInterstitialLoaded => _iUnityAdsAndroidLayer.IsInterstitialLoaded;

        public void ShowInterstitial()
        {
            if (IsInterstitialLoaded)
            {
                _iUnityAdsAndroidLayer.ShowInterstitial();
                // The window restarts only after a real show; if nothing was loaded it stays open,
                // so the next check can try again.
                ResetLastShownTime();
            }
        }

        /// <summary>
        /// Public so callers can also push back the next allowed ad time without showing one.
        /// </summary>
        public void ResetLastShownTime()
        {
            _lastTimeAdShownUtc = DateTime.UtcNow;
        }

        #endregion
    }
}

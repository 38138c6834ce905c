/*
 * Adapts the Yandex ads platform layer to IRewardedVideoManager, in the same way the Unity adapter
 * does. Show and load are forwarded to the layer, whose flag backs IsRewardedVideoLoaded.
 * MessagingCenter messages named "AdRewarded", "AdClosed" and "IsRewardedVideoLoadedChanged" are
 * relayed as the AdRewarded and AdClosed events and as a property change, and every reward is
 * passed to the shared delay manager so it counts toward the watch limit.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace WordsGame.Ads
{
    public class YandexAdsRewardedVideoManager : IRewardedVideoManager, INotifyPropertyChanged, IDisposable
    {
        private IYandexAdsAndroidLayer _iYandexAdsAndroidLayer;
        private IRewardedDelayManager _rewardedDelayManager;

        public YandexAdsRewardedVideoManager()
        {
            _iYandexAdsAndroidLayer = DependencyService.Get<IYandexAdsAndroidLayer>();
            // The delay manager is fetched from TinyIoC, so it must be registered first; if it is
            // registered as a singleton, this instance shares its counter with other providers.
            _rewardedDelayManager = TinyIoC.TinyIoCContainer.Current.Resolve<IRewardedDelayManager>();

            MessagingCenter.Subscribe<MessagingInstance>(this, "AdRewarded", (sender) => {
                AdRewarded?.Invoke();
                // The AdRewarded handlers run before the watch is counted, so a lockout begins
                // only after the reward has been delivered.
                _rewardedDelayManager.CountWatchedVideo();
            });

            MessagingCenter.Subscribe<MessagingInstance>(this, "AdClosed", (sender) => {
                AdClosed?.Invoke();
            });

            MessagingCenter.Subscribe<MessagingInstance>(this, "IsRewardedVideoLoadedChanged", (sender) =>
            {
                // This re-raises the change so that bound views query the Yandex layer's loaded
                // flag again.
                NotifyPropertyChanged(nameof(IsRewardedVideoLoaded));
            });
        }

        public bool IsRewardedVideoLoaded => _iYandexAdsAndroidLayer.IsRewardedAdLoaded;

        public event Action AdRewarded;
        public event Action AdClosed;

        public void LoadRewardedVideo()
        {
            _iYandexAdsAndroidLayer.LoadRewardedVideo();
        }

        public void ShowRewardedVideo()
        {
            _iYandexAdsAndroidLayer.ShowRewardedVideo();
        }

        #region PropertyChanged event

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Disposing removes the three message subscriptions that the constructor added, which
        /// stops further relaying.
        /// </summary>
        public void Dispose()
        {
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "AdRewarded");
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "AdClosed");
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "IsRewardedVideoLoadedChanged");
        }
    }
}

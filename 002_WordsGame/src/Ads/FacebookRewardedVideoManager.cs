/*
 * Wraps a rewarded-video layer taken from DependencyService and exposes it through
 * IRewardedVideoManager. Three MessagingCenter messages drive it: they raise the AdRewarded and
 * AdClosed events and PropertyChanged notifications for IsRewardedVideoLoaded. The layer is looked
 * up again on each property read and method call rather than stored. Subscriptions start in the
 * constructor and last until Dispose removes all three, so bindings re-read the loaded state after
 * each reward, close or load-change message.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace WordsGame.Ads
{
    public class FacebookRewardedVideoManager : IRewardedVideoManager
    {
        #region Constructor

        public FacebookRewardedVideoManager()
        {
            MessagingCenter.Subscribe<MessagingInstance>(this, "AdRewarded", (sender) =>
            {
                AdRewarded?.Invoke();
                // After a reward the loaded state may have changed, so bindings are told to read
                // it again.
                NotifyPropertyChanged(nameof(IsRewardedVideoLoaded));
            });

            MessagingCenter.Subscribe<MessagingInstance>(this, "AdClosed", (sender) =>
            {
                AdClosed?.Invoke();
                NotifyPropertyChanged(nameof(IsRewardedVideoLoaded));
            });

            MessagingCenter.Subscribe<MessagingInstance>(this, "IsRewardedVideoLoadedChanged", (sender) =>
            {
                NotifyPropertyChanged(nameof(IsRewardedVideoLoaded));
            });
        }

        #endregion

        #region Events

        public event Action AdRewarded;
        public event Action AdClosed;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Read live from the layer on every access; raising PropertyChanged is what makes bindings
        /// call this again.
        /// </summary>
        public Boolean IsRewardedVideoLoaded => Xamarin.Forms.DependencyService.Get<IFacebookAdsAndroidLayer>().IsAdLoaded;

        #endregion

        #region Methods

        public void LoadRewardedVideo()
        {
            Xamarin.Forms.DependencyService.Get<IFacebookAdsAndroidLayer>().LoadVideo();
        }

        public void ShowRewardedVideo()
        {
            Xamarin.Forms.DependencyService.Get<IFacebookAdsAndroidLayer>().ShowVideo();
        }

        /// <summary>
        /// CallerMemberName fills in the caller's name when the argument is omitted; the handlers
        /// here pass the property name explicitly.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Without this call the three message subscriptions keep delivering to this instance.
        /// </summary>
        public void Dispose()
        {
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "AdRewarded");
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "AdClosed");
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "IsRewardedVideoLoadedChanged");
        }

        #endregion
    }
}

/*
 * Adapts the Unity Ads platform layer to IRewardedVideoManager. Load and show calls pass straight
 * through, and the loaded flag is read live from the layer. Completion signals arrive as
 * MessagingCenter messages from MessagingInstance senders and are turned into this object's events
 * and property notifications. Every reward is also counted by the shared IRewardedDelayManager,
 * which applies the watch limit.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace WordsGame.Ads
{
    public class UnityAdsRewardedVideoManager : IRewardedVideoManager, INotifyPropertyChanged, IDisposable
    {
        private IUnityAdsAndroidLayer _iUnityAdsAndroidLayer;
        private IRewardedDelayManager _rewardedDelayManager;

        public UnityAdsRewardedVideoManager()
        {
            _iUnityAdsAndroidLayer = DependencyService.Get<IUnityAdsAndroidLayer>();
            // IRewardedDelayManager has to be registered with TinyIoC before this constructor
            // runs, or Resolve throws.
            _rewardedDelayManager = TinyIoC.TinyIoCContainer.Current.Resolve<IRewardedDelayManager>();

            MessagingCenter.Subscribe<MessagingInstance>(this, "AdRewarded", (sender) => {
                // Subscribers are notified of the reward first, and only then is the watch
                // counted, which can start the lockout.
                AdRewarded?.Invoke();
                _rewardedDelayManager.CountWatchedVideo();
            });

            MessagingCenter.Subscribe<MessagingInstance>(this, "AdClosed", (sender) => {
                AdClosed?.Invoke();
            });

            MessagingCenter.Subscribe<MessagingInstance>(this, "IsRewardedVideoLoadedChanged", (sender) =>
            {
                // The flag has no backing field, so this notification makes bindings read the
                // platform layer's flag again.
                NotifyPropertyChanged(nameof(IsRewardedVideoLoaded));
            });
        }

        public bool IsRewardedVideoLoaded => _iUnityAdsAndroidLayer.IsRewardedAdLoaded;

        public event Action AdRewarded;
        public event Action AdClosed;

        public void LoadRewardedVideo()
        {
            _iUnityAdsAndroidLayer.LoadRewardedVideo();
        }

        public void ShowRewardedVideo()
        {
            _iUnityAdsAndroidLayer.ShowRewardedVideo();
        }

        #region PropertyChanged event

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// The subscriptions hold this instance until Dispose removes all three, and until then it
        /// keeps reacting to the messages.
        /// </summary>
        public void Dispose()
        {
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "AdRewarded");
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "AdClosed");
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "IsRewardedVideoLoadedChanged");
        }
    }
}

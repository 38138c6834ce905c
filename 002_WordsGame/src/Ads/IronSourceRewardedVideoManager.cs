/*
 * Adapts a rewarded-video layer to IRewardedVideoManager. The layer comes from DependencyService
 * and a rewarded-delay manager from the TinyIoC container, both fixed at construction.
 * "AdRewarded" raises AdRewarded and then counts a watched video with the delay manager, and
 * "AdClosed" raises AdClosed. Only "IsRewardedVideoLoadedChanged" notifies bindings. Loading is
 * left to the layer, so LoadRewardedVideo does nothing here, and Dispose removes all three
 * subscriptions.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WordsGame.DataBase;
using Xamarin.Forms;

namespace WordsGame.Ads
{
    public class IronSourceRewardedVideoManager : IRewardedVideoManager
    {
        #region Constructor

        private IIronSourceAndroidLayer _iIronSourceAndroidLayer;
        private IRewardedDelayManager _rewardedDelayManager;
        public IronSourceRewardedVideoManager()
        {
            _iIronSourceAndroidLayer = DependencyService.Get<IIronSourceAndroidLayer>();
            // IRewardedDelayManager must be registered in the container before this constructor
            // runs.
            _rewardedDelayManager = TinyIoC.TinyIoCContainer.Current.Resolve<IRewardedDelayManager>();

            MessagingCenter.Subscribe<MessagingInstance>(this, "AdRewarded", (sender) =>
            {
                // Subscribers see the reward before it is counted toward the delay.
                AdRewarded?.Invoke();
                _rewardedDelayManager.CountWatchedVideo();
            });

            MessagingCenter.Subscribe<MessagingInstance>(this, "AdClosed", (sender) =>
            {
                AdClosed?.Invoke();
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
        /// Unlike the reward and close handlers, only the load-change message raises
        /// PropertyChanged for this property.
        /// </summary>
        public Boolean IsRewardedVideoLoaded => _iIronSourceAndroidLayer.IsRewardedAdLoaded;

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing; the loaded state changes only through the layer and its load-change
        /// message.
        /// </summary>
        public void LoadRewardedVideo()
        {
        }

        public void ShowRewardedVideo()
        {
            _iIronSourceAndroidLayer.ShowRewardedVideo();
        }

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "AdRewarded");
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "AdClosed");
            MessagingCenter.Unsubscribe<MessagingInstance>(this, "IsRewardedVideoLoadedChanged");
        }

        #endregion
    }
}

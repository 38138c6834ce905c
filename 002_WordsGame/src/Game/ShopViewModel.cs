/*
 * Backs the shop page, which offers prompt purchases, an ads-disabling purchase and a rewarded
 * video that grants prompts. The constructor pulls services from the TinyIoC container and the
 * Xamarin DependencyService and builds the commands. Init must then be given the page's navigation
 * so that a started video can close the shop. Subscribe and Unsubscribe attach and detach handlers
 * that re-raise changes from the game progress and the two rewarded-video managers as this
 * object's own property changes, and that refresh the rewarded command's CanExecute. Purchases go
 * through a PurchaseManager that this object creates and disposes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using WordsGame.Ads;
using WordsGame.Analytics;
using WordsGame.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WordsGame.Game
{
    public class ShopViewModel : ViewModelBase, INotifyPropertyChanged
    {
        GameProgress _gameProgress;
        readonly PurchaseManager _purchaseManager;
        IRewardedVideoManager _rewardedVideoManager;
        AchievementsManager _achievementsManager;
        AdsManager _adsManager;
        /// <summary>
        /// All four tap commands share this one-second debounce, so a tap on any of them also
        /// blocks the others for a second. It starts at DateTime.MinValue so the first tap always
        /// passes.
        /// </summary>
        DateTime _lastTimeButtonClicked;
        INavigation _navigation;

        IFirebaseAnalyticsService _firebaseAnalyticsService;
        IRewardedDelayManager _rewardedDelayManager;

        private const int PAUSE_AFTER_START_ADS = 1000;

        public ICommand ShowRewardedAdCommand { get; set; }
        public ICommand GetProductsCommand { get; set; }

        public ICommand Buy10PromptsCommand { get; set; }
        public ICommand Buy100PromptsCommand { get; set; }
        public ICommand DisableAdsCommand { get; set; }

        public bool IsRewardedVideoLoaded
        {
            get { return _rewardedVideoManager.IsRewardedVideoLoaded; }
        }

        public bool IsRewardedWatchAvaliable
        {
            get { return _rewardedDelayManager.IsWatchAvaliable; }
        }

        public string RemainingWaitTime
        {
            // Only the minutes and seconds components are shown: 95 seconds gives "01:35", and 1
            // hour 5 minutes gives "05:00".
            get { return _rewardedDelayManager.RemainingWaitTime.ToString(@"mm\:ss"); }
        }

        public ShopViewModel()
        {
            _gameProgress = TinyIoC.TinyIoCContainer.Current.Resolve<GameProgress>();
            _rewardedVideoManager = TinyIoC.TinyIoCContainer.Current.Resolve<IRewardedVideoManager>();
            _rewardedDelayManager = TinyIoC.TinyIoCContainer.Current.Resolve<IRewardedDelayManager>();
            _achievementsManager = TinyIoC.TinyIoCContainer.Current.Resolve<AchievementsManager>();
            _adsManager = TinyIoC.TinyIoCContainer.Current.Resolve<AdsManager>();
            OnAppearing();

            _lastTimeButtonClicked = DateTime.MinValue;

            _firebaseAnalyticsService = DependencyService.Get<IFirebaseAnalyticsService>();

            _purchaseManager = new PurchaseManager();

            ShowRewardedAdCommand = new Command(async () =>
            {
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    await ShowRewardedAd();
                }
            }, () =>
            {
                // The command evaluates this again only when ChangeCanExecute is called, which the
                // two manager PropertyChanged handlers do.
                return IsRewardedWatchAvaliable && IsRewardedVideoLoaded;
            });

            GetProductsCommand = new Command(async () =>
            {
                await GetProducts();
            });

            Buy10PromptsCommand = new Command(async () =>
            {
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    // BuyPrompts maps 100 to the "10_hints" product, so this command buys that
                    // product.
                    await BuyPrompts(100);
                }
            });

            Buy100PromptsCommand = new Command(async () =>
            {
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    // BuyPrompts maps 1000 to the "100_hints" product.
                    await BuyPrompts(1000);
                }
            });

            DisableAdsCommand = new Command(async () =>
            {
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    await DisableAds();
                }
            }, () => { return !_adsManager.IsAdsDisabled; });
        }

        public void Init(INavigation navigation)
        {
            _navigation = navigation;
            // Loading starts only when no video is ready, so reopening the shop with a video
            // already loaded does not request another.
            if (!_rewardedVideoManager.IsRewardedVideoLoaded)
            {
                _rewardedVideoManager.LoadRewardedVideo();
            }

            _firebaseAnalyticsService?.LogShopPageOpened(_gameProgress.Prompts);
        }

        private void _rewardedVideoManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the loaded flag matters here; every other property change from this manager is
            // ignored.
            if (e.PropertyName == "IsRewardedVideoLoaded")
            {
                (ShowRewardedAdCommand as Xamarin.Forms.Command).ChangeCanExecute();
                NotifyPropertyChanged("IsRewardedVideoLoaded");
            }
        }

        private void _rewardedDelayManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsWatchAvaliable")
            {
                (ShowRewardedAdCommand as Xamarin.Forms.Command)?.ChangeCanExecute();
                NotifyPropertyChanged("IsRewardedWatchAvaliable");
            }
            else if (e.PropertyName == "RemainingWaitTime")
            {
                NotifyPropertyChanged("RemainingWaitTime");
            }
        }

        public async Task ShowRewardedAd()
        {
            if (IsRewardedVideoLoaded)
            {
                _firebaseAnalyticsService?.LogRewardedVideoStarted(true);
                
                // The handlers are attached for each showing. Each handler detaches both, so
                // whichever event arrives first removes both, and repeated showings do not stack
                // subscriptions.
                _rewardedVideoManager.AdRewarded += _rewardedVideoManager_AdRewarded;
                _rewardedVideoManager.AdClosed += _rewardedVideoManager_AdClosed;
                _rewardedVideoManager.ShowRewardedVideo();
                
                // After starting the video, this waits PAUSE_AFTER_START_ADS (1000 ms) and then
                // pops the shop page off the navigation stack.
                await Task.Delay(PAUSE_AFTER_START_ADS);
                await _navigation?.PopAsync();
            }
        }

        private void _rewardedVideoManager_AdRewarded()
        {
            int PROMPPTS_AMOUNT = 2;

            // Grants 2 times the stored "PromptsMultiplier" preference, which falls back to 10
            // when unset, so the default reward is 20 prompts.
            _gameProgress.AddPrompts(PROMPPTS_AMOUNT * Preferences.Get("PromptsMultiplier", 10));
            _achievementsManager.RegisterEvent(Constants.EventType.RewardedVideoWatched);

            _rewardedVideoManager.AdRewarded -= _rewardedVideoManager_AdRewarded;
            // Because this handler also removes the AdClosed handler, a close that follows the
            // reward runs nothing here.
            _rewardedVideoManager.AdClosed -= _rewardedVideoManager_AdClosed;
        }

        private void _rewardedVideoManager_AdClosed()
        {
            _rewardedVideoManager.AdRewarded -= _rewardedVideoManager_AdRewarded;
            _rewardedVideoManager.AdClosed -= _rewardedVideoManager_AdClosed;
        }

        public string Products { get; set; }

        private async Task GetProducts()
        {
            await _purchaseManager.GetProductDetailsAsync();

            var names = _purchaseManager.GetProducts().ToList().Select(x => x.ToString());
            // Products becomes each product's ToString joined with semicolons, so three products
            // give a value like "a;b;c". The notification refreshes any binding to it.
            Products = string.Join(";", names);
            NotifyPropertyChanged("Products");
        }

        private async Task BuyPrompts(int prompts)
        {
            _firebaseAnalyticsService?.LogShopBuyButtonPressed(prompts, _gameProgress.Prompts);

            // Only 100 and 1000 map to named products; any other amount purchases
            // "android.test.purchased".
            if (prompts == 100)
            {
                await _purchaseManager.PurchaseItem("10_hints", prompts);
            }
            else if (prompts == 1000)
            {
                await _purchaseManager.PurchaseItem("100_hints", prompts);
            }
            else
            {
                await _purchaseManager.PurchaseItem("android.test.purchased", prompts);
            }
        }

        private async Task DisableAds()
        {
            _firebaseAnalyticsService?.LogShopBuyButtonPressed(44, _gameProgress.Prompts);

            // Zero prompts are passed, with isDisableAdsPurchase set to mark this as the ads
            // purchase rather than a prompt purchase.
            await _purchaseManager.PurchaseItem("disable_ads", 0, isDisableAdsPurchase: true);
        }

        private void _gameProgress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The change is re-raised under the same name, so a binding on this object to a name
            // matching a GameProgress property refreshes.
            NotifyPropertyChanged(e.PropertyName);
        }

        public override void Subscribe()
        {
            _gameProgress.PropertyChanged += _gameProgress_PropertyChanged;

            _rewardedVideoManager.PropertyChanged += _rewardedVideoManager_PropertyChanged;
            _rewardedDelayManager.PropertyChanged += _rewardedDelayManager_PropertyChanged;
        }

        public override void Unsubscribe()
        {
            _gameProgress.PropertyChanged -= _gameProgress_PropertyChanged;

            _rewardedVideoManager.PropertyChanged -= _rewardedVideoManager_PropertyChanged;
            _rewardedDelayManager.PropertyChanged -= _rewardedDelayManager_PropertyChanged;

            // Besides detaching the handlers, Unsubscribe disposes the purchase manager created in
            // the constructor.
            _purchaseManager.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Every caller here passes a name explicitly; with no argument, CallerMemberName fills
            // in the calling member's name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * View model for the popup shown after a level is finished. It exposes reward amounts, button
 * texts and visibility flags to the view, plus three commands that close the popup and record the
 * chosen LevelCompletedOutputType in ReturnValue. The reward command starts a rewarded video and
 * hooks AdRewarded and AdClosed, so prompts are granted even after the popup has closed. Services
 * come from the TinyIoC container. Subscribe and Unsubscribe attach and detach handlers that
 * forward changes from game progress, the video manager and the delay manager to the view.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using TinyIoC;
using WordsGame.Ads;
using WordsGame.Analytics;
using WordsGame.Base;
using WordsGame.Game;
using WordsGame.Resource;
using Xamarin.Essentials;
using Xamarin.Forms;
using static WordsGame.Game.Constants;
using Command = Xamarin.Forms.Command;

namespace WordsGame.Popups
{
    public class LevelCompletedPopupViewModel : ViewModelBase, INotifyPropertyChanged
    {
        public LevelCompletedPopupViewModel(string text, int coinsReward, int promptsReward, bool showRewardedVideoButton, IRewardedVideoManager rewardedVideoManager, bool showChooseAnotherThemeText, bool showAnotherThemeButton, bool isLastLevelInTheme, bool isLevelGenerator)
        {
            Text = text;
            CoinsReward = coinsReward;
            // The granted prompts are the argument times the stored "PromptsMultiplier"
            // preference, which defaults to 10. For example, promptsReward 2 with nothing stored
            // gives 20, and that amount is added when the video is rewarded.
            PromptsReward = promptsReward * Preferences.Get("PromptsMultiplier", 10);
            ShowRewardedVideoButton = showRewardedVideoButton;

            _gameProgress = TinyIoCContainer.Current.Resolve<GameProgress>();
            _rewardedDelayManager = TinyIoCContainer.Current.Resolve<IRewardedDelayManager>();
            _rewardedVideoManager = rewardedVideoManager;
            // OnAppearing runs once the progress, delay and video manager fields are set, but
            // before the achievements, ads and analytics fields are assigned.
            OnAppearing();

            _achievementsManager = TinyIoCContainer.Current.Resolve<AchievementsManager>();
            _lastTimeButtonClicked = DateTime.MinValue;
            _adsManager = TinyIoCContainer.Current.Resolve<AdsManager>();
            ShowChooseAnotherThemeText = showChooseAnotherThemeText;
            // On the last level of a theme this button stays hidden, while NextLevelButtonText
            // reads ToThemes.
            ShowAnotherThemeButton = showAnotherThemeButton && !isLastLevelInTheme;
            _isLastLevelInTheme = isLastLevelInTheme;
            _isLevelGenerator = isLevelGenerator;
            _firebaseAnalyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
            MultiplyRewardCommand = new Command(async () =>
            {
                // All three commands share _lastTimeButtonClicked, so a click is ignored unless
                // more than one second has passed since the last click on any of them. The field
                // starts at DateTime.MinValue, so the first click passes.
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    await MultiplyReward();
                }
            }, () =>
            {
                // The command is enabled only when a watch is allowed and a video is loaded. The
                // PropertyChanged handlers call ChangeCanExecute so this is re-evaluated.
                return (IsRewardedWatchAvaliable && IsRewardedVideoLoaded);
            });
            GoToThemesCommand = new Command(async () =>
            {
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    await ClosePopUp(LevelCompletedOutputType.ToThemes);
                }
            });

            OkCommand = new Command(async () =>
            {
                if (DateTime.Now - _lastTimeButtonClicked > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;
                    await ClosePopUp(LevelCompletedOutputType.ToNextLevel);
                }
            });
        }

        /// <summary>
        /// Runs only between Subscribe and Unsubscribe.
        /// </summary>
        private void _rewardedVideoManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_rewardedVideoManager.IsRewardedVideoLoaded))
            {
                (MultiplyRewardCommand as Command).ChangeCanExecute();
                // The notified name "IsRewardedVideoLoaded" matches this class's own property, so
                // bindings to it refresh.
                NotifyPropertyChanged(nameof(_rewardedVideoManager.IsRewardedVideoLoaded));
            }
        }

        private void _rewardedDelayManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_rewardedDelayManager.IsWatchAvaliable))
            {
                (MultiplyRewardCommand as Command)?.ChangeCanExecute();
                NotifyPropertyChanged(nameof(IsRewardedWatchAvaliable));
            }
            else if (e.PropertyName == nameof(_rewardedDelayManager.RemainingWaitTime))
            {
                NotifyPropertyChanged(nameof(RemainingWaitTime));
            }
        }

        public string Text { get; set; }

        /// <summary>
        /// The last level of a theme gives ToThemes. Otherwise a generated level gives Ok and a
        /// normal level gives NextLevel.
        /// </summary>
        public string NextLevelButtonText
        {
            get
            {
                if (!_isLastLevelInTheme)
                {
                    if (!_isLevelGenerator)
                    {
                        return AppResources.NextLevel;
                    }
                    else
                    {
                        return AppResources.Ok;
                    }
                }
                else
                {
                    return AppResources.ToThemes;
                }
            }
        }

        public int CoinsReward { get; set; }
        public int PromptsReward { get; set; }
        public bool ShowRewardedVideoButton { get; set; }
        public LevelCompletedOutputType ReturnValue { get; set; }

        public ICommand MultiplyRewardCommand { get; protected set; }
        public ICommand OkCommand { get; protected set; }
        public ICommand GoToThemesCommand { get; protected set; }
        public bool ShowChooseAnotherThemeText { get; set; }
        public bool ShowAnotherThemeButton { get; set; }
        public bool IsRewardedVideoLoaded
        {
            get
            {
                return _rewardedVideoManager.IsRewardedVideoLoaded;
            }
        }

        public bool IsRewardedWatchAvaliable
        {
            get
            {
                return _rewardedDelayManager.IsWatchAvaliable;
            }
        }

        public string RemainingWaitTime
        {
            get
            {
                // Formats minutes and seconds, so 90 seconds becomes "01:30". Hours are not
                // included.
                return _rewardedDelayManager.RemainingWaitTime.ToString(@"mm\:ss");
            }
        }

        readonly GameProgress _gameProgress;
        readonly IRewardedVideoManager _rewardedVideoManager;
        readonly AchievementsManager _achievementsManager;
        DateTime _lastTimeButtonClicked;
        readonly IRewardedDelayManager _rewardedDelayManager;
        readonly AdsManager _adsManager;
        readonly bool _isLastLevelInTheme;
        readonly bool _isLevelGenerator;
        readonly IFirebaseAnalyticsService _firebaseAnalyticsService;

        /// <summary>
        /// Milliseconds to wait after starting the video before closing the popup.
        /// </summary>
        const int PAUSE_AFTER_START_ADS = 1_000;

        /// <summary>
        /// Does nothing when no video is loaded.
        /// </summary>
        private async Task MultiplyReward()
        {
            if (IsRewardedVideoLoaded)
            {
                _firebaseAnalyticsService?.LogRewardedVideoStarted(false);
                _rewardedVideoManager.AdRewarded += _rewardedVideoManager_AdRewarded;
                _rewardedVideoManager.AdClosed += _rewardedVideoManager_AdClosed;
                _rewardedVideoManager.ShowRewardedVideo();

                // The popup closes after this pause whether or not the ad has rewarded yet. The
                // reward arrives later through the handlers still attached to the video manager.
                await Task.Delay(PAUSE_AFTER_START_ADS);
                await ClosePopUp(LevelCompletedOutputType.ToNextLevel);
            }
        }

        private async Task ClosePopUp(LevelCompletedOutputType output)
        {
            // ReturnValue is set before PopAsync, so it already holds the choice when the popup is
            // dismissed.
            ReturnValue = output;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Whichever of AdRewarded or AdClosed fires first detaches both handlers, so a later video
        /// cannot grant the reward again. If AdClosed fires first, no prompts are added.
        /// </summary>
        private void _rewardedVideoManager_AdRewarded()
        {
            _gameProgress.AddPrompts(PromptsReward);
            _rewardedVideoManager.AdRewarded -= _rewardedVideoManager_AdRewarded;
            _rewardedVideoManager.AdClosed -= _rewardedVideoManager_AdClosed;
            _achievementsManager.RegisterEvent(EventType.RewardedVideoWatched);
            // Both outcomes reset the ads manager's last shown time.
            _adsManager.ResetLastShownTime();
        }

        private void _rewardedVideoManager_AdClosed()
        {
            _rewardedVideoManager.AdRewarded -= _rewardedVideoManager_AdRewarded;
            _rewardedVideoManager.AdClosed -= _rewardedVideoManager_AdClosed;
            _adsManager.ResetLastShownTime();
        }
        /// <summary>
        /// Forwards every game progress property name unchanged, so bindings to matching names on
        /// this view model refresh.
        /// </summary>
        private void _gameProgress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Each call adds the handlers again, and each Unsubscribe removes one of each, so calls
        /// should be paired.
        /// </summary>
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
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's member name when no name is given. The handlers
        /// in this class always pass one explicitly.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

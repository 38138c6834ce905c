/*
 * Backs the main menu page: it exposes commands to play a level, open a theme and open the level
 * generator, and relays theme and board progress held in the shared GameProgress to the bindings.
 * Services come from TinyIoC and DependencyService in the constructor, but Init must run before
 * any command navigates, because it supplies the INavigation. Init also preloads a rewarded video,
 * applies first-run defaults, starts music if enabled and grants the daily reward. All three
 * commands share one timestamp, so a tap on any of them ignores further taps on any of them for
 * one second.
 */
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using WordsGame.Ads;
using WordsGame.Analytics;
using WordsGame.Audio;
using WordsGame.DataBase;
using WordsGame.Game;
using static WordsGame.Game.Constants;
using WordsGame.Popups;
using WordsGame.Resource;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WordsGame
{
    public class MainPageViewModel : INotifyPropertyChanged
    {
        #region Private members

        /// <summary>
        /// Number of opened themes needed to unlock the level generator; the first-run defaults
        /// below also reuse this value of 10.
        /// </summary>
        private const int AmountOfOpenedThemesToOpenLevelGenerator = 10;

        private DbLayer _dbLayer;
        private IRewardedVideoManager _rewardedVideoManager;
        private GameProgress _gameProgress;

        private Dictionary<int, int> _themeIdToCost;
        private INavigation _navigation;

        private readonly IEventLogger _eventLogger;
        private readonly IFirebaseAnalyticsService _firebaseAnalyticsService;
        private Random _rnd;
        /// <summary>
        /// Shared debounce timestamp for all three commands; MinValue lets the very first tap
        /// through.
        /// </summary>
        private DateTime _lastTimeButtonClicked;

        #endregion

        public MainPageViewModel()
        {
            _dbLayer = TinyIoC.TinyIoCContainer.Current.Resolve<DbLayer>();
            _rewardedVideoManager = TinyIoC.TinyIoCContainer.Current.Resolve<IRewardedVideoManager>();
            _gameProgress = TinyIoC.TinyIoCContainer.Current.Resolve<GameProgress>();
            // Progress changes are forwarded as this view model's own PropertyChanged events so
            // that bindings refresh without polling.
            _gameProgress.PropertyChanged += _gameProgress_PropertyChanged;
            _gameProgress.ThemeIdToOpenedStatus.PropertyChanged += ThemeIdToOpenedStatus_PropertyChanged;
            _gameProgress.BoardIdToCompletedStatus.PropertyChanged += BoardIdToCompletedStatus_PropertyChanged;
            _lastTimeButtonClicked = DateTime.MinValue;

            // Theme costs are read once here, so cost changes made later in the database are not
            // seen by this instance.
            _themeIdToCost = _dbLayer.GetThemeIdToCost();
            _eventLogger = DependencyService.Get<IEventLogger>();
            _firebaseAnalyticsService = DependencyService.Get<IFirebaseAnalyticsService>();
            _rnd = new Random();

            PlayCommand = new Command(async () => await PlayArbitraryLevel());
            GoToThemeCommand = new Command<int>(async (int themeId) => await GoToThemeButtonClicked(themeId));
            GoToLevelGeneratorCommand = new Command(async () => await GoToLevelGeneratorButtonClicked());
        }
        public ICommand PlayCommand { get; set; }
        public ICommand GoToThemeCommand { get; set; }
        public ICommand GoToLevelGeneratorCommand { get; set; }
        public bool IsLevelGeneratorOpened
        {
            get
            {
                // Counts themes whose opened flag is true, e.g. 10 opened themes gives true, 9
                // gives false.
                return _gameProgress.ThemeIdToOpenedStatus.Values.Where(x => x == true).Count() >= AmountOfOpenedThemesToOpenLevelGenerator;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public XamarinUniversity.Infrastructure.ObservableDictionary<int, bool> ThemeIdToOpenedStatus
        {
            get
            {
                return _gameProgress.ThemeIdToOpenedStatus;
            }
        }
        public XamarinUniversity.Infrastructure.ObservableDictionary<int, bool> ThemeIdToCompletedStatus
        {
            get
            {
                return _gameProgress.ThemeIdToCompletedStatus;
            }
        }
        public Dictionary<int, XamarinUniversity.Infrastructure.ObservableDictionary<int, bool>> ThemeIdToBoardIdToCompletedStatus
        {
            get
            {
                return _gameProgress.ThemeIdToBoardIdToCompletedStatus;
            }
        }
        #region Methods
        /// <summary>
        /// Must be called with the page's navigation before the commands are used; failures after
        /// the video preload are reported to App Center instead of being thrown.
        /// </summary>
        public void Init(INavigation navigation)
        {
            _navigation = navigation;

            if (!_rewardedVideoManager.IsRewardedVideoLoaded)
            {
                _rewardedVideoManager.LoadRewardedVideo(); //Pre-load
            }

            try
            {
                // Defaults are applied only when the flag is still unset or true and board 101
                // (the first Animals board) is not completed, so an existing player whose
                // preference was lost keeps their settings.
                if (Preferences.Get("IsFirstRun", true) && !_gameProgress.BoardIdToCompletedStatus[101])
                {
                    Preferences.Set("SoundEnabled", true);
                    Preferences.Set("MusicEnabled", false);
                    Preferences.Set("PromptsMultiplier", AmountOfOpenedThemesToOpenLevelGenerator);
                    Preferences.Set("PromptsCostCrystals", AmountOfOpenedThemesToOpenLevelGenerator);
                    // Clearing the flag last means a crash partway through retries all defaults on
                    // the next launch.
                    Preferences.Set("IsFirstRun", false);
                }
                if (Preferences.Get("MusicEnabled", false))
                {
                    var bgMusic = DependencyService.Get<IAudio>();
                    bgMusic?.BackgroungMusicPlay();
                }

                MakeDailyRewardWork();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Pulls first-launch sound, music and prompt settings from remote config, falling back to
        /// true, false, 10 and 10 when the service or a value is missing, then starts music if it
        /// ended up enabled.
        /// </summary>
        private async void GetFirstRunRemoteConfigValues()
        {
            const string FIRST_LAUNCH_SOUND_ON = "first_launch_sound_on";
            const string FIRST_LAUNCH_MUSIC_ON = "first_launch_music_on";
            const string PROMPTS_MULTIPLIER = "prompts_multiplier";
            const string PROMPT_COST_CRYSTALS = "prompt_cost_crystals";

            try
            {
                var remoteConfigService = DependencyService.Get<IRemoteConfigService>();

                await remoteConfigService?.Init();
                await remoteConfigService?.FetchAndActivateAsync();

                bool? isFirstLaunchSoundOn = remoteConfigService?.GetBoolean(FIRST_LAUNCH_SOUND_ON);
                bool? isFirstLaunchMusicOn = remoteConfigService?.GetBoolean(FIRST_LAUNCH_MUSIC_ON);
                int? promptsMultiplier = (int?)remoteConfigService?.GetLong(PROMPTS_MULTIPLIER);
                int? promptsCostCrystals = (int?)remoteConfigService?.GetLong(PROMPT_COST_CRYSTALS);

                Preferences.Set("SoundEnabled", isFirstLaunchSoundOn ?? true);
                Preferences.Set("MusicEnabled", isFirstLaunchMusicOn ?? false);
                Preferences.Set("PromptsMultiplier", promptsMultiplier ?? AmountOfOpenedThemesToOpenLevelGenerator);
                Preferences.Set("PromptsCostCrystals", promptsCostCrystals ?? AmountOfOpenedThemesToOpenLevelGenerator);

                var bgMusic = DependencyService.Get<IAudio>();
                if (Preferences.Get("MusicEnabled", false) && bgMusic != null)
                {
                    bgMusic.BackgroungMusicPlay();
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Grants prompts once per local calendar day and tracks a streak of consecutive days.
        /// Example: stored streak 3 and last open yesterday gives streak 4 and (4+1)*10 = 50
        /// prompts; any gap over one day resets the streak to 0 and gives 10; streaks above 6 are
        /// capped at 70.
        /// </summary>
        private void MakeDailyRewardWork()
        {
            var consequentDaysCount = _dbLayer.GetDaysAppOpenedConsequently();
            // The open time is stored in UTC and compared as local dates so the day boundary
            // follows the device's time zone.
            var lastTimeAppOpened = _dbLayer.GetLastAppOpenTime().ToLocalTime();
            var now = DateTime.Now;

            // A second open on the same local day changes neither the streak nor the prompts, but
            // still refreshes the stored open time below.
            if (lastTimeAppOpened.Date != now.Date)
            {
                if (now.Date - lastTimeAppOpened.Date == TimeSpan.FromDays(1))
                {
                    consequentDaysCount++;
                }
                else
                {
                    consequentDaysCount = 0;
                }
                var dailyRewardPrompts = (consequentDaysCount > 6 ? 7 : consequentDaysCount + 1) * 10;
                _dbLayer.UpdateDaysAppOpenedConsequently(consequentDaysCount);
                ShowDailyRewardNotification(dailyRewardPrompts);
                _gameProgress.AddPrompts(dailyRewardPrompts);
            }

            _dbLayer.UpdateLastAppOpenTime(now.ToUniversalTime());
        }

        /// <summary>
        /// Pushes the reward popup and waits until it closes; the prompts are added by the caller
        /// independently of this wait.
        /// </summary>
        private async void ShowDailyRewardNotification(int dailyRewardPrompts)
        {
            DailyRewardView popup = new DailyRewardView(dailyRewardPrompts);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);

            await popup.PopupClosedTask;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Re-raises the same property name, so it only reaches bindings when GameProgress and this
        /// class use matching property names.
        /// </summary>
        private void _gameProgress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        void BoardIdToCompletedStatus_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("ThemeIdToBoardIdToCompletedStatus");
        }

        /// <summary>
        /// Any change in opened themes may cross the threshold of 10, so the computed property is
        /// re-announced.
        /// </summary>
        void ThemeIdToOpenedStatus_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("IsLevelGeneratorOpened");
        }

        /// <summary>
        /// Until board 101 is completed it always starts that tutorial board; afterwards it picks a
        /// random theme that has at least one opened but uncompleted board and plays the first such
        /// board in that theme's dictionary order.
        /// </summary>
        public async Task PlayArbitraryLevel()
        {
            if ((DateTime.Now - _lastTimeButtonClicked) > TimeSpan.FromSeconds(1))
            {
                _lastTimeButtonClicked = DateTime.Now;

                if (!this._gameProgress.BoardIdToCompletedStatus[101])
                {
                    await _navigation?.PushAsync(new LevelView(101, Theme.Animals, isFromPreviousLevel: false, playMode: PlayMode.ArbitraryLevels));
                }
                else
                {
                    var openedAndNotCompletedThemeIds = _gameProgress.ThemeIdToBoardIdToOpenedNotCompleted
                    .Where(x => x.Value.Any(z => z.Value == true))
                    .Select(x => x.Key)
                    .ToList();

                    // No opened and uncompleted board left means the player must unlock more
                    // themes, which the popup tells them.
                    if (openedAndNotCompletedThemeIds.Any())
                    {
                        var index = _rnd.Next(0, openedAndNotCompletedThemeIds.Count);
                        var randomThemeId = openedAndNotCompletedThemeIds.ElementAt(index);
                        var randomOpenedAndNotCompletedBoardId = _gameProgress.ThemeIdToBoardIdToOpenedNotCompleted[randomThemeId].Where(x => x.Value == true).First().Key;
                        await _navigation?.PushAsync(new LevelView(randomOpenedAndNotCompletedBoardId, (Theme)randomThemeId, isFromPreviousLevel: false, playMode: PlayMode.ArbitraryLevels));
                    }
                    else
                    {
                        await ShowNotification(AppResources.UnlockNewThemesToPlay);
                    }
                }


            }
        }

        /// <summary>
        /// Routes a theme tap: the developer theme opens its own page, an opened theme opens its
        /// board list (or board 101 while that is uncompleted), and a locked theme offers to buy it
        /// with coins.
        /// </summary>
        public async Task GoToThemeButtonClicked(int themeId)
        {
            try
            {
                if ((DateTime.Now - _lastTimeButtonClicked) > TimeSpan.FromSeconds(1))
                {
                    _lastTimeButtonClicked = DateTime.Now;

                    // Theme.DevLevel skips the opened-status and cost lookups entirely.
                    if (themeId != (int)Theme.DevLevel)
                    {
                        if (_gameProgress.ThemeIdToOpenedStatus[themeId])
                        {
                            if (themeId == (int)Theme.Animals && !this._gameProgress.BoardIdToCompletedStatus[101])
                            {
                                await _navigation?.PushAsync(new LevelView(101, Theme.Animals, isFromPreviousLevel: false, playMode: PlayMode.ChooseInThemes));
                            }
                            else
                            {
                                await _navigation?.PushAsync(new ThemeView((Theme)themeId));
                            }
                        }
                        else
                        {
                            // A theme id missing from the cost table throws here and ends up in
                            // the catch below with that id attached.
                            var cost = _themeIdToCost[themeId];
                            var result = await ShowAskNotification($"{AppResources.ThemeIsLocked}. {AppResources.DoYouWantToUnlockItFor} {cost} {AppResources.Coins}?");
                            // A null result or any answer other than Yes leaves the theme locked
                            // and spends nothing.
                            if (result != null && result.Item1 == EnumOutputType.Yes)
                            {
                                // Points are checked before subtracting so the balance never goes
                                // below zero through this path; the theme and all its boards are
                                // then opened together.
                                if (_gameProgress.Points >= cost)
                                {
                                    _gameProgress.SubstractPoints(cost);
                                    _gameProgress.SetThemeOpenedStatus(themeId, true);
                                    _gameProgress.SetAllThemeBoardsOpenedStatus(themeId, true);
                                    _firebaseAnalyticsService?.LogThemeUnlocked(themeId);

                                    await _navigation?.PushAsync(new ThemeView((Theme)themeId));
                                }
                                else
                                {
                                    await ShowNotification(AppResources.NotEnoughCoins);
                                }
                            }
                        }
                    }
                    else
                    {
                        var devLevelView = new DevLevelView();
                        await _navigation?.PushAsync(devLevelView);
                    }

                }
            }
            catch (Exception exception)
            {
                // The theme id is attached so the crash report shows which theme failed.
                var properties = new Dictionary<string, string>
                {
                    { "themeId", themeId.ToString() }
                };

                Crashes.TrackError(exception, properties);
            }
        }

        public async Task GoToLevelGeneratorButtonClicked()
        {
            if ((DateTime.Now - _lastTimeButtonClicked) > TimeSpan.FromSeconds(1))
            {
                _lastTimeButtonClicked = DateTime.Now;

                // Re-reads the computed threshold at tap time, so themes bought just before the
                // tap count.
                if (IsLevelGeneratorOpened)
                {
                    var randomLevelView = new RandomLevelView();
                    await _navigation?.PushAsync(randomLevelView);
                }
                else
                {
                    await ShowNotification($"{AppResources.YouHaveToHaveAtLeast} {AmountOfOpenedThemesToOpenLevelGenerator} {AppResources.ThemesUnlockedToUnlockLG}");
                }
            }
        }

        /// <summary>
        /// Returns the popup's result once it closes; the caller reads Item1 to tell Yes from other
        /// answers.
        /// </summary>
        private async Task<Tuple<EnumOutputType, string>> ShowAskNotification(string text)
        {
            DisplayAlertView popup = new DisplayAlertView(AppResources.Notification, text, EnumInputType.YesNo);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);

            return await popup.PopupClosedTask;
        }

        /// <summary>
        /// Same popup with only an Ok button; callers await it only so that the command finishes
        /// after the user dismisses it.
        /// </summary>
        private async Task<Tuple<EnumOutputType, string>> ShowNotification(string text)
        {
            DisplayAlertView popup = new DisplayAlertView(AppResources.Notification, text, EnumInputType.Ok);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);

            return await popup.PopupClosedTask;
        }
        /// <summary>
        /// CallerMemberName fills in the calling property's name when no name is passed.
        /// </summary>
        void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}

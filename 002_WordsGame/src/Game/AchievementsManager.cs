/*
 * Counts gameplay events and unlocks achievements as thresholds are reached. It keeps both
 * counters and achievements in memory and in the database. Loading happens in the constructor from
 * the resolved database layer. Each RegisterEvent call bumps one counter, persists it, then checks
 * the achievements tied to that event type. Each unlock is marked, saved and raised through
 * AchievementUnlocked, whose built-in handler shows a popup. Property changes from the shared game
 * progress object are re-raised under the same names.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using TinyIoC;
using WordsGame.DataBase;
using WordsGame.Extensions;
using WordsGame.Popups;
using WordsGame.Resource;

namespace WordsGame.Game
{
    public class AchievementsManager : INotifyPropertyChanged
    {
        private DbLayer _dbLayer;
        private GameProgress _gameProgress;
        private List<Achievement> _achievments;
        private List<AchievementImage> _achievementImages;
        private Dictionary<Constants.EventType, int> _eventsCounter;
        /// <summary>
        /// The initializer attaches the static popup handler, so the notification appears on unlock
        /// even if nothing else subscribes.
        /// </summary>
        public event EventHandler AchievementUnlocked = (sender, e) => OnAchievementUnlocked(sender, e);

        public AchievementsManager()
        {
            _dbLayer = TinyIoCContainer.Current.Resolve<DbLayer>();
            _gameProgress = TinyIoCContainer.Current.Resolve<GameProgress>();
            _gameProgress.PropertyChanged += _gameProgress_PropertyChanged;
            _eventsCounter = _dbLayer.GetEventsCounter();
            _achievments = _dbLayer.GetAchievements();
            _achievementImages = _dbLayer.GetAchievementImages();
        }

        public List<Achievement> Achievements => _achievments;
        public List<AchievementImage> AchievementImages => _achievementImages;

        /// <summary>
        /// The counter dictionary loaded from the database must already hold an entry for
        /// eventType, or the increment throws before anything is saved.
        /// </summary>
        public void RegisterEvent(Constants.EventType eventType)
        {
            _eventsCounter[eventType]++;
            _dbLayer.UpdateEventsCounter(eventType, _eventsCounter[eventType]);
            TryUnlockNewAchievements(eventType);
        }

        /// <summary>
        /// Only still-locked achievements for this event type are checked. Once one unlocks it is
        /// filtered out of later calls, so its event fires just once.
        /// </summary>
        private void TryUnlockNewAchievements(Constants.EventType justRegisteredEvent)
        {
            var notUnlockedAchievements = _achievments.Where(ach => ach.EventType == justRegisteredEvent)
                                                       .Where(ach => ach.IsUnlocked == false)
                                                       .ToList();
            foreach (var ach in notUnlockedAchievements)
            {
                // With a threshold of 10, the count going from 9 to 10 satisfies 10 <= 10 and
                // unlocks it.
                if (ach.EventsAmountToUnlock <= _eventsCounter[justRegisteredEvent])
                {
                    UnlockAchievement(ach.Id);
                    AchievementUnlocked?.Invoke(this, new AchievementEventArg(ach));
                }
            }
        }

        /// <summary>
        /// The id always comes from the list itself, so First finds a match. Memory and database
        /// are both updated.
        /// </summary>
        private void UnlockAchievement(int achievementId)
        {
            _achievments.First(x => x.Id == achievementId).IsUnlocked = true;
            _dbLayer.UpdateAchievement(achievementId, true);
        }

        private static async void OnAchievementUnlocked (object sender, EventArgs e)
        {
            var args = e as AchievementEventArg;
            // Under a Russian UI culture the display name comes from the helper, keyed by event
            // type and required amount. Otherwise the achievement's own Name is used.
            string name = LocalizationResourceManager.Instance.CurrentCulture.TwoLetterISOLanguageName == "ru" ? KostylRusAchievementsNameHelper.GetRusAchievementsName(args.Achievement.EventType, args.Achievement.EventsAmountToUnlock) : args.Achievement.Name;
            await ShowNotification($"{AppResources.AchievementUnlocked} {name}");
        }

        /// <summary>
        /// The returned task completes only after the user closes the popup, not when it is shown.
        /// </summary>
        private static async System.Threading.Tasks.Task ShowNotification(string text)
        {
            var popup = new DisplayAlertView(AppResources.Notification ?? "", text, EnumInputType.Ok);
            await PopupNavigation.Instance?.PushAsync(popup);
            await popup.PopupClosedTask;
        }

        /// <summary>
        /// The sender is replaced by this manager, so bindings on it see game progress changes.
        /// </summary>
        private void _gameProgress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class AchievementEventArg : System.EventArgs
    {
        public Achievement Achievement;
        public AchievementEventArg(Achievement e)
        {
            Achievement = e;
        }
    }
}

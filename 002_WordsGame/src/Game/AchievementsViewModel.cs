/*
 * Builds the list for the achievements screen from AchievementsManager and keeps its bindings told
 * about game progress. The constructor resolves GameProgress and AchievementsManager from the
 * TinyIoC container and calls OnAppearing. It then maps each achievement to an AchievementItem
 * with an image and a description that depends on the culture. Subscribe and Unsubscribe attach
 * and detach a handler that re-raises each GameProgress property change from this view model under
 * the same name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WordsGame.Base;
using WordsGame.DataBase;
using WordsGame.Extensions;
using WordsGame.Resource;
using Xamarin.Forms;

namespace WordsGame.Game
{
    public class AchievementsViewModel : ViewModelBase, INotifyPropertyChanged
    {
        GameProgress _gameProgress;
        AchievementsManager _achievementsManager;
        private readonly string DefaultImageResource = "WordsGame.Images.star.png";
        
        public List<AchievementItem> Achievements { get; set; }
        /// <summary>
        /// Counted on every read, so with 3 of 10 items unlocked OpenedText reads "3/10 " followed
        /// by the localized Unlocked text.
        /// </summary>
        public int AchievementsUnlocked { get => Achievements.Count(x => x.IsUnlocked); }
        public string OpenedText { get => AchievementsUnlocked + "/" + Achievements.Count + " " + AppResources.Unlocked; }

        public AchievementsViewModel()
        {
            _gameProgress = TinyIoC.TinyIoCContainer.Current.Resolve<GameProgress>();
            _achievementsManager = TinyIoC.TinyIoCContainer.Current.Resolve<AchievementsManager>();
            OnAppearing();
            // Maps an achievement id to its embedded image path; ToDictionary throws if two images
            // share an id, and ids with no entry get the star image.
            Dictionary<int, string> achievmentImages = _achievementsManager.AchievementImages.ToDictionary(x=> x.AchievementId, x=> x.ImagePath);
            // Only a Russian UI culture takes names from KostylRusAchievementsNameHelper, built
            // from the event type and the required count; every other culture uses the
            // achievement's own Description.
            bool isRusLang = LocalizationResourceManager.Instance.CurrentCulture.TwoLetterISOLanguageName == "ru";
            Achievements = new List<AchievementItem>(_achievementsManager.Achievements
                .Select(x => new AchievementItem() { 
                    ImageSource = ImageSource.FromResource(achievmentImages.ContainsKey(x.Id) ? achievmentImages[x.Id] : DefaultImageResource),
                    Description = isRusLang ? KostylRusAchievementsNameHelper.GetRusAchievementsName(x.EventType, x.EventsAmountToUnlock) : x.Description, 
                    IsUnlocked = x.IsUnlocked }));
        }

        private void _gameProgress_PropertyChanged(object sender, PropertyChangedEventArgs e) => NotifyPropertyChanged(e.PropertyName);

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public override void Subscribe()
        {
            _gameProgress.PropertyChanged += _gameProgress_PropertyChanged;
        }

        public override void Unsubscribe()
        {
            _gameProgress.PropertyChanged -= _gameProgress_PropertyChanged;
        }
    }
}

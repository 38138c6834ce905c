/*
 * Holds the state of a language picker: a two-entry list of localized language names with their
 * codes, the entry that matches the current UI culture, and an IsEnabled flag. The constructor
 * resolves the database layer and game progress from the TinyIoC container, builds the list, then
 * selects the entry for the active culture. ChangeLanguage switches the culture first, rebuilds
 * the list, and then has the database and game progress reload. While subscribed, every
 * GameProgress property change is relayed as if this view model raised it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using WordsGame.Base;
using WordsGame.DataBase;
using WordsGame.Extensions;
using WordsGame.Resource;
using Xamarin.Essentials;

namespace WordsGame.Game
{
    public class LanguageSettingsViewModel : ViewModelBase, INotifyPropertyChanged
    {
        public List<LanguageView> Languages { get; set; }
        public LanguageView SelectedLanguage { get; set; }
        public bool IsEnabled { get; set; }

        private DbLayer _dbLayer;
        private GameProgress _gameProgress;

        public LanguageSettingsViewModel()
        {
            _dbLayer = TinyIoC.TinyIoCContainer.Current.Resolve<DbLayer>();
            _gameProgress = TinyIoC.TinyIoCContainer.Current.Resolve<GameProgress>();
            OnAppearing();
            IsEnabled = true;
            LoadLanguage();
            // If the current culture's two-letter code is neither "en" nor "ru" (for example
            // "de"), nothing matches and SelectedLanguage stays null.
            SelectedLanguage = Languages.FirstOrDefault(pro =>
                pro.CI == LocalizationResourceManager.Instance.CurrentCulture.TwoLetterISOLanguageName);
            NotifyPropertyChanged(nameof(SelectedLanguage));
        }

        private void LoadLanguage()
        {
            Languages = new List<LanguageView>()
            {
                new LanguageView(AppResources.English, "en"),
                new LanguageView(AppResources.Russian, "ru")
            };
            NotifyPropertyChanged(nameof(Languages));
        }

        public void ChangeLanguage()
        {
            IsEnabled = false;
            // Requires a selected language. The culture is switched before the reloads so that the
            // list names, the database and the progress all follow the new language.
            LocalizationResourceManager.Instance.SetCulture(CultureInfo.GetCultureInfo(SelectedLanguage.CI));
            // The rebuilt list holds new LanguageView objects, so SelectedLanguage keeps pointing
            // at an entry from the old list.
            LoadLanguage();
            _dbLayer.ChangeLanguageDb();
            _gameProgress.ReInitGameProgress();
            IsEnabled = true;
        }

        /// <summary>
        /// Passes the property name through unchanged, so bindings to this view model refresh for
        /// any property GameProgress reports.
        /// </summary>
        private void _gameProgress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Forwarding works only between Subscribe and Unsubscribe, so the two calls must be paired
        /// to avoid a lingering handler.
        /// </summary>
        public override void Subscribe()
        {
            _gameProgress.PropertyChanged += _gameProgress_PropertyChanged;
        }

        public override void Unsubscribe()
        {
            _gameProgress.PropertyChanged -= _gameProgress_PropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class LanguageView
    {
        /// <summary>
        /// A two-letter code, compared against CultureInfo.TwoLetterISOLanguageName and used to
        /// look up the culture.
        /// </summary>
        public string CI { get; set; }
        public string Name { get; set; }

        public LanguageView(string name, string ci)
        {
            Name = name;
            CI = ci;
        }
    }
}

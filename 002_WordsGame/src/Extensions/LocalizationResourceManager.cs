/*
 * Single shared source of localized strings, read through its indexer by bindings. SetCulture
 * switches the resource culture and raises PropertyChanged with a null name, which tells listeners
 * that every property changed, so the bound texts are read again.
 */
using System.ComponentModel;
using System.Globalization;
using WordsGame.Resource;

namespace WordsGame.Extensions
{
    public class LocalizationResourceManager : INotifyPropertyChanged
    {
        public static LocalizationResourceManager Instance { get; } = new LocalizationResourceManager();

        /// <summary>
        /// While no culture has been set, reports the current UI culture, which the resource lookup
        /// also falls back to.
        /// </summary>
        public CultureInfo CurrentCulture => AppResources.Culture ?? CultureInfo.CurrentUICulture;

        public string this[string text] => AppResources.ResourceManager.GetString(text, AppResources.Culture);

        public void SetCulture(CultureInfo culture)
        {
            AppResources.Culture = culture;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

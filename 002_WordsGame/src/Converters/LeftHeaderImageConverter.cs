/*
 * Picks the header's left icon from the bound context: a MainPageViewModel gets the menu icon, and
 * anything else, including null, gets the back icon.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Converters
{
    public class LeftHeaderImageConverter : IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is MainPageViewModel)
            {
                return "menu.png";
            }

            return "back.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return new LeftHeaderImageConverter();
        }
    }
}

/*
 * Negates a bound Boolean in both directions, so it also works in two-way bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Converters
{
    public class InverseBoolConverter : IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a bool; null or any other type throws on the cast.
            return !((Boolean)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !((Boolean)value);
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return new InverseBoolConverter();
        }
    }
}

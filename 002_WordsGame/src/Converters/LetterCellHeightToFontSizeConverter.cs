/*
 * Derives a letter's font size as five twelfths of its cell height; e.g. a height of 48 gives 20.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Converters
{
    public class LetterCellHeightToFontSizeConverter : IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives NamedSize.Medium instead; a value that is not a boxed double throws on
            // the unboxing cast.
            var converted = (double?)value;

            if(!converted.HasValue)
            {
                return NamedSize.Medium;
            }

            return (converted * 5) / 12;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return new LetterCellHeightToFontSizeConverter();
        }
    }
}

/*
 * Ignores the bound value and reads from the converter parameter, a tuple of a board index and a
 * dictionary of board flags. It returns the dictionary's flag for that index.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinUniversity.Infrastructure;

namespace WordsGame.Converters
{
    public class OpenedNotCompletedBoardConverter : IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var valueAsTuple = parameter as Tuple<Int32, ObservableDictionary<Int32, Boolean>>;

            // A parameter of any other type makes the tuple null, and this access then throws.
            return valueAsTuple.Item2[valueAsTuple.Item1];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return new OpenedNotCompletedBoardConverter();
        }
    }
}

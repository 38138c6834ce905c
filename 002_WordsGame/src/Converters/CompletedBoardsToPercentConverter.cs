/*
 * Turns a map from board index to completed flag into a whole-number percent string, rounded down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Converters
{
    public class CompletedBoardsToPercentConverter : IMarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dict = value as IDictionary<Int32, Boolean>;
            if(dict != null)
            {
                var allElementsCount = dict.Keys.Count();
                var completedElementsCount = dict.Values.Where(x => x).Count();
                // Example: 3 of 8 completed gives 37.5, floored to "37%"; an empty map divides 0
                // by 0f, giving NaN, so the text is NaN followed by %.
                return (Math.Floor((completedElementsCount / (float)allElementsCount) * 100)) + "%";
            }

            // Any other value, including null, gives an empty string.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return new CompletedBoardsToPercentConverter();
        }
    }
}

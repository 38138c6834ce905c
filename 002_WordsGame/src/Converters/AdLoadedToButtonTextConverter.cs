/*
 * Chooses the video button's text from three bound values: any null gives the loading text,
 * values[1] false gives Wait followed by the string in values[2], such as the shop's Wait 04:59,
 * and otherwise values[0] picks the watch text when true and the loading text when false.
 * ProvideValue returns a new instance so the converter can be written as a XAML markup extension;
 * ConvertBack throws.
 */
using System;
using System.Globalization;
using WordsGame.Resource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Converters
{
    public class AdLoadedToButtonTextConverter : IMarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] == null || values[1] == null || values[2] == null)
            {
                return AppResources.LoadingVideo + "...";
            }

            if (!(bool)values[1])
            {
                return AppResources.Wait + " " + (string)values[2];
            }

            return (bool)values[0] ? AppResources.WatchVideo : AppResources.LoadingVideo + "...";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return new AdLoadedToButtonTextConverter();
        }
    }
}

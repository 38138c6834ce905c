/*
 * Builds the reward button's caption from three bound values, in order: a loaded flag, a
 * watch-available flag and a wait-time string.
 */
using System;
using System.Globalization;
using WordsGame.Resource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Converters
{
    public class AdLoadedToButtonTextConverter2 : IMarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If any binding has no value yet, the caption falls back to the loading text.
            if (values[0] == null || values[1] == null || values[2] == null)
            {
                return AppResources.MultiplyReward + " (" + AppResources.LoadingVideo + "...)";
            }
            var isLoaded = (bool)values[0];
            var isWatchAvailable = (bool)values[1];
            var timeToWatch = (string)values[2];

            var stringResult = "";
            // The wait state wins over the load state: while watching is not available the caption
            // shows the wait time, e.g. "<MultiplyReward> (<Wait> 00:30)", even if a video is
            // loaded.
            if (!isWatchAvailable)
            {
                stringResult = AppResources.MultiplyReward + " (" + AppResources.Wait + " " + timeToWatch + ")";
            }
            else if (isLoaded)
            {
                stringResult = AppResources.MultiplyReward + " (" + AppResources.WatchVideo + ")";
            }
            else
            {
                stringResult = AppResources.MultiplyReward + " (" + AppResources.LoadingVideo + "...)";
            }

            return stringResult;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returning a new converter lets XAML use this class directly as a markup extension.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return new AdLoadedToButtonTextConverter2();
        }
    }
}

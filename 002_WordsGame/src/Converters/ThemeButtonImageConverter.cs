/*
 * Chooses a theme button's status icon from two bound flags: a lock when the theme is not opened,
 * otherwise a check mark when it is completed, otherwise no image.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordsGame.Converters
{
    public class ThemeButtonImageConverter : IMarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Using "as" with Boolean? turns null or non-bool values into no value, which skips
            // their branch.
            var isOpened = values[0] as Boolean?;
            var isCompleted = values[1] as Boolean?;
            
            // The lock is checked first, so a locked theme shows the lock even when it is also
            // marked completed.
            if (isOpened.HasValue && !isOpened.Value)
            {
                return "ic_lock_outline.png";
            }

            if(isCompleted.HasValue && isCompleted.Value)
            {
                return "ic_check_circle_outline.png";
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return new ThemeButtonImageConverter();
        }
    }
}

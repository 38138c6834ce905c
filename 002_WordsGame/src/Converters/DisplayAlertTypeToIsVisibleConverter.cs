/*
 * Decides whether an alert's button set is visible. The converter parameter is a '|'-separated
 * list of input-type names, and the result is true only when the bound EnumInputType's name
 * appears in that list. For example, parameter "OK|OKCANCEL" gives true for OkCancel and false for
 * YesNo. Matching is exact and case-sensitive.
 */
using System;
using System.Globalization;
using WordsGame.Popups;
using Xamarin.Forms;

namespace WordsGame.Converters
{
    public class DisplayAlertTypeToIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a string parameter nothing is shown.
            if(parameter == null || !(parameter is string))
            {
                return false;
            }

            var inputTypesAsStrings = ((string)parameter).Split('|');
            // Split never returns null, so only the type test matters; a value that is not an
            // EnumInputType gives false.
            if ((value is EnumInputType) && inputTypesAsStrings != null)
            {
                switch ((EnumInputType)value)
                {
                    case EnumInputType.Ok:
                        {
                            if (Array.IndexOf(inputTypesAsStrings, "OK") >= 0)
                            {
                                return true;
                            }
                            break;
                        }
                    case EnumInputType.YesNo:
                        {
                            if (Array.IndexOf(inputTypesAsStrings, "YESNO") >= 0)
                            {
                                return true;
                            }
                            break;
                        }
                    case EnumInputType.OkCancel:
                        {
                            if (Array.IndexOf(inputTypesAsStrings, "OKCANCEL") >= 0)
                            {
                                return true;
                            }
                            break;
                        }
                    case EnumInputType.OkCancelWithInput:
                        {
                            if (Array.IndexOf(inputTypesAsStrings, "OKCANCELWITHINPUT") >= 0)
                            {
                                return true;
                            }
                            break;
                        }
                    // Enum values without a case here are never visible.
                    default:
                        return false;
                }
            }

            return false;
        }

        /// <summary>
        /// One-way only; the UI never writes back through this.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

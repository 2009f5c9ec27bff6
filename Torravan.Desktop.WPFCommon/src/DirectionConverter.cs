/*
 * Turns a MediaDirectionType into a display label for bindings.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Desktop.WPFCommon
{
    #region Converters (common to all modules)
    public class DirectionConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object result;
            try
            {
                // A null or non-MediaDirectionType value fails this unboxing and is caught below,
                // so it yields an empty string instead of an error.
                MediaDirectionType direction = (MediaDirectionType)value;

                switch (direction)
                {
                    case MediaDirectionType.MDTInbound:
                        result = "Inbound";
                        break;

                    case MediaDirectionType.MDTOutbound:
                        result = "Outbound";
                        break;

                    // Any other enum value, defined or not, displays as Unknown.
                    default:
                        result = "Unknown";
                        break;
                }
            }
            catch
            { result = "";  }

            return result;
        }

        /// <summary>
        /// Returns the label text rather than a MediaDirectionType, so a two-way binding gets a
        /// string back; a null value throws here.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.ToString();
        }

        #endregion
    }
    #endregion Converters
}

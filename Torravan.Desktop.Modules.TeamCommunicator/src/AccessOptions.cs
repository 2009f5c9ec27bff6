/*
 * Maps an option name, passed as the converter parameter, to the current value of a static options
 * object, falling back to true. The bound value only acts as a gate and is never read beyond the
 * null check.
 */
using System;
using System.Windows.Data;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Desktop.Modules.Windows.Interactions;
using System.Windows;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class AccessOptions : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or a null parameter yields true before any option is looked up.
            if (value == null || parameter == null)
                return true;

            string keyOption = parameter as string;
            if (!String.IsNullOrEmpty(keyOption))
            {
                //PresenceOptions.Default
                if (keyOption.CompareTo("PresenceOptions.Default.EvaluatePresence") == 0 && PresenceOptions.Default != null)
                    return PresenceOptions.Default.EvaluatePresence;

                //TeamCommunicatorOptions.Default
                if (keyOption.CompareTo("TeamCommunicatorOptions.Default.TeamCommunicatorMoreDetailIfSelected") == 0 && TeamCommunicatorOptions.Default != null)
                    return TeamCommunicatorOptions.Default.TeamCommunicatorMoreDetailIfSelected;

                // Unlike the two keys above, this key returns a Visibility rather than a bool, and
                // gives Collapsed when the presence options are missing.
                if (keyOption.CompareTo("PresenceOptions.Default.EvaluatePresence.PresenceVisibilityConverter") == 0)
                {
                    if ((PresenceOptions.Default != null)
                        && (PresenceOptions.Default.EvaluatePresence))
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;

                }
            }
            // Reached for an empty parameter, an unknown key, or one of the first two keys when
            // its options object is null.
            return true;
        }

        /// <summary>
        /// Passes the value through unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}

/*
 * Builds a one-line tooltip text for an agent state from six bound values, in order: status,
 * reason, elapsed duration, logged-since text, an IPlace and last user connection. Each part that
 * is present is appended in that order, with a separator only when text already precedes it, and
 * the last three parts get a translated label prefix from LanguageDictionary. Any input other than
 * exactly six values gives an empty string. Conversion is one-way, because ConvertBack returns
 * null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Core.Model.Agents;
using IPlace = Torravan.Desktop.Modules.Core.Model.Agents.IPlace;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    /// <summary>
    /// AgentStateAutomationPropertyNameConverter
    /// </summary>
    public class AgentStateAutomationPropertyNameConverter : IMultiValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="values">values</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string tooltip = "";
            // The binding order matters, since each slot is read by position and an array of any
            // other length produces "".
            if (values != null && values.Length == 6)
            {
                string status = values[0] as string;
                if (!string.IsNullOrEmpty(status))
                    tooltip += status;
                string reason = values[1] as string;
                if (!string.IsNullOrEmpty(reason))
                {
                    // This guard keeps a missing status from leaving a leading ": ", so for
                    // example status "Ready" with reason "Break" gives "Ready: Break".
                    if (!string.IsNullOrEmpty(tooltip))
                        tooltip += ": ";
                    tooltip += reason;
                }
                // Each field is zero-padded to two digits, so a duration of 1 h 5 min 9 s is shown
                // as "(01:05:09)".
                const string format = "{0:D2}:{1:D2}:{2:D2}";
                try
                {
                    if (!string.IsNullOrEmpty(tooltip))
                        tooltip += " ";
                    // The unboxing cast throws when values[2] is null or is not a TimeSpan, and
                    // the catch then leaves the tooltip without a duration.
                    TimeSpan duration = (TimeSpan)values[2];
                    tooltip += "(" + string.Format(CultureInfo.InvariantCulture, format, duration.Hours, duration.Minutes, duration.Seconds, duration.Milliseconds) + ")";
                }
                catch (Exception ex)
                {
                    Console.WriteLine("TimeSpanConverter, Exception \n", ex);
                }
                string loggedSince = values[3] as string;
                if (!string.IsNullOrEmpty(loggedSince))
                {
                    if (!string.IsNullOrEmpty(tooltip))
                        tooltip += ", ";
                    // The label is looked up by key on every conversion and placed directly before
                    // the raw value.
                    tooltip += LanguageDictionary.Current.Translate<string>("Windows.ToolbarView.StackPanelToolTipTextBlockLoggedSince", "Text") + loggedSince;
                }
                var place = values[4] as IPlace;
                // The place is shown only when it is a real place with a non-empty technical name.
                if (place != null && !place.IsPlaceForPlaceLessEnvironment && !string.IsNullOrEmpty(place.TechnicalPlaceName))
                {
                    if (!string.IsNullOrEmpty(tooltip))
                        tooltip += " ";
                    tooltip += LanguageDictionary.Current.Translate<string>("Windows.ToolbarView.StackPanelToolTipTextBlockOnPlace", "Text") + place.TechnicalPlaceName;
                }
                string lastUserConnection = values[5] as string;
                if (!string.IsNullOrEmpty(lastUserConnection))
                {
                    if (!string.IsNullOrEmpty(tooltip))
                        tooltip += ", ";
                    tooltip += LanguageDictionary.Current.Translate<string>("Windows.ToolbarView.StackPanelToolTipTextBlockLastUserConnection", "Text") + lastUserConnection;
                }
            }
            return tooltip;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="targetTypes">targetTypes</param>
        /// <param name="parameter">parameter</param>
        /// <param name="culture">culture</param>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

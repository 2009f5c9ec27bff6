using System;
using System.Windows.Data;
using System.Globalization;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Windows.Controls;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.TeamLead.Model.Core;
using Torravan.Desktop.Modules.TeamLead.Model;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamLead {
    /// <summary>
    /// Implements the ValueConverter class. Translate value to the right path.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class MonitoredInteractionConverter : IValueConverter {
        /// <summary>
        /// The Convert class. Translate value to the right path.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Value path</returns>
        public object Convert(object value, Type targetType, object parameter,
             System.Globalization.CultureInfo culture) {
            
            // Any value that is not a string, including null, becomes null here and falls through
            // to the null result.
            string val = value as string;
            // Matching ignores case and surrounding spaces, so " Chat " and "VOICE" both match.
            if (!string.IsNullOrEmpty(val)){
                //if chat
                if (val.ToLower().Trim() == "chat") {
                    return @"Common.Images.Media.Chat";
                }
                //if voice
                if (val.ToLower().Trim() == "voice") {
                    return @"Common.Images.Media.Voice";
                }
            }
            // Null is returned for empty input and for any media type other than chat or voice, so
            // the bound image path is left unset.
            return null;
        } // Convert
        /// <summary>
        /// The ConvertBack class. Not in use
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Value</returns>
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture) {
            // Binding.DoNothing tells WPF to leave the source value untouched, so this binding
            // only ever works one way.
            return System.Windows.Data.Binding.DoNothing;
        } // ConvertBack
    } // MonitoredInteractionConverter


    /// <summary>
    /// Implements the ValueConverter class. Translate value to the right path.
    /// </summary>
    public class MonitoredInteractionAutomationPropertyConverter : IMultiValueConverter {

        /// <summary>
        /// The Convert class. Translate value to the right path.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Value path</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            try {
                // Exactly three bound values are required; the third is never read, but any other
                // count yields an empty label.
                if (values == null || values.Length != 3) {
                    return "";
                }
                // A non-string agent name becomes null, and string.Format then inserts an empty
                // string in its place.
                string agentName = values[0] as string;
                string sMonitoredMediaType = values[1] as string;

                string automationProperty = "";
                //Your Current  Chat
                if (!string.IsNullOrEmpty(sMonitoredMediaType)) {
                    if (sMonitoredMediaType.ToLower().Trim() == "chat") {
                        // The chat label is a format string that takes the agent name as argument
                        // {0}; the voice label below takes no argument.
                        automationProperty = string.Format(LanguageDictionary.Current.Translate<string>("TeamLead.TeamLeadMenuAction.MenuItemMonitorCurrentChat", "Text"), agentName);
                    } else if (sMonitoredMediaType.ToLower().Trim() == "voice") {
                        automationProperty = LanguageDictionary.Current.Translate<string>("TeamLead.TeamLeadMenuAction.MenuItemMonitorCurrentVoice", "Text");
                    }
                }
                // An empty string is returned when the media type is missing or is neither chat
                // nor voice.
                return automationProperty; 
            } catch {
                // Any exception, such as a malformed translated format string, yields an empty
                // label rather than breaking the binding.
                return "";
            }
        } // Convert
        /// <summary>
        /// The ConvertBack class. Not in use
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Value</returns>
        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture) {
            return new object[] { System.Windows.Data.Binding.DoNothing };
        } // ConvertBack
    } // MonitoredInteractionAutomationPropertyConverter
}

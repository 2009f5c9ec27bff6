/*
 * Three one-way converters turn an IWMediaStatus into an icon. The first gives a pack URI to an
 * image file, the second an image resource key and the third translated state text. All three
 * switch on the same five states. A null value maps to the unknown icon, the unknown key or an
 * empty string, while any value that is not an IWMediaStatus returns null.
 */
using System;
using System.Windows.Data;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Binds IWMediaStatus with StateIcon.
    /// </summary>
    public class StateIconPersonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The pack URI points at the AgentStateMainView image folder of the WPFCommon
            // assembly. Each case appends a file name to it.
            var pack = "pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/AgentStateMainView/";

            if (value == null)
                return pack + "UnknownState.png";

            // Casting with "as" to a nullable enum gives no value for a boxed object of another
            // type. For example, the string "Ready" returns null, not the Ready icon.
            var status = value as IWMediaStatus?;
            if (!status.HasValue)
                return null;

            switch (status.GetValueOrDefault())
            {
                case IWMediaStatus.Ready:
                    return pack + "mainViewReady.png";
                case IWMediaStatus.NotReady:
                    return pack + "mainViewNotReady.png";
                case IWMediaStatus.Busy:
                    return pack + "mainViewBusy.png";
                case IWMediaStatus.LoggedOff:
                    return pack + "mainViewLogOut.png";
                case IWMediaStatus.ConditionallyReady:
                    return pack + "mainViewPartiallyReady.png";
                // The default case covers any enum value not named above, including numeric values
                // cast into the enum.
                default:
                    return pack + "UnknownState.png";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Binds IWMediaStatus with StateSourceIcon.
    /// </summary>
    public class StateSourceIconPersonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null status maps to the Unknown resource key rather than null, matching the image
            // converter's UnknownState.png.
            if (value == null)
                return "TeamCommunicator.Images.AgentState.Unknown";

            var status = value as IWMediaStatus?;
            if (!status.HasValue)
                return null;

            switch (status.GetValueOrDefault())
            {
                case IWMediaStatus.Ready:
                    return "TeamCommunicator.Images.AgentState.Ready";
                case IWMediaStatus.NotReady:
                    return "TeamCommunicator.Images.AgentState.NotReady";
                case IWMediaStatus.Busy:
                    return "TeamCommunicator.Images.AgentState.Busy";
                case IWMediaStatus.LoggedOff:
                    return "TeamCommunicator.Images.AgentState.LoggedOff";
                case IWMediaStatus.ConditionallyReady:
                    return "TeamCommunicator.Images.AgentState.PartiallyReady";
                default:
                    return "TeamCommunicator.Images.AgentState.Unknown";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Binds IWMediaStatus with StateText.
    /// </summary>
    public class StateTextPersonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return "";

            // The dictionary for the current LanguageContext culture is required. Without one, the
            // text is empty rather than untranslated.
            var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            if (dictionary == null)
                return "";

            var status = value as IWMediaStatus?;
            if (!status.HasValue)
                return null;

            switch (status.GetValueOrDefault())
            {
                case IWMediaStatus.Ready:
                    // Each Translate call passes an English default text together with the key.
                    // That text serves as the result when the key has no translation.
                    return dictionary.Translate("State.Agent.Ready", "String", "Ready", typeof(string)) as string;
                case IWMediaStatus.NotReady:
                    return dictionary.Translate("State.Agent.NotReady", "String", "Not ready", typeof(string)) as string;
                case IWMediaStatus.LoggedOff:
                    return dictionary.Translate("State.Agent.Logout", "String", "Logged off", typeof(string)) as string;
                case IWMediaStatus.Busy:
                    return dictionary.Translate("State.Agent.Busy", "String", "Busy", typeof(string)) as string;
                case IWMediaStatus.ConditionallyReady:
                    return dictionary.Translate("State.Agent.PartiallyReady", "String", "Conditional Ready", typeof(string)) as string;
                default:
                    // Unlisted states use the plain "Unknown" key rather than a "State.Agent."
                    // key.
                    return dictionary.Translate("Unknown", "String", "Unknown", typeof(string)) as string;
            }
        }

        /// <summary>
        /// The converter is one-way, and the displayed text is never converted back to a status.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}

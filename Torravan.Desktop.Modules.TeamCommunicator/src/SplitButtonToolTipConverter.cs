/*
 * Picks a localized tooltip for a split button from a bound ActionTarget value, looking up the
 * text in the current language dictionary on each conversion, and does not convert back.
 */
using System;
using System.Windows.Data;
using Torravan.Desktop.Modules.Windows.Interactions;
using Tomers.WPF.Localization;
using System.Windows;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Workbin targets get the move-to-workbin tooltip. Anything else, including null, gets the
    /// generic action-menu tooltip.
    /// </summary>
    public class SplitButtonToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or any value that is not a boxed ActionTarget gives a null nullable here, so
            // it skips the switch and gets the generic tooltip.
            if ((value as Torravan.Desktop.Modules.Windows.Interactions.ActionTarget?).HasValue)
            {
                var actionTarget = (value as Torravan.Desktop.Modules.Windows.Interactions.ActionTarget?).Value;
                // Only Workbin has its own text; every other target breaks out to the shared
                // fallback below.
                switch (actionTarget)
                {
                    case ActionTarget.Workbin: return LanguageDictionary.Current.Translate<string>("Windows.InteractionManagement.MenuItemInteractionActionMoveToWorkbin", "Tooltip");
                    default: break;
                }
            }

            return LanguageDictionary.Current.Translate<string>("TeamCommunicator.TeamCommunicatorView.SplitButtonTooltipActionMenu", "ToolTip");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Editing the tooltip has nothing to map back to, so nothing is pushed to the source.
            return null;
        }
    }
}

/*
 * Multi-binding converter that shows its target only for an ongoing voice interaction that carries
 * a non-empty contact object string, and collapses it in every other case, including a null or
 * too-short value array.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule
{
    public class GMERescheduleCurrentCallbackVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool IsOnGoing = false;
            string InteractionType = "";
            string IWContactObject = "";

            // A null array or fewer than three bound values falls straight through to Collapsed.
            if(values != null && values.Length >= 3)
            {
                // A value of the wrong type, such as an unresolved binding, is skipped and keeps
                // its default, which can never pass the check below.
                if(values[0] is bool) { IsOnGoing = (bool) values[0]; }
                if(values[1] is string) { InteractionType = (string) values[1]; }
                if(values[2] is string) { IWContactObject = (string) values[2]; }

                if(IsOnGoing && InteractionType == "InteractionVoice" && !String.IsNullOrEmpty(IWContactObject))
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // A single DoNothing entry tells WPF to write nothing back to the sources.
            return new object[] { Binding.DoNothing };
        }

        #endregion
    }
}

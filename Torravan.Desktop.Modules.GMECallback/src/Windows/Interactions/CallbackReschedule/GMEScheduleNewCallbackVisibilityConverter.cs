/*
 * Multi-binding converter that shows its target only for an ongoing interaction that is not a
 * callback, has no parent id, is neither a call from a callback nor a callback alerting, and is
 * not a voice interaction with a contact object. It reads six bound values in fixed positions. The
 * last test is the exact case where the reschedule-current converter shows its button, so for the
 * same first three values the two are never visible together.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackReschedule
{
    public class GMEScheduleNewCallbackVisibilityConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool IsOnGoing = false;
            string InteractionType = "";
            string IWContactObject = "";
            string InteractionParentId = null;
            bool IsCallFromGMECallback = false;
            bool IsCallbackAlerting = false;

            // A null array or fewer than six values collapses the target.
            if (values != null && values.Length >= 6)
            {
                if (values[0] is bool) { IsOnGoing = (bool) values[0]; }
                if (values[1] is string) { InteractionType = (string) values[1]; }
                if (values[2] is string) { IWContactObject = (string) values[2]; }
                // An empty parent id counts as no parent, the same as null.
                if (values[3] is string) { InteractionParentId = (string) values[3]; }
                if (values[4] is bool) { IsCallFromGMECallback = (bool) values[4]; }
                if (values[5] is bool) { IsCallbackAlerting = (bool) values[5]; }


                if (IsOnGoing)
                {
                    // Example: an ongoing voice interaction with an empty contact, a null parent
                    // id and both flags false reaches Visible; the same interaction with a contact
                    // string collapses at the voice test.
                    if (InteractionType == "InteractionCallback" || !String.IsNullOrEmpty(InteractionParentId))
                    {
                        return Visibility.Collapsed;
                    }
                    else if (IsCallFromGMECallback || IsCallbackAlerting)
                    {
                        return Visibility.Collapsed;
                    }
                    else if (InteractionType == "InteractionVoice"
                           && !String.IsNullOrEmpty(IWContactObject))
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
            }
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { Binding.DoNothing };
        }

        #endregion
    }
}

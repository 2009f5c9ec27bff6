/*
 * Decides the chat toolbar's visibility from five feature flags and a supervisor mode: it is
 * hidden while monitored or in Stat mode, and otherwise shown when any flag is true.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core.Model.Interactions;
namespace Torravan.Desktop.Modules.OpenMedia
{
    public class VisibilityToolbarChatConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects six values in binding order: five bools, then a SupervisorMode. A null array,
        /// any other count, or any exception while reading the values gives Visible, so the toolbar
        /// shows when the inputs are not as expected.
        /// </summary>
        public virtual object Convert(
            object[] values,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            try
            {
                if (values == null || (values.Length != 6))
                {
                    return System.Windows.Visibility.Visible;
                }
                Torravan.Desktop.Modules.Core.Model.Interactions.SupervisorMode supervisorMode = Core.Model.Interactions.SupervisorMode.NotMonitored;
                // A last value that cannot be unboxed counts as NotMonitored, so the flags alone
                // decide.
                try
                { 
                    supervisorMode = (Torravan.Desktop.Modules.Core.Model.Interactions.SupervisorMode)values[5];
                }
                catch
                {
                    supervisorMode = Core.Model.Interactions.SupervisorMode.NotMonitored;
                }
                if ((supervisorMode == SupervisorMode.Monitored) || (supervisorMode == SupervisorMode.Stat))
                {
                    return System.Windows.Visibility.Collapsed;
                }
                bool settingDoneChatOperationInvite = (bool)values[0];// settingDone['ChatOperation'] && settingDone['ChatInvite'];
                bool settingDoneChatOperationAddParty = (bool)values[1]; //settingDone['ChatOperation'] && settingDone['ChatAddParty'];
                bool settingDonefileTransfer = (bool)values[2];// settingDone['FileTransfer'];
                bool settingDoneScreenSharing = (bool)values[3];// settingDone['ScreenSharing'];
                bool settingDoneCoBrowsing = (bool)values[4];// settingDone['CoBrowsing'];
                // Each of the first five values is cast straight to bool; a non-bool throws and
                // reaches the outer catch, which shows the toolbar. For example, flags false,
                // false, true, false, false with NotMonitored give Visible, and all false give
                // Collapsed.
                if (

                    settingDoneChatOperationInvite
                    ||
                    settingDoneChatOperationAddParty
                    ||
                    settingDonefileTransfer
                    ||
                    settingDoneScreenSharing
                    ||
                    settingDoneCoBrowsing
                    )
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
            catch (Exception)
            {
                return System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Converting back is not supported; this returns a single DoNothing.
        /// </summary>
        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new[] { Binding.DoNothing };
        }
    }
}

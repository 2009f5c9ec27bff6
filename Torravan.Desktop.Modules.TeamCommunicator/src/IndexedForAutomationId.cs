using System;
using System.Windows.Data;
using Torravan.Desktop.WPFCommon;
using System.Windows.Controls;
using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;
using System.Windows;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Builds an automation id from the parameter plus the item's position. Items in
    /// lstPersonsFound are offset by the not-found count so ids stay unique across both lists.
    /// </summary>
    public class IndexedForAutomationId : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object item = value;
            string automationId = parameter as string;
            int defaultIndex = 0;

            // This early exit returns the int 0, not a string id.
            if (item == null) return defaultIndex;

            FrameworkElement fwkElement = item as FrameworkElement;
            if (fwkElement == null) return defaultIndex;
            ContentPresenter lbitem = Utils.FindParent<ContentPresenter>(fwkElement);
            if (lbitem == null) return defaultIndex;
            // Attach to a parent (could be more than one in theory) that has a template applied.
            ItemsControl parent = Utils.FindParent<System.Windows.Controls.ItemsControl>(lbitem);
            if (parent != null)
            {
                // Search user control where is defined the event "Loaded"
                ContactTCView userControl = Utils.FindParent<ContactTCView>(parent);
                int IndexFirstItem = 0;
                if (userControl != null)
                {
                    IndexFirstItem = userControl.lstPersonsNotFound.Items.Count;
                }
                // Iterate the items of the parent and find the one shown by this container.
                foreach (ObjectTC listItem in parent.Items)
                {
                    if ((object)listItem == lbitem.Content)
                    {
                        // Case found container * Parent is listViewFound
                        if (parent.Name == "lstPersonsFound")
                        {
                            // Example: with 3 not-found items, the second found item gets index 1
                            // + 3 = 4.
                            defaultIndex += IndexFirstItem;
                        }
                        // Add automationId
                        return automationId + defaultIndex.ToString();
                    }
                    else defaultIndex++;
                }
            }
            // indexUnknow is a security to avoid duplicate id name if no index found
            return automationId + "indexUnknow";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }


    }
}

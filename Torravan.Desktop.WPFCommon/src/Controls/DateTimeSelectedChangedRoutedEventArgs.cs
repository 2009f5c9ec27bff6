/*
 * Reuses the date change arguments OldDate and NewDate unchanged for date-and-time selection
 * events, so handlers written for the base type accept both.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;

namespace Torravan.Desktop.WPFCommon.Controls
{
    public class DateTimeSelectedChangedRoutedEventArgs : DateSelectedChangedRoutedEventArgs
    {
        public DateTimeSelectedChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }
    }
}

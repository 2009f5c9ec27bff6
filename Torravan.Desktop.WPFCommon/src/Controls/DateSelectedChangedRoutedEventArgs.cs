/*
 * Routed event arguments that carry the previous and the new DateTime of a date selection change;
 * the raiser passes the routed event to the constructor and sets both dates afterward.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.WPFCommon.Controls
{
    public class DateSelectedChangedRoutedEventArgs : RoutedEventArgs
    {
        public DateSelectedChangedRoutedEventArgs(RoutedEvent routedEvent)
            : base(routedEvent)
        {
        }

        public DateTime NewDate { get; set; }
        public DateTime OldDate { get; set; }
    }
}

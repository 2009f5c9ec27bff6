/*
 * Declares the calendar window view contract: an IView and ISubRoom that raises PropertyChanged
 * and reaches its view model through the settable Model property.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Event;
using System.ComponentModel;
using System.Windows.Controls;

namespace Torravan.Desktop.Modules.Contacts.CalendarWindow
{
    public interface ICalendarWindowView : IView, ISubRoom, INotifyPropertyChanged
    {
        ICalendarWindowViewModel Model { get; set; }
    }
}

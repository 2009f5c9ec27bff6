/*
 * View model contract paired with ICalendarWindowView.Model: an ISubRoom carrying a settable Text
 * string and an untyped Context object.
 */
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Contacts.CalendarWindow
{
    public interface ICalendarWindowViewModel : ISubRoom
    {
        string Text { get; set; }
        object Context { get; set; }        
    }
}

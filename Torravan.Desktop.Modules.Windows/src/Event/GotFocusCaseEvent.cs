/*
 * Event type for case focus changes, published through the aggregator with an untyped object
 * payload.
 */
using Microsoft.Practices.Composite.Wpf.Events;


namespace Torravan.Desktop.Modules.Windows.Event
{
    public class GotFocusCaseEvent : CompositeWpfEvent<object>
    {
    }
}

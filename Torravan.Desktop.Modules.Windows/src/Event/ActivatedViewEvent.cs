using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.Windows.Event
{
    /// <summary>
    /// Tells that the view Target, shown in a container (Source, when known), became the
    /// selected one (Active) or stopped being so.
    /// </summary>
    public class ActivatedEvent
    {
        public object Source { get; set; }
        public object Target { get; set; }
        public bool Active { get; set; }
    }

    public class ActivatedViewEvent : CompositeWpfEvent<object>
    {
    }
}

using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.Windows.Event
{
    /// <summary>
    /// Asks the window named by Target to change its size by Width and Height.
    /// </summary>
    public class ResizingEvent
    {
        public enum OperatorResize
        {
            Nop,
            Plus,
            deltaSize,
            initializeValue
        }

        public string Source { get; set; }
        public object Target { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public OperatorResize Operator { get; set; }
    }

    public class GenericResizingEvent : CompositeWpfEvent<object>
    {
    }
}

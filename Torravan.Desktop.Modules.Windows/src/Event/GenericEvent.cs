using System.Linq;
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.Windows.Event
{
    /// <summary>
    /// Asks the views named by Target (and TargetId) to carry out the actions, in the context
    /// given (a case id, a container name ...). SourceId names who sent it.
    /// </summary>
    public class GenericEvent
    {
        public string Target { get; set; }
        public string TargetId { get; set; }
        public string SourceId { get; set; }
        public string Context { get; set; }
        public GenericAction[] Action { get; set; }

        public bool ContainsAction(string action)
        {
            return Action != null && Action.Any(a => a != null && Equals(a.Action, action));
        }
    }

    public class GenericViewEvent : CompositeWpfEvent<object>
    {
    }
}

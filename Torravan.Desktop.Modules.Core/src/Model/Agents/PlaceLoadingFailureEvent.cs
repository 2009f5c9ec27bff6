using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Description of PlaceLoadingFailure.
    /// </summary>
    public class PlaceLoadingFailure
    {
        /// <summary>
        /// Name and Type describe the place that failed to load; both default to null.
        /// </summary>
        public string Name { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// Description of PlaceLoadingFailureEvent.
    /// </summary>
    public class PlaceLoadingFailureEvent : CompositeWpfEvent<PlaceLoadingFailure>
    {
    }
}

using Microsoft.Practices.Composite.Wpf.Events;


namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
    /// <summary>
    /// Payload published through DispositionCodeEvent: the interaction it targets and an expand
    /// flag.
    /// </summary>
    public class DispositionCodeAlert : IDispositionCodeAlert
    {
        /// <summary>
        /// GetOrSet InteractionId
        /// </summary>
        public string InteractionId { get; set; }

        /// <summary>
        /// GetOrSet ExpandView
        /// </summary>
        public bool ExpandView { get; set; }
    }

    /// <summary>
    /// Create CompositeWpfEvent
    /// </summary>
    public class DispositionCodeEvent : CompositeWpfEvent<IDispositionCodeAlert>
    {
    }
}

using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundDisposition
{
    /// <summary>
    /// View interface for outbound disposition
    /// </summary>
    public interface IOutboundDispositionView : IView
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IOutboundDispositionViewModel Model { get; set; }
    }
}

using System.ComponentModel;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Outbound.Windows.Interactions.Toolbar.AddOutboundRecord
{
    /// <summary>
    /// Add outbound record number container view interface
    /// </summary>
    public interface IAddOutboundRecordNumberContainerView : IView, INotifyPropertyChanged  
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IAddOutboundRecordNumberContainerViewModel Model { get; set; }
    }

    /// <summary>
    /// Add outbound record number container view model
    /// </summary>
    public interface IAddOutboundRecordNumberContainerViewModel
    {
        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        /// <value>The context.</value>
        object Context { get; set; } 
    }
}

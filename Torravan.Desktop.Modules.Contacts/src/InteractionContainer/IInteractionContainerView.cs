using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Common.DimSize;

namespace Torravan.Desktop.Modules.Contacts.InteractionContainer
{
    /// <summary>
    /// Interaction container view interface.
    /// </summary>
    public interface IInteractionContainerView : IView, IMin, INotifyPropertyChanged
    {
        /// <summary>
        /// Interaction container view model.
        /// </summary>
        IInteractionContainerViewModel Model { get; set; }

        /// <summary>
        /// Search Contact is visible constraint. 
        /// </summary>
        /// <value><c>true</c> if Search contact is visible; otherwise, <c>false</c>.</value>
        bool SearchContactVisible { get; set; }
    }
}

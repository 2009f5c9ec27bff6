using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Contacts.InteractionContainer
{
    /// <summary>
    /// Interaction container PopupSideButton view interface.
    /// </summary>
    public interface IInteractionContainerPopupSideButtonView : IView,ISortableItem
    {
        /// <summary>
        /// Interaction container PopupSideButton view model.
        /// </summary>
        IInteractionContainerPopupSideButtonViewModel Model { get; set; }
    }
}

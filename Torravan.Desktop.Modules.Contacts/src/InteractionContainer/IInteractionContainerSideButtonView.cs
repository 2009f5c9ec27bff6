using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Contacts.InteractionContainer
{
    /// <summary>
    /// Interaction container SideButton view interface.
    /// </summary>
    public interface IInteractionContainerSideButtonView : IView
    {
        /// <summary>
        /// Interaction container SideButton view model.
        /// </summary>
        IInteractionContainerViewModel Model { get; set; }
    }
}

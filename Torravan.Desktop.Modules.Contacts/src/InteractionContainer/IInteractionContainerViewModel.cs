using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Contacts.InteractionContainer
{
    /// <summary>
    /// Interaction container view model interface.
    /// </summary>
    public interface IInteractionContainerViewModel
    {
        /// <summary>
        /// [Set] Sets the current case.
        /// </summary>
        ICase Case { get; set;}
    }
}

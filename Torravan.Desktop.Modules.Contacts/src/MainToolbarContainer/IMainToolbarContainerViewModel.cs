using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Contacts.MainToolbarContainer
{
    /// <summary>
    /// MainToolbar container view model interface.
    /// </summary>
    public interface IMainToolbarContainerViewModel : ISubRoom
    {
        /// <summary>
        /// The context this toolbar belongs to.
        /// </summary>
        object Context { get; set;}
    }
}

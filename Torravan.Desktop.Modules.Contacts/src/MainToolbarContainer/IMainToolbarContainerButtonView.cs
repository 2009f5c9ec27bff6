using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Contacts.MainToolbarContainer
{
    /// <summary>
    /// MainToolbar container SideButton view interface.
    /// </summary>
    public interface IMainToolbarContainerButtonView : IView
    {
        /// <summary>
        /// MainToolbar container SideButton view model.
        /// </summary>
        IMainToolbarContainerViewModel Model { get; set; }
    }
}

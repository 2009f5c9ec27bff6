using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// Contract for the bar that lists the open cases; the module places it in the toolbar and in
    /// the gadget container.
    /// </summary>
    public interface IInteractionBarView : IView
    {
    }
}

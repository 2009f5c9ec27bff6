using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.InteractionBar.Views
{
    /// <summary>
    /// Contract for the view of one interaction inside a bundle of the bar.
    /// </summary>
    public interface IInteractionBarInteractionView : IView
    {
    }
}

/*
 * Interaction view exposing a settable IInteractionViewModel.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IInteractionView : IView 
    {
        IInteractionViewModel Model { get; set; }
    }
}

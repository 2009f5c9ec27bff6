/*
 * A toaster content view whose Model hides the inherited IView member, typed to its view model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    public interface IToasterOpenMediaContentView : IView
    {
        new IToasterOpenMediaContentViewModel Model { get; set; }
    }
}

/*
 * Declares the callback information view, which exposes its view model through a settable Model
 * property.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackInformation
{
    public interface IInteractionGMECallbackInformationView : IView
    {
        IInteractionGMECallbackInformationViewModel Model { get; set; }
    }
}

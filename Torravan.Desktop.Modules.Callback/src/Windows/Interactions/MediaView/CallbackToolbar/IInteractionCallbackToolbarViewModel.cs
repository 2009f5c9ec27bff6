/*
 * Describes the callback toolbar view model, which extends IButtonStyle. It holds a callback
 * interaction and a phone number, and exposes a get-only chain of command for making a call.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;

namespace Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar
{
    public interface IInteractionCallbackToolbarViewModel : IButtonStyle
    {
        Torravan.Desktop.Modules.Callback.Model.Interactions.IInteractionCallback Interaction { get; set; }
        string PhoneNumber { get; set; }
        IChainOfCommand MakeCallCommand { get; }

        /// <summary>
        /// Initialize and Release are declared as a pair, and CallCallbackContact is a method
        /// alongside MakeCallCommand.
        /// </summary>
        void Initialize();
        void Release();
        void CallCallbackContact();
    }
}

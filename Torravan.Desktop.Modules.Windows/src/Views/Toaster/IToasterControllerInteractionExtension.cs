/*
 * Extension point for interaction toasters: handlers for interaction creation, events and closing,
 * plus AddToaster to build an IToasterWindow through a view manager. The event handler receives
 * the current toaster window. It reports back through the out flags create and remove, which it
 * must assign before returning.
 */
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
    public interface IToasterControllerInteractionExtension
    {
        bool InteractionManager_InteractionCreated(IInteraction interaction);

        void InteractionManager_InteractionEvent(IInteraction interaction, out bool create, out bool remove, IToasterWindow toasterWindow);

        void interactionManager_InteractionClosed(IInteraction interaction);

        IToasterWindow AddToaster(IInteraction interaction, IViewManager viewManager);

        string Type { get; }

    }
}

/*
 * Toast rules for internal conference invites. Before the shared open-media rules apply, the
 * interaction must be an invite that can still be accepted. Otherwise creation is refused and any
 * existing toast is marked for removal, so an invite that stops being acceptable loses its toast
 * on its next event. Closing and toast construction are delegated unchanged.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    class ToasterControllerInteractionInternalConferenceInviteExtension : IToasterControllerInteractionExtension
    {
        private IToasterControllerInteractionExtension ExtensionOpenMedia;

        #region IToasterControllerInteractionExtension Members

        public ToasterControllerInteractionInternalConferenceInviteExtension(IUnityContainer container)
        {
            // Named resolution. A missing registration makes Unity throw from this constructor.
            ExtensionOpenMedia = container.Resolve<IToasterControllerInteractionExtension>("ToasterControllerInteractionOpenMediaExtension");
        }

        public string Type
        {
            get { return "InteractionInternalConferenceInvite"; }
        }

        public bool InteractionManager_InteractionCreated(IInteraction interaction)
        {
            IInteractionInternalConferenceInvite interactionCallback = interaction as IInteractionInternalConferenceInvite;

            // Any other interaction type never gets a toast from this extension.
            if (interactionCallback == null) return false;

            // An invite that cannot be accepted gets no toast at all, whatever its state.
            if (! interactionCallback.IsItPossibleToAccept) return false;

            return ExtensionOpenMedia.InteractionManager_InteractionCreated(interaction);
        }

        public void InteractionManager_InteractionEvent(IInteraction interaction, out bool create, out bool remove, IToasterWindow toasterWindow)
        {
            IInteractionInternalConferenceInvite interactionCallback = interaction as IInteractionInternalConferenceInvite;

            // Both paths below set the out values themselves because they return before
            // delegating, and C# requires every out parameter to be assigned.
            if (interactionCallback == null)
            {
                create = false;
                remove = true;
                return;
            }

            // For example, an invite that was ringing with a toast and then became unacceptable
            // gets remove = true here, before its state is checked.
            if (! interactionCallback.IsItPossibleToAccept)
            {
                create = false;
                remove = true;
                return;
            }

            // Only acceptable invites reach the state rules: a toast is removed on termination,
            // created while ringing and removed otherwise.
            ExtensionOpenMedia.InteractionManager_InteractionEvent(interaction, out create, out remove, toasterWindow);
        }

        public void interactionManager_InteractionClosed(IInteraction interaction)
        {
            ExtensionOpenMedia.interactionManager_InteractionClosed(interaction);
        }
        
        #endregion

        public IToasterWindow AddToaster(IInteraction interaction, IViewManager viewManager)
        {
            return ExtensionOpenMedia.AddToaster(interaction, viewManager);
        }
    }

}

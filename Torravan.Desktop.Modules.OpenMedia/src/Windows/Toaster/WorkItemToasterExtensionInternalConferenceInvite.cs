/*
 * Toast settings for internal conference invites. Auto-answer follows the invite's own forced flag
 * rather than configuration. The type-wide decline flag is always false, but the per-interaction
 * override checks a task flag named by the invite control extension registered for the invite's
 * media type. A failed lookup disables decline.
 */
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    class WorkItemToasterExtensionInternalConferenceInvite : IWorkItemToasterExtension, IWorkItemToastInteractionOverride
    {
        /// <summary>
        /// Used only by the per-interaction decline check, to resolve the control extension for the
        /// invite's media type.
        /// </summary>
        private readonly IUnityContainer container;

        public WorkItemToasterExtensionInternalConferenceInvite(IUnityContainer container)
        {
            this.container = container;
        }

        public bool IsAutoAnswer(IInteraction interaction)
        {
            // Any other interaction type is never auto-answered.
            IInteractionInternalConferenceInvite interactionCallback = interaction as IInteractionInternalConferenceInvite;
            if (interactionCallback != null)
                return interactionCallback.IsForcedAutoAnswer;
            else
                return false;
        }

        public string AcceptNameCommand { get { return "InteractionInternalConferenceInviteAccept"; } }
        public string DeclineNameCommand { get { return "InteractionInternalConferenceInviteDecline"; } }
        /// <summary>
        /// Type-wide answer. Callers that use IWorkItemToastInteractionOverride get the
        /// per-interaction answer below instead.
        /// </summary>
        public bool CanUseDeclineCommand { get { return false; } }

        #region IWorkItemToastInteractionOverride Members

        bool IWorkItemToastInteractionOverride.CanUseDeclineCommand(IInteraction interaction)
        {
            IInteractionInternalConferenceInvite interactionInternalConferenceInvite = interaction as IInteractionInternalConferenceInvite;

            if (interactionInternalConferenceInvite != null)
            {
                try
                {
                    // Resolved by the invite's MediaType. A missing registration throws and is
                    // swallowed by the empty catch, which makes decline unavailable.
                    IInternalConferenceInviteControlExtension InternalConferenceInviteControlExtension = container.Resolve<IInternalConferenceInviteControlExtension>(interactionInternalConferenceInvite.MediaType);
                    if (InternalConferenceInviteControlExtension != null)
                        return OpenMediaOptions.Default.Task[InternalConferenceInviteControlExtension.CanDeclineTask];
                }
                catch
                {
                }
            }

            return false;
        }

        #endregion
    }

}

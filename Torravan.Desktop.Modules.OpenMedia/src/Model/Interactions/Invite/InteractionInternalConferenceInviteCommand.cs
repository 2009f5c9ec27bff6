using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
    /// <summary>
    /// Base of the commands that act on an internal conference invite.
    /// </summary>
    class InteractionInternalConferenceInviteCommand : InteractionOpenMediaCommand
    {
        public InteractionInternalConferenceInviteCommand(IUnityContainer container)
            : base(container)
        {
            InteractionInternalConferenceInviteManager = container.Resolve<IInteractionInternalConferenceInviteManager>();
        }

        protected IInteractionInternalConferenceInviteManager InteractionInternalConferenceInviteManager { get; private set; }
    }
}

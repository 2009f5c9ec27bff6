/*
 * Extension predicates that classify an enterprise interaction by plain equality tests on its
 * Profile or State, with no side effects; a null receiver throws because the property is read
 * directly.
 */
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public static class InteractionExtensions
    {
        /// <summary>
        /// True only when Profile equals ProfileType.Consult, and false for any other profile.
        /// </summary>
        public static bool IsConsultCall(this Torravan.Enterprise.Model.Interaction.IInteraction entrepriseInteraction)
        {
            return entrepriseInteraction.Profile == ProfileType.Consult;
        }

        /// <summary>
        /// Lists nine states. A state that is in neither this list nor the IsIdle list makes both
        /// methods return false, so the two are not complements.
        /// </summary>
        public static bool IsNonIdle(this Torravan.Enterprise.Model.Interaction.IInteraction entrepriseInteraction)
        {
            return entrepriseInteraction.State == InteractionStateType.Dialing
                || entrepriseInteraction.State == InteractionStateType.Inviting
                || entrepriseInteraction.State == InteractionStateType.Notify
                || entrepriseInteraction.State == InteractionStateType.Connected
                || entrepriseInteraction.State == InteractionStateType.Held
                || entrepriseInteraction.State == InteractionStateType.Wrapup
                || entrepriseInteraction.State == InteractionStateType.Waiting
                || entrepriseInteraction.State == InteractionStateType.Ringing
                || entrepriseInteraction.State == InteractionStateType.Alerting;
        }

        /// <summary>
        /// True for four states, Outgoing among them, so an outgoing interaction counts as idle
        /// here and not as non-idle.
        /// </summary>
        public static bool IsIdle(this Torravan.Enterprise.Model.Interaction.IInteraction entrepriseInteraction)
        {
            return entrepriseInteraction.State == InteractionStateType.Finished
                || entrepriseInteraction.State == InteractionStateType.Releasing
                || entrepriseInteraction.State == InteractionStateType.Voided
                || entrepriseInteraction.State == InteractionStateType.Outgoing;
        }

        public static bool IsHeld(this Torravan.Enterprise.Model.Interaction.IInteraction entrepriseInteraction)
        {
            return entrepriseInteraction.State == InteractionStateType.Connected
                || entrepriseInteraction.State == InteractionStateType.Wrapup
                || entrepriseInteraction.State == InteractionStateType.Waiting;
        }
    }
}

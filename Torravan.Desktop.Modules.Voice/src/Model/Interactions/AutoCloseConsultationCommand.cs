/*
 * Closes the voice interaction passed as "CommandParameter" by resolving IInteractionManager from
 * the Unity container and calling CloseInteraction with its InteractionId. Any exception is logged
 * with the interaction and swallowed.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice")]
    class AutoCloseConsultationCommand : InteractionVoiceCommand
    {
        public AutoCloseConsultationCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }


        public override bool Execute(System.Collections.Generic.IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("AutoCloseConsultationCommand");
            // `as` leaves this null when the parameter is not an IInteractionVoice; reading
            // InteractionId then throws inside the try, and the catch logs it.
            var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            try
            {
                container.Resolve<IInteractionManager>().CloseInteraction(interactionVoice.InteractionId);
                // Success and failure both return false, so the result cannot tell them apart.
                return false;
            }
            catch (System.Exception ex)
            {
                log.Error("AutoCloseConsultationCommand, Exception [" + interactionVoice + "]", ex);
                return false;
            }
        }
    }
}

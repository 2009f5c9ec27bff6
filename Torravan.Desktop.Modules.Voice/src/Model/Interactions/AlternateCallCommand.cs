using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Extensions;
using Torravan.Platform.Commons.Logging;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// Alternate the current call.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class AlternateCallCommand : InteractionVoiceCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlternateCallCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public AlternateCallCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        #region ICommand Members
        /// <summary>
        /// Executes the command with the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progress">The progress.</param>
        /// <returns>true if the command is executed without errors; false otherwise.</returns>
        public override bool Execute(IDictionary<string, object> parameters, Torravan.Desktop.Infrastructure.Commands.IProgressUpdater progress)
        {
            // There is no null check on the interaction here; a missing one causes an exception
            // when the current enterprise interaction is read.
            log.Info("AlternateCallCommand");
            //
            // Get the parameters.
            //
            IInteractionVoice interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            try
            {
                // Swaps the held and active calls on the switch and leaves RecentMediaStatus
                // unchanged.
                voiceService.AlternateCall(interactionVoice.EntrepriseInteractionCurrent,
                                           parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                                           parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection);
                return false;
            }
            catch (Exception exc)
            {
                // When interactionVoice is null this logging line itself throws, so the exception
                // leaves the command instead of returning true.
                log.Error("AlternateCall, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", exc);
                return true;
            }
        }

        #endregion
    }
}

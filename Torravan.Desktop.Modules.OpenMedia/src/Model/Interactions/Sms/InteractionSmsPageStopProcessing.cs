/*
 * Stops processing of an open-media interaction on the server. For interactions whose user data
 * holds Contact.InteractionUCSId, it also forwards the stop to the
 * InteractionOpenMediaUCSStopProcessing chain. Execute registers a CloseInteraction context and
 * uses the returned correlator in the StopProcessing call. It builds the chain's parameters from
 * the UCS id, the media type and, when enabled for that media, the attached data. The chain starts
 * asynchronously only after StopProcessing returns. It returns false on success and true when any
 * step inside the try throws.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Stop handling interaction, announcing to the server that agent has
    /// changed the status of the interaction from(started to completed, completed to done workbin, ...) .
    /// So before this action,  actual status of the interaction on the server side is
    /// InteractionState.Ringing, InteractionState.Dialing, or InteractionState.Connected.
    /// </summary>
    [ElementOfCommand(parameters =
        "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
    internal class InteractionSmsPageStopProcessing : InteractionSmsCommand
    {
        public InteractionSmsPageStopProcessing(IUnityContainer container) : base(container)
        {
        }

        //CommandParameter: IInteractionOpenMedia
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            _log.Info("InteractionSmsPageStopProcessing");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            String correlatorData = parameters.TryGetValue("CorrelatorData") as String;

            // NotReady with CloseInteraction is stored under the correlator for whoever handles
            // the server's response; nothing in this method reads it back.
            InteractionOpenMedia.CommandInteractionOpenMediaContext context = new InteractionOpenMedia.CommandInteractionOpenMediaContext
            {
                State = InteractionStateType.NotReady,
                Command = InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction
            };
            // The correlator returned by AddContext is the one sent with StopProcessing, which
            // lets the reply be matched to this context.
            correlatorData = container.Resolve<IContextManager>().AddContext(correlatorData, "CommandInteractionOpenMediaContext", context);
            _log.DebugFormat("Request CloseInteraction Command {0} , correlatorData:{1}", interaction, correlatorData);


            IChainOfCommand stopProcessingUCSCommand = null;
            IDictionary<string, object> dicParams = null;
            try
            {
                // Without the id key the chain and its parameters stay null, so only the server
                // call runs.
                if (((IDictionary<string, object>)interaction.UserData).ContainsKey("Contact.InteractionUCSId"))
                {
                    stopProcessingUCSCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaUCSStopProcessing");

                    // The UCS id is read with as string, so a non-string value reaches the chain
                    // as null.
                    dicParams = new Dictionary<string, object>
                    {
                        { "CommandParameter", ((IDictionary<string, object>) interaction.UserData)["Contact.InteractionUCSId"] as string },
                        { "MediaType", interaction.MediaType}
                    };

                    //Query the attachedData to be sent to UCS in StopProcessing

                    if (OpenMediaOptions.Default.InteractionAttachedDataInformationIsEnable(interaction.MediaType))
                    {
                        // Runs only when InteractionAttachedDataInformationIsEnable is true for
                        // this media type. A null result from GetAllAttachedData is replaced by an
                        // empty collection so the extra key can be added. AttachedDataInformation
                        // is nested under IWAttachedDataInformation, and the whole collection goes
                        // to the chain as UserData.
                        KeyValueCollection outboundAttachedData = interaction.GetAllAttachedData() ?? new KeyValueCollection();

                        KeyValueCollection inboundIWAttachedData = interaction.AttachedDataInformation;
                        outboundAttachedData["IWAttachedDataInformation"] = inboundIWAttachedData;

                        dicParams["UserData"] = outboundAttachedData;
                    }
                }
                
                _log.DebugFormat("InteractionOpenMediaWorkflowCommand, openMediaService.StopProcessing {0}", interaction.EntrepriseOpenMediaInteractionCurrent.Id);
                // StopProcessing runs before the chain starts, so a throwing server call skips the
                // UCS step entirely.
                openMediaService.StopProcessing(interaction.EntrepriseOpenMediaInteractionCurrent,
                                                 parameters.TryGetValue("Reason") as KeyValueCollection,
                                                 parameters.TryGetValue("Extensions") as KeyValueCollection,
                    timeout, correlatorData);

                // BeginExecute returns at once; EndExecute is called from the completion callback,
                // and this method does not wait for the chain.
                if (stopProcessingUCSCommand != null)
                    stopProcessingUCSCommand.BeginExecute(
                        dicParams, ar => stopProcessingUCSCommand.EndExecute(ar), null);

                return false;
            }
            catch (Exception ex)
            {
                // Errors from any step in the try are logged with the current interaction and
                // reported by returning true.
                _log.Error("InteractionOpenMediaWorkflowCommand StopProcessing , Exception " + interaction.EntrepriseOpenMediaInteractionCurrent, ex);
                return true;
            }
        }
    }
}

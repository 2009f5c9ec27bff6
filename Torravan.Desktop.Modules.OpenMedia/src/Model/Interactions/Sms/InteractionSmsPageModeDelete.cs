/*
 * Stops processing of an open-media SMS interaction on the server. When the interaction's user
 * data holds a Contact.InteractionUCSId, it also starts the DeleteInteractionUCS chain for that
 * id. Execute first registers a CloseInteraction context under the correlator data and passes the
 * returned correlator to StopProcessing, so the server's response can be matched to that context.
 * Only then does it fire the chain, without waiting for it. It returns false on success and true
 * when any step inside the try throws.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    [ElementOfCommand(parameters =
        "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
    internal class InteractionSmsPageModeDelete : InteractionSmsCommand
    {
        public InteractionSmsPageModeDelete(IUnityContainer container) : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters,
            IProgressUpdater progressUpdater)
        {
            _log.Info("InteractionSmsPageModeDelete");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            String correlatorData = parameters.TryGetValue("CorrelatorData") as String;

            // The context only carries NotReady and CloseInteraction; it is stored here and not
            // read back by this method.
            InteractionOpenMedia.CommandInteractionOpenMediaContext context = new InteractionOpenMedia.CommandInteractionOpenMediaContext
            {
                State = InteractionStateType.NotReady,
                Command = InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction
            };

            // The correlator returned by AddContext replaces the incoming one and is the value
            // StopProcessing receives, which links the server's reply to this context.
            correlatorData = container.Resolve<IContextManager>().AddContext(correlatorData, "CommandInteractionOpenMediaContext", context);
            _log.DebugFormat("Request CloseInteraction Command {0} , correlatorData:{1}", interaction, correlatorData);

            IChainOfCommand deleteInteractionUCSCommand = null;
            IDictionary<string, object> dicParams = null;

            try
            {
                // The delete chain and its parameters are prepared only when the id key is
                // present. Otherwise both stay null and only StopProcessing runs.
                if (((IDictionary<string, object>)interaction.UserData).ContainsKey("Contact.InteractionUCSId"))
                {
                    deleteInteractionUCSCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("DeleteInteractionUCS");

                    dicParams = new Dictionary<string, object>
                    {
                        { "CommandParameter", ((IDictionary<string, object>) interaction.UserData)["Contact.InteractionUCSId"] as string }
                    };
                }

                _log.DebugFormat("InteractionSmsPageModeDelete, openMediaService.StopProcessing {0}", interaction.EntrepriseOpenMediaInteractionCurrent.Id);
                // StopProcessing runs before the delete chain starts, so the deletion is requested
                // only after the server call returned without throwing.
                openMediaService.StopProcessing(interaction.EntrepriseOpenMediaInteractionCurrent,
                                                 parameters.TryGetValue("Reason") as KeyValueCollection,
                                                 parameters.TryGetValue("Extensions") as KeyValueCollection,
                    timeout, correlatorData);

                // BeginExecute starts the chain asynchronously and the callback calls EndExecute
                // when it completes; this method returns false without waiting for it.
                if (deleteInteractionUCSCommand != null)
                    deleteInteractionUCSCommand.BeginExecute(
                        dicParams, ar => deleteInteractionUCSCommand.EndExecute(ar), null);

                return false;
            }
            catch (Exception ex)
            {
                // Exceptions from the chain lookup, the user data access or StopProcessing are
                // logged and reported by returning true.
                _log.Error("InteractionSmsPageModeDelete StopProcessing , Exception " + interaction.EntrepriseOpenMediaInteractionCurrent, ex);
                return true;
            }
        }
    }
}

using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Extensions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Invoked from a callback when the service expects more.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
    class InteractionOpenMediaRestoreCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionOpenMediaRestoreCommand" /> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public InteractionOpenMediaRestoreCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="parameters">The command specific parameters.</param>
        /// <param name="progressUpdater">The progress updater.</param>
        /// <returns>
        /// true if command execution can continue for command chaining.
        /// </returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // This command is reached from a callback. It re-pulls the interaction to renew its
            // server session; if that fails, the interaction is closed.
            log.Info("InteractionOpenMediaRestoreCommand");
            // This value is dereferenced without a null check on the pull line below.
            IInteraction iInteraction = parameters.TryGetValue("CommandParameter") as IInteraction;
            // Get watched device
            IDevice device = null;
            // The device is taken from the multimedia agent first, otherwise from the first
            // open-media media of the agent's place.
            if (AgentMultimedia != null && AgentMultimedia.DevicePlace != null)
            {
                device = AgentMultimedia.DevicePlace;
            }
            else if (Agent != null && Agent.Place != null)
            {
                foreach (var media in Agent.Place.ListOfMedia)
                {
                    var eOpenMediaMedia = media as IMediaOpenMedia;
                    if (eOpenMediaMedia != null)
                    {
                        device = eOpenMediaMedia.AgentMultimedia.DevicePlace;
                        break;
                    }
                }
            }
            if (device != null)
            {
                // Purge distant session if any
                IClientChannel channel = this.channelService.GetChannel(device);
                // The pull uses the restore timeout from the configured options. Only a Failed
                // context (the server's error) counts as a failure, so a null response lets the
                // chain go on.
                IEnvelope<IOpenMediaInteraction> response = this.openMediaService.Pull(channel, device, iInteraction.EntrepriseInteractionCurrent.Id, null, null, OpenMediaOptions.Default.EservicesRequestSessionRestoreTimeout, null);
                if (response != null && response.Header != null && response.Header.CurrentContext != null && response.Header.CurrentContext.ContextState == ContextStateType.Failed)
                {
                    if (log.IsWarnEnabled)
                        log.WarnFormat("InteractionOpenMediaRestoreCommand is aborted for {0}",iInteraction);
                }
                else
                {
                    return false; // Go on with chain of command : Open an informative dialog
                }
            }
            else
            {
                if (log.IsWarnEnabled)
                    log.WarnFormat("InteractionOpenMediaRestoreCommand is aborted no Place for {0}", iInteraction);
            }
            // Display Out of service informative dialog
            this.container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new Alert() {
                Section = AlertSection.Public, Severity = SeverityType.Information, Id = "InteractionServer.OutOfServiceCloseInteractions", Target = "Text" });
            // Close the interaction
            var commandManager = this.container.Resolve<ICommandManager>();
            var outOfServiceCommand = commandManager.GetChainOfCommandByName("InteractionOpenMediaCloseOnOutOfService");
            if (outOfServiceCommand != null)
            {
                // Closing runs asynchronously and is not awaited. If that chain is not registered,
                // the out-of-service alert is still shown.
                outOfServiceCommand.BeginExecute(new Dictionary<string, object>() { { "CommandParameter", iInteraction } }, ar => outOfServiceCommand.EndExecute(ar), null);
            }
            return true; // Stop Go on with chain of command : no need to Open an informative dialog
        }
    }

}

/*
 * Hooks a signature feature into the desktop's command chains and mirrors agent state reported by
 * the server onto local media. The constructor builds the shared LRMSupportOptions instance that
 * every handler here reads. Initialize then adds TLibUpdateSignature to the voice log-on, log-off,
 * ready and not-ready chains and InxUpdateSignature to the open-media ones, registers IWSignature
 * and the interaction monitor as container singletons, and subscribes MediaEvent. MediaEvent
 * reacts only to EventRegistered messages whose Reasons lack this client's signature key.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.LRMSupport.Model.Login;
using Torravan.Desktop.Modules.LRMSupport.Signature;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.LRMSupport
{
	public class LRMSupportModule : IModule
	{		
		readonly private IUnityContainer container;
		private readonly ILogger log;
		
		/// <summary>
		/// Options are created here rather than in Initialize so that LRMSupportOptions.Default
		/// exists before any command or media event can read it.
		/// </summary>
		public LRMSupportModule(ILogger log, IUnityContainer container)
		{
			this.container = container;
			this.log = log.CreateChildLogger("LRMSupport");

			this.log.Debug("LRMSupportModule()");

			var configManager = container.Resolve<IConfigManager>();

			LRMSupportOptions.CreateInstance(configManager, this.log);
		}

		public void Initialize()
		{
			this.log.Debug("Initialize()");

			// Commands and singletons are registered before the event subscription because
			// MediaEvent resolves IIWSignature on every call and needs that registration in place.
			try
			{
				RegisterCommands();
                container.RegisterType<IIWSignature, IWSignature>(new ContainerControlledLifetimeManager());
                container.RegisterType<ILRMInteractionMonitor, LRMInteractionMonitor>(new ContainerControlledLifetimeManager());
                container.Resolve<IMediaPublisherSubscriber>().Register(this.MediaEvent);
            }
			catch (Exception ex)
			{
				// Any failure is logged as fatal and then rethrown, so the host still sees the
				// module fail to start.
				log.FatalError("Error during the module initialization: " + ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Each chain name gets exactly one activator: TLibUpdateSignature for the four voice
		/// chains and InxUpdateSignature for the four open-media chains.
		/// </summary>
		private void RegisterCommands()
		{
			this.log.Debug("RegisterCommands()");
			var commandManager = container.Resolve<ICommandManager>();
			commandManager.AddCommandToChainOfCommand(
					"MediaVoiceLogOn", new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(TLibUpdateSignature), Name = "UpdateTlibSignature" }
					});
			commandManager.AddCommandToChainOfCommand(
					"MediaVoiceLogOff", new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(TLibUpdateSignature) }
					});
			commandManager.AddCommandToChainOfCommand(
					"MediaVoiceReady", new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(TLibUpdateSignature), Name = "UpdateTLibSignature" }
					});
			commandManager.AddCommandToChainOfCommand(
					"MediaVoiceNotReady", new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(TLibUpdateSignature), Name = "UpdateTLibSignature" }
					});
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaLogOnPlace", new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(InxUpdateSignature), Name = "UpdateInteractionSignature" }
					});
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaLogOn", new List<CommandActivator>
                    {
                        new CommandActivator { CommandType = typeof(InxUpdateSignature), Name = "UpdateInteractionSignature" }
					});
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaReady", new List<CommandActivator>
                        {
                            new CommandActivator { CommandType = typeof(InxUpdateSignature), Name = "UpdateInteractionSignature" }
					});
			commandManager.AddCommandToChainOfCommand(
					"MediaOpenMediaNotReady", new List<CommandActivator>
                        {
                            new CommandActivator { CommandType = typeof(InxUpdateSignature), Name = "UpdateInteractionSignature" }
					});
		}

        /// <summary>
        /// Mirrors the agent status carried by an EventRegistered message onto the media object,
        /// and does nothing when the feature is off or the message has another name.
        /// </summary>
        private void MediaEvent(IMediaPublishEvent mediaEvent)
        {
            if (!LRMSupportOptions.Default.LRMEnabled)
                return;

            var msg = mediaEvent.EventAgent.Header.CurrentContext.msg;
            var media = mediaEvent.Media;
            if (msg == null || msg.Name != "EventRegistered")
                return;

            int agentStatus = -1;
            int agentWorkMode = -1;
            var Extensions = msg["Extensions"] as KeyValueCollection;
            KeyValueCollection reasons = msg["Reasons"] as KeyValueCollection;

            // A Reasons entry carrying the IWSign key is what UpdateTLibParams stamps into
            // outgoing command parameters, so such events are skipped and only unsigned state
            // changes are mirrored.
            if (reasons != null &&
                    reasons.ContainsKey(container.Resolve<IIWSignature>().IWSign))
                return;

            // Without an AgentStatus extension there is nothing to mirror; AgentWorkMode is
            // optional and stays -1 when absent.
            if (Extensions != null && Extensions.ContainsKey("AgentStatus"))
            {
                agentStatus = Extensions.GetAsInt("AgentStatus");
                if (Extensions.ContainsKey("AgentWorkMode"))
                {
                     agentWorkMode = Extensions.GetAsInt("AgentWorkMode");
                }
            }
            else
                return;

            // Only statuses 2, 3 and 4 act, and any other value, including the -1 default, changes
            // nothing. Example: AgentStatus 4 with AgentWorkMode 3 calls NotReadyAfterCallWork,
            // while AgentStatus 4 with no AgentWorkMode leaves agentWorkMode at -1 and does
            // nothing.
            switch (agentStatus)
            {
                case 2:
                    media.Ready();
                    break;
                case 3:
                    media.NotReady();
                    break;
                case 4:
                    if (agentWorkMode == 3)
                        media.NotReadyAfterCallWork();
                    break;
            }
        }
    }
}

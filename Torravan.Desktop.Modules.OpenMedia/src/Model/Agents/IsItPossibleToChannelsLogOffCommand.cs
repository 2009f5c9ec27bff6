/*
 * Checks, before channels are logged off, whether any open media interaction is still active. If
 * one is, it logs a warning, publishes an alert and returns true. The check runs only when the
 * agent is in disconnect-on-logoff mode and has a device place; in every other case Execute
 * returns false. The constructor stores the container and logger, and Execute resolves each
 * service from the container at call time.
 */
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    /// <summary>
    /// This command is used to verify if the Channel is possible to be removed or not
    /// </summary>
    [ElementOfCommandAttribute(
        parameters = @"")
    ]
    class IsItPossibleToChannelsLogOffCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;

        public IsItPossibleToChannelsLogOffCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            // Replaces the resolved logger with a child logger named after this command, so its
            // entries are tagged separately.
            log = log.CreateChildLogger(@"IsItPossibleToChannelsLogOffCommand");
        }

        public virtual string Name
        { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info(@"IsItPossibleToChannelsLogOffCommand");
            
            IAgentMultimedia agentMediaChannel = container.Resolve<IAgentMultimedia>(); 
            // Both conditions must hold; with a null DevicePlace no interaction is inspected and
            // the method returns false.
            if(agentMediaChannel.IsEservicesDisconnectOnLogoffMode && (agentMediaChannel.DevicePlace != null))
            { 
                // ToList builds a new list, so the loop walks the interactions present at this
                // moment.
                IList<IInteraction> interactions = container.Resolve<IInteractionManager>().Interactions.ToList();
                foreach(IInteraction interaction in interactions)
                {
                    // Only open media interactions count; any other interaction type is skipped.
                    var interactionMultimedia = interaction as IInteractionOpenMedia;
                    if(interactionMultimedia != null)
                    {
                        if (log.IsWarnEnabled)
                        {
                            log.Warn(@"[IsItPossibleToChannelsLogOffCommand]It is not possible to logOff channels with active interactions");
                        }
                        // The alert carries the CaseId of the first open media interaction found,
                        // so at most one alert is published per call.
                        container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(interactionMultimedia.CaseId) { Id = "Channel.Warning.Impossible.Logoff", Target = @"Text" });

                        return true;
                    }
                }
            }
            return false;
        }
    }
}

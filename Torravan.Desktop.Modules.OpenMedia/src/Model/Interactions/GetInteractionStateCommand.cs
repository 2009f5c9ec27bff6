/*
 * Asks the open media service for an interaction's properties over the agent's multimedia channel
 * and flattens its server state into a string dictionary. Execute stores that dictionary under
 * "result" and the interaction object under "EsdkOpenMediaInteraction". The keys "state", "queue",
 * "type", "agentId", "agentGroupId", "placeId" and "placeGroupId" are the ones
 * CanPullInteractionCommand turns back into its context. When no properties come back, the
 * dictionary is empty, or carries only the unknown-identifier marker.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Enterprise.Model.Channel;
using Microsoft.Practices.Unity;

using System;
using System.Collections.Generic;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Protocols;

using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: System.String")]
    class GetInteractionStateCommand : InteractionOpenMediaCommand
    {
        public GetInteractionStateCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Returns false on every path; results travel only through the parameters dictionary.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("GetInteractionStateCommand");
            string parameter = parameters.TryGetValue("CommandParameter") as string;

            // Without an interaction id nothing is written, so a later can-pull step finds no
            // "result" dictionary.
            if (string.IsNullOrEmpty(parameter))
            {
                log.Debug("[.OpenMedia.] GetInteractionStateCommand no interactionId in command parameter !");
                return false;
            }

            IOpenMediaInteraction ixn;
            IDictionary<string, string> resultDict = GetInteractionState(parameter, out ixn);

            // Always a dictionary here, possibly empty; a following CanPullInteractionCommand
            // replaces it with a bool.
            parameters["result"] = resultDict;
            if (ixn != null)
            {
                parameters["EsdkOpenMediaInteraction"] = ixn;
            }

            return false;

        }

        public Dictionary<string, string> GetInteractionState(string interactionId, out IOpenMediaInteraction openMediaIxn)
        {
            IChannelManager channelManager = container.Resolve<IChannelManager>();

            IClientChannel channel = null;
            IDevice device = null;

            // Without AgentMultimedia, channel stays null, only a warning is logged, and the
            // returned dictionary is empty.
            if (AgentMultimedia != null)
            {
                // AgentMultimedia try to get document for channelId 
                channel = AgentMultimedia.Channel;
                device = AgentMultimedia.DevicePlace;
            }
            bool unknownInteractionIdentifierFound = false;
            openMediaIxn = null;

            if (channel == null)
            {
                log.WarnFormat("Error getting interaction properties from Interaction Server as there is no channel for Interaction [{0}].", interactionId);
            }
            else if (channel.State == ChannelState.Opened)
            {
                // The service is queried only over an opened channel; in every other channel state
                // the interaction stays null.
                IEnvelope<IOpenMediaInteraction> ixnResponse = openMediaService.GetInteractionProperties(channel, device, interactionId, null);

                if (ixnResponse != null)
                {
                    openMediaIxn = ixnResponse.Body;
                    // A Failure header only sets the flag. If a body came back anyway, its state
                    // is still reported and the flag is not used.
                    if (ixnResponse.Header != null && ixnResponse.Header.State == StateEnum.Failure)
                    {
                        unknownInteractionIdentifierFound = true;
                    }
                }
            }
            else if (channel.Name != null)
            {
                log.WarnFormat("Error getting interaction properties from Interaction Server as channel state [{0}] is not opened for Interaction [{1}].", channel.Name, interactionId);
            }
            else
            {
                log.WarnFormat("Error getting interaction properties from Interaction Server as channel state is not opened for Interaction [{0}].", interactionId);
            }

            Dictionary<string, string> props = new Dictionary<string, string>();

            if (openMediaIxn != null)
            {
                IList<IOpenMediaInteraction> interactions = openMediaService.GetInteractions(interactionId);

                IxnServerInteractionState state = openMediaIxn.IxnServerInteractionState;

                switch (state)
                {
                    case IxnServerInteractionState.OpenMediaIxnUnknown:
                        props.Add("state", "unknown");
                        break;

                    // A non-empty Workbin name sets "queue" to that workbin and "type" to
                    // "workbin", adding only the owner ids that are non-empty. Otherwise "queue"
                    // holds the queue name and "type" is "queue". For example, a workbin with only
                    // an agent id gives state, agentId, queue and type.
                    case IxnServerInteractionState.OpenMediaIxnQueued:
                        props.Add("state", "queued");
                        if (!string.IsNullOrEmpty(openMediaIxn.Workbin))
                        {
                            string agentGroupId = openMediaIxn.AgentGroupId;
                            string placeGroupId = openMediaIxn.PlaceGroupId;
                            string placeId = openMediaIxn.PlaceId;
                            string agentId = openMediaIxn.AgentId;

                            if (!string.IsNullOrEmpty(agentId))
                            {
                                props.Add("agentId", agentId);
                            }
                            if (!string.IsNullOrEmpty(agentGroupId))
                            {
                                props.Add("agentGroupId", agentGroupId);
                            }
                            if (!string.IsNullOrEmpty(placeGroupId))
                            {
                                props.Add("placeGroupId", placeGroupId);
                            }
                            if (!string.IsNullOrEmpty(placeId))
                            {
                                props.Add("placeId", placeId);
                            }

                            props.Add("queue", openMediaIxn.Workbin);
                            props.Add("type", "workbin");
                        }
                        else
                        {
                            props.Add("queue", openMediaIxn.Queue);
                            props.Add("type", "queue");
                        }
                        break;

                    case IxnServerInteractionState.OpenMediaIxnCached:
                        props.Add("state", "cached");
                        break;

                    case IxnServerInteractionState.OpenMediaIxnRouting:
                        props.Add("state", "routing");
                        props.Add("queue", openMediaIxn.Queue);
                        break;

                    case IxnServerInteractionState.OpenMediaIxnHandling:
                        props.Add("state", "handling");
                        // The assignee is stored under "agentId", though the can-pull check
                        // refuses "handling" anyway.
                        props.Add("agentId", openMediaIxn.AssignedTo);
                        break;

                    default:
                        props.Add("state", "unknown");
                        break;
                }
                // Every switch branch adds "state", so this lookup cannot miss.
                log.DebugFormat("IxnId=[{0}] {1}", interactionId, props["state"]);
            }
            else
            {
                if (unknownInteractionIdentifierFound)
                {
                    // Set only when the server answered with a Failure header and no body; in
                    // every other not-found case the dictionary stays empty.
                    props["UnknownInteractionIdentifierSpecified"] = "true";
                }
                log.DebugFormat("IxnId=[{0}] {1}", interactionId, "Interaction Not Found");
            }

            return (props);
        }
    }
}

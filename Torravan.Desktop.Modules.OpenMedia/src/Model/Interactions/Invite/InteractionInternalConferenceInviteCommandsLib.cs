/*
 * Carries out the steps of an internal conference invite on an open-media work item: setting the
 * queue, stamping the owner, placing it in a queue, conferencing an agent, pulling, querying
 * properties and stopping processing. Each command reads its inputs from a shared parameters
 * dictionary under the keys named in its ElementOfCommand attribute. It then makes one
 * openMediaService request with the inherited timeout and reports the outcome to
 * InteractionInternalConferenceInviteManager. Some commands write back into that dictionary
 * (Queue, CorrelatorData), so later readers of the same keys see those values. Execute returns
 * false on success and true when the step fails.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.Context;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite
{
    #region PlaceInQueue
    /// <summary>
    /// The parameters string names each dictionary key the command reads and the type it expects
    /// there, with entries separated by '|'.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite.IInteractionInternalConferenceInvite|
				Queue: System.String|
				Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
				Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection|
				CorrelatorData: System.String")]
    class InteractionInternalConferenceInvitePlaceInQueueCommand 
        : InteractionInternalConferenceInviteCommand
    {
        public InteractionInternalConferenceInvitePlaceInQueueCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Publishes the invite as transmitter, then asks the server to put the current work item
        /// into the queue held under the Queue key, which is the key the set-context-queue command
        /// below writes. A null reply, an error message in the reply header or any exception
        /// returns true; otherwise the result is false.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionInternalConferenceInvitePlaceInQueueCommand");
            // The as cast gives null when CommandParameter is not an invite; a later member access
            // then throws inside the try and ends in the catch.
            IInteractionInternalConferenceInvite interaction = parameters.TryGetValue("CommandParameter") as IInteractionInternalConferenceInvite;
            try
            {
                // PublishedTransmitter runs before the request, so it has already been called even
                // when PlaceInQueue then fails or throws.
                InteractionInternalConferenceInviteManager.PublishedTransmitter(interaction);

                // Each dictionary value goes through an as cast, so a value of the wrong type
                // reaches the service as null.
                IEnvelope<IOpenMediaInteraction> reply = openMediaService.PlaceInQueue(
                    interaction.EntrepriseOpenMediaInteractionCurrent,
                    parameters.TryGetValue("Queue") as string,
                    parameters.TryGetValue("Reason") as KeyValueCollection,
                    parameters.TryGetValue("Extensions") as KeyValueCollection,
                    timeout,
                    parameters.TryGetValue("CorrelatorData") as string);
                // Two failure shapes are told apart only in the log text: no reply at all, or a
                // reply whose header message is named EventError or ErrorEvent. Any other reply
                // counts as success.
                if (reply == null)
                {
                    log.WarnFormat("InteractionInternalConferenceInvitePlaceInQueueCommand failed");
                    return true;
                }
                else if (reply.Header != null && reply.Header.CurrentContext.msg != null
                    && (reply.Header.CurrentContext.msg.Name == "EventError" || reply.Header.CurrentContext.msg.Name == "ErrorEvent"))
                {
                    log.WarnFormat("InteractionInternalConferenceInvitePlaceInQueueCommand returns an error");
                    return true;
                }
            }
            catch (Exception ex)
            {
                log.Error("InteractionInternalConferenceInvitePlaceInQueueCommand PlaceInQueue, Exception", ex);
                return true;
            }
            return false;
        }
    }
    #endregion

    #region InteractionInternalConferenceInviteSetOwnerCommand
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite.IInteractionInternalConferenceInvite")]
    class InteractionInternalConferenceInviteSetOwnerCommand
        : InteractionInternalConferenceInviteCommand
    {
        public InteractionInternalConferenceInviteSetOwnerCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Attaches the key InternalConferenceInviteOwnerId, set to Agent.ConfPerson.EmployeeID, to
        /// the current work item's data. A null reply, an error message in the header or an
        /// exception returns true; otherwise the result is false.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionInternalConferenceInviteSetOwnerCommand");
            IInteractionInternalConferenceInvite interaction = parameters.TryGetValue("CommandParameter") as IInteractionInternalConferenceInvite;
            try
            {
                // A fresh collection per call, so only the entries added below are sent, never
                // data left from an earlier run.
                KeyValueCollection attachedData = new KeyValueCollection();
                attachedData.Add("InternalConferenceInviteOwnerId", Agent.ConfPerson.EmployeeID);
                // Subject is added only when IntercommunicationConferenceToastDebug returns true
                // for this media type; otherwise the owner id is the only attached entry.
                if (OpenMediaOptions.Default.IntercommunicationConferenceToastDebug(interaction.MediaType))
                {
                    attachedData.Add("Subject", "InternalConferenceInvite");
                }

                IEnvelope<IOpenMediaInteraction> reply = openMediaService.SetAttachedData(
                    interaction.EntrepriseOpenMediaInteractionCurrent,
                    attachedData,
                    timeout,
                    null);
                if (reply == null)
                {
                    log.WarnFormat("InteractionInternalConferenceInviteSetOwnerCommand failed");
                    return true;
                }
                else if (reply.Header != null && reply.Header.CurrentContext.msg != null
                    && (reply.Header.CurrentContext.msg.Name == "EventError" || reply.Header.CurrentContext.msg.Name == "ErrorEvent"))
                {
                    log.WarnFormat("InteractionInternalConferenceInviteSetOwnerCommand returns an error");
                    return true;
                }

            }
            catch (Exception ex)
            {
                log.Error("InteractionInternalConferenceInviteSetOwnerCommand PlaceInQueue, Exception", ex);
                return true;
            }

            return false;
        }

    }
    #endregion

    #region InteractionInternalConferenceInviteConferenceAgentCommand
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite.IInteractionInternalConferenceInvite|
                Visibility: System.String|
                Destination: System.String|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class InteractionInternalConferenceInviteConferenceAgentCommand
        : InteractionInternalConferenceInviteCommand
    {
        public InteractionInternalConferenceInviteConferenceAgentCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Conferences the agent named by Destination into the current work item with the requested
        /// visibility. Before the request it registers the invite's owner interaction id with the
        /// manager as auto-answer, when an id exists, and publishes the invite as receiver. Null or
        /// error replies return true, as do exceptions.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionInternalConferenceInviteConferenceAgentCommand");
            IInteractionInternalConferenceInvite interaction = parameters.TryGetValue("CommandParameter") as IInteractionInternalConferenceInvite;
            try
            {
                // A null or empty owner id only skips the auto-answer registration; the conference
                // request still goes out.
                string ownerInteractionId = interaction.GetOwnerInteractionId();
                if (!string.IsNullOrEmpty(ownerInteractionId))
                {
                    InteractionInternalConferenceInviteManager.AddIsAutoAnswerInteraction(ownerInteractionId);
                }

                // Visibility defaults to All. The string is matched case-insensitively, so "VIP"
                // becomes Visibility.Vip. An unknown word such as "public", an empty string or a
                // missing key leaves All.
                Visibility visibility = Visibility.All;
                if (parameters.ContainsKey("Visibility"))
                {
                    string strVisibility = parameters.TryGetValue("Visibility") as string;
                    if (!string.IsNullOrEmpty(strVisibility))
                    {
                        switch (strVisibility.ToLower())
                        {
                            case "all":
                                visibility = Visibility.All;
                                break;
                            case "int":
                                visibility = Visibility.Int;
                                break;
                            case "vip":
                                visibility = Visibility.Vip;
                                break;
                        }
                    }
                }

                // Runs before ConferenceAgent, so the receiver publication has already happened
                // even when the request then fails.
                InteractionInternalConferenceInviteManager.PublishedReceiver(interaction);
                IEnvelope<IOpenMediaInteraction> reply = openMediaService.ConferenceAgent(
                    interaction.EntrepriseOpenMediaInteractionCurrent,
                    parameters.TryGetValue("Destination") as string,
                    visibility,
                    parameters.TryGetValue("Extensions") as KeyValueCollection,
                    timeout);
                if (reply == null)
                {
                    log.WarnFormat("ConferenceAgent failed, {0}", interaction);
                    return true;
                }
                else if (reply.Header != null && reply.Header.CurrentContext.msg != null
                    && (reply.Header.CurrentContext.msg.Name == "EventError" || reply.Header.CurrentContext.msg.Name == "ErrorEvent"))
                {
                    log.WarnFormat("ConferenceAgent returns an error,{0}", interaction);
                    return true;
                }

            }
            catch (Exception ex)
            {
                log.Error("InteractionInternalConferenceInviteConferenceAgentCommand ConferenceAgent, Exception " + interaction, ex);

                // Only the exception path rolls the parameters back through NotePad; a null or
                // error reply returns true without a rollback.
                NotePad.NotePadRollBack(parameters);
                return true;
            }

            return false;
        }

    }
    #endregion

    #region InteractionInternalConferenceInviteStopProcessingCommand
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Enterprise.Model.Interaction.IIOpenMediaInteraction|
				Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
				Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection|
				CorrelatorData: System.String")]
    class InteractionInternalConferenceInviteStopProcessingCommand
        : InteractionInternalConferenceInviteCommand
    {
        public InteractionInternalConferenceInviteStopProcessingCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Stops workflow processing of the given work item, then reports the invite as stopped.
        /// The server call is made only while IsInWorkflow is true; an item outside the workflow
        /// skips it and goes straight to StoppedInvite. A null reply, an error message or an
        /// exception returns true before StoppedInvite is reached, so the manager hears of the stop
        /// only when no failure occurred.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionInternalConferenceInviteStopProcessingCommand");
            // Here CommandParameter is cast to the plain open-media interaction, not to the invite
            // type the other commands take.
            IOpenMediaInteraction interaction = parameters.TryGetValue("CommandParameter") as IOpenMediaInteraction;
            try
            {
                if (interaction.IsInWorkflow)
                {
                    IEnvelope<IOpenMediaInteraction> reply = openMediaService.StopProcessing(
                        interaction,
                        parameters.TryGetValue("Reason") as KeyValueCollection,
                        parameters.TryGetValue("Extensions") as KeyValueCollection,
                        timeout,
                        parameters.TryGetValue("CorrelatorData") as string);
                    if (reply == null)
                    {
                        log.WarnFormat("InteractionInternalConferenceInviteStopProcessingCommand failed");
                        return true;
                    }
                    else if (reply.Header != null && reply.Header.CurrentContext.msg != null
                        && (reply.Header.CurrentContext.msg.Name == "EventError" || reply.Header.CurrentContext.msg.Name == "ErrorEvent"))
                    {
                        log.WarnFormat("InteractionInternalConferenceInviteStopProcessingCommand returns an error");
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("InteractionInternalConferenceInviteStopProcessingCommand StopProcessing, Exception", ex);
                return true;
            }

            // Runs outside the try, after both the workflow and the non-workflow branch, so a
            // successful stop and a skipped stop both report the invite as stopped.
            InteractionInternalConferenceInviteManager.StoppedInvite(interaction.Id);

            return false;
        }

    }
    #endregion

    #region InteractionInternalConferenceInviteGetInteractionPropertiesCommand
    [ElementOfCommand(parameters = @"CommandParameter: System.String")]
    class InteractionInternalConferenceInviteGetInteractionPropertiesCommand
        : InteractionInternalConferenceInviteCommand
    {
        public InteractionInternalConferenceInviteGetInteractionPropertiesCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Fetches the server's current properties for the work item whose id is CommandParameter.
        /// It returns false only when the item's server state is not Error. An error reply or an
        /// empty body reports the invite as stopped, an Error state reports it through Error, and
        /// each of these returns true, as do a null reply and an exception.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionInternalConferenceInviteGetInteractionPropertiesCommand");
            string interactionId = parameters.TryGetValue("CommandParameter") as string;
            try
            {
                IClientChannel channel = null;
                // When Resolve returns null, channel and place stay null and are passed to the
                // service as null.
                IAgentMultimedia agentMM = container.Resolve<IAgentMultimedia>();
                IDevice devicePlace = null;
                if (agentMM != null)
                {
                    channel = agentMM.Channel;
                    devicePlace = agentMM.DevicePlace;
                }

                IEnvelope<IOpenMediaInteraction> reply = openMediaService.GetInteractionProperties(
                    channel,
                    devicePlace,
                    interactionId,
                    null,
                    timeout);
                if (reply == null)
                {
                    log.WarnFormat("InteractionInternalConferenceInviteGetInteractionPropertiesCommand failed");
                    return true;
                }
                else if (reply.Header != null && reply.Header.CurrentContext.msg != null
                    && (reply.Header.CurrentContext.msg.Name == "EventError" || reply.Header.CurrentContext.msg.Name == "ErrorEvent"))
                {
                    log.WarnFormat("InteractionInternalConferenceInviteGetInteractionPropertiesCommand returns an error");
                    // Both error message names mean a stopped invite here, whereas the Pull
                    // command maps ErrorEvent to Error instead.
                    InteractionInternalConferenceInviteManager.StoppedInvite(interactionId);
                    return true;
                }
                else if (reply.Body == null)
                {
                    log.WarnFormat("InteractionInternalConferenceInviteGetInteractionPropertiesCommand returns no interaction");
                    InteractionInternalConferenceInviteManager.StoppedInvite(interactionId);
                    return true;
                }

                IOpenMediaInteraction interaction = reply.Body;

                if (interaction != null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("InteractionInternalConferenceInviteGetInteractionPropertiesCommand {0} State:{1}", interaction.Id, interaction.State.ToString());
                    }

                    // Any server state other than IxnServerInteractionState.Error counts as
                    // success and returns false at once; only the Error state falls through to the
                    // manager's Error call.
                    if (interaction.IxnServerInteractionState != IxnServerInteractionState.Error)
                    { return false; }

                    InteractionInternalConferenceInviteManager.Error(interaction.Id);
                }
            }
            catch (Exception ex)
            {
                log.Error("InteractionInternalConferenceInviteGetInteractionPropertiesCommand StopProcessing, Exception", ex);
                return true;
            }

            // Reached after an Error state has been reported, so a work item in error returns true
            // like the failure paths above.
            return true;
        }

    }
    #endregion

    #region InteractionInternalConferenceInvitePullCommand
    [ElementOfCommand(parameters = @"CommandParameter: System.String|
									   Source: System.String|
									   OwnerInteractionId System.String")]
    class InteractionInternalConferenceInvitePullCommand
        : InteractionInternalConferenceInviteCommand
    {
        public InteractionInternalConferenceInvitePullCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Pulls the invited work item to this agent. An exception here is logged, the invite is
        /// marked as failed and the method returns true.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionInternalConferenceInvitePullCommand");
            try
            {
                // Read inside the try; the catch reads CommandParameter again, because this local
                // is not in scope there.
                string interactionId = parameters.TryGetValue("CommandParameter") as string;
                IClientChannel channel = null;
                IAgentMultimedia agentMM = container.Resolve<IAgentMultimedia>();
                IDevice devicePlace = null;
                if (agentMM != null)
                {
                    channel = agentMM.Channel;
                    devicePlace = agentMM.DevicePlace;
                }


                // context stays null unless Source is exactly "Transmitter" (the comparison is
                // case-sensitive) and the OwnerInteractionId key exists. In that case context
                // carries the stored owner id, which may itself be null.
                IDictionary<string, object> context = null;
                string source = parameters.TryGetValue("Source") as string;
                if (source == "Transmitter"
                    && parameters.ContainsKey("OwnerInteractionId"))
                {
                    context = new Dictionary<string, object>()
                    {
                        {"OwnerInteractionId", parameters["OwnerInteractionId"]}
                    };
                }

                string correlatorData = parameters.TryGetValue("CorrelatorData") as string;
                // Registers a Pull context named CommandSilentInternalConferenceInviteContext,
                // passing any incoming CorrelatorData, and keeps the returned string as the new
                // correlator data. Writing it back into parameters lets later readers of the
                // dictionary see it, and Pull below reads it from there.
                correlatorData = container.Resolve<IContextManager>().AddContext(
                 correlatorData, "CommandSilentInternalConferenceInviteContext",
                    new CommandInternalConferenceInviteContext()
                    {
                        Command = CommandInternalConferenceInviteContextCommand.Pull,
                        Context = context
                    });
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Set CommandSilentInternalConferenceInviteContext {0} for the Interaction {1}", correlatorData, interactionId);
                }
                parameters["CorrelatorData"] = correlatorData;

                IEnvelope<IOpenMediaInteraction> reply = null;
                reply = openMediaService.Pull(
                    channel,
                    devicePlace,
                    interactionId,
                    null,
                    null,
                    timeout,
                    parameters.TryGetValue("CorrelatorData") as string);
                // A missing reply is reported to the manager as an error, not as a stopped invite.
                if (reply == null)
                {
                    log.WarnFormat("InteractionInternalConferenceInvitePullCommand failed");

                    InteractionInternalConferenceInviteManager.Error(interactionId);
                    return true;
                }
                else if (reply.Header != null && reply.Header.CurrentContext.msg != null
                    && (reply.Header.CurrentContext.msg.Name == "EventError" || reply.Header.CurrentContext.msg.Name == "ErrorEvent"))
                {
                    // The two error names map differently: EventError reports the invite as
                    // stopped, and ErrorEvent reports it as an error.
                    if (reply.Header.CurrentContext.msg.Name == "EventError")
                    {
                        InteractionInternalConferenceInviteManager.StoppedInvite(interactionId);
                    }
                    else
                    {
                        InteractionInternalConferenceInviteManager.Error(interactionId);
                    }
                    log.WarnFormat("InteractionInternalConferenceInvitePullCommand returns an error");
                    return true;
                }

            }
            catch (Exception ex)
            {
                log.Error("InteractionInternalConferenceInvitePullCommand , Exception", ex);
                // The id is read from parameters again; if CommandParameter is not a string, Error
                // is called with null.
                InteractionInternalConferenceInviteManager.Error(parameters.TryGetValue("CommandParameter") as string);
                return true;
            }

            return false;
        }

    }
    #endregion

    #region InteractionInternalConferenceInviteSetContextQueueCommand
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite.IInteractionInternalConferenceInvite|
			System.String: Queue, output parameter")]
    class InteractionInternalConferenceInviteSetContextQueueCommand
        : InteractionInternalConferenceInviteCommand
    {
        public InteractionInternalConferenceInviteSetContextQueueCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Looks up the routing base queue configured for the invite's media type and stores it
        /// under Queue as this command's output. With no queue configured, it logs, publishes an
        /// AlertError for the invite's CaseId with Id RoutingBase.OpenMedia.Queue and Target Text,
        /// and returns true without writing Queue. Unlike the other commands it has no try block,
        /// so an exception, such as one from a null CommandParameter, leaves Execute.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionInternalConferenceInviteSetContextQueueCommand");
            IInteractionInternalConferenceInvite interaction = parameters.TryGetValue("CommandParameter") as IInteractionInternalConferenceInvite;

            string queue = OpenMediaOptions.Default.IntercommunicationWorkItemRoutingBasePoint(interaction.MediaType);
            if (string.IsNullOrEmpty(queue))
            {
                log.ErrorFormat("Impossible, the Routing Based Interaction Queue is not defined for the interaction '{0}'", interaction);
                string caseId = interaction.CaseId;
                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(caseId)
                {
                    Id = "RoutingBase.OpenMedia.Queue",
                    Target = "Text"
                });
                return true;
            }

            // Overwrites any Queue value already in the dictionary, including one set by a caller.
            parameters["Queue"] = queue;

            return false;
        }

    }
    #endregion

    /// <summary>
    /// Settable implementation of IExtendedAction that holds a parameter dictionary and four
    /// command names, with no logic of its own; every property starts out null.
    /// </summary>
    class ExtendAction : IExtendedAction
    {
        #region IExtendedAction Members

        public IDictionary<string, object> Parameters { get; set; }
        public string ErrorCommand { get; set; }
        public string BeginCommand { get; set; }
        public string EndCommand { get; set; }
        public string ExpirationCommand { get; set; }

        #endregion
    }
}

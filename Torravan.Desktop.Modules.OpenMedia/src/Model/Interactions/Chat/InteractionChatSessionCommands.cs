/*
 * Commands of a chat interaction's lifecycle. Accept builds the interaction's chat channel only
 * when it has none, registers it with the interaction manager, then sends the accept with a
 * JoinChat context; Join runs the reconnect base command and keeps the interaction's join status
 * up to date. Decline and the two disconnect commands take their behaviour wholly from their base
 * classes. DisconnetChatSessionChannelCommand undoes the channel set-up of Accept: it unregisters
 * the channel, disconnects it and deletes it by name. In the Execute methods shown, false means
 * success and true means failure; Join names that result "stop".
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.OpenMediaUtils;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Protocols;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.WebMedia.Protocols;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    /// <summary>
    /// Accepts a chat: builds the channel to the chat server the interaction names, then accepts
    /// the interaction. The join is asked for through a JoinChat context: once the accepted
    /// interaction is back (Held), the interaction connects the channel and runs
    /// "InteractionChatJoinChat" when it opens.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat")]
    class InteractionChatAcceptCommand : InteractionChatCommand
    {
        public InteractionChatAcceptCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Returns false only when the accept request got a reply that is not an error. A missing
        /// interaction also ends here with true: the null dereference below throws into the catch.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionChatAcceptCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionChat;
            try
            {
                // The channel is built once per interaction; a repeated accept reuses the existing
                // channel and goes straight to the accept request.
                if (interaction.ChatChannel == null)
                {
                    var protocol = new BasicChatProtocol(GetNewEndPoint(interaction));
                    protocol.AutoRegister = true;
                    protocol.UserNickname = Agent.UserName;
                    protocol.UserType = Platform.WebMedia.Protocols.BasicChat.UserType.Agent;
                    protocol.PersonId = Agent.ConfPerson.EmployeeID;
                    // Offset of the local time zone right now, in whole minutes; for example
                    // UTC+02:00 gives 120.
                    protocol.TimeZoneOffset = (int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes;
                    // The interaction keeps the same nickname and person id the protocol registers
                    // with.
                    interaction.MyNickName = protocol.UserNickname;
                    interaction.MyPersonId = protocol.PersonId;

                    var channelManager = container.Resolve<IChannelManager>();
                    // Stays null unless TLS, an encoding or the helpers below produce one; a null
                    // configuration means Configure is never called and the protocol keeps its
                    // defaults.
                    KeyValueConfiguration configuration = null;
                    string host = interaction.GetAllAttachedData().GetAsString(ChatServerHost);
                    // The "tls" comparison is exact, so a value in another letter case does not
                    // select TLS.
                    if (interaction.GetAllAttachedData().GetAsString(ChatServerConnType) == TLS)
                    {
                        configuration = channelManager.GetTLSConfigurationByHostName(host);
                        // Without a TLS configuration for the host the error is only logged, and
                        // the channel is built without TLS settings.
                        if (configuration == null)
                            log.ErrorFormat("Impossible to use TLS configuration, {0}", interaction);
                    }
                    var encoding = channelManager.GetNonUnicodeConnectionEncoding();
                    if (!string.IsNullOrEmpty(encoding))
                    {
                        // The encoding needs a configuration to go into, so an empty one is made
                        // when TLS did not provide one.
                        if (configuration == null)
                            configuration = new KeyValueConfiguration(new Platform.Commons.Collections.KeyValueCollection());
                        configuration.SetOption("string-attribute-encoding", encoding);
                    }
                    // Each helper takes the current configuration, possibly null, and returns the
                    // one to use from then on.
                    configuration = ChatServerHelper.ConfigureAddp(configuration, interaction, log);
                    configuration = ChatServerHelper.ConfigureIpv6(configuration, interaction, log);
                    if (configuration != null)
                        protocol.Configure(configuration);

                    // The Guid makes the name unique, e.g. "ChatChannel<id>_<guid>", so two
                    // channels built for the same interaction never share a name.
                    string name = string.Format("ChatChannel{0}_{1}", interaction.InteractionId, Guid.NewGuid());
                    channelService.CreateChannel(name, protocol);
                    // The channel is fetched back by the name it was created under;
                    // DisconnetChatSessionChannelCommand later deletes it by that same name.
                    IClientChannel chatChannel = channelService.GetChannel(name);
                    interaction.ChatChannel = chatChannel;
                    protocol.EnableLogging(container.Resolve<Torravan.Desktop.Modules.Core.Trace.ILoggerManager>().GetLogger("PSDK.ChannelService.ChatChannel"));
                    // Paired with UnregisterExternalChannel in DisconnetChatSessionChannelCommand.
                    container.Resolve<IInteractionManager>().RegisterExternalChannel(chatChannel, chatService);
                    // Each protocol command set is added only when its key is missing.
                    if (!chatChannel.EnterpriseProtocols.ContainsKey("openmedia"))
                        chatChannel.EnterpriseProtocols.Add("openmedia", OpenMediaProtocolRequest.CreateCommands("multimediaControl"));
                    if (!chatChannel.EnterpriseProtocols.ContainsKey("webmedia"))
                        chatChannel.EnterpriseProtocols.Add("webmedia", WebMediaProtocolRequest.CreateCommands("webmediaControl"));
                }

                // The correlator data AddContext returns is sent with the accept, which ties the
                // server's answer to the stored JoinChat step.
                string correlatorData = container.Resolve<IContextManager>().AddContext(parameters.TryGetValue("CorrelatorData") as string,
                    "CommandChatContext", new CommandChatContext { State = InteractionStateType.Held, Command = CommandChatContextCommand.JoinChat });
                var result = openMediaService.AcceptInteraction(interaction.EntrepriseOpenMediaInteractionCurrent,
                    parameters.TryGetValue("Extensions") as Platform.Commons.Collections.KeyValueCollection, timeout, correlatorData);
                // A null reply counts as a failure, but only a warning is logged.
                if (result == null)
                {
                    log.WarnFormat("AcceptInteraction failed, {0}", interaction);
                    return true;
                }
                // An error reply is recognised by its message name; either "EventError" or
                // "ErrorEvent" counts as a failure.
                if (result.Header != null && result.Header.CurrentContext.msg != null
                    && (result.Header.CurrentContext.msg.Name == "EventError" || result.Header.CurrentContext.msg.Name == "ErrorEvent"))
                {
                    log.WarnFormat("AcceptInteraction returns an error,{0}", interaction);
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                log.Error("InteractionChatAcceptCommand Accept, Exception " + interaction, e);
                return true;
            }
        }
    }

    /// <summary>
    /// Joins the chat session on the interaction's (now open) chat channel.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat")]
    class InteractionChatJoinCommand : InteractionChatReconnectCommand
    {
        public InteractionChatJoinCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// The status is set to InProgress before the reconnect runs. If the base reports failure
        /// and nothing changed the status in the meantime, it becomes NoConnectionEstablished; a
        /// status set during the base call is kept.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            var interaction = parameters.TryGetValue("CommandParameter") as IInteractionChat;
            if (interaction != null)
                interaction.StatusActionJoin = StateActionJoin.InProgress;
            bool stop = base.Execute(parameters, progressUpdater);
            if (stop && interaction != null && interaction.StatusActionJoin == StateActionJoin.InProgress)
                interaction.StatusActionJoin = StateActionJoin.NoConnectionEstablished;
            return stop;
        }
    }

    /// <summary>
    /// Declines the chat invitation at the interaction server.
    /// </summary>
    class InteractionChatDeclineCommand : InteractionOpenMediaDeclineCommand
    {
        public InteractionChatDeclineCommand(IUnityContainer container)
            : base(container)
        {
        }
    }

    /// <summary>
    /// Ends the agent's part in the chat: releases the agent's party from the session.
    /// </summary>
    class InteractionChatDisconnectCommand : InteractionChatReleaseMyPartyCommand
    {
        public InteractionChatDisconnectCommand(IUnityContainer container)
            : base(container)
        {
        }
    }

    /// <summary>
    /// Ends a coaching supervisor's part in a monitored chat.
    /// </summary>
    class InteractionChatDisconnectCoachedCommand : InteractionChatReleaseMyPartyCommand
    {
        public InteractionChatDisconnectCoachedCommand(IUnityContainer container)
            : base(container)
        {
        }
    }

    /// <summary>
    /// Closes and deletes a chat session channel once the chat no longer needs it.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Enterprise.Model.Channel.IClientChannel")]
    class DisconnetChatSessionChannelCommand : InteractionChatCommand
    {
        public DisconnetChatSessionChannelCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Returns true with nothing done when the parameter is not a channel. The steps run in
        /// reverse order of Accept: unregister from the interaction manager, disconnect, then
        /// delete by name. An exception stops the remaining steps and returns true.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("DisconnetChatSessionChannelCommand");
            var channel = parameters.TryGetValue("CommandParameter") as IClientChannel;
            if (channel == null)
                return true;
            try
            {
                container.Resolve<IInteractionManager>().UnregisterExternalChannel(channel, chatService);
                channelService.Disconnect(channel);
                channelService.DeleteChannel(channel.Name);
                return false;
            }
            catch (Exception e)
            {
                log.Error("DisconnetChatSessionChannelCommand Disconnect " + channel.Name + ", Exception", e);
                return true;
            }
        }
    }
}

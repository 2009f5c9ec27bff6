/*
 * Implements the agent-side SMS commands that a command chain runs against an SMS interaction:
 * accepting it, sending a message, releasing the agent's party, tearing down a session channel and
 * flagging auto-close. A shared base class resolves the logger, the agent and the open-media,
 * chat, SMS and channel services from the Unity container in its constructor. Each subclass reads
 * its target from the "CommandParameter" entry of the parameters dictionary. Plain "sms"/"mms"
 * interactions go through the open-media service alone. An "smssession" interaction gets its own
 * chat-protocol channel, which Accept creates, connects and joins and the disconnect command
 * unregisters, disconnects and deletes. The auto-close commands only write an
 * "AutoCloseInteraction" flag into the shared parameters, and the release command reads that flag
 * to attach a close-interaction context to its request.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Protocols;
using Torravan.Enterprise.Services;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Base for the SMS commands: it holds the services every subclass needs and has a default
    /// Execute that does nothing and returns false, so subclasses only override Execute.
    /// </summary>
    class InteractionSmsCommand : IElementOfCommand
    {
        /// <summary>
        /// Key of the attached-data entry that holds the host name of the server for an SMS
        /// session; Accept reads it before building the session channel.
        /// </summary>
        protected const string ChatServerHost = "ChatServerHost";
        /// <summary>
        /// Key of the attached-data entry that holds the session server port, read as a string and
        /// copied unchanged into the server information.
        /// </summary>
        protected const string ChatServerPort = "ChatServerPort";
        /// <summary>
        /// Key of the attached-data entry that holds the connection type; Accept compares that
        /// value with TLS to decide whether to look up a TLS configuration.
        /// </summary>
        protected const string ChatServerConnType = "ChatServerConnType";
        /// <summary>
        /// Connection-type value that turns on the TLS lookup; the comparison uses ==, so it
        /// matches this exact lower-case text only.
        /// </summary>
        protected const string TLS = "tls";
        /// <summary>
        /// Timeout argument passed to both AcceptInteraction calls and to ReleaseParty.
        /// </summary>
        protected const int timeout = 10000;

        /// <summary>
        /// Kept after construction so that subclasses can resolve more services when they execute,
        /// such as server information, the channel manager or the interaction manager.
        /// </summary>
        protected readonly IUnityContainer container;
        /// <summary>
        /// Child logger named after the base class and shared by all subclasses, so every subclass
        /// logs under the "InteractionSmsCommand" child name.
        /// </summary>
        protected ILogger gr;
        /// <summary>
        /// Read-only alias that returns the same logger as gr.
        /// </summary>
        protected ILogger _log { get { return gr; } }
        protected IOpenMediaService openMediaService;
        protected IChatService chatService;
        protected ISMSService smsService;
        protected IChannelService channelService;

        /// <summary>
        /// Resolves all dependencies up front. The container must already hold registrations for
        /// ILogger, IAgent and IEnterpriseServiceProvider, and the provider must hold the four
        /// named services, or construction fails before any Execute runs.
        /// </summary>
        public InteractionSmsCommand(IUnityContainer container)
        {
            this.container = container;
            gr = container.Resolve<ILogger>();
            // Replaces the root logger with a child logger, so the root logger is no longer kept
            // after this line.
            gr = gr.CreateChildLogger("InteractionSmsCommand");
            Agent = container.Resolve<IAgent>();

            // The enterprise services are looked up by name through this provider, not through the
            // Unity container itself.
            IEnterpriseServiceProvider service = container.Resolve<IEnterpriseServiceProvider>();
            openMediaService = service.Resolve<IOpenMediaService>("openmediaService");
            chatService = service.Resolve<IChatService>("chatService");
            smsService = service.Resolve<ISMSService>("smsService");
            channelService = service.Resolve<IChannelService>("channelService");
        }

        /// <summary>
        /// Gets or sets the agent.
        /// </summary>
        /// <value>The agent.</value>
        public IAgent Agent { get; set; }

        /// <summary>
        /// Gets or sets the name of the command.
        /// </summary>
        /// <value>The Name.</value>
        public virtual string Name { get; set; }


        /// <summary>
        /// Default for a command that has nothing to do: it ignores its inputs and returns false.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return false;
        }
    }

    /// <summary>
    /// Declares that the command chain passes an IInteractionSms under the key "CommandParameter".
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.IInteractionSms")]
    class InteractionSmsAcceptCommand : InteractionSmsCommand
    {
        public InteractionSmsAcceptCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Accepts the interaction according to its MediaType. For "sms"/"mms" it only calls
        /// AcceptInteraction. For "smssession" it builds and connects a dedicated channel, accepts
        /// the interaction, joins the chat and records the outcome in StatusActionJoin. Any other
        /// media type falls straight through to Succes. Failures are logged and return true. Only
        /// the sms/mms success path returns false.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            gr.Info("InteractionSmsAcceptCommand");
            // TryGetValue followed by as gives null when the key is missing or holds another type.
            // A null interaction then throws on its first member access and ends in the catch
            // block.
            IInteractionSms interaction = parameters.TryGetValue("CommandParameter") as IInteractionSms;
            try
            {
                // Page-mode SMS and MMS need only the open-media accept; no channel is created and
                // StatusActionJoin is left unchanged.
                if (interaction.MediaType == "sms" || interaction.MediaType == "mms")
                {
                    // A null envelope means no reply came back and is treated as failure.
                    var envAccOpenMediaInteraction = openMediaService.AcceptInteraction(interaction.EntrepriseOpenMediaInteractionCurrent, null, timeout);
                    if (envAccOpenMediaInteraction == null)
                    {
                        gr.WarnFormat("AcceptInteraction failed, {0}", interaction);
                        return true;
                    }
                    // A reply whose current-context message is named "EventError" or "ErrorEvent"
                    // is a server-side failure even though an envelope arrived; both spellings are
                    // checked.
                    if (envAccOpenMediaInteraction.Header != null && envAccOpenMediaInteraction.Header.CurrentContext.msg != null)
                    {
                        if (envAccOpenMediaInteraction.Header.CurrentContext.msg.Name == "EventError" || envAccOpenMediaInteraction.Header.CurrentContext.msg.Name == "ErrorEvent")
                        {
                            gr.WarnFormat("AcceptInteraction returns an error,{0}", interaction);
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    // Session-mode SMS works like a chat: the agent has to register on a separate
                    // session server reached through its own channel before the chat can be
                    // joined.
                    if (interaction.MediaType == "smssession")
                    {
                        // Host, port and connection type come from the interaction's attached
                        // data; a missing key leaves whatever GetAsString returns for it.
                        KeyValueCollection allAttached = interaction.GetAllAttachedData();
                        string host = allAttached.GetAsString(ChatServerHost);
                        string port = allAttached.GetAsString(ChatServerPort);
                        string connType = allAttached.GetAsString(ChatServerConnType);

                        //set sms session server information
                        IServerInformation smsSessionServerInformation = container.Resolve<IServerInformation>();
                        // The host and server information objects are resolved from the container
                        // and filled in before the server-information manager uses them.
                        IServerHost smsSessionServerHost = container.Resolve<IServerHost>();
                        smsSessionServerHost.Name = host;
                        smsSessionServerInformation.Host = smsSessionServerHost;
                        smsSessionServerInformation.Port = port;

                        //Manage the connected server as it is done for chat channel
                        IServerInformationManager serverInformationManager = container.Resolve<IServerInformationManager>();
                        serverInformationManager.UpdateConnectedServerInformation(smsSessionServerInformation);

                        //To get url to use for WebMedia protocol
                        Torravan.Platform.WebMedia.Protocols.BasicChatProtocol protocol = new Torravan.Platform.WebMedia.Protocols.BasicChatProtocol(
                                        new Torravan.Platform.Commons.Protocols.Endpoint(new Uri("tcp://" + smsSessionServerInformation.ConnectedHost.Name + ":" + smsSessionServerInformation.ConnectedPort)));

                        
                        //set the auto Register to sms session server
                        protocol.AutoRegister = true;

                        //set Nickname for registration on sms session server
                        protocol.UserNickname = Agent.UserName;

                        // The agent's nickname, user type, person id and time-zone offset are all
                        // set on the protocol before any configuration or connection, because it
                        // registers itself automatically with AutoRegister.
                        protocol.UserType = Platform.WebMedia.Protocols.BasicChat.UserType.Agent;

                        //set the PersonId for registration on sms session server
                        protocol.PersonId = Agent.ConfPerson.EmployeeID;

                        // To get timezone offset in minutes for registration on sms session server 
                        TimeZone localZone = TimeZone.CurrentTimeZone;
                        // The offset is taken for the current local time, so it includes any
                        // daylight-saving shift in effect now; for example UTC+2 gives 120.
                        var timezoneOffsetInMinutes = localZone.GetUtcOffset(DateTime.Now).TotalMinutes;

                        // The cast truncates toward zero; a +5:30 zone gives 330.0, which becomes
                        // 330.
                        Int32 timezoneOffsetAsInt32 = (Int32)timezoneOffsetInMinutes;
                        protocol.TimeZoneOffset = timezoneOffsetAsInt32;

                        //Initialize the agent sms session user id (valid only for the current interaction)
                        interaction.MySmsSessionPersonId = protocol.PersonId;

                        // The session channel logs through its own named logger, separate from gr;
                        // it is attached to the protocol after the channel is created.
                        ILogger smsSessionLogger = container.Resolve<Torravan.Desktop.Modules.Core.Trace.ILoggerManager>().GetLogger("PSDK.ChannelService.SmsSessionChannel");

                        // ----------------------- Channel Security - BEGIN -----------------------
                        // In case of channel security must be enabled, we need to update the configuration of the application, 
                        // Either to update the dns host we are connecting to, if TLS is configured on this dns
                        // Or to add TLS section as secure connection need by default.
                        Torravan.Platform.Commons.Connection.Configuration.KeyValueConfiguration configBasicChatChannel = null; 
                        // The channel manager provides both the TLS lookup and the connection
                        // encoding used below.
                        var smsSessionChannelSecurityConfiguration = container.Resolve<IChannelManager>();
                        // Only an exact "tls" value leads to a lookup. Any other value, including
                        // null, leaves the configuration null at this point.
                        if (connType == TLS)
                        {
                            gr.InfoFormat("The sms session needs TLS configuration, {0}", interaction);
                            // The TLS configuration is looked up by the same host name read from
                            // the attached data.
                            configBasicChatChannel = smsSessionChannelSecurityConfiguration.GetTLSConfigurationByHostName(host);
                            if (configBasicChatChannel == null)
                            {
                                // A failed TLS lookup is only logged. Setup goes on with a null
                                // configuration, which the encoding step or the ADDP and IPv6
                                // helpers may still replace.
                                gr.ErrorFormat("Impossible to use TLS configuration, {0}", interaction);
                            }
                        }
                        // ----------------------- Channel Security - END -----------------------

                        var smsSessionChannelEncoding = smsSessionChannelSecurityConfiguration.GetNonUnicodeConnectionEncoding();
                        // An empty or null encoding adds nothing. Otherwise the option is added to
                        // the TLS configuration when there is one, or to a new empty
                        // configuration.
                        if (!string.IsNullOrEmpty(smsSessionChannelEncoding))
                        {
                            // A new configuration is created only when none came from TLS, so the
                            // TLS settings are kept and extended, not replaced.
                            if (configBasicChatChannel == null)
                            {
                                configBasicChatChannel = new Torravan.Platform.Commons.Connection.Configuration.KeyValueConfiguration(new Torravan.Platform.Commons.Collections.KeyValueCollection());
                            }
                            // The debug check keeps the message from being formatted when debug
                            // logging is off.
                            if (gr.IsDebugEnabled)
                            {
                                gr.DebugFormat("The sms session used encoding '{0}', {1}", smsSessionChannelEncoding, interaction);
                            }
                            // The encoding goes under the "string-attribute-encoding" option key.
                            configBasicChatChannel.SetOption("string-attribute-encoding", smsSessionChannelEncoding);
                        }

                        // ----------------------- ADDP Manager - BEGIN -----------------------
                        configBasicChatChannel = Desktop.Modules.OpenMedia.OpenMediaUtils.ChatServerHelper.ConfigureAddp(configBasicChatChannel, interaction, gr); 
                        // ----------------------- ADDP Manager - END -----------------------

                        // ----------------------- IPv6 enabled - BEGIN -----------------------
                        configBasicChatChannel = Desktop.Modules.OpenMedia.OpenMediaUtils.ChatServerHelper.ConfigureIpv6(configBasicChatChannel, interaction, gr); 
                        // ----------------------- IPv6 enabled - END -----------------------
                        
                        if (configBasicChatChannel != null)
                        {
                            // Configuration is applied only when one of the earlier steps produced
                            // it; with no TLS, no encoding and null from both helpers, the
                            // protocol keeps its defaults.
                            protocol.Configure(configBasicChatChannel);
                        }

                        // A fresh GUID keeps the channel name unique even when the same
                        // interaction is accepted more than once.
                        string channelUniqueIdentifier = Guid.NewGuid().ToString();
                        // For interaction id "42" this gives "SessionChatChannel42_" followed by
                        // the GUID text.
                        string nameSessionChatChannel = string.Format("SessionChatChannel{0}_{1}", interaction.InteractionId, channelUniqueIdentifier);

                        // The channel service owns the channel under this name; it is read back by
                        // the same name and stored on the interaction, so later commands can
                        // release or disconnect it.
                        channelService.CreateChannel(nameSessionChatChannel, protocol);
                        Torravan.Enterprise.Model.Channel.IClientChannel smsSessionChannel = channelService.GetChannel(nameSessionChatChannel);
                        interaction.SmsSessionChannel = smsSessionChannel;

                        // Enable centralized log system.
                        protocol.EnableLogging(smsSessionLogger);

                        // The channel is registered with the interaction manager together with the
                        // chat service before Connect, so the manager already holds the channel by
                        // the time it connects.
                        container.Resolve<IInteractionManager>().RegisterExternalChannel(smsSessionChannel, chatService);

                        // Connect runs before the protocol entries are added and before the accept
                        // and join requests that use this channel.
                        channelService.Connect(smsSessionChannel);

                        // We have to let know to EAPI protocols that ESP will be used through this channel
                        if (!smsSessionChannel.EnterpriseProtocols.ContainsKey("openmedia"))
                        {
                            // Each entry is added only if missing, so running this again on the
                            // same channel adds no duplicate keys.
                            smsSessionChannel.EnterpriseProtocols.Add("openmedia", OpenMediaProtocolRequest.CreateCommands("multimediaControl"));
                            gr.Debug("Add Enterprise Protocol openmedia");
                        }
                        if (!smsSessionChannel.EnterpriseProtocols.ContainsKey("webmedia"))
                        {
                            smsSessionChannel.EnterpriseProtocols.Add("webmedia", WebMediaProtocolRequest.CreateCommands("webmediaControl"));
                            gr.Debug("Add Enterprise Protocol webmedia");
                        }

                        // The open-media accept runs only after the session channel is connected;
                        // unlike the sms/mms branch, a failure here leaves the created channel in
                        // place.
                        var envAccOpenMediaInteraction = openMediaService.AcceptInteraction(interaction.EntrepriseOpenMediaInteractionCurrent, null, timeout);
                        if (envAccOpenMediaInteraction == null)
                        {
                            gr.WarnFormat("AcceptInteraction failed, {0}", interaction);
                            return true;
                        }
                        // An offline body means the session peer is not connected; the join is
                        // skipped and the status shows that no connection was made.
                        if (envAccOpenMediaInteraction.Body != null && !envAccOpenMediaInteraction.Body.IsOnline)
                        {
                            interaction.StatusActionJoin = StateActionJoin.NoConnectionEstablished;
                            gr.WarnFormat("The SMS interaction is Offline,{0}", interaction);
                            return true;
                        }
                        if (envAccOpenMediaInteraction.Header != null && envAccOpenMediaInteraction.Header.CurrentContext.msg != null)
                        {
                            if (envAccOpenMediaInteraction.Header.CurrentContext.msg.Name == "EventError" || envAccOpenMediaInteraction.Header.CurrentContext.msg.Name == "ErrorEvent")
                            {
                                gr.WarnFormat("AcceptInteraction returns an error,{0}", interaction);
                                return true;
                            }
                        }

                        // Marks the join as started before the blocking Join call, so the status
                        // already reads InProgress while the call runs.
                        interaction.StatusActionJoin = StateActionJoin.InProgress;

                        // Joins the chat over the session channel, using the interaction id and
                        // the open-media interaction's visibility mode; both trailing text
                        // arguments are empty.
                        var envJoinChatInteraction = chatService.Join(interaction.EntrepriseInteractionCurrent.Id,
                            smsSessionChannel, interaction.EntrepriseOpenMediaInteractionCurrent.VisibilityMode, "", "");

                        // A null join reply marks no connection and writes "Join" under the
                        // "ErrorEvent" key of UserData.
                        if (envJoinChatInteraction == null)
                        {
                            interaction.StatusActionJoin = StateActionJoin.NoConnectionEstablished;
                            interaction.UserData["ErrorEvent"] = "Join";
                            gr.WarnFormat("Join failed, {0}", interaction);
                            return true;
                        }
                        if (envJoinChatInteraction.Header != null && envJoinChatInteraction.Header.CurrentContext.msg != null)
                        {
                            if (envJoinChatInteraction.Header.CurrentContext.msg.Name == "EventError" || envJoinChatInteraction.Header.CurrentContext.msg.Name == "ErrorEvent")
                            {
                                // The two error names lead to different states: "ErrorEvent" is a
                                // lost connection that also records "Join" in UserData, and
                                // "EventError" sets the general Error state.
                                if (envJoinChatInteraction.Header.CurrentContext.msg.Name == "ErrorEvent")
                                {
                                    interaction.StatusActionJoin = StateActionJoin.NoConnectionEstablished;
                                    interaction.UserData["ErrorEvent"] = "Join";
                                }
                                else
                                {
                                    interaction.StatusActionJoin = StateActionJoin.Error;
                                }
                                gr.WarnFormat("Join returns an error,{0}", interaction);
                                return true;
                            }
                        }
                    }
                }
                // Reached after a successful session join, and also by any media type that is none
                // of "sms", "mms" or "smssession".
                interaction.StatusActionJoin = StateActionJoin.Succes;
                return true;
            }
            catch (Exception e)
            {
                // Every exception, including a null interaction, is logged with the interaction
                // text and returns true, like the other failure paths.
                gr.Error("InteractionChatAcceptCommand Accept, Exception " + interaction, e);
                return true;
            }
        }
    }

    /// <summary>
    /// Declares the expected inputs: the SMS interaction, a visibility string and the message text.
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.IInteractionSms|
                Visibility: System.String|
                Message: System.String")]
    class InteractionSmsSendMessageCommand : InteractionSmsCommand
    {
        /// <summary>
        /// Injected through the constructor and kept in a field; Execute itself does not read it.
        /// </summary>
        Torravan.Desktop.Modules.Core.Utils.Context.IContextManager contextManager;
        /// <summary>
        /// Used to look up the follow-up command chains that build and send the outgoing SMS.
        /// </summary>
        ICommandManager commandManager;


        public InteractionSmsSendMessageCommand(IUnityContainer container, Torravan.Desktop.Modules.Core.Utils.Context.IContextManager contextManager,
             ICommandManager commandManager) :
            base(container)
        {
            this.contextManager = contextManager;
            this.commandManager = commandManager;
        }

        /// <summary>
        /// Sends agent text. A session interaction sends directly over chat. For page-mode sms/mms,
        /// the subtype picks a reply chain for an inbound message or a send-new chain for an
        /// outbound one. Other subtypes and media types do nothing. Returns false unless an
        /// exception is caught.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            gr.Info("InteractionSmsSendMessageCommand");
            IInteractionSms interaction = parameters.TryGetValue("CommandParameter") as IInteractionSms;


            try
            {
                switch (interaction.MediaType)
                {
                    case "smssession":
                        // Visibility and message are read from the parameters as strings; a
                        // missing key passes null on to GetVisibility and SendMessage.
                        chatService.SendMessage(interaction.EntrepriseSmsSessionInteractionCurrent,
                            Chat.InteractionChatCommand.GetVisibility(parameters.TryGetValue("Visibility") as string),
                            parameters.TryGetValue("Message") as string, MessageContentType.TextPlain);
                        break;
                    case "sms":
                    case "mms":
                        // The subtype of the current SMS interaction picks the path; subtypes
                        // other than "InboundNew" and "OutboundNew" send nothing.
                        switch (interaction.EntrepriseSmsInteractionCurrent.IdType.Subtype)
                        {
                            case "InboundNew":
                                {
                                    var args = new Dictionary<string, object> { };
                                    IMediaOpenMedia mediaOpenMedia = null;
                                    // With no sms media available, mediaOpenMedia stays null and
                                    // the reply is still built with a null CommandParameter.
                                    IList<IMedia> mediaList = Agent.GetAvailableMedia("sms");
                                    if (mediaList.Count > 0)
                                    {
                                        // Only the first available media bundle is used.
                                        IMediaBundleOpenMedia mediaBundle = mediaList.First() as IMediaBundleOpenMedia;
                                        mediaOpenMedia = mediaBundle.GetMedia("sms") as IMediaOpenMedia;
                                        if (mediaOpenMedia == null)
                                        {
                                            // Returns true without building a reply when the first
                                            // bundle has no sms media.
                                            return true;
                                        }
                                    }

                                    args["ParentInteraction"] = interaction;
                                    // The reply is a new outbound interaction linked to this one
                                    // through its parent interaction and parent id.
                                    args["Subtype"] = "OutboundReply";
                                    args["ParentInteractionId"] = interaction.EntrepriseInteractionCurrent.Id;
                                    args["CommandParameter"] = mediaOpenMedia;
                                    // The reply swaps the parties: a message from A to B is
                                    // answered from B to A.
                                    args["SourcePhoneNumber"] = interaction.EntrepriseSmsInteractionCurrent.To;
                                    args["DestinationPhoneNumber"] = interaction.EntrepriseSmsInteractionCurrent.From;
                                    // The reply's input queues are the inbound message's output
                                    // queues, and its own output queues are left null.
                                    args["InputQueues"] = interaction.EntrepriseSmsInteractionCurrent.OutputQueues;
                                    args["OutputQueues"] = null;

                                    string sel = null;
                                    // Only the first output queue of the open-media interaction is
                                    // used, and only when it is non-empty.
                                    if (interaction.EntrepriseOpenMediaInteractionCurrent.OutputQueues != null && interaction.EntrepriseOpenMediaInteractionCurrent.OutputQueues.Count > 0)
                                    {
                                        sel = interaction.EntrepriseOpenMediaInteractionCurrent.OutputQueues.First();
                                    }
                                    if (!string.IsNullOrEmpty(sel))
                                    {
                                        args["OutboundQueue"] = sel;
                                    }

                                    // Starts from the interaction's attached data, or from an
                                    // empty collection when there is none.
                                    var attachedData = interaction.ExtractAttachedData();
                                    if (attachedData == null)
                                    {
                                        attachedData = new KeyValueCollection();
                                    }

                                    // Records the agent's configuration DBID as the owner of the
                                    // reply.
                                    attachedData["OwnerId"] = Agent.ConfPerson.DBID;
                                    
                                    args["UserData"] = attachedData;
                                    args["AlertSection"] = interaction.CaseId;
                                    // Message and encoding are passed through from the caller's
                                    // parameters unchanged, null when missing.
                                    args["Message"] = parameters.TryGetValue("Message");
                                    args["EncodingType"] = parameters.TryGetValue("EncodingType");

                                    // A missing chain is skipped without error, so no reply is
                                    // built.
                                    var chainOfCommandByName = commandManager.GetChainOfCommandByName("InteractionSmsCreateReplyMessage");
                                    if (chainOfCommandByName != null)
                                    {
                                        chainOfCommandByName.Execute(args);
                                    }

                                    // The chain writes its result into args; copying it back into
                                    // the caller's parameters lets the caller see whether the page
                                    // SMS can be sent.
                                    if (args.ContainsKey("IsItPossibleToSendPageSms"))
                                    {
                                        parameters["IsItPossibleToSendPageSms"] = args["IsItPossibleToSendPageSms"];
                                    }

                                    break;
                                }

                            case "OutboundNew":
                                {
                                    // A new outbound message keeps the current interaction as its
                                    // CommandParameter and only adds the sender number, text and
                                    // encoding.
                                    var args = new Dictionary<string, object>();
                                    args["Subtype"] = "OutboundNew";

                                    var attachedData = interaction.ExtractAttachedData();
                                    if (attachedData == null)
                                    {
                                        attachedData = new KeyValueCollection();
                                    }

                                    args["CommandParameter"] = interaction;
                                    args["AlertSection"] = interaction.CaseId;
                                    // The source number comes from the caller's parameters, not
                                    // from the interaction.
                                    args["SourcePhoneNumber"] = parameters.TryGetValue("SourcePhoneNumber");
                                    args["Message"] = parameters.TryGetValue("Message");
                                    args["EncodingType"] = parameters.TryGetValue("EncodingType");

                                    // A missing chain is skipped without error, so no message is
                                    // sent.
                                    var chainOfCommandByName = commandManager.GetChainOfCommandByName("InteractionSmsSendNewMessage");
                                    if (chainOfCommandByName != null)
                                    {
                                        chainOfCommandByName.Execute(args);
                                    }

                                    // Same copy-back of the send result as in the reply branch.
                                    if (args.ContainsKey("IsItPossibleToSendPageSms"))
                                    {
                                        parameters["IsItPossibleToSendPageSms"] = args["IsItPossibleToSendPageSms"];
                                    }

                                    break;
                                }
                        }
                        break;
                }
                return false;
            }
            catch (Exception e)
            {
                gr.Error("InteractionSmsSendMessageCommand SendMessage, Exception " + interaction, e);
                return true;
            }
        }
    }


    /// <summary>
    /// Declares that the command chain passes an IInteractionSms under "CommandParameter".
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.IInteractionSms")]
    class InteractionSmsReleaseParty : InteractionSmsCommand
    {
        public InteractionSmsReleaseParty(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Releases the agent from an SMS session chat. It optionally registers a close-interaction
        /// context first and returns its correlator with the request. Page-mode media and a null
        /// interaction return false without doing anything.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            gr.Info("InteractionSmsReleaseParty");
            IInteractionSms interaction = parameters.TryGetValue("CommandParameter") as IInteractionSms;

            try
            {
                if (interaction == null)
                {
                    return false;
                }
                if (interaction.MediaType == "smssession")
                {
                    string correlatorData = null;

                    // Presence of the key is what counts; its value is not read. The key is the
                    // one the auto-close commands below write.
                    if (parameters.ContainsKey("AutoCloseInteraction"))
                    {
                        correlatorData = parameters.TryGetValue("CorrelatorData") as string;

                        // The context asks for the interaction to be closed in the Ready state
                        // once the release is handled.
                        var commandInteractionOpenMediaContext = new InteractionOpenMedia.CommandInteractionOpenMediaContext() { State = Torravan.Enterprise.Model.Interaction.InteractionStateType.Ready, Command = InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction };
                        // The context manager stores the context under any existing correlator
                        // taken from the parameters and returns the correlator string that goes
                        // with the release.
                        correlatorData = container.Resolve<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>().AddContext(correlatorData, "CommandInteractionOpenMediaContext", commandInteractionOpenMediaContext);
                        gr.DebugFormat("Request AutoCloseInteraction Command {0} , correlatorData:{1}", interaction, correlatorData);
                    }

                    // Release is sent only while the session is still connected and has not
                    // already been marked disconnected; otherwise the context above is registered
                    // but no request is sent.
                    if (interaction.EntrepriseSmsSessionInteractionCurrent.IsConnected && !interaction.IsDisconnectedSmsSession)
                    {
                        // Uses the channel that Accept stored on the interaction, and the
                        // after-action mode read from the parameters.
                        chatService.ReleaseParty(interaction.EntrepriseInteractionCurrent.Id, interaction.SmsSessionChannel,
                            interaction.MySmsSessionUserId,
                            Chat.InteractionChatCommand.GetAfertActionMode(parameters.TryGetValue("AfterActionMode") as string),
                            null, null, timeout, correlatorData);
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                gr.Error("InteractionSmsReleaseParty ReleaseParty, Exception " + interaction, e);
                return true;
            }
        }
    }

    /// <summary>
    /// Declares that the command chain passes the session's client channel under
    /// "CommandParameter".
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Enterprise.Model.Channel.IClientChannel")]
    class DisconnetSmsSessionChannelCommand : InteractionSmsCommand
    {
        public DisconnetSmsSessionChannelCommand(IUnityContainer container)
            : base(container)
        {
        }
        /// <summary>
        /// Tears down a session channel in the reverse order of Accept: it unregisters the channel,
        /// then disconnects it, then deletes it by name. A missing channel returns true at once;
        /// success returns false.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            gr.Info("DisconnetSmsSessionChannelCommand");
            Torravan.Enterprise.Model.Channel.IClientChannel channel = parameters.TryGetValue("CommandParameter") as Torravan.Enterprise.Model.Channel.IClientChannel;
            if (channel == null)
            {
                return true;
            }

            try
            {
                if (gr.IsDebugEnabled)
                {
                    gr.DebugFormat("Disconnect the Sms session channel '{0}'", channel.Name);
                }

                // Unregisters with the same chat service that Accept used to register the channel.
                container.Resolve<IInteractionManager>().UnregisterExternalChannel(channel, chatService);
                channelService.Disconnect(channel);
                // Deleted by the name the channel was created with, so the same name can no longer
                // be used to get the channel.
                channelService.DeleteChannel(channel.Name);

                return false;
            }
            catch (Exception e)
            {
                // An exception at any step skips the remaining steps and is logged with the
                // channel name.
                gr.Error("DisconnetSmsSessionChannelCommand Disconnect " + channel.Name + ", Exception", e);
                return true;
            }
        }
    }

    /// <summary>
    /// Declares that the command chain passes an open-media interaction under "CommandParameter".
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
    class InteractionSmsPageModeSetInteractionAutoClose : InteractionSmsCommand
    {
        public InteractionSmsPageModeSetInteractionAutoClose(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Marks page-mode sms/mms interactions for auto-close by writing the flag into the shared
        /// parameters; other media types are left unflagged. Always returns false.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            gr.Info("InteractionSmsPageModeSetInteractionAutoClose");
            IInteractionOpenMedia interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            if (interaction.MediaType == "sms" || interaction.MediaType == "mms")
            {
                gr.InfoFormat("InteractionSmsPageModeSetInteractionAutoClose set interaction '{0}' auto close", interaction);

                //Set a parameter to specify that this interaction has to be auto closed
                parameters["AutoCloseInteraction"] = true;
            }
            return false;
        }
    }

    /// <summary>
    /// Declares that the command chain passes an open-media interaction under "CommandParameter".
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
    class InteractionSmsSessionModeSetInteractionAutoClose : InteractionSmsCommand
    {
        public InteractionSmsSessionModeSetInteractionAutoClose(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Session-mode counterpart of the command above: it flags only "smssession" interactions,
        /// which is the case in which InteractionSmsReleaseParty reads the flag. Always returns
        /// false.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            gr.Info("InteractionSmsSessionModeSetInteractionAutoClose");
            IInteractionOpenMedia interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
            if (interaction.MediaType == "smssession")
            {
                gr.InfoFormat("InteractionSmsSessionModeSetInteractionAutoClose set interaction '{0}' auto close", interaction);

                //Set a parameter to specify that this interaction has to be auto closed
                parameters["AutoCloseInteraction"] = true;
            }
            return false;
        }
    }
}

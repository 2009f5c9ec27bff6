/*
 * Chat step that reopens the interaction's chat channel, first moving it to a new endpoint when
 * the server has changed. It reads the chat server's host, port and connection type from the
 * interaction's attached data and pushes them through the server-information manager. It then
 * compares the manager's connected host and port with the channel's current endpoint. When they
 * differ, it gives the protocol a new endpoint and rebuilds its configuration from the TLS,
 * encoding, ADDP and IPv6 settings. In every case where a protocol exists, it finally starts an
 * asynchronous open.
 */
using System.Collections.Generic;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
	using Torravan.Desktop.Modules.Core.SDK.Protocol;
	using Torravan.Desktop.Modules.OpenMedia.OpenMediaUtils;
	using Torravan.Enterprise.Core;
	using Torravan.Enterprise.Model.Channel;
	using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;
	using Torravan.Platform.Commons.Connection.Configuration;
	using Torravan.Platform.Commons.Protocols;

	[ElementOfCommand(
		parameters =
			@"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat")]
	class InteractionChatReopenChannel : InteractionChatCommand
	{
		public InteractionChatReopenChannel(IUnityContainer container)
			: base(container)
		{
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("InteractionChatReopenChannel");
			
			var interaction = parameters.TryGetValue("CommandParameter") as IInteractionChat;
            
		    try
		    {
		        // The host, port and connection type are read under the ChatServerHost,
		        // ChatServerPort and ChatServerConnType keys.
		        var attachedData = interaction.GetAllAttachedData();
		        var newHost = attachedData.GetAsString(ChatServerHost);
		        var newPort = attachedData.GetAsString(ChatServerPort);
		        var connType = attachedData.GetAsString(ChatServerConnType);

		        var serverInfoManager = container.Resolve<IServerInformation>();
		        var serverHost = container.Resolve<IServerHost>();

		        serverHost.Name = newHost;

		        serverInfoManager.Host = serverHost;
		        serverInfoManager.Port = newPort;
                // After the update, the manager's connected host and port replace the values read
                // from attached data, so the comparison below uses what the manager resolved.
                container.Resolve<IServerInformationManager>().UpdateConnectedServerInformation(serverInfoManager);

		        newHost = serverInfoManager.ConnectedHost.Name;
		        newPort = serverInfoManager.ConnectedPort;

		        var reopenNeeded = false;

                // Without a protocol or an endpoint no comparison happens; reopenNeeded stays
                // false and the channel is opened as it is.
                if (interaction.ChatChannel?.Protocol != null && ((IEndpointSupport)interaction.ChatChannel.Protocol).Endpoint != null)
                {
                    // An empty host on either side forces a reopen. Otherwise hosts are compared
                    // case-insensitively, so "Chat1" and "chat1" count as equal.
                    if (!string.IsNullOrEmpty(((IEndpointSupport)interaction.ChatChannel.Protocol).Endpoint.Host) &&
                        !string.IsNullOrEmpty(newHost))
                    {
                      if (((IEndpointSupport)interaction.ChatChannel.Protocol).Endpoint.Host.ToLowerInvariant() !=
                            newHost.ToLowerInvariant())
                        {
                            reopenNeeded = true;
                        }
                    }
                    else
                    {
                        reopenNeeded = true;
                    }
                    if (!reopenNeeded)
                    {
                        // The port is compared as a string. For example, endpoint port 4125
                        // against newPort "4126" sets reopenNeeded.
                        if (((IEndpointSupport)interaction.ChatChannel.Protocol).Endpoint.Port.ToString() != newPort)
                        {
                            reopenNeeded = true;
                        }
                    }
                }

                if (reopenNeeded)
                {
                    log.InfoFormat("The chat session needs to modify the EndPoint, new information Host:{0} Port:{1} {2} {3}", newHost, newPort, connType, interaction);

                    // The endpoint is replaced and the protocol is reset to an empty configuration
                    // before the new options are built, so old options do not carry over.
                    var channel = interaction.ChatChannel;

                    ((IEndpointSupport)channel.Protocol).Endpoint = GetNewEndPoint(interaction); 
                    ((IConfigurationSupport)channel.Protocol).Configure(new KeyValueConfiguration(new Platform.Commons.Collections.KeyValueCollection()));

                    var channelManager = container.Resolve<IChannelManager>();

                    var configuration = (KeyValueConfiguration) null;
                    // For a TLS connection the configuration is looked up by the new host name. If
                    // none is found, only an error is logged and the reopen continues without it.
                    if (TLS == connType)
                    {
                        log.InfoFormat("The chat session needs TLS configuration, {0}", interaction);

                        configuration = channelManager.GetTLSConfigurationByHostName(newHost);
                        if (configuration == null)
                        {
                            log.ErrorFormat("Impossible to use TLS configuration, {0}", interaction);
                        }
                    }

                    var encoding = channelManager.GetNonUnicodeConnectionEncoding();
                    if (!string.IsNullOrEmpty(encoding))
                    {
                        // The encoding option needs a configuration object, so an empty one is
                        // created when the TLS step did not supply one.
                        if (configuration == null)
                        {
                            configuration = new KeyValueConfiguration(new Platform.Commons.Collections.KeyValueCollection());
                        }
                        log.DebugFormat("The chat session used encoding '{0}', {1}", encoding, interaction);
                        configuration.SetOption("string-attribute-encoding", encoding);
                    }

                    // Both helpers receive a configuration that may be null and return the one to
                    // use next, so their results are chained in this order.
                    configuration = ChatServerHelper.ConfigureAddp(configuration, interaction, log);
                    configuration = ChatServerHelper.ConfigureIpv6(configuration, interaction, log);

                    // When no step produced a configuration, the empty configuration set above
                    // stays on the protocol.
                    if (configuration != null)
                    {
                        ((IConfigurationSupport)channel.Protocol).Configure(configuration);
                    }
                }

                // BeginOpen only starts the open, so false is returned once the request is
                // started, without waiting for the connection.
                if (interaction.ChatChannel != null && interaction.ChatChannel.Protocol != null)
                {
                    ((IAsyncChannel)interaction.ChatChannel.Protocol).BeginOpen();
                }
                else
                {
                    log.ErrorFormat("InteractionChatReopenChannel the protocol is null", interaction);
                    return true;
                }

                return false;
		    }
		    catch (System.Exception e)
		    {
		        log.Error("InteractionChatReopenChannel " + interaction + ", Exception ", e);
		    }

			// This line is reached only after an exception has been logged.
			return true;
		} 
	}
}

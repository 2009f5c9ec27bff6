using System;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    /// <summary>
    /// Base of the commands that act on a chat interaction: the open media commands' services
    /// plus the chat service, and the chat server the interaction's attached data names.
    /// </summary>
    class InteractionChatCommand : InteractionOpenMediaCommand
    {
        /// <summary>
        /// Keys of the interaction's attached data that give its chat server.
        /// </summary>
        protected const string ChatServerHost = "ChatServerHost";
        protected const string ChatServerPort = "ChatServerPort";
        protected const string ChatServerConnType = "ChatServerConnType";
        protected const string TLS = "tls";

        protected IChatService chatService;

        public InteractionChatCommand(IUnityContainer container)
            : base(container)
        {
            chatService = container.Resolve<IEnterpriseServiceProvider>().Resolve<IChatService>("chatService");
        }

        /// <summary>
        /// "all", "int" or "vip" in any case; anything else gives All.
        /// </summary>
        internal static Visibility GetVisibility(string value)
        {
            switch ((value ?? "").ToLower())
            {
                case "int":
                    return Visibility.Int;
                case "vip":
                    return Visibility.Vip;
                default:
                    return Visibility.All;
            }
        }

        /// <summary>
        /// The after-action mode named by value (any case); ImplicitRelease when none matches.
        /// </summary>
        public static AfterActionMode GetAfertActionMode(string value)
        {
            AfterActionMode mode;
            return Enum.TryParse(value, true, out mode) ? mode : AfterActionMode.ImplicitRelease;
        }

        /// <summary>
        /// Endpoint of the chat server named by the interaction's attached data, as the server
        /// information manager resolves it (it may switch to a backup host).
        /// </summary>
        protected Endpoint GetNewEndPoint(IInteractionOpenMedia interaction)
        {
            var attachedData = interaction.GetAllAttachedData();
            var serverInformation = container.Resolve<IServerInformation>();
            var serverHost = container.Resolve<IServerHost>();
            serverHost.Name = attachedData.GetAsString(ChatServerHost);
            serverInformation.Host = serverHost;
            serverInformation.Port = attachedData.GetAsString(ChatServerPort);
            container.Resolve<IServerInformationManager>().UpdateConnectedServerInformation(serverInformation);
            return new Endpoint(new Uri("tcp://" + serverInformation.ConnectedHost.Name + ":" + serverInformation.ConnectedPort));
        }
    }
}

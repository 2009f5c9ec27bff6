/*
 * Sends messages toward the HA connection's client side and builds the client registration
 * request. Link events pass through StoreLinkCheckChanged, which records the last link status in
 * the shared TServerConnContext so that a repeated LinkConnected or LinkDisconnected is not
 * delivered twice. The registration request is assembled field by field through the proxy
 * transport's IMessageStructureHandler callbacks.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
    class MessageGun
    {
        internal const int LinkConnectedId = 95;
        internal const int LinkDisconnectedId = 94;

        private const int RequestRegisterClientId = 0;

        private const String ProtoVersionAid = "0";
        private const String SessionIdAid = "108";
        private const String ApplicationNameAid = "64";
        private const String PassAid = "65";

        /// <summary>
        /// Returns false only for a link event equal to the stored status. Example: with the stored
        /// status at LinkConnectedId, another EventLinkConnected returns false and nothing fires.
        /// An EventLinkDisconnected then stores LinkDisconnectedId and returns true. Other messages
        /// leave the status alone and return true.
        /// </summary>
        public static bool StoreLinkCheckChanged(
            HAConnection conn, IMessage message, ILogger log)
        {
            int id = message.Id;
            if (id == LinkConnectedId || id == LinkDisconnectedId)
            {
                TServerConnContext ctx = conn.HAConnectionContext;
                int oldStatus = ctx.UserLinkStatus;
                ctx.UserLinkStatus = id;

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Stored link ''{0}'' ({1} -> {2})",
                                    message.Name, id, oldStatus);
                }
                if (id == oldStatus)
                {
                    return false;
                }
            }
            return true;
        }

        public static void FireMessage(
            HAConnection conn, IMessage message, ILogger log)
        {
            if (StoreLinkCheckChanged(conn, message, log))
            {
                conn.NotifyMessageHandler(message);
            }
        }

        /// <summary>
        /// Missing proxy settings stop the registration with a logged error. A failure while
        /// building or sending is logged as a warning and not rethrown, so the caller gets no
        /// signal.
        /// </summary>
        public static void ChargeRegisterClient(IConnectionProxy proxy, 
            ILogger log)
        {
            // Just read session ID
            int sessId = proxy.LogicalConnection.HAConnectionContext.SessionId;
            int sessionId = sessId;
            if (log.IsDebugEnabled)
            {
                log.Debug("Sending registration. SessionId = " + sessionId);
            }

            ConnectionSettings settings = proxy.ConnectionSettings;
            if (settings == null)
            {
                log.Error("No settings, nowhere charge message to");
                return;
            }

            IMessageTransport transport = proxy.Connection.MessageTransport;

            try
            {
                TransportRegisterClientMessage(transport, sessionId, proxy, log);
            }
            catch (Exception e)
            {
                log.Warn("problems sending reg message", e);
            }
        }
        /// <summary>
        /// The transport must implement IMessageStructureHandler. The state returned by each
        /// callback is passed to the next, and OnMessageEnd completes the message. The application
        /// name falls back from the proxy's settings to the master settings, then to a fixed
        /// default used only when the master name is null, so an empty master name is sent as
        /// empty. The password falls back the same way and is left out when both are null.
        /// </summary>
        private static void TransportRegisterClientMessage(
            IMessageTransport tr, int sessionId, IConnectionProxy proxy, ILogger log)
        {
            ConnectionSettings masterSettings = null;
            Object state = (((IMessageStructureHandler)tr).OnNewMessage(null, RequestRegisterClientId));
            state = ((IMessageStructureHandler)tr).OnAttribute(state, ProtoVersionAid, "tserver protocol 4.2");
            state = ((IMessageStructureHandler)tr).OnAttribute(state, SessionIdAid, sessionId);
            ConnectionSettings mySettings = proxy.ConnectionSettings;
            String applicationName = mySettings.ApplicationName;
            if (applicationName == null || applicationName.Length == 0)
            {
                masterSettings = proxy.LogicalConnection.HAConnectionContext.MasterSettings;
                applicationName = masterSettings.ApplicationName;
                if (applicationName == null)
                {
                    applicationName = "anonymousTServerClient";
                }
            }
            log.DebugFormat("Application name: {0}", applicationName);
            state = ((IMessageStructureHandler)tr).OnAttribute(state, ApplicationNameAid, applicationName);
            String password = mySettings.Password;
            if (password == null)
            {
                if (masterSettings == null)
                {
                    masterSettings = proxy.LogicalConnection.HAConnectionContext.MasterSettings;
                }
                password = masterSettings.Password;
            }
            if (password != null)
            {
                state = ((IMessageStructureHandler)tr).OnAttribute(state, PassAid, password);
            }
            ((IMessageStructureHandler)tr).OnMessageEnd(state);
        }

        private MessageGun()
        {}
    }
}

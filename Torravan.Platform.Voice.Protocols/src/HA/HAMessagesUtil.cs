/*
 * Static helpers used by the HA proxy states. They open a further connection from
 * ConnectionSettings and read the server role and backup endpoint out of link events
 * (EventLinkConnected, EventLinkDisconnected, EventRestoreConnection). They also turn that
 * endpoint into ConnectionSettings assigned to a proxy, and read the session id from link events.
 * Message types outside the supported set make each message-reading helper log and throw rather
 * than return a default.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
    internal class HAMessagesUtil
    {
        /// <summary>
        /// These are the keys looked up in a link event's UserData to find the endpoint.
        /// </summary>
        const string ExtensionHostKey = "host-0";
        const string ExtensionPortKey = "port-0";

        private HAMessagesUtil()
        {}

        #region Create connection
        /// <summary>
        /// Null settings are logged and yield null instead of a connection, so callers must handle
        /// a null result.
        /// </summary>
        public static IConnection CreateSecondConnection(ConnectionSettings settings, ILogger log)
        {
            if (settings == null)
            {
                log.Debug("Can't create second connection, no settings");
                return null;
            }
            return CreateConnection(settings.ApplicationName, 
                settings.Host, settings.Port, settings.ConnectionContext); 
        }

        /// <summary>
        /// name is accepted but not passed on; the connection is built from host, port and context
        /// alone.
        /// </summary>
        internal static IConnection CreateConnection(string name,
            string host, int port, ConnectionContext ctx)
        {
            return new CommonConnection(host, port, ctx);
        }
        #endregion

        #region IsPrimary
        /// <summary>
        /// The role comes from RegistrationCode on link events and from ServerRole on
        /// EventRestoreConnection. A missing role counts as primary. Any other message type is
        /// logged and thrown by HandleInternalError, so the return is never reached for it.
        /// </summary>
        public static bool IsPrimary(IMessage linkMessage, ILogger log)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Checking server role: " + linkMessage);
            }

            Object serverRole = null;

            if (linkMessage is EventLinkConnected)
            {
                EventLinkConnected evnt = (EventLinkConnected)linkMessage;
                serverRole = evnt.RegistrationCode;
            }
            else if (linkMessage is EventLinkDisconnected)
            {
                EventLinkDisconnected evnt = (EventLinkDisconnected)linkMessage;
                serverRole = evnt.RegistrationCode;
            }
            else if (linkMessage is EventRestoreConnection)
            {
                EventRestoreConnection evnt = (EventRestoreConnection)linkMessage;
                serverRole = evnt.ServerRole;
            }
            else
            {
                HandleInternalError("Unexpected message in isPrimary() : " + linkMessage.Name, null, log);
            }
            return (serverRole == null || (ServerRole)(serverRole) == ServerRole.Primary);
        }
        #endregion

        #region LinkMessageToSettings

        /// <summary>
        /// Settings are built only when the event's UserData has keys and a non-empty host-0 entry.
        /// Example: host-0 = "hostB" and port-0 = 3000 give an Endpoint for hostB:3000 named by
        /// appName, and without port-0 the port is 0. An empty host logs an error and returns null;
        /// UserData that is null or has no keys returns null without logging.
        /// </summary>
        public static ConnectionSettings LinkMessageToSettings(IMessage linkMessage
            ,String appName
            ,ILogger log)
        {
            ConnectionSettings newSettings = null;
            KeyValueCollection extensions = GetLinkMessageExtensions(linkMessage, log);
            if (extensions != null && ((KeyValueCollectionBase<KvListTableImpl>)extensions).HasKeys())
            {
                String host = ((KeyValueCollectionBase<KvListTableImpl>)extensions).GetAsString(ExtensionHostKey);
                int port = 0;	// not set, getAsInt() generates an exception

                Object portValue = ((KeyValueCollectionBase<KvListTableImpl>)extensions)[ExtensionPortKey];
                if (portValue != null)
                {
                    // port-0 must hold a boxed int, because the unboxing cast fails for any other
                    // type.
                    port = (int)portValue;
                }

                if (host != null && host.Length != 0)
                {
                    Endpoint newEndpoint = new Endpoint(appName, host, port);
                    newSettings = new ConnectionSettings();
                    newSettings.Endpoint = newEndpoint;
                    newSettings.ApplicationName = appName;
                }
                else
                {
                    log.Error("Invalid values in link TKV");
                }
            }

            return newSettings;
        }
        #endregion

        #region Charge message

        /// <summary>
        /// The application name and connection context are taken from the HA connection's master
        /// settings, so the new endpoint inherits them. The proxy's previous settings are replaced
        /// even when the result is null.
        /// </summary>
        public static void SetProxySettings(IConnectionProxy proxy,
            IMessage linkMessage, ILogger log)
        {
            TServerConnContext haConnContext = proxy.LogicalConnection.HAConnectionContext;
            ConnectionSettings masterSettings = haConnContext.MasterSettings;
            String appName = masterSettings.ApplicationName;

            ConnectionSettings newSettings = LinkMessageToSettings(linkMessage, appName, log);

            // if obtained values are incorrect -> settings = null
            // and will get connection settings from HA connection (from .cfg)
            if (newSettings != null)
            {
                newSettings.ConnectionContext = masterSettings.ConnectionContext;
            }
            proxy.ConnectionSettings = newSettings;
        }

        #endregion

        /// <summary>
        /// Only LinkConnectedId and LinkDisconnectedId are accepted, and the message must be the
        /// matching event type. Example: LinkConnectedId with SessionID 7 returns 7. Any other id
        /// leaves sessionId at -1, as does a negative SessionID, and both cases end in a
        /// ProtocolException.
        /// </summary>
        public static int GetSessionId(IMessage message, int messageId, ILogger log)
        {
            int sessionId = -1;
            if (messageId == MessageGun.LinkConnectedId)
            {
                EventLinkConnected evc = (EventLinkConnected)message;
                sessionId = evc.SessionID;
            }
            else if (messageId == MessageGun.LinkDisconnectedId)
            {
                EventLinkDisconnected evd = (EventLinkDisconnected)message;
                sessionId = evd.SessionID;
            }

            if (sessionId >= 0)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("Session id = " + sessionId);
                }
                return sessionId;
            }
            else
            {
                throw new ProtocolException("Message id is not supported or bad message");
            }
            
        }

        /// <summary>
        /// Logs the message with the exception's text appended, but the thrown exception carries
        /// only the original message, with e as its inner exception. Callers rely on it always
        /// throwing.
        /// </summary>
        private static void HandleInternalError(String message,
            Exception e, ILogger log)
        {
            String msg = message;
            if (e != null)
            {
                msg += ": " + e.Message;
            }
            log.Error(msg, e);
            throw new Exception(message, e);
        }

        /// <summary>
        /// All three supported link events carry their extensions in UserData. Any other type is
        /// logged at debug level and ends in an exception.
        /// </summary>
        private static KeyValueCollection GetLinkMessageExtensions(IMessage linkMessage, ILogger log)
        {
            if (linkMessage is EventLinkConnected)
            {
                EventLinkConnected msg = (EventLinkConnected)linkMessage;
                return msg.UserData;

            }

            if (linkMessage is EventLinkDisconnected)
            {
                EventLinkDisconnected msg = (EventLinkDisconnected)linkMessage;
                return msg.UserData;
            }

            if (linkMessage is EventRestoreConnection)
            {
                EventRestoreConnection msg = (EventRestoreConnection)linkMessage;
                return msg.UserData;
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("Unexpected message : " + linkMessage);
            }
            throw new Exception("Unexpected message connecting to backup");
        }
    }
}

using System;
using System.Diagnostics;
using System.Reflection;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// Timeouts with a meaning of their own: wait without limit, or do not wait.
    /// </summary>
    public static class TimeoutConstants
    {
        public static readonly TimeSpan InfiniteTimeout = TimeSpan.FromMilliseconds(-1);
        public static readonly TimeSpan EmptyTimeout = TimeSpan.Zero;
    }

    /// <summary>
    /// Helpers for exceptions and messages that the channels use when reporting.
    /// </summary>
    public static class ProtocolExtensions
    {
        /// <summary>
        /// Records where an exception that is reported without being thrown was made, so its
        /// StackTrace tells that place.
        /// </summary>
        public static T SaveStackTrace<T>(this T exception) where T : Exception
        {
            FieldInfo field = typeof(Exception).GetField("_remoteStackTraceString", BindingFlags.Instance | BindingFlags.NonPublic);
            if (field != null)
            {
                try
                {
                    field.SetValue(exception, new StackTrace(1, true) + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
            return exception;
        }

        /// <summary>
        /// Message text for the log, with the listed attributes hidden.
        /// </summary>
        public static string ToString(this IMessage message, bool hide, bool truncate, AttributesLogHiddenList hiddenAttributes)
        {
            return ToStringHelper.ToString(message, hide, truncate, hiddenAttributes);
        }
    }

    /// <summary>
    /// Gives a client channel the external transport named, by type, in the option
    /// "external-transport" of its endpoint; without that option the channel uses its own
    /// connection.
    /// </summary>
    internal static class ExternalTransportLoader
    {
        public const string TransportKey = "external-transport";

        public static IExternalTransport GetExternalTransport(ProtocolDescription description, Endpoint endpoint, ILogger logger)
        {
            string typeName = endpoint == null ? null : endpoint.GetConfiguration().GetOption(TransportKey);
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            Type type = Type.GetType(typeName, false);
            IExternalTransport transport = type == null ? null : Activator.CreateInstance(type) as IExternalTransport;
            if (transport == null && logger.IsWarnEnabled)
            {
                logger.WarnFormat("External transport '{0}' for {1} can not be created", typeName, description);
            }
            return transport;
        }
    }
}

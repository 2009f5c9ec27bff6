using System;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// RequestGetVersion message.
    /// </summary>
    /// <remarks>
    /// Direction: Client   ==>   Server
    /// </remarks>
    [Serializable]
    public class RequestGetVersion : AbstractMessage
    {
        #region Constructors

        /// <summary>
        /// Creates an empty <c>RequestGetVersion</c> instance.
        /// </summary>
        public RequestGetVersion()
        {
            // Every message must point to the protocol description it belongs to.
            protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion
        #region Factory

        /// <summary>
        /// Creates instance of <see cref="RequestGetVersion"/> message.
        /// </summary>
        /// <returns>new instance.</returns>
        public static RequestGetVersion Create()
        {
            return new RequestGetVersion();
        }
        #endregion

        #region Fields and Properties

        /// <summary>
        /// Gets message name.
        /// </summary>
        public override string Name
        {
            // Name and Id come from constants, so the values can be used without an instance.
            get { return MessageName; }
        }

        /// <summary>
        /// The constant of the message.
        /// </summary>
        public const string MessageName = "RequestGetVersion";

        /// <summary>
        /// Gets the message identifier.
        /// </summary>
        public override int Id
        {
            get { return MessageId; }
        }

        /// <summary>
        /// The message identifier.
        /// </summary>
        public const int MessageId = 1;

        #endregion
    }

}

using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;

namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    #region BroadcastMessagePriority ///
    /// <summary>
    /// Priority of a broadcast message, in rising order from Minimal to Important. The order is the
    /// enum value, so inserting a member shifts the values after it.
    /// </summary>
    public enum BroadcastMessagePriority
    {
        /// <summary>
        /// Minimal Priority
        /// </summary>
        Minimal,
        /// <summary>
        /// Low Priority
        /// </summary>
        Low,
        /// <summary>
        /// Normal Priority
        /// </summary>
        Normal,
        /// <summary>
        /// High Priority
        /// </summary>
        High,
        /// <summary>
        /// Important Priority
        /// </summary>
        Important,
        /// <summary>
        /// Immediate Priority
        /// </summary>
        Immediate,
    };
    #endregion

    /// <summary>
    /// Central broadcast hub. It receives protocol messages through IBroadcastProtocolHandler and
    /// raises NewBroacastMessage. Protocols are added with Register and removed with UnRegister.
    /// Initialize returns whether start-up succeeded.
    /// </summary>
    public interface IBroadcastManager : IBroadcastProtocolHandler
    {
        /// <summary>
        /// Occurs when [new broadcast message].
        /// </summary>
        event System.EventHandler<EventArgs<IBroadcastMessage>> NewBroacastMessage;
        
        
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        bool Initialize();

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();

        /// <summary>
        /// Register the specified broadcast protocol.
        /// </summary>
        /// <param name="broadcastProtocol">The broadcast protocol.</param>
        /// <returns></returns>
        void Register(IBroadcastProtocol broadcastProtocol);

        /// <summary>
        /// UnRegister the specified broadcast protocol.
        /// </summary>
        /// <param name="broadcastProtocol">The broadcast protocol.</param>
        void UnRegister(IBroadcastProtocol broadcastProtocol);

        /// <summary>
        /// Create a message from an alert
        /// </summary>
        /// <param name="alert">Source alert to convert</param>
        /// <returns></returns>
        IBroadcastMessage CreateMessage(Alert alert);

        /// <summary>
        /// Gets the custom data header.
        /// </summary>
        /// <value>The custom data header.</value>
        IDictionary<string, string> CustomDataHeader { get; }
    }
}

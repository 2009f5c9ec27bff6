using System;

namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    /// <summary>
    /// Result of the action by the protocol in IBroadcastProtocol.Receive
    /// </summary>
    public enum ProtocolResponse
    {
        /// <summary>
        /// Reception is done by the protocol    
        /// </summary>
        Done,

        /// <summary>
        /// Reception is refused by the protocol    
        /// </summary>
        Refused,

        /// <summary>
        /// Reception is not supported by this protocol
        /// </summary>
        Unsupported
    }

    /// <summary>
    /// Gets the protocol response status.
    /// </summary>
    /// <value>The protocol response status.</value>
    public enum ProtocolResponseStatus
    {
        /// <summary>
        /// Message has been sendt
        /// </summary>
        Done,

        /// <summary>
        /// Message has not been sendt
        /// </summary>
        Failed,

        /// <summary>
        /// Operation is not supported
        /// </summary>
        Unsupported
    }

    /// <summary>
    /// Transport that delivers broadcast messages. Create comes before Register or topic changes,
    /// and Destroy after UnRegister. Topics are passed as a single string, which the protocol
    /// itself splits.
    /// </summary>
    public interface IBroadcastProtocol
    {
        #region method ///

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get;  }

        /// <summary>
        /// Creates this instance.
        /// </summary>
        void Create();

        /// <summary>
        /// Register the specified handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        /// <param name="topics">The topics.</param>
        void Register(Action<IBroadcastProtocolMessage> handler, String topics);

        /// <summary>
        /// Adds the topics.
        /// </summary>
        /// <param name="topics">The topics.</param>
        void AddTopics(String topics);

        /// <summary>
        /// Removes the topics.
        /// </summary>
        /// <param name="topics">The topics.</param>
        void RemoveTopics(String topics);
        
        /// <summary>
        /// Unregister the specified handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        void UnRegister(Action<IBroadcastProtocolMessage> handler);

        /// <summary>
        /// Destroys this instance.
        /// </summary>
        void Destroy();
        #endregion
    }
}

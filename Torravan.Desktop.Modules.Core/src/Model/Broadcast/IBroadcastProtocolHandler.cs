namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    /// <summary>
    /// This interface is to add for every class to allow them to receive messages from
    /// a protocol.
    /// </summary>
    public interface IBroadcastProtocolHandler
    {
        #region method ///

        /// <summary>
        /// handle a broadcast message
        /// </summary>
        /// <param name="message"></param>
        void HandleNewBroadcastMessage(IBroadcastProtocolMessage message);

        #endregion
    }
}

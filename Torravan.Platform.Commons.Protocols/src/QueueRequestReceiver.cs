using System;

using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// Receiver that queues incoming requests for future processing.
    /// </summary>
    public class QueueRequestReceiver : AbstractQueueReceiver, IRequestReceiverSupport
    {
        public QueueRequestReceiver(Int32 queueSize) : this(queueSize, true)
        {
        }

        /// <summary>
        /// FakeContext is the sentinel enqueued to release blocked receivers; it is never handed to
        /// callers as a real request.
        /// </summary>
        public QueueRequestReceiver(int queueSize, bool growQueue) : base(queueSize, RequestContext.FakeContext, growQueue)
        {
            if (growQueue == true) {
                SetWatchDog();
            }
        }
        
        public void ProcessRequest(IRequestContext request)
        {
            // Requests go through the same queue path as messages, so the same overflow and growth
            // rules apply.
            base.ProcessMessage(request);
        }

        #region IRequestReceiverSupport members

        /// <summary>
        /// Blocking receive for requests.
        /// </summary>
        /// <returns>
        /// Request context.
        /// </returns>
        public IRequestContext ReceiveRequest()
        {
            return ReceiveRequest(TimeoutConstants.InfiniteTimeout);
        }

        /// <summary>
        /// Receives message with a request by timeout value. 
        /// </summary>
        /// <param name="timeout">Specifies the amount of time to wait to ReceiveRequest a message with a request.</param>
        /// <returns>
        /// Request context.
        /// </returns>
        public IRequestContext ReceiveRequest(TimeSpan timeout)
        {
            // The cast needs every queued object to be a RequestContext; only ProcessRequest feeds
            // this queue.
            RequestContext result = (RequestContext)QueueSupport.DequeObject(timeout);
            // The sentinel becomes null, the same result as a timeout.
            if (result == RequestContext.FakeContext) {
                result = null;
            }
            return result;
        }

        #endregion

        //Applied only for Managed Endpoints
        internal void SetWatchDog() {
            // A no-op unless the managed receiver customization is enabled.
            if (Configuration.PsdkCustomization.EnableManagedReceiver)
                QueueSupport.SetWatchDog();
        }
    }
}

using System;

using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Commons.Protocols
{
    /// <summary>
    /// Endpoint's implementation that queues incoming messages for future processing.
    /// Queue size is controlled by parameters.
    /// </summary>
    public class QueueMessageReceiver : AbstractQueueReceiver, IMessageReceiverSupport
    {
        /// <summary>
        /// One shared sentinel for every instance; it is enqueued to wake blocked receivers and is
        /// turned into null on the way out, so it must never reach callers.
        /// </summary>
        private static readonly EmptyMessage FakeMsg = new EmptyMessage();

        /// <summary>
        /// Constructs a QueueMessageReceiver that will hold at most <code>queueSize</code>
        /// messages. When the queue size limit is reached, the oldest objects are removed
        /// to make room for the newly added objects.
        /// </summary>
        /// <param name="queueSize">Queue size value.</param>
        public QueueMessageReceiver(int queueSize) : this(queueSize, true)
        {
        }

        /// <summary>
        /// Allocates a FIFO queue of the specified <code>queueSize</code>. If
        /// <code>growQueue</code> is set to <code>true</code>, the queue
        /// size grows dynamically when a queue overflow occurs. The queue
        /// size could also be changed during further runtime.
        /// </summary>
        /// <param name="queueSize">Queue size value.</param>
        /// <param name="growQueue">Should grow queue if the queue overflow occurs.</param>
        public QueueMessageReceiver(int queueSize, bool growQueue) : base(queueSize, FakeMsg, growQueue)
        {
            // The watchdog is armed only for growable queues, and only when the managed receiver
            // customization is enabled.
            if (growQueue == true) {
                SetWatchDog();
            }
        }

        /// <summary>
        /// Blocking receive for messages.
        /// </summary>
        /// <returns> Result IMessage instance.</returns>
        /// 
        public IMessage Receive()
        {
            return Receive(TimeoutConstants.InfiniteTimeout);
        }

        /// <summary>
        /// Messages receiving with timeout value.
        /// </summary>
        /// <param name="timeout">Specifies the amount of time to wait to Receive a message.</param>
        /// <returns>Result IMessage instance.</returns>
        /// 
        public IMessage Receive(TimeSpan timeout)
        {
            // Returns null on timeout, on thread abort or when the sentinel is dequeued, so
            // callers cannot tell a wake-up from an expired wait.
            IMessage message = (IMessage)QueueSupport.DequeObject(timeout);
            // Reference comparison against the sentinel; QueueSupport already filters it, so this
            // is a second guard for the same rule.
            if (message == FakeMsg) {
                message = null;
            }
            return message;
        }

        /// <summary>
        /// Process a message.
        /// </summary>
        /// <param name="message">message to be processed.</param>
        /// 
        public void ProcessMessage(IMessage message)
        {
            base.ProcessMessage(message);
        }

        /// <summary>
        /// Gets fake object.
        /// </summary>
        /// <returns>Specific fake object.</returns>
        protected Object GetFake()
        {
            // Returns the same shared instance passed to the base constructor, so identity checks
            // against it stay valid.
            return FakeMsg;
        }

        //Applied only for Managed Endpoints
        internal void SetWatchDog() {
            // A no-op unless the managed receiver customization is enabled.
            if (Configuration.PsdkCustomization.EnableManagedReceiver)
                QueueSupport.SetWatchDog();
        }
    }
}

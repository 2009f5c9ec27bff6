using System;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Protocols
{
	/// <summary>
	/// Summary description for AbstractQueueReceiver.
	/// </summary>
	public abstract class AbstractQueueReceiver : AbstractLogEnabled , IReceiver, IDisposable
	{
		private Internal.QueueSupport qSupport;
		private bool disposing;
		private int enqueTimeout;

		/// <summary>
		/// Constructor
		/// </summary>
		protected AbstractQueueReceiver(int queueSize, object fake) : this(queueSize, fake, true)
		{
		}

		/// <summary>
		/// OnEnableLogging
		/// </summary>
		/// <param name="logger"></param>
		protected override void OnEnableLogging(ILogger logger)
		{
			base.OnEnableLogging (logger);
			// qSupport is null before a constructor assigns it and after Dispose, so the child
			// logger is attached only while queue support exists.
			if (qSupport != null)
			{
				qSupport.EnableLogging( logger.CreateChildLogger("QueueSupport") );
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		protected AbstractQueueReceiver(int queueSize, object fake, bool growQueue)
		{
			qSupport = new Internal.QueueSupport(new Processing.BlockedQueue(queueSize), fake);
			if (growQueue)
			{
				// Only this path subscribes to overflow; the constructor taking a ready queue
				// never grows it.
				qSupport.QueueOverflow += qSupport_QueueOverflow;
			}
		}

		private void qSupport_QueueOverflow(object sender, EventArgs e)
		{
			Logger.Warn("Queue overflow, trying to increase queue size");
			// The cast assumes overflow always raises QueueOverflowEventArgs; its Object is passed
			// to GrowQueue.
			qSupport.GrowQueue(((Internal.QueueSupport.QueueOverflowEventArgs)e).Object);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="queue"></param>
		/// <param name="fake"></param>
		protected AbstractQueueReceiver(Processing.BlockedQueue queue, object fake)
		{
			// No overflow handler is attached here, so a caller-supplied queue keeps its own size.
			qSupport = new Internal.QueueSupport(queue, fake);
		}

		#region Public properties

		/// <summary>
		/// Timeout used when enqueuing a message.
		/// </summary>
		public int EnqueTimeout
		{
			get
			{
				return enqueTimeout;
			}
			set
			{
				enqueTimeout = value;
			}
		}

		/// <summary>
		/// Obtains and releases the current receiver threads.
		/// Degenerates into a no-op if there are no current receiver threads.
		/// </summary>
		public virtual void ReleaseReceivers()
		{
            qSupport.ReleaseReceivers();
		}
		
		#endregion


		#region interface IConnecionListener

		public virtual void ProcessMessage<T>(T message)
		{
			// enqueTimeout stays 0 unless EnqueTimeout is set.
			qSupport.EnqueObject( message, enqueTimeout );
		}

		public virtual int InputSize
		{
			get
			{
				return qSupport.Capacity;
			}
			set
			{
				qSupport.Capacity = value;
			}
		}

		/// <summary>
		/// Maximal capacity of the input queue.
		/// </summary>
		public int MaxInputSize
		{
			get
			{
				return qSupport.MaxCapacity;
			}
			set
			{
				qSupport.MaxCapacity = value;
			}
		}

		public virtual void ClearInput()
		{
			qSupport.DrainQueue();
		}
		#endregion


		#region internal properties

		internal Internal.QueueSupport QueueSupport
		{
			get
			{
				return qSupport;
			}
		}
		#endregion


		#region interface ICloseListener

		public virtual void OnChannelClose()
		{
			ReleaseReceivers();
		}
		#endregion

        public virtual int Count
	    {
	        get
	        {
                // Dispose sets qSupport to null, so the field is read once into a local; a
                // disposed receiver reports 0.
                var q = qSupport;
                return q != null ? q.Count : 0;
	        }
	    }

		/// <summary>
		/// Releases the queue support.
		/// </summary>
		public void Dispose()
		{
			// Repeated Dispose calls do nothing after the first, so queue support is disposed only
			// once.
			if (!disposing)
			{
				disposing = true;
				((IDisposable)qSupport).Dispose();
				qSupport = null;
				GC.SuppressFinalize(this);
			}
		}
	}
}

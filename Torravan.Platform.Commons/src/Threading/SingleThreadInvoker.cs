using System;
using System.Threading;
using Torravan.Platform.Commons.Logging;
using Torravan.Processing;

namespace Torravan.Platform.Commons.Threading
{
	/// <summary>
	/// Runs every invoked task on one background thread, in the order of the Invoke calls.
	/// A positive capacity bounds the queue: Invoke on a full queue throws ProcessingException.
	/// Dispose lets the tasks already queued run, then ends the thread.
	/// </summary>
	public class SingleThreadInvoker : AbstractLogEnabled, IDisposable, IAsyncInvoker
	{
		private readonly BlockedQueue _queue;
		private volatile bool _active = true;

		public SingleThreadInvoker() : this(null, -1, null)
		{
		}

		public SingleThreadInvoker(string name) : this(name, -1, null)
		{
		}

		public SingleThreadInvoker(string name, ILogger logger) : this(name, -1, logger)
		{
		}

		public SingleThreadInvoker(string name, int capacity, ILogger logger)
		{
			EnableLogging(logger);
			_queue = new BlockedQueue(capacity);
			new Thread(WorkerThreadFunction)
			{
				IsBackground = true,
				Name = "Torravan.PCT.Invoker.SingleThread." + (name ?? GetHashCode().ToString())
			}.Start();
		}

		public void Invoke(Delegate d, params object[] args)
		{
			Push(new ProcessedTask.DelegateExecutableTask(d, args));
		}

		public void Invoke(EventHandler handler, object sender, EventArgs args)
		{
			Push(new ProcessedTask.EventHandlerExecutableTask(handler, sender, args));
		}

		public void Invoke(WaitCallback callback, object state)
		{
			Push(new ProcessedTask.WaitCallbackExecutableTask(callback, state));
		}

		public void Dispose()
		{
			_active = false;
		}

		private void Push(ProcessedTask.IExecutableTask task)
		{
			if (!_active)
			{
				throw new InvalidOperationException("StopInvoker method already called!");
			}
			_queue.Enqueue(task);
		}

		private void WorkerThreadFunction()
		{
			while (true)
			{
				// The short wait lets the thread notice Dispose once the queue is empty.
				var task = _queue.Dequeue(500) as ProcessedTask.IExecutableTask;
				if (task != null)
					task.Execute(Logger, _queue.Count);
				else if (!_active)
					break;
			}
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("SingleThreadInvoker: thread [" + Thread.CurrentThread.Name + "] stopped");
			}
		}
	}
}

/*
 * Runs queued delegates, event handlers and wait callbacks on a fixed set of background worker
 * threads, while calls that share a synchronization key run one at a time and in queue order. Each
 * Invoke overload wraps its call in a task and pushes it into the shared ProcessedTaskQueue, keyed
 * by the delegate target or the event sender. Every worker loops on ProcessTask until _active
 * turns false. Dispose stops the workers on a thread-pool thread, waiting briefly for each and
 * aborting those that do not finish.
 */
using System;
using System.Threading;
using Torravan.Configuration;
using Torravan.Diagnostics;
using Torravan.Platform.Commons.Logging;
using Torravan.Threading;

namespace Torravan.Platform.Commons.Threading
{
	#region MultithreadedInvoker class

	/// <summary>
	///  Класс предназначен для одновременного выполнения задач в потоках.<br></br>
	/// Каждое вызванное событие или делегат выполняется в одном из потоков.
	/// Для синхронизации между экземплярами одного класса объекты вызова определяются по его ссылке.
	/// </summary>
	public class MultithreadedInvoker : AbstractLogEnabled, IDisposable, IAsyncInvoker
	{
		#region Public members

		public MultithreadedInvoker(string name, ILogger logger)
		{
			EnableLogging(logger);

			_active = true;

			for (int i = 0; i < CountWorkers; i++)
			{
				const int stackSize = 128*128;

				// A non-empty name such as "Main" gives
				// "Torravan.PCT.Invoker.Multithreaded.Main.3"; a null or empty name gives just
				// "#3". The counter is static, so the numbers keep rising across all invokers in
				// the process.
				string threadName = !string.IsNullOrEmpty(name) ?
					string.Format("Torravan.PCT.Invoker.Multithreaded.{0}.{1}", name, ++_threadNumber) :
					name + "#" + (++_threadNumber);
				_workingThreads[i] = new Thread(WorkerThreadFunction, stackSize) {IsBackground = true, Name = threadName};
				_workingThreads[i].Start();

				if (Logger != null && Logger.IsDebugEnabled)
				{
					Logger.DebugFormat("Thread '{0}' is started", threadName);
				}
			}
		}

		#region function WorkerThreadFunction()

		private void WorkerThreadFunction()
		{
			var name = Thread.CurrentThread.Name ?? "Torravan.PCT.Invoker.Multithreaded." + Thread.CurrentThread.ManagedThreadId;
			// Names of 64 characters or more are cut to "..." plus their last 60 characters, 63 in
			// all.
			ThreadMonitoring.Register(1, name.Length < 64 ? name : "..."+name.Substring(name.Length-60));
			try
			{
				while (_active)
				{
					ThreadMonitoring.Heartbeat();
					// ProcessTask returns false when the worker wakes with nothing runnable, which
					// lets the loop re-check _active after StopInvoker pulses the queue.
					_taskQueue.ProcessTask();
				}
			}
			catch (ThreadAbortException)
			{
				if (Logger != null && Logger.IsDebugEnabled)
				{
					Logger.Debug("MultithreadedInvoker: thread [" + name + "] has been aborted");
				}
				// Cancels the abort so the thread can still log and unregister, instead of the
				// abort being raised again at the end of this catch block.
				Thread.ResetAbort();
			}

			if (Logger != null && Logger.IsDebugEnabled)
			{
				Logger.Debug("MultithreadedInvoker: thread [" + name + "] stopped");
			}
			ThreadMonitoring.Unregister();
		}

		#endregion

		public void Dispose()
		{
			if (_disposed)return;

			lock (_syncObject)
			{
				// Checked again inside the lock so that, when two threads call Dispose at once,
				// only one of them reaches StopInvoker.
				if (_disposed)return;
				_disposed = true;
			}

			// Returns before the workers stop; _active is cleared only when the pool work item
			// runs, so an Invoke made in between is still accepted.
			StopInvoker();
		}

		#endregion IDisposable members


		#region IInvoker members
	
		public void Invoke(Delegate d, params object[] args)
		{
			if (!_active)
			{
				throw new InvalidOperationException("StopInvoker method already called!");
			}

			var pt = new ProcessedTask.DelegateExecutableTask(d, args);
			// A static method has a null Target, so the queue keys the task by its task type and
			// all such calls through this overload run one at a time.
			_taskQueue.Push(d.Target, pt, Logger);
		}

		public void Invoke(EventHandler handler, object sender, EventArgs args)
		{
			if (!_active)
			{
				throw new InvalidOperationException("StopInvoker method already called!");
			}

			var pt = new ProcessedTask.EventHandlerExecutableTask(handler, sender, args);
			_taskQueue.Push(sender, pt, Logger);
		}
        
		public void Invoke(WaitCallback callback, object state)
		{
			if (!_active)
			{
				throw new InvalidOperationException("StopInvoker method already called!");
			}

			var pt = new ProcessedTask.WaitCallbackExecutableTask(callback, state);
			_taskQueue.Push(callback.Target, pt, Logger);
		}

		#endregion IInvoker members


		#region private members

		/// <summary>
		/// Default is half the processor count, at least one: 8 processors give 4 workers, and 1
		/// processor gives 0, raised to 1.
		/// </summary>
		private static readonly int CountWorkers = PsdkCustomization.CustomOption("MultithreadedInvoker.CountWorkers", Math.Max(1, Environment.ProcessorCount >> 1));
		internal static readonly bool UseTypeFullName = PsdkCustomization.CustomOption("MultithreadedInvoker.UseFullTypeName", true);

		private readonly ProcessedTaskQueue _taskQueue = new ProcessedTaskQueue();
		private readonly Thread[] _workingThreads = new Thread[CountWorkers];

		private volatile bool _active;
		private volatile bool _disposed;
		private static int _threadNumber;
		private readonly object _syncObject = new object();

		/// <summary>
		/// Останавливает MultithreadedInvoker.
		/// </summary>
		private void StopInvoker()
		{
			// Stopping runs on a pool thread so Dispose does not block its caller for up to 500 ms
			// per worker.
			ThreadPool.QueueUserWorkItem(state =>
			                             	{
			                             		if (Logger != null && Logger.IsDebugEnabled)
			                             		{
			                             			Logger.Debug("MultithreadedInvoker: try to stop invoker");
			                             		}
			                             		_active = false;
			                             		_taskQueue.ResetWait();
			                             
			                             		foreach (Thread thread in _workingThreads)
			                             		{
			                             			// A worker still busy in a long task after 500 ms is
			                             			// aborted, unless the process is already exiting.
			                             			thread.Join(TimeSpan.FromMilliseconds(500));
				                             		if (thread.IsAlive)
				                             		{
					                             		if (Logger != null && Logger.IsDebugEnabled)
					                             		{
					                             			Logger.Debug("MultithreadedInvoker: Thread [" + thread.Name + "] does not stop. Aborting thread...");
					                             		}
					                             		if (!PsdkCustomization.ProcessExitFlag)
					                             		{
				                             				thread.Abort();
					                             		}
				                             		}
			                             		}

			                             		if (Logger != null && Logger.IsDebugEnabled)
			                             		{
			                             			Logger.Debug("MultithreadedInvoker: has been stopped");
			                             		}
			                             	}, this);
		}

		#endregion
	}

	#endregion
}

/*
 * Wraps each queued call in a linked-list node that carries its synchronization key, its logger
 * and an executable task, and defines the three task kinds: plain delegates, event handlers and
 * wait callbacks. The queue calls LogInvocation when it creates a node and Execute on a worker
 * thread; Execute hands the node's logger to the task. Each task times its call with Stopwatch,
 * logs at debug level and catches exceptions from the call, so a failing task does not end the
 * worker loop.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Threading;
using Torravan.Configuration;
using Torravan.Diagnostics;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;
using Torravan.Threading;

namespace Torravan.Platform.Commons.Threading
{
	#region class ProcessedTask

	/// <summary>
	/// Этот класс является контейнером для задач, которые запускаются в потоках.
	/// </summary>
	internal class ProcessedTask : ILinkedListContainer
	{
		/// <summary>
		/// Tasks sharing this key never run concurrently; the queue replaces a null key with the
		/// task's type.
		/// </summary>
		internal object SyncObject;
		internal IExecutableTask Task;
		/// <summary>
		/// The key's own Logger when the key derives from AbstractLogEnabled, otherwise the
		/// invoker's logger.
		/// </summary>
		internal ILogger Logger;

		#region class DelegateExecutableTask

		internal class DelegateExecutableTask : ThreadingUtility.DelegateTask, IExecutableTask
		{
			public DelegateExecutableTask(Delegate d, object[] args) : base(d, args) { }

			private string _toString;
			public override string ToString()
			{
				// Built on the first call and cached, for example "DelegateTask[42]:
				// Namespace.Type.Method"; a null ReflectedType leaves the type part empty.
				return _toString ?? (_toString = string.Format("DelegateTask[{2}]: {0}.{1}",
					D.Method.ReflectedType == null ? "" : MultithreadedInvoker.UseTypeFullName ? D.Method.ReflectedType.FullName : D.Method.ReflectedType.Name,
					D.Method.Name, Id));
			}

			public void Execute(ILogger logger, int queueSize)
			{
				if (logger != null && logger.IsDebugEnabled)
				{
					logger.DebugFormat("==> Invoke {0} [QueueSize={1}]", ToString(), queueSize);
				}

				try
				{
					var sw = Stopwatch.StartNew();
					// DynamicInvoke wraps an exception thrown by the target in
					// TargetInvocationException, so the log below shows that wrapper with the
					// original as its inner exception.
					D.DynamicInvoke(Args);
					sw.Stop();
					if (logger != null && logger.IsDebugEnabled)
					{
						// Ticks converted to milliseconds: 2500 ticks at a frequency of 10,000,000
						// give 0.250 ms.
						logger.DebugFormat("==> Execution [{0}] completed in {1} ms.", ToString(), (1000.0 * sw.ElapsedTicks / Stopwatch.Frequency).ToString("0.000"));
					}
				}
				catch (ThreadAbortException)
				{
					// The runtime raises ThreadAbortException again at the end of this catch
					// block, so the abort still reaches the worker loop, which resets it.
					if (logger != null && logger.IsDebugEnabled)
					{
						logger.DebugFormat("==> [DelegateExecutableTask.Execute] Thread [Id={0}] has been aborted ", Thread.CurrentThread.ManagedThreadId);
					}
				}
				catch (Exception ex)
				{
					if (logger != null && logger.IsDebugEnabled)
					{
						logger.DebugFormat("==> Exception [{0}] is thrown in method {1}", ex, ToString());
					}
				}
			}
		}

		#endregion


		#region class EventHandlerExecutableTask

		internal class EventHandlerExecutableTask : ThreadingUtility.EventHandlerTask, IExecutableTask
		{
			public EventHandlerExecutableTask(EventHandler h, object sender, EventArgs args) : base(h, sender, args) { }

			public override string ToString()
			{
				var hh = Handler;
				if (hh == null) return "";
				var invokeList = hh.GetInvocationList();
				// Starts with a newline and adds one line per subscriber; unlike the other tasks,
				// the text is rebuilt on every call.
				StringBuilder builder = new StringBuilder("\n");
				foreach (Delegate t in invokeList)
				{
					builder.AppendFormat("EventHandlerTask[{2}]: {0}.{1}",
						t.Method.ReflectedType == null ? "" : MultithreadedInvoker.UseTypeFullName ? t.Method.ReflectedType.FullName : t.Method.ReflectedType.Name,
						t.Method.Name, Id).AppendLine();
				}
				return builder.ToString();
			}

			public void Execute(ILogger logger, int queueSize)
			{
				var hh = Handler;
				if (hh == null) return;

				var invokeList = hh.GetInvocationList();
				// Subscribers are called one by one, each inside its own try block, so an
				// exception in one does not stop the rest from running.
				foreach (var t in invokeList)
				{
					var h = t as EventHandler;
					if (h == null) continue;

					try
					{
						if (logger != null && logger.IsDebugEnabled)
						{
							logger.DebugFormat("==> Invoke EventHandlerTask [{3}] {0}.{1} [QueueSize={2}]",
								h.Method.ReflectedType == null ? "" :
								MultithreadedInvoker.UseTypeFullName ? h.Method.ReflectedType.FullName : h.Method.ReflectedType.Name,
								h.Method.Name, queueSize, Id);
						}
						var sw = Stopwatch.StartNew();
						// Every subscriber gets the same sender and arguments captured when the
						// event was queued.
						h(Sender, Args);
						sw.Stop();
						if (logger != null && logger.IsDebugEnabled)
						{
							logger.DebugFormat("==> Execution [{3}] [{0}.{1}] completed in {2} ms.",
								h.Method.ReflectedType == null ? "" :
								MultithreadedInvoker.UseTypeFullName ? h.Method.ReflectedType.FullName : h.Method.ReflectedType.Name,
								h.Method.Name, (1000.0 * sw.ElapsedTicks / Stopwatch.Frequency).ToString("0.000"), Id);
						}
					}
					catch (ThreadAbortException)
					{
						if (logger != null && logger.IsDebugEnabled)
						{
							logger.DebugFormat("==> [EventHandlerExecutableTask.Execute] Thread [Id={0}] has been aborted ", Thread.CurrentThread.ManagedThreadId);
						}
					}
					catch (Exception ex)
					{
						if (logger != null && logger.IsDebugEnabled)
						{
							logger.DebugFormat("==> Exception[{3}] [{0}] is thrown in method {1}.{2}", ex,
								h.Method.ReflectedType == null ? "" :
								MultithreadedInvoker.UseTypeFullName ? h.Method.ReflectedType.FullName : h.Method.ReflectedType.Name,
								h.Method.Name, Id);
						}
					}
				}
			}
		}

        #endregion


		#region class WaitCallbackExecutableTask
		
		internal class WaitCallbackExecutableTask : IExecutableTask
		{
			public readonly WaitCallback Callback;
			public readonly object State;
			public readonly long Id;

			public WaitCallbackExecutableTask(WaitCallback callback, object state)
			{
				Callback = callback;
				State = state;
				Id = ThreadingUtility.TaskIdentifier;
			}

			private string _toString;
			public override string ToString()
			{
				return _toString ?? (_toString = string.Format("CallbackTask[{2}]: {0}.{1}",
					Callback.Method.ReflectedType == null ? "" : MultithreadedInvoker.UseTypeFullName ? Callback.Method.ReflectedType.FullName : Callback.Method.ReflectedType.Name,
					Callback.Method.Name, Id));
			}

			public void Execute(ILogger logger, int queueSize)
			{
				if (logger != null && logger.IsDebugEnabled)
				{
					logger.DebugFormat("==> Invoke {0} [QueueSize={1}]", ToString(), queueSize);
				}

				try
				{
					var sw = Stopwatch.StartNew();
					// Called directly rather than through DynamicInvoke, so an exception arrives
					// unwrapped.
					Callback(State);
					sw.Stop();
					if (logger != null && logger.IsDebugEnabled)
					{
						logger.DebugFormat("==> Execution [{0}] completed in {1} ms.", ToString(), (1000.0 * sw.ElapsedTicks / Stopwatch.Frequency).ToString("0.000"));
					}
				}
				catch (ThreadAbortException)
				{
					if (logger != null && logger.IsDebugEnabled)
					{
						logger.DebugFormat("==> [WaitCallbackExecutableTask[{1}].Execute] Thread [Id={0}] has been aborted ", Thread.CurrentThread.ManagedThreadId, Id);
					}
				}
				catch (Exception ex)
				{
					if (logger != null && logger.IsDebugEnabled)
					{
						logger.DebugFormat("==> Exception [{0}] is thrown in method {1}", ex, ToString());
					}
				}
			}
		}

		#endregion

		#region ILinkedListContainer members

		/// <summary>
		/// Explicit implementation keeps the link pointers reachable only through
		/// ILinkedListContainer.
		/// </summary>
		ILinkedListContainer ILinkedListContainer.Next { get; set; }

		ILinkedListContainer ILinkedListContainer.Previous { get; set; }
		
		#endregion

		/// <summary>
		/// Runs on a worker thread outside the queue lock; queueSize is used only in the log text.
		/// </summary>
		internal void Execute(int queueSize)
		{
			Task.Execute(Logger, queueSize);
		}

		/// <summary>
		/// Returns the same node so it can be logged inside the object initializer that creates it
		/// in Push.
		/// </summary>
		internal ProcessedTask LogInvocation(int queueSize)
		{
			if (Logger != null && Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("==> Enqueue: {0} [QueueSize={1}]", Task, queueSize);
			}
			return this;
		}

		internal interface IExecutableTask
		{
			void Execute(ILogger logger, int queueSize);
		}
	}

	#endregion
}

/*
 * Runs a two-way protocol channel that sends and receives messages over a CommonConnection or a
 * plugged-in external transport. Opening runs OpenCloseSequence.Commit, which executes five steps
 * in order: create the connection, assign the invoker and handlers, configure, open and wait, then
 * the OnOpened handshake. A failed step, a timeout or a connection close starts a rollback that
 * undoes the executed steps in reverse and ends in the Closed state. BeginOpen and BeginClose
 * register operation objects, and the channel completes them by fanning out Opened, Closed and
 * Error events through RunEvent, or their own timers complete them. Incoming messages go from the
 * packager's Message event through DuplexChannel_Message to the Received event or the receiver
 * queue. Outgoing messages pass DoSend's verification and license check. Once the external
 * connection-operations handle has been taken, the public open, close and endpoint methods throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Torravan.Configuration;
using Torravan.Utils;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Timer;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols.Diagnostics;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.License;
using ILogger=Torravan.Platform.Commons.Logging.ILogger;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Threading;
using ChangeConfigurationPropertyArguments=Torravan.Platform.Commons.Connection.Configuration.ChangeConfigurationPropertyArguments;
using Torravan.Platform.Commons.Protocols.Custom;

namespace Torravan.Platform.Commons.Protocols
{
	public class DuplexChannel : AbstractChannel, IAsyncChannelOperations, IInputChannel, IOutputChannel, IProtocolDescriptionSupport, IMessageReceiverManagement
	{
		#region MemberVariables

		/// <summary>
		/// Capacity given to the QueueMessageReceiver that ResetReceiver installs, which includes
		/// the one the constructor installs.
		/// </summary>
		private const int DefaultInputSize = 128;
		public static readonly TimeSpan InfiniteTimeout = TimeoutConstants.InfiniteTimeout;
		public static readonly TimeSpan EmptyTimeout = TimeoutConstants.EmptyTimeout;
		/// <summary>
		/// Thirty seconds. It is the default channel timeout and the extra slack EndOpen and
		/// EndClose add to their waits. It is also the lower bound for forced closes and for
		/// rollbacks started by a connection close, and the budget for the rollback after a failed
		/// commit.
		/// </summary>
		public static readonly TimeSpan DefaultTimeout = new TimeSpan(0,0,30);
        public const string SkipLogAssemblyReferencesKey = "SkipLogAssemblyReferences";
        /// <summary>
        /// Set at most once, atomically, by DisableExternalConnectionOperations. While it is
        /// non-null, CheckExternalControl makes the public Open, Close, Begin/End and Endpoint
        /// setter throw, so only the returned handle drives the channel.
        /// </summary>
        private IConnectionOperations _externalConnectionOperations;
        private readonly IMessageFactory messageFactory;
		private IConnection connection;
		private readonly object _asyncChannelOperationsLock = new object();
		/// <summary>
		/// Pending BeginOpen/BeginClose operations, guarded by _asyncChannelOperationsLock. An
		/// operation is removed when it completes, and the result of that removal is how each
		/// operation tells that it is completing for the first time.
		/// </summary>
		private readonly List<AsyncChannelOperation> _asyncChannelOperations = new List<AsyncChannelOperation>();
		private readonly LicenseRestrictionCollection licenseRestriction = new LicenseRestrictionCollection();
		private readonly object syncRoot = new object();
		/// <summary>
		/// Reset by LockOpen just before the connection is opened. UnlockOpen sets it when the
		/// connection reports Opened, when a step breaks, or when the connection closes, and
		/// OpenConnectionOperation waits on it. Dispose closes and nulls both handles under
		/// disposeSync, so every use re-reads the field under that lock.
		/// </summary>
		private ManualResetEvent openWaitHandle;
		private ManualResetEvent closeWaitHandle;
		private ManualResetEvent _completeOpenHandle = new ManualResetEvent(false);
		/// <summary>
		/// Created set because a new channel is not open. SetState sets it on Closed and resets it
		/// on Opening, Opened and Closing.
		/// </summary>
		private ManualResetEvent _completeCloseHandle = new ManualResetEvent(true);

		/// <summary>
		/// The default connection invoker that AssignConnectionInvoker chose because none was
		/// configured. It is kept so that OnClosed or a later DoSetConnectionInvoker can release
		/// it.
		/// </summary>
		private IAsyncInvoker defConnInvoker;

		internal TimeSpan OpenTimeout = DefaultTimeout;
		internal TimeSpan CloseTimeout= DefaultTimeout;
		/// <summary>
		/// Set by a forced close, and by a step Break whose cause is
		/// ChannelEmergencyClosedException. When the channel reaches Closed it is copied into
		/// closedEventArgs.IsEmergencyClosed. It is cleared on Closed, on Opening and by
		/// NotifyInitiateOpen, so it describes one close only.
		/// </summary>
		private volatile bool _emergencyClose = false;
		private readonly object disposeSync = new object();
        private readonly object perfSyncRoot = new object();
		private bool _disableSendDefaultProtocolMessage  = true;
        private readonly object _openCloseSequenceCreateLock = new object();

		/// <summary>
		/// Cause and context of the most recent close. It starts empty and is replaced by step
		/// breaks, connection-close handling and state changes. OpenConnectionOperation reports it
		/// on timeout, CheckClosedEventArguments reads it after the handshake, and DoBeginClose
		/// returns it to callers when the channel is already closed.
		/// </summary>
		protected ClosedEventArgs closedEventArgs;
		private IMessageReceiverSupport receiver;
		/// <summary>
		/// True after SetReceiver. InternalReceiver then throws, so Receive, the InputSize setter
		/// and ReleaseReceivers cannot reach a user-supplied receiver, and Dispose does not dispose
		/// it.
		/// </summary>
		private bool externalReceiver;
		private bool disposing;
		/// <summary>
		/// Set by UpgradeConnection. OnClosed then disables TLS and clears the flag, so the next
		/// open starts without TLS.
		/// </summary>
		private bool upgradePerformed;
		/// <summary>
		/// Set by SetConnection for an accepted connection. OpenCloseSequenceInstance reads it only
		/// when the sequence is first created, to start the sequence as already complete.
		/// </summary>
		private bool _isServerChannel = false;
		private MessagesMonitoring.ChannelMessagesCounters perfCntr;
		private EventHandler _received;
		/// <summary>
		/// Created lazily by OpenCloseSequenceInstance, then kept for the channel's lifetime.
		/// </summary>
		private OpenCloseSequence _openCloseSequence;
		/// <summary>
		/// When non-null, the connection steps skip the CommonConnection work and go through this
		/// transport, and SendMessage delivers through it.
		/// </summary>
		private ExternalTransportSupport _externalTransport;

		#endregion MemberVariables

		#region Events

		// event subscribers notification
		private enum ChannelEventCode
		{
			OnOpened = 0,
			OnClosed = 1,
			OnError = 2
		}

		/// <summary>
		/// Passes close events to the pending async operations. An emergency close that carries no
		/// cause is rewritten with a ChannelEmergencyClosedException cause, so operations completed
		/// from it see a non-null Cause. The unsent-byte data and the emergency flag are copied
		/// over.
		/// </summary>
		protected override void OnFireClosed(EventArgs args)
		{
			var closedAgrs = args as ClosedEventArgs;
			if(closedAgrs != null)
			{
				if (closedAgrs.Cause == null && closedAgrs.IsEmergencyClosed)
				{
					args = new ClosedEventArgs(closedAgrs.PreviousChannelState, new ChannelEmergencyClosedException("Channel was emergency closed"),
						closedAgrs.Endpoint)
					{
						UnsentBytes = closedAgrs.UnsentBytes,
						IsEmergencyClosed = closedAgrs.IsEmergencyClosed,
						HasUnsentBytes = closedAgrs.HasUnsentBytes
					};
				}
			}

			if(Logger != null && Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("DuplexChannel.OnFiredClosed is about to be started");
			}

			RunEvent(ChannelEventCode.OnClosed, args);
		}

		protected override void OnFireOpened(EventArgs args)
		{
			RunEvent(ChannelEventCode.OnOpened, args);
		}

		protected override void OnFireError(EventArgs args)
		{
			RunEvent(ChannelEventCode.OnError, args);
		}

		/// <summary>
		/// Called from AsyncChannelOperation.Register, which adds the operation before any open or
		/// close work starts, so events raised during that work reach it.
		/// </summary>
		private void RegisterAsyncOperation(AsyncChannelOperation operation)
		{
			lock (_asyncChannelOperationsLock)
			{
				_asyncChannelOperations.Add(operation);
			}
		}

		/// <summary>
		/// Returns false when the operation is no longer in the list. Completed uses this as a
		/// first-caller-wins guard between the channel event, the timer and a synchronous failure:
		/// only the caller whose removal succeeds goes on to complete the operation.
		/// </summary>
		private bool RemoveAsyncOperation(AsyncChannelOperation operation)
		{
			lock (_asyncChannelOperationsLock)
			{
				if (!_asyncChannelOperations.Contains(operation)) return false;

				_asyncChannelOperations.Remove(operation);

				return true;
			}
		}

		/// <summary>
		/// Takes a snapshot under the lock and calls the handlers outside it. The handlers call
		/// FireSuccess/FireError, which remove entries through RemoveAsyncOperation on the same
		/// list, so iterating the live list would fail on modification.
		/// </summary>
		private void RunEvent(ChannelEventCode code, EventArgs args)
		{
            List<AsyncChannelOperation> tempOperations;

            lock (_asyncChannelOperationsLock)
            {
                tempOperations = new List<AsyncChannelOperation>(_asyncChannelOperations);
            }

				foreach (AsyncChannelOperation operation in tempOperations)
				{
					// Each operation type decides what an event means. An open operation succeeds
					// on Opened and fails on Closed or Error. A close operation succeeds on Closed
					// and treats Opened as an error.
					switch (code)
					{
						case ChannelEventCode.OnClosed:
							operation.ClosedHandler(args);
							break;
						case ChannelEventCode.OnOpened:
							operation.OpenedHandler(args);
							break;
						case ChannelEventCode.OnError:
							operation.ErrorHandler(args);
							break;
					}
				}
		}

		/// <summary>
		/// Runs on the operation's invoker after FireSuccess/FireError. An exception from the user
		/// callback is logged at debug level and swallowed, and the operation then releases its
		/// invoker whether or not the callback threw.
		/// </summary>
		private void RunCallback(object arg)
		{
			var handlerArguments = arg as HandlerArguments;
			if (handlerArguments != null && handlerArguments.Callback != null)
			{
				try
				{
					if(Logger != null && Logger.IsDebugEnabled)
					{
						Logger.DebugFormat("Start executing AsyncChannelOperation.{0}", handlerArguments.Operation == null ? "" : handlerArguments.Operation.ResultName);
					}
					handlerArguments.Callback.Invoke(handlerArguments.Operation);
				}
				catch(Exception ex)
				{
					if (Logger != null && Logger.IsDebugEnabled)
					{
						Logger.DebugFormat("AsyncChannelOperation.{0} has thrown an exception: {1}", handlerArguments.Operation == null ? "" : handlerArguments.Operation.ResultName, ex);
					}
				}
			}
			if(handlerArguments != null && handlerArguments.Operation != null)
			{
				handlerArguments.Operation.ReleaseInvoker();
			}
		}

		#endregion

		#region IAsyncChannelOperations

		public IAsyncResult BeginOpen(AsyncCallback callback, object state)
		{
			return BeginOpen(Timeout, callback, state);
		}

		/// <summary>
		/// This outer check throws straight to the caller. DoBeginOpen repeats the check after
		/// registration, and that failure is reported through the returned operation instead.
		/// </summary>
		public IAsyncResult BeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
		{
			CheckExternalControl();
			return DoBeginOpen(timeout, callback, state, true);
		}

		/// <summary>
		/// Returns the operation even when opening fails. Any exception, including an invalid
		/// timeout, is turned into a synchronous FireError on the operation. The operation is
		/// registered before DoOpenImpl so that the Opened event raised by the sequence can
		/// complete it. With async true, DoOpenImpl only runs the pre-open checks and then starts
		/// the steps on a new thread.
		/// </summary>
		private IAsyncResult DoBeginOpen(TimeSpan timeout, AsyncCallback callback, object state, bool checkExternalControl)
		{
			AsyncChannelOpenOperation operation = null;
			try
			{
				operation = AsyncChannelOpenOperation.Register(this, callback, state, timeout, Logger);
				if (checkExternalControl)
				{
					CheckExternalControl();
				}

				if (operation != null)
				{
					// Throws for timeouts below -1 ms or above int.MaxValue ms. The catch below
					// converts that into an error on the operation.
					operation.CheckTimeoutValue();
				}

				DoOpenImpl(timeout, true, false);

				if (operation != null)
				{
					// The timer starts only after the open has been launched. If it fires before
					// Opened, the open operation's TimeoutHandler fails the operation and
					// force-closes the channel.
					operation.StartTimer();
				}
			}
			catch (Exception e)
			{
				if (operation != null)
				{
					operation.CompletedSynchronously = true;
					operation.FireError(new ErrorArgs(e));
				}
			}
			return operation;
		}

		public void EndOpen(IAsyncResult iAsyncResult)
		{
			CheckExternalControl();
			DoEndOpen(iAsyncResult);
		}

		/// <summary>
		/// Blocks until the operation completes, for at most its timeout plus DefaultTimeout. For
		/// example, a 5 s timeout waits up to 35 s, and a negative timeout waits without limit. The
		/// extra 30 s leaves room for the operation's own timer to report the timeout first. The
		/// wait produces a timeout exception only if nothing else recorded a cause.
		/// </summary>
		private void DoEndOpen(IAsyncResult iAsyncResult)
		{
			if (iAsyncResult == null)
				throw new ArgumentNullException("iAsyncResult", "parameter can not be null");

			var operation = iAsyncResult as AsyncChannelOpenOperation;
			if (operation == null)
			{
				throw new ArgumentException("Wrong parameter type. Parameter name: iAsyncResult. Expected: 'AsyncChannelOpenOperation' but actual '"
					+ iAsyncResult.GetType().Name + "'");
			}

			if (!operation.IsCompleted)
			{
				if (!operation.AsyncWaitHandle.WaitOne(operation.TimeOut < TimeSpan.Zero ? InfiniteTimeout : operation.TimeOut + DefaultTimeout) && operation.Cause == null)
				{
					operation.Cause = new ProtocolTimeoutException(
						string.Format("[DuplexChannel.EndOpen] Synchronous wait: Timeout on channel ({0} ms). Operation: {1} ",
						              (long)operation.TimeOut.TotalMilliseconds, "AsyncOpen")).SaveStackTrace();
				}
				operation.CompletedSynchronously = true;
			}

			// A cause from any path, whether an event, a timer, a synchronous failure or the wait
			// above, is logged and rethrown to the EndOpen caller.
			if (operation.Cause != null)
			{
				ExceptionExtention.PreserveStackTrace(operation.Cause);
				if (Logger != null && Logger.IsErrorEnabled)
				{
					Logger.ErrorFormat("[DuplexChannel.EndOpen] Exception: {0}", operation.Cause);
				}
				throw operation.Cause;
			}
		}

		public IAsyncResult BeginClose(AsyncCallback callback, object state)
		{
			return BeginClose(Timeout, callback, state);
		}

		public IAsyncResult BeginClose(TimeSpan timeout, AsyncCallback callback, object state)
		{
			return DoBeginClose(timeout, callback, state, true);
		}

		/// <summary>
		/// Unlike the open path, the timer starts before the close work. A channel that is already
		/// closed completes the operation at once with the last closedEventArgs, so closing twice
		/// does not fail.
		/// </summary>
		private IAsyncResult DoBeginClose(TimeSpan timeout, AsyncCallback callback, object state, bool checkExternalControl)
		{
			if (checkExternalControl)
			{
				CheckExternalControl();
			}

			AsyncChannelCloseOperation operation = null;
			try
			{
				operation = AsyncChannelCloseOperation.Register(this, callback, state, timeout, Logger);
				if (checkExternalControl)
				{
					CheckExternalControl();
				}

				if (operation != null)
				{
					operation.CheckTimeoutValue();
					operation.StartTimer();
				}

				if (State == ChannelState.Closed)
				{
					if (operation != null)
					{
						operation.CompletedSynchronously = true;
						operation.FireSuccess(closedEventArgs);
					}
					return operation;
				}

				if (disposing)
				{
					if (operation != null)
					{
						operation.CompletedSynchronously = true;
						operation.FireSuccess(closedEventArgs);
						operation.FireError(new ErrorArgs(new ObjectDisposedException("Channel is probably disposed at the moment.")));
					}
					return operation;
				}

				// With async true, DoCloseImpl starts the rollback in the background and returns,
				// and the Closed event completes the operation.
				DoCloseImpl(timeout, true, false);
			}
			catch (Exception e)
			{
				if (operation != null)
				{
					operation.CompletedSynchronously = true;
					operation.FireError(new ErrorArgs(e));
				}
			}
			return operation;
		}

		public void EndClose(IAsyncResult iAsyncResult)
		{
			CheckExternalControl();
			DoEndClose(iAsyncResult);
		}

		/// <summary>
		/// Waits like DoEndOpen. A ChannelEmergencyClosedException cause is not thrown, so a forced
		/// or emergency close counts as a finished close. Any other cause, including one carried on
		/// a successful ClosedEventArgs, is rethrown.
		/// </summary>
		private void DoEndClose(IAsyncResult iAsyncResult)
		{
			if (iAsyncResult == null)
				throw new ArgumentNullException("iAsyncResult", "parameter can not be null");

			var operation = iAsyncResult as AsyncChannelCloseOperation;
			if (operation == null)
			{
				throw new ArgumentException("Wrong parameter type. Parameter name: iAsyncResult. Expected: 'AsyncChannelCloseOperation' but actual '"
					+ iAsyncResult.GetType().Name + "'");
			}

			if (!operation.IsCompleted)
			{
				if (!operation.AsyncWaitHandle.WaitOne(operation.TimeOut < TimeSpan.Zero ? InfiniteTimeout : operation.TimeOut + DefaultTimeout) && operation.Cause == null)
				{
					operation.Cause = new ProtocolTimeoutException(
						string.Format("[DuplexChannel.EndClose] Synchronous wait: Timeout on channel ({0} ms). Operation: {1} ",
						              (long)operation.TimeOut.TotalMilliseconds, "AsyncClose")).SaveStackTrace();
				}
				operation.CompletedSynchronously = true;
			}

			if (operation.Cause != null && !(operation.Cause is ChannelEmergencyClosedException))
			{
				ExceptionExtention.PreserveStackTrace(operation.Cause);
				if (Logger != null && Logger.IsErrorEnabled)
				{
					Logger.ErrorFormat("[DuplexChannel.EndClose] Exception: {0}", operation.Cause);
				}
				throw operation.Cause;
			}
		}

		#endregion

		/// <summary>
		/// Carries a user callback and its operation to Channel.RunCallback on the invoker thread.
		/// </summary>
		private class HandlerArguments : EventArgs
		{
			public EventHandler Handler;
			public EventArgs Args;
			public AsyncChannelOperation Operation;
			public AsyncCallback Callback;
		}

		/// <summary>
		/// One BeginOpen/BeginClose result. It completes exactly once through FireSuccess or
		/// FireError, whichever passes the Completed guard first, whether triggered by a channel
		/// event, its timer or a synchronous failure. Completion records the cause and arguments,
		/// schedules the callback on the invoker and then sets the wait handle that
		/// EndOpen/EndClose block on.
		/// </summary>
		private abstract class AsyncChannelOperation :
				AbstractLogEnabled,
				IAsyncChannelOperation
		{

			#region AsyncChannelOperation static members

			private const string ErrorResultName = "OnError";
			private const string SuccessResultName = "OnSuccess";
			private static readonly IScheduler TimerFactory = Torravan.Platform.Commons.Connection.Timer.TimerFactory.Scheduler;

			#endregion

			#region AsyncChannelOperation Member variables
			private string _resultName = string.Empty;
			protected readonly DuplexChannel Channel;
			private readonly AsyncCallback _callback;
			private ITimerActionTicket _timerTicket;
			private IAsyncInvoker _asyncInvoker;
			private bool _needToReleaseInvoker;

			/// <summary>
			/// The timeout in milliseconds. A negative value means StartTimer schedules nothing,
			/// and -1 is the only negative value CheckTimeoutValue accepts.
			/// </summary>
			private readonly long _milliSeconds;

			#endregion

			#region AsyncChannelOperation Constructors

			protected AsyncChannelOperation(DuplexChannel channel, AsyncCallback callback, object state, TimeSpan timeOut)
			{
				_milliSeconds = (long) timeOut.TotalMilliseconds;
				Channel = channel;
				_callback = callback;
				TimeOut = timeOut;
				AsyncWaitHandle = new ManualResetEvent(false);
				AsyncState = state;
				IsCompleted = false;
				IsSuccess = false;
				CompletedSynchronously = false;
			}

			/// <summary>
			/// The invoker is assigned before the operation joins the channel's list, so an event
			/// that arrives right after registration can already schedule the callback.
			/// </summary>
			protected void Register(ILogger logger)
			{
				if (logger != null)
				{
					EnableLogging(logger);
				}

				AssignInvoker();

				Channel.RegisterAsyncOperation(this);
			}
			#endregion

			#region AsyncChannelOperation Methods

			/// <summary>
			/// Accepts -1 (infinite) and 0 through int.MaxValue ms. For example, -2 ms throws, and
			/// 25 days (2,160,000,000 ms) exceeds 2,147,483,647 and throws.
			/// </summary>
			internal void CheckTimeoutValue()
			{
				if (_milliSeconds < -1L)
				{
					throw new ArgumentException("Invalid timeout value");
				}
				if (_milliSeconds > int.MaxValue)
				{
					throw new ArgumentException("Invalid timeout value");
				}
			}

			#endregion

			#region AsyncResult members

			public bool IsCompleted { get; private set; }
			public WaitHandle AsyncWaitHandle { get; private set; }
			public object AsyncState { get; private set; }
			// this is set later, that's why internal
			public bool CompletedSynchronously { get; internal set; }

			#endregion

			#region IAsyncChannelOperations members

			public Exception Cause { get; internal set; }
			public bool IsSuccess { get; private set; }
			public EventArgs Arguments { get; private set; }
			internal TimeSpan TimeOut { get; private set; }

			#endregion

			#region AsyncChannelOperation Members

			#region Completing AsyncChannelOperation members

			/// <summary>
			/// A getter with side effects. It cancels any pending timer ticket and removes the
			/// operation from the channel. It returns true when the removal fails, meaning another
			/// path already completed the operation, and the caller then backs out.
			/// </summary>
			private bool Completed
			{
				get
				{
					ITimerActionTicket _ttmp = _timerTicket;
					_timerTicket = null;

					if (_ttmp != null)
					{
						_ttmp.Cancel();
					}

					return !Channel.RemoveAsyncOperation(this);
				}
			}

			#endregion
			protected abstract string OperationName { get; }

			internal abstract void OpenedHandler(EventArgs arg);
			internal abstract void ClosedHandler(EventArgs arg);
			internal abstract void ErrorHandler(EventArgs arg);

			internal string ResultName
			{
				get { return _resultName; }
			}

			/// <summary>
			/// Schedules TimeoutHandler on the shared scheduler. For a negative timeout no timer
			/// runs, and completion depends only on channel events.
			/// </summary>
			public void StartTimer()
			{
				if (_milliSeconds < 0)
				{
					return;
				}

				_timerTicket = TimerFactory.Schedule(_milliSeconds, new AsyncChannelOperationTimerAction(this));

				if(Logger != null && Logger.IsDebugEnabled)
				{
					Logger.DebugFormat("AsyncChannelOperation.{1} has started timer [{0} ms] ", _milliSeconds, OperationName);
				}
			}

			private class AsyncChannelOperationTimerAction : ITimerAction
			{
				private readonly AsyncChannelOperation _outer;

				public AsyncChannelOperationTimerAction(AsyncChannelOperation outer)
				{
					_outer = outer;
				}

				public void OnTimer()
				{
					_outer.TimeoutHandler();
				}
			}

			/// <summary>
			/// Fails the operation with a ProtocolTimeoutException naming the timeout and the
			/// operation. It returns false when the operation had already completed.
			/// </summary>
			protected virtual bool TimeoutHandler()
			{
				if(Logger != null && Logger.IsDebugEnabled)
				{
					Logger.DebugFormat("AsyncChannelOperation.{1} timer action is occurred [{0} ms] ", _milliSeconds, OperationName);
				}

				return FireError(new ErrorArgs(new ProtocolTimeoutException(
					string.Format("Timeout on channel ({0} ms). Operation: {1} ", _milliSeconds, OperationName)).SaveStackTrace()));
			}

			private void RunEvent(object sender, EventArgs arg)
			{
				var handlerArguments = arg as HandlerArguments;
				if (handlerArguments != null && handlerArguments.Handler != null)
				{
					try
					{
						if(Logger != null && Logger.IsDebugEnabled)
						{
							Logger.DebugFormat("Start executing AsyncChannelOperation.{0}", _resultName);
						}
						handlerArguments.Handler.Invoke(sender, handlerArguments.Args);
					}
					catch(Exception ex)
					{
						if (Logger != null && Logger.IsDebugEnabled)
						{
							Logger.DebugFormat("AsyncChannelOperation.{0} has thrown an exception: {1}", _resultName, ex);
						}
					}
				}
				ReleaseInvoker();
			}

			public bool FireError(EventArgs arg)
			{
				return FireError(arg, null);
			}

			/// <summary>
			/// Order matters here. First the once-only guard, then the cause is recorded and
			/// translated. Then the optional action runs, then IsCompleted is set, then the
			/// callback is scheduled or the invoker released, and the wait handle is set last.
			/// EndOpen/EndClose waiters therefore wake only after Cause is set and the action, such
			/// as the forced close on open timeout, has run.
			/// </summary>
			internal bool FireError(EventArgs arg, Action action)
			{
				if (Completed) return false;

				var errorArgs = arg as ErrorArgs;
				if (errorArgs != null)
				{
					Cause = errorArgs.Cause;
				}

				// A SocketException cause is wrapped in a ProtocolIOException naming the
				// operation, for example "Error of executing 'OpenAsync' operation".
				ProcessException();

				var closedArgs = arg as ClosedEventArgs;
				Arguments = new ClosedEventArgs(closedArgs == null ? ChannelState.Opening : closedArgs.PreviousChannelState, Cause,
				                                closedArgs == null ? Channel.Endpoint : closedArgs.Endpoint);
				try
				{
					// Exceptions from the action are logged at debug level and dropped, so they
					// cannot stop completion or leave waiters blocked.
					if (action != null) action.Invoke();
				}
				catch(Exception e)
				{
					if (Logger != null && Logger.IsDebugEnabled)
					{
						Logger.Debug("Error in fire error action: ", e);
					}
				}

				IsCompleted = true;
				// When there is no callback the invoker is released here. Otherwise RunCallback
				// releases it after the callback, so each completed operation releases the invoker
				// once.
				if (_callback != null)
				{
					_resultName = ErrorResultName;
					_asyncInvoker.Invoke(Channel.RunCallback, new HandlerArguments
					{
						Callback = _callback,
						Args = arg,
						Operation = this
					});
				}
				else
				{
					ReleaseInvoker();
				}
				var waitHandle = AsyncWaitHandle as ManualResetEvent;
				if (waitHandle != null) waitHandle.Set();

				return true;
			}

			private void ProcessException()
			{
				if (Cause is SocketException)
				{
					Cause = new ProtocolIOException("Error of executing '" + OperationName + "' operation", Cause);
				}
			}

			/// <summary>
			/// Success can still carry a cause: a ClosedEventArgs is read as ErrorArgs, so its
			/// Cause is kept. For example, a close caused by a socket error completes a close
			/// operation successfully, yet DoEndClose rethrows that cause unless it is an emergency
			/// close.
			/// </summary>
			public bool FireSuccess(EventArgs arg)
			{
				if (Completed) return false;

				var aggs = arg as ErrorArgs;
				if (aggs != null) Cause = aggs.Cause;

				aggs = arg as ClosedEventArgs;
				if (aggs != null) Cause = aggs.Cause;
			
				Arguments = arg;
				IsSuccess = true;
				IsCompleted = true;

				if (_callback != null)
				{
					_resultName = SuccessResultName;
                    var args = new HandlerArguments
					   {
						      Callback = _callback,
						      Args = arg,
						      Operation = this
					   };
					_asyncInvoker.Invoke(Channel.RunCallback, args);
				}
				else
				{
					ReleaseInvoker();
				}

				var waitHandle = AsyncWaitHandle as ManualResetEvent;
				if (waitHandle != null) waitHandle.Set();

				return true;
			}

			/// <summary>
			/// When the channel reports its default invoker, the operation instead acquires the
			/// shared named invoker "AbstractChannelDefault" from InvokerFactory and marks it for
			/// release. A channel-specific invoker is used as it is and is never released here.
			/// </summary>
			private void AssignInvoker()
			{
				bool isDefaultInvoker;
				_asyncInvoker = Channel.GetInvoker(out isDefaultInvoker);
				if (isDefaultInvoker)
				{
					_asyncInvoker = InvokerFactory.NamedInvoker("AbstractChannelDefault", Logger);
					_needToReleaseInvoker = isDefaultInvoker;
				}
			}

			/// <summary>
			/// Releases the named invoker only if AssignInvoker acquired it.
			/// </summary>
			internal void ReleaseInvoker()
			{
				if (_needToReleaseInvoker)
				{
					InvokerFactory.ReleaseInvoker("AbstractChannelDefault");
				}
			}

			#endregion
		}

		/// <summary>
		/// Open result: Opened means success, and a Closed or Error event before that means
		/// failure.
		/// </summary>
		private class AsyncChannelOpenOperation : AsyncChannelOperation
		{
			#region AsyncChannelOpenOperation Methods

			internal static AsyncChannelOpenOperation Register(DuplexChannel channel, AsyncCallback callback,
				object state, TimeSpan timeOut, ILogger logger)
			{
				var retVal = new AsyncChannelOpenOperation(channel, callback, state, timeOut);
				retVal.Register(logger);
				return retVal;
			}

			#endregion

			#region AsyncChannelOpenOperation Constructors

			private AsyncChannelOpenOperation(DuplexChannel channel, AsyncCallback callback, object state, TimeSpan timeOut)
				: base(channel, callback, state, timeOut)
			{
			}

			#endregion

			#region Overridden methods

			protected override string OperationName
			{
				get { return "OpenAsync"; }
			}

			internal override void OpenedHandler(EventArgs arg)
			{
				FireSuccess(arg);
			}

			internal override void ClosedHandler(EventArgs arg)
			{
				FireError(arg);
			}

			internal override void ErrorHandler(EventArgs arg)
			{
				FireError(arg);
			}

			/// <summary>
			/// Fails the operation with a timeout and, through the FireError action, force-closes
			/// the channel with the emergency flag before any EndOpen waiter wakes. Errors from the
			/// forced close are only logged. This override returns true even when FireError found
			/// the operation already completed.
			/// </summary>
			protected override bool TimeoutHandler()
			{
				// close the channel if timeout is expired
				FireError(new ErrorArgs(new ProtocolTimeoutException(
				                        	string.Format("Timeout on channel ({0} ms). Operation: {1} ",
				                        	              (long)TimeOut.TotalMilliseconds, OperationName)).SaveStackTrace()), () =>
				                                                                                                 {
				                                                                                                 	try
				                                                                                                 	{
				                                                                                                 		Channel.DoForceCloseImpl(true, false);
				                                                                                                 	}
				                                                                                                 	catch (Exception e)
				                                                                                                 	{
				                                                                                                 		if(Logger != null && Logger.IsDebugEnabled)
				                                                                                                 		{
				                                                                                                 			Logger.Debug("Channel.Close has thrown an exception:", e);
				                                                                                                 		}
				                                                                                                 	}
				                                                                                                 });
				return true;
			}

			#endregion
		}

		/// <summary>
		/// Close result: the Closed event means success. An Opened event while closing, or an Error
		/// event, fails it.
		/// </summary>
		private class AsyncChannelCloseOperation : AsyncChannelOperation
		{
			#region AsyncChannelCloseOperation Methods

			internal static AsyncChannelCloseOperation Register(DuplexChannel channel, AsyncCallback callback,
				object state, TimeSpan timeOut, ILogger logger)
			{
				var retVal = new AsyncChannelCloseOperation(channel, callback, state, timeOut);
				retVal.Register(logger);
				return retVal;
			}

			#endregion

			#region AsyncChannelCloseOperation Constructors

			private AsyncChannelCloseOperation(DuplexChannel channel, AsyncCallback callback, object state, TimeSpan timeOut)
				: base(channel, callback, state, timeOut)
			{
			}

			#endregion

			#region Overridden methods

			protected override string OperationName
			{
				get { return "CloseAsync"; }
			}

			internal override void OpenedHandler(EventArgs arg)
			{
				FireError(new ErrorArgs(new ProtocolException("Invalid event 'Opened' has been raised.")));
			}

			internal override void ClosedHandler(EventArgs arg)
			{
				FireSuccess(arg);
			}

			internal override void ErrorHandler(EventArgs arg)
			{
				FireError(arg);
			}

			#endregion
		}

		public interface IAsyncChannelOperation : IAsyncResult
		{
			#region IAsyncChannelOperation

			/// <summary>
			/// If Returns true - OperationResult is set to 'Error' and no future updates are accepted
			/// </summary>
			bool FireError(EventArgs arg); // must return true for the first call

			/// <summary>
			/// If Returns true - OperationResult is set to 'Success' and no future updates are accepted
			/// </summary>
			bool FireSuccess(EventArgs arg); // must return true for the first call

			void StartTimer();

			Exception Cause { get; }
			EventArgs Arguments { get; }

			#endregion
		}

		/// <summary>
		/// The handle returned by DisableExternalConnectionOperations. It calls the channel's Do*
		/// methods with external-control checks switched off, so its holder can still open, close
		/// and change the endpoint while the public methods throw. FireOnDisposing tells the holder
		/// the channel is being disposed, and a subscriber's exception is only logged.
		/// </summary>
		private class ConnectionOperations :
				IConnectionOperations, IDisposeHandlerSupport
		{
			public event EventHandler OnDisposing;

			internal void FireOnDisposing()
			{
				var onDisposing = OnDisposing;
				if (onDisposing != null)
				{
					try {
						onDisposing(this, EventArgs.Empty);
					}
					catch(Exception e) {
						if(_channel.Logger != null && _channel.Logger.IsDebugEnabled )
						{
							_channel.Logger.DebugFormat("Exception notify of channel is disposing: {0}", e);
						}
					}
				}
			}

			#region ConnectionOperations Member variables

			private readonly DuplexChannel _channel;

			#endregion

			#region ConnectionOperations Constructors

			internal ConnectionOperations(DuplexChannel channel)
			{
				_channel = channel;
			}

			#endregion

			#region IConnectionOperations methods

			/// <summary>
			/// Synchronous close and open with the channel's current Timeout, the same paths
			/// Close() and Open() use but without the external-control check.
			/// </summary>
			public void Close()
			{
				_channel.DoCloseImpl(_channel.Timeout, false, false);
			}

			public void Open()
			{
				_channel.DoOpenImpl(_channel.Timeout, false, false);
			}

			#endregion

			public IAsyncResult BeginOpen(AsyncCallback callback, object state)
			{
				if (_channel.Logger != null && _channel.Logger.IsDebugEnabled)
				{
					_channel.Logger.DebugFormat("[ConnectionOperations.BeginOpen] with default timeout: {0} ms", (long)_channel.Timeout.TotalMilliseconds);
				}

				return _channel.DoBeginOpen(_channel.Timeout, callback, state, false);
			}

			public IAsyncResult BeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
			{
				if (_channel.Logger != null && _channel.Logger.IsDebugEnabled)
				{
					_channel.Logger.DebugFormat("[ConnectionOperations.BeginOpen] with timeout: {0} ms", (long)timeout.TotalMilliseconds);
				}

				return _channel.DoBeginOpen(timeout, callback, state, false);
			}

			public void EndOpen(IAsyncResult iAsyncResult)
			{
				_channel.DoEndOpen(iAsyncResult);
			}

			public IAsyncResult BeginClose(AsyncCallback callback, object state)
			{
				return _channel.DoBeginClose(_channel.Timeout, callback, state, false);
			}

			public IAsyncResult BeginClose(TimeSpan timeout, AsyncCallback callback, object state)
			{
				return _channel.DoBeginClose(timeout, callback, state, false);
			}

			public void EndClose(IAsyncResult iAsyncResult)
			{
				_channel.DoEndClose(iAsyncResult);
			}

			#region IConnectionOperations Endpoint

			public Endpoint Endpoint
			{
				get { return _channel.Endpoint; }
				set { _channel.DoSetEndpoint(value); }
			}

			#endregion
		}

		public interface IConnectionOperations : IAsyncChannelOperations, IEndpointSupport
		{
			void Close();
			void Open();
		}

		public interface IDisposeHandlerSupport
		{
			event EventHandler OnDisposing;
		}

		private class CompleteEventArgs : EventArgs
		{
			public CompleteEventArgs(object sender, TimeSpan tm)
			{
				this.sender = sender;
				timeout = tm;
			}

			public TimeSpan Timeout { get { return timeout; } }
			public object Sender { get { return sender; } }

			private object sender;
			private TimeSpan timeout;
		}

		/// <summary>
		/// Requires a closed channel. The first call atomically installs the handle and returns it.
		/// Any later call finds the field already set and throws DisabledMethodException, so at
		/// most one owner gets the handle.
		/// </summary>
		public IConnectionOperations DisableExternalConnectionOperations
		{
			get
			{
				lock (syncRoot)
				{
					ThrowNotClosed();
				}

#pragma warning disable 420 // i'm sure if _externalConnectionOperations == null then others Interlocked.CompareExchange will returns an object not null
				if (Interlocked.CompareExchange(ref _externalConnectionOperations, new ConnectionOperations(this), null) != null)
#pragma warning restore 420
				{
					throw new DisabledMethodException("Can't get exclusive access to channels's connection operations.");
				}

				return _externalConnectionOperations;
			}
		}

		/// <summary>
		/// Sets the endpoint without the external-control check and without the TLS conflict
		/// warnings. ConnectionOperations uses it.
		/// </summary>
		private void DoSetEndpoint(Endpoint endpoint)
		{
			base.Endpoint = endpoint;
		}

		/// <summary>
		/// Besides assigning the endpoint, it warns when TLS settings still active on the channel
		/// are not set in the new endpoint's configuration. For example, with TLS enabled and no
		/// "tls" option on the new endpoint, the warning lists 'tls' as a conflict property.
		/// </summary>
		public override Endpoint Endpoint
		{
			set
			{
				CheckExternalControl();
				base.Endpoint = value;

				if(Logger != null && Logger.IsWarnEnabled)
				{
					var notificationMessage = new StringBuffer();
					if(TlsProperties.Enabled && value != null && value.GetConfiguration().GetOption("tls") == null)
					{
						notificationMessage.AppendLine("TLS is still enabled after setting of new endpoint.")
						                   .Append("Conflict properties: ")
										   .Append("'").Append("tls").Append("',");
					}

					if(TlsProperties.CheckCertificateRevocation && value != null &&  value.GetConfiguration().GetOption("tls-crl") == null)
					{
						if(notificationMessage.Length == 0)
						{
							notificationMessage.AppendLine("").Append("Conflict properties: ");
						}
						notificationMessage.Append("'").Append("tls-crl").Append("',");
					}

					if(!string.IsNullOrEmpty(TlsProperties.ServerCertificateName) &&  value != null &&  value.GetConfiguration().GetOption("tls-crl") == null)
					{
						if(notificationMessage.Length == 0)
						{
							notificationMessage.AppendLine("").Append("Conflict properties: ");
						}
						notificationMessage.Append("'").Append(TlsProperties.ServerCertificateName).Append("',");
					}

					if(notificationMessage.Length > 0)
					{
						notificationMessage.Insert(0, "[DuplexChannel.SetEndpoint] Possible configuration conflict. ");
						// Drops the trailing comma left after the last listed property.
						notificationMessage.RemoveLast(1, c=> c == ',');
						Logger.Warn(notificationMessage.ToString());
					}
				}
			}
		}

		/// <summary>
		/// A CompareExchange of null with null is used as an atomic read of the field. A non-null
		/// value means external operations own the channel.
		/// </summary>
		private void CheckExternalControl()
		{
			if (Interlocked.CompareExchange(ref _externalConnectionOperations, null, null) != null)
			{
				throw new DisabledMethodException("Channel is externally controled");
			}
		}

        public AttributesLogHiddenList HiddenAttributesList { get;  set; }

		#region Constructors

		public DuplexChannel(IMessageFactory msgFactory, Endpoint endpoint) : this(msgFactory, endpoint, DefaultTimeout)
		{ }

		/// <summary>
		/// A null endpoint is replaced by Endpoint.EmptyEndpoint. The protocol's SDK and protocol
		/// names are stored in ConnectionContext, which CreateConnection later hands to each
		/// CommonConnection. ResetReceiver at the end throws unless the channel is closed.
		/// </summary>
		public DuplexChannel(IMessageFactory msgFactory, Endpoint endpoint, TimeSpan timeout)
			: base(timeout, endpoint ?? Endpoint.EmptyEndpoint)
		{
			messageFactory = msgFactory;
			ToStringHelper.AddFactory(msgFactory);

			openWaitHandle = new ManualResetEvent(false);
			closeWaitHandle = new ManualResetEvent(false);
			closedEventArgs = EmptyClosedEventArgs();

			ConnectionContext.SetAttribute("protocol-sdk", msgFactory.ProtocolDescription.SdkName);
			ConnectionContext.SetAttribute("protocol-name", msgFactory.ProtocolDescription.ProtocolName);

			// Installs the default queue receiver with capacity DefaultInputSize, so Receive works
			// without any setup.
			ResetReceiver();
		}


		// used on server
		internal DuplexChannel(CommonConnection conn,
			IMessageFactory protocolFactory, TimeSpan timeout)
			: this(protocolFactory, new Endpoint("Client#" +  conn.ID, conn.Host, conn.Port), timeout)
		{
			SetConnection(conn);
		}

		#endregion

		/// <summary>
		/// Adopts an already-accepted connection: it installs the packager, subscribes to Opened
		/// and Closed, and registers counters. _isServerChannel must be set before
		/// OpenCloseSequenceInstance is first read, because the sequence reads it only at creation
		/// to mark all steps as already executed.
		/// </summary>
		protected internal virtual void SetConnection(CommonConnection conn)
		{
			connection = conn;
			_isServerChannel = true;

			SetupConnection();

			connection.Opened += HandleConnectionOpened;
			connection.Closed += NewHandleConnectionClosed;

			PCRegister();

			if (Endpoint.IsUndefined)
			{
				Endpoint = new Endpoint("Client#" + conn.ID, conn.Host, conn.Port);
			}
		}

		protected virtual IMessagePackager CreatePackager()
		{
			return new ProtocolMessagePackagerImpl(messageFactory, Configuration);
		}

		/// <summary>
		/// Installs a new packager on the connection. ConfigureConnectionOperation runs this on
		/// every open. Message and Error are subscribed only when the packager is a
		/// ProtocolMessagePackagerImpl, so other packagers do not feed DuplexChannel_Message or
		/// protMsgPackager_Error.
		/// </summary>
		private void SetupConnection()
		{
			IMessagePackager msgPackager = CreatePackager();
			connection.MessagePackager = msgPackager;

			var logEnabled = msgPackager as ILogEnabled;
			if(logEnabled != null)
			{
				logEnabled.EnableLogging(Logger.CreateChildLogger(msgPackager.GetType().ToString()));
			}

			if (msgPackager is ProtocolMessagePackagerImpl)
			{
				var serialMsgPackager = (ProtocolMessagePackagerImpl)msgPackager;
				serialMsgPackager.Message += DuplexChannel_Message;
				serialMsgPackager.Error += protMsgPackager_Error;
			}
			connection.SetContext(ConnectionContext);
		}

		private bool HasUnsentBytes
		{
			get
			{
				return connection != null && connection.HasUnsentBytes;
			}
		}

		private int UnsentBytes
		{
			get
			{
				return connection == null ? 0 : connection.UnsentBytes;
			}
		}

		/// <summary>
		/// A log label such as "endpoint(Socket#7[local:port-&gt;remote:port])". The socket part
		/// appears only for a CommonConnection, and the address pair only when the endpoint host is
		/// a DNS name and both IP endpoints are available. Any exception yields an empty string, or
		/// a disposing notice once Dispose has started.
		/// </summary>
		internal override string LogObject
		{
			get
			{
				try
				{
					var sb = new StringBuilder(Endpoint.ToString());
					CommonConnection commonConnection = connection as CommonConnection;
					if (commonConnection != null)
					{
						sb.Append("(Socket#").Append(commonConnection.ID);
					}

					if (UriHelper.CheckHostName(Endpoint.Host) == UriHostNameType.Dns)
					{
						var localEndpoint = LocalEndPoint as System.Net.IPEndPoint;
						var remoteEndpoint = RemoteEndPoint as System.Net.IPEndPoint;
						if(localEndpoint != null && remoteEndpoint != null)
						{
							sb.Append("[").Append(localEndpoint.Address).Append(":").Append(localEndpoint.Port).Append("->")
							.Append(remoteEndpoint.Address).Append(":").Append(remoteEndpoint.Port).Append("]");
						}
					}

					return sb.Append(")").ToString();
				}
				catch (Exception)
				{
					return disposing ? "<Object has been disposed or is disposing now>" : string.Empty;
				}
			}
		}

		/// <summary>
		/// Runs only with profiling enabled and once a connection exists. It uses double-checked
		/// locking so concurrent send and receive paths register a single counter set. The instance
		/// name combines the protocol name, ProtocolId and the endpoint. A transport that supports
		/// parsing performance also gets a parsing counter.
		/// </summary>
		private void PCRegister()
		{
			if (!PsdkCustomization.ProfilingEnabled) return;

			if (perfCntr == null)
			{
				lock (perfSyncRoot)
				{
					if (perfCntr == null && messageFactory != null && connection != null)
					{
						var instanceName = MessagesMonitoring.PrepareInstanceName(ProtocolDescription.ProtocolName + "_" + GetHashCode(), Endpoint);
						perfCntr = MessagesMonitoring.Register(instanceName);
						if (connection.MessageTransport is IParsingPerformanceEnabled)
						{
							((IParsingPerformanceEnabled)connection.MessageTransport).SetPerformanceCounter(MessagesMonitoring.GetParsingCounter(instanceName));
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers lazily, because at construction or SetConnection time there may be no
		/// connection yet. An InvalidOperationException from the counters is logged, so that kind
		/// of failure does not fail the send.
		/// </summary>
		private void PCSentIncrement()
		{
			try
			{
				if (!PsdkCustomization.ProfilingEnabled) return;

				if (perfCntr == null) PCRegister();
				if (perfCntr != null) perfCntr.SentIncrement();
			}
			catch (InvalidOperationException e)
			{
				if (Logger.IsErrorEnabled)
					Logger.ErrorFormat("Exception was thrown on attempt to increment PerformanceCounter:[{0}].  Exception: {1}",
											 perfCntr == null ? "" : perfCntr.InstanceName, e.Message);
			}
		}

		private void PCRecvIncrement()
		{
			try
			{
				if (!PsdkCustomization.ProfilingEnabled) return;

				if (perfCntr == null) PCRegister();
				if (perfCntr != null) perfCntr.RecvIncrement();
			}
			catch (InvalidOperationException e)
			{
				if (Logger.IsErrorEnabled)
					Logger.ErrorFormat("Exception was thrown on attempt to increment PerformanceCounter:[{0}].  Exception: {1}",
											 perfCntr == null ? "" : perfCntr.InstanceName, e.Message);
			}
		}

		#region Properties

		/// <summary>
		/// Returns null unless the connection exists and is Opened. Exceptions from the connection
		/// also yield null, so logging code can read it at any time.
		/// </summary>
		public System.Net.EndPoint RemoteEndPoint
		{
			get
			{
				try
				{
					if (connection != null &&
						connection.State == ConnectionState.Opened)
					{
						return connection.RemoteEndPoint;
					}
				}
				catch (Exception)
				{
					return null;
				}

				return null;
			}
		}

		public System.Net.EndPoint LocalEndPoint
		{
			get
			{
				try
				{
					if (connection != null &&
						connection.State == ConnectionState.Opened)
					{
						return connection.LocalEndPoint;
					}
				}
				catch (Exception)
				{
					return null;
				}

				return null;
			}
		}

		#endregion Properties
		/// <summary>
		/// The getter reads the receiver directly, even an external one. The setter goes through
		/// InternalReceiver and throws when an external receiver is set.
		/// </summary>
		public virtual int InputSize
		{
			get { return receiver.InputSize; }
			set { InternalReceiver.InputSize = value; }
		}

		protected IMessageFactory MessageFactory
		{
			get { return messageFactory; }
		}

		/// <summary>
		/// Taken from the CommonConnection when one exists. Otherwise a TlsClientSupport is created
		/// on first read and stored in ConnectionContext under "tls-client-settings". Settings made
		/// before the first open are kept there and reach the connection through the shared
		/// context.
		/// </summary>
		public virtual TlsClientSupport TlsProperties
		{
			get {
				var commonConnection = connection as CommonConnection;
				if(commonConnection != null)
				{
					return commonConnection.TlsProperties;
				}

				var attribute = ConnectionContext.GetAttribute("tls-client-settings") as TlsClientSupport;
				if(attribute == null)
				{
					attribute = new TlsClientSupport();
					ConnectionContext.SetAttribute("tls-client-settings", attribute);
				}
				return attribute;
			}
		}

		// ---------------- receive ---------------------

		public event EventHandler Received
		{
			// Synchronized accessors lock the channel instance while the delegate is combined or
			// removed.
			[MethodImplAttribute(MethodImplOptions.Synchronized)] 
			add { _received += value; }
			[MethodImplAttribute(MethodImplOptions.Synchronized)] 
			remove { _received -= value; }
		}

		public virtual IMessage Receive()
		{
			return Receive(Timeout);
		}

		/// <summary>
		/// Pull-style receiving is refused while a Received handler is subscribed, and when an
		/// external receiver is set. The timeout passes through AdjustTimeoutValue before reaching
		/// the queue.
		/// </summary>
		public virtual IMessage Receive(TimeSpan tsTimeout)
		{
			if (_received != null)
				throw new ProtocolException("You cannot use 'Receive()' method while subscribed to 'Received' event");

			return InternalReceiver.Receive(AdjustTimeoutValue(tsTimeout));
		}

		protected void UpgradeConnection()
		{
			try
			{
			    // The flag is set before the attempt, so OnClosed resets TLS even when the upgrade
			    // failed. Any failure, including one from a non-CommonConnection being skipped
			    // later, surfaces as ProtocolSecurityException.
			    upgradePerformed = true;
                if(connection is CommonConnection)
				    ((CommonConnection) connection).UpgradeTls(Timeout);
			}
			catch(Exception e)
			{
				throw new ProtocolSecurityException("Cannot upgrade connection to TLS", e);
			}
		}

		/// <summary>
		/// Has an effect only for a CommonConnection whose write point implements
		/// ISocketReadWritePoint. In every other case the assignment is silently ignored.
		/// </summary>
		protected bool ContinuouslyReading
		{
			set
			{
				var commonConnection = connection as CommonConnection;
				if(commonConnection != null)
				{
					var writePoint = commonConnection.WritePoint as ISocketReadWritePoint;
					if(writePoint != null)
					{
						writePoint.ContinuouslyReading = value;
					}
				}
			}
		}

		protected virtual IConnection CreateConnection(Endpoint endpoint)
		{
			return CreateConnection(Endpoint, Timeout);
		}

		/// <summary>
		/// Builds a CommonConnection from the endpoint's host and port. It shares
		/// ConnectionContext, so TLS settings and protocol attributes stored there apply to it, and
		/// it gets a child logger.
		/// </summary>
		protected virtual IConnection CreateConnection(Endpoint endpoint, TimeSpan timeout)
		{
			if (endpoint == null)
				throw new ArgumentNullException("endpoint", "endpoint is null.");

			var connection = new CommonConnection(endpoint.Host, endpoint.Port, ConnectionContext);
			connection.EnableLogging(Logger.CreateChildLogger("CommonConnection"));
			return connection;
		}

		public virtual void Send(IMessage message)
		{
			ThrowNullEndpoint();
			ThrowNotOpenedOnSend();

			DoSend(message);
		}

		private void SendMessage(IMessage message)
		{
			// Read once into a local because SetExternalTransport can replace the field. The
			// external transport takes precedence over the connection's packager.
			var externalTransport = _externalTransport;
			if (externalTransport != null)
			{
				externalTransport.SendMessage(message);
				return;
			}

			connection.MessagePackager.SendMessage(message);
		}

		/// <summary>
		/// Checks run in this order: null message; the factory's message verification if it
		/// supports IMessageVerificationSupport, otherwise an exact ProtocolDescription match; the
		/// OnSend hook; the license restriction. A message the restriction refuses is not sent and
		/// does not throw to the caller; instead the channel raises an error event.
		/// </summary>
		protected virtual void DoSend(IMessage message)
		{
			if (message == null)
				throw new ArgumentNullException("message", "message is null.");

			var verifySupport = MessageFactory as IMessageVerificationSupport;

			if(verifySupport != null)
			{
				if (!verifySupport.VerifyMessage(MessageVerificationReason.BeforeSend, message))
					throw new ArgumentException("[DuplexChannel.DoSend] Message verification on send is failed.", "message");
			}
			else if (!MessageFactory.ProtocolDescription.Equals(message.ProtocolDescription))
				throw new ArgumentException(string.Format("[DuplexChannel.DoSend] Message belongs to other protocol. Expected: {0} => Actual: {1}",
                    MessageFactory.ProtocolDescription,
                    message.ProtocolDescription), "message");

			OnSend(message);

			// some protocols allow only some message transmular to be sent
			if (IsMessageAllowed(message))
			{
				if(Logger.IsDebugEnabled)
				{
                    if (HiddenAttributesList != null)
					    Logger.DebugFormat("Sending message to {0}\n{1}", LogObject, ToStringHelper.ToString(message, true, true, HiddenAttributesList));
                    else
                        Logger.DebugFormat("Sending message to {0}\n{1}", LogObject, message);

				}

				try
				{
					// Outgoing messages are stamped with this channel's endpoint and ProtocolId,
					// the same way incoming ones are in DuplexChannel_Message.
					if (message is IEndpointSupport)
						((IEndpointSupport) message).Endpoint = Endpoint;

					if (message is IUpdatableProtocolId)
						((IUpdatableProtocolId) message).SetProtocolId(ProtocolId);

					SendMessage(message);

					PCSentIncrement();
				}
				catch (PlatformException e)
				{
					// A PlatformException, which includes the wrapping ExternalTransportSupport
					// puts around transport failures, is rethrown as a ProtocolException tagged
					// with EndpointInfo. Other exception types propagate unchanged.
					throw new ProtocolException(string.Format("[{0}] Exception sending message", EndpointInfo), e);
				}
			}
		}

		private bool IsDefaultMessageDisabled(IMessage message)
		{
			return _disableSendDefaultProtocolMessage && message is ProtocolUnknownMessage;
		}

		/// <summary>
		/// With no restriction every message is allowed. A refusal is logged and reported through
		/// FireError, and the method returns false so DoSend skips the send.
		/// </summary>
		protected bool IsMessageAllowed(IMessage message)
		{
			var restriction = GetRestriction();
			if (restriction == null)
			{
				return true;
			}

			var res = restriction.IsAllowed(new SendMessagePermission(message));
			if (!res)
			{
				if (Logger.IsDebugEnabled)
				{
					Logger.Debug("Message '" + message.Name + "' is not allowed to be sent");
				}

				FireError(new ProtocolException("message " + message.Name + " is not allowed to be sent"));
			}

			return res;
		}

		/// <summary>
		/// Failures while loading restrictions are logged, and the default restriction is used, as
		/// it is when none is returned. By default that is the channel's own
		/// LicenseRestrictionCollection, and subclasses can override GetDefaultRestriction.
		/// </summary>
		private ILicenseRestriction GetRestriction()
		{
			ILicenseRestriction restriction = null;
			try
			{
				restriction = RestrictionManager.GetRestriction("not.used.so.far", "*");
			}
			catch (Exception ex)
			{
				Logger.Error("failed to load restrictions, default ones will be used", ex);
			}

			if (restriction == null)
			{
				restriction = GetDefaultRestriction();
			}
			return restriction;
		}

		protected virtual ILicenseRestriction GetDefaultRestriction()
		{
			return licenseRestriction;
		}

		// ---------- private ------------------
		[CLSCompliant(false)]
		protected object ProtocolData
		{
			// Stored on the factory and pushed into the current connection's packager when it
			// supports ICodecSupport. Before the first open there is no connection, so only the
			// factory is updated.
			set
			{
				messageFactory.ProtocolData = value;
				InitPackager(connection, value);
			}
		}

		protected void InitPackager(IConnection pConnection, object protocolData)
		{
			if(pConnection != null)
			{
				IMessagePackager msgPackager = pConnection.MessagePackager;
				if (msgPackager is ICodecSupport)
				{
					var protPackager = (ICodecSupport) msgPackager;
					protPackager.ProtocolData = protocolData;
				}
			}
		}

		/// <summary>
		/// Called after the handshake. When a close cause has been recorded, it replaces ex with a
		/// translation of that cause and returns true. SSL or authentication errors become
		/// ProtocolSecurityException, emergency closes become ChannelEmergencyClosedException, a
		/// ConnectionException becomes ProtocolException, a SocketException becomes
		/// ProtocolIOException, a ProtocolException cause is kept as it is, and anything else is
		/// wrapped. For example, ex null with a SocketException cause yields a ProtocolIOException.
		/// </summary>
		private bool CheckClosedEventArguments(ref ProtocolException ex)
		{
			if (closedEventArgs.Cause == null)
				return false;
			// An ex whose type is a subclass of ProtocolException is more specific than the close
			// cause, so it is kept. Only a null ex or a plain ProtocolException is replaced.
			if (ex != null && ex.GetType() != typeof (ProtocolException))	// exclude ProtocolException descendants
				return false;
				
			if(closedEventArgs.Cause is ConnectionSSLException || closedEventArgs.Cause is AuthenticationException)
			{
				ex = new ProtocolSecurityException(
				    string.Format("[{0}] Error opening connection", EndpointInfo), closedEventArgs.Cause);
			}
			else if(closedEventArgs.Cause is EmergencyClosedConnectionException)
			{
				ex = new ChannelEmergencyClosedException(string.Format("[{0}] Channel was emergency closed", EndpointInfo), closedEventArgs.Cause);
			}
			else if (closedEventArgs.Cause is ConnectionException)
			{
				ex = new ProtocolException(string.Format("[{0}] Error opening connection", 
					EndpointInfo), closedEventArgs.Cause);
			}
			else if (closedEventArgs.Cause is SocketException)
			{
				ex = new ProtocolIOException(string.Format("[{0}] Error opening connection", 
					EndpointInfo), closedEventArgs.Cause);
			}
			else
			{
				ex = closedEventArgs.Cause as ProtocolException
						 ?? new ProtocolException(string.Format("[{0}] Exception occurred during channel opening",
												  EndpointInfo), closedEventArgs.Cause);
			}
			if (Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("CompleteOpen exception:{0}", ex.Message);
			}
			return true;
		}


		/// <summary>
		/// Runs from CheckOpenConditions just before the Opening state. It clears an emergency flag
		/// left over from an earlier close so it cannot mark the new attempt.
		/// </summary>
		protected virtual void NotifyInitiateOpen()
		{
			_emergencyClose = false;
		}


		private void ReleaseConnectionSelector()
		{
			var conn = connection as CommonConnection;
			if (conn != null) conn.ReleaseSelector();
		}


		/// <summary>
		/// When no connection invoker is configured, it takes DefaultConnectionInvoker and
		/// remembers it in defConnInvoker so OnClosed can release it. Whatever ConnectionInvoker
		/// ends up set, possibly null, is then given to the connection.
		/// </summary>
		private void AssignConnectionInvoker()
		{
			var invoker = ConnectionInvoker;
			if(invoker == null)
			{
				invoker = DefaultConnectionInvoker;
				defConnInvoker = invoker;
				if(invoker != null)
				{
					DoSetConnectionInvoker(invoker);
				}
			}
			connection.Invoker = ConnectionInvoker;
		}


		protected virtual void ApplyConfiguration()
		{ }


		/// <summary>
		/// The subclass hook runs first, so settings it applies are in Configuration before the
		/// connection is configured from it.
		/// </summary>
		private void ConfigureByConfig()
		{
			ApplyConfiguration();

			var configuration = Configuration;
			if(configuration != null && connection != null)
			{
				connection.Configure(configuration);
			}
		}

		/// <summary>
		/// Configuration changes are forwarded to a connection that manages its own configuration,
		/// after the base handling.
		/// </summary>
		protected override void AfterPropertyChange(object sender, ChangeConfigurationPropertyArguments args)
		{
			base.AfterPropertyChange(sender, args);
			var managedConnection = connection as IManagedConnectionConfigurationSupport;
			if(managedConnection != null)
			{
				managedConnection.AfterPropertyChange(sender, args);
			}
		}

		protected override void BeforePropertyChange(object sender, ChangeConfigurationPropertyArguments args)
		{
			base.BeforePropertyChange(sender, args);
			var managedConnection = connection as IManagedConnectionConfigurationSupport;
			if (managedConnection != null)
			{
				managedConnection.BeforePropertyChange(sender, args);
			}
		}

		protected virtual void OnOpened()
		{
		}


		/// <summary>
		/// Releases the default connection invoker only while it is still the active one, then
		/// frees threads blocked in the receiver. If a TLS upgrade happened, TLS is switched off so
		/// the next open does not start with TLS.
		/// </summary>
		protected virtual void OnClosed()
		{
			var currentInvoker = ConnectionInvoker;
			if(defConnInvoker != null && currentInvoker == defConnInvoker)
			{
				ReleaseDefaultConnInvoker();
				defConnInvoker = null;
				DoSetConnectionInvoker(null);
			}

			receiver.ReleaseReceivers();
			if (upgradePerformed)
			{
				Logger.Debug("Upgrade to TLS was performed, reseting TLS..");
				upgradePerformed = false;
                TlsProperties.Enabled = false;
			}
		}


		/// <summary>
		/// Both methods lock disposeSync and re-read the field, because Dispose closes the handle
		/// and sets it to null under the same lock.
		/// </summary>
		protected void UnlockOpen()
		{
			lock (disposeSync)
			{
				var handle = openWaitHandle;
				if (handle != null)
				{
					handle.Set();
				}
			}
		}

		protected void LockOpen()
		{
			lock (disposeSync)
			{
				var handle = openWaitHandle;
				if (handle != null)
				{
					handle.Reset();
				}
			}
		}

		protected void UnlockClose()
		{
			lock (disposeSync)
			{
				var handle = closeWaitHandle;
				if (handle != null)
				{
					handle.Set();
				}
			}
		}

		protected virtual void OnSend(IMessage message)
		{ }

		/// <summary>
		/// A subclass hook for incoming messages. A non-null result replaces the message before
		/// delivery, and null keeps the original.
		/// </summary>
		protected virtual IMessage ProcessIncomingMessage(IMessage message)
		{
			return null;
		}

		/// <summary>
		/// With a Received subscriber, the message is dispatched asynchronously through the channel
		/// invoker; otherwise it is queued in the receiver. Failures here, including a non-IMessage
		/// object, become a channel error rather than propagating to the packager.
		/// </summary>
		protected virtual void OnReceived(object message)
		{
			try
			{
              EventHandler ve = _received;
			  if(ve != null)
				GetInvoker().Invoke(ve, this, new MessageEventArgs(message));
			  else
				receiver.ProcessMessage((IMessage) message);
			}
			catch (Exception e)
			{
				FireError(new ProtocolException("Problem with message processing: " + e.Message, e));
			}
		}

		protected internal override void SetState(ChannelState state)
		{
			SetState(state, (Exception)null);
		}

		/// <summary>
		/// When moving to Closed with ConnectionEventArgs, the connection's cause is recorded in
		/// closedEventArgs, with the current state as the previous state, before the transition.
		/// </summary>
		protected internal void SetState(ChannelState state, EventArgs eargs)
		{
			if (state == ChannelState.Closed && eargs != null && eargs is ConnectionEventArgs)
				closedEventArgs = CreateClosedEventArgs(State, ((ConnectionEventArgs)eargs).Cause);
			SetState(state);
		}

		/// <summary>
		/// Runs under syncRoot, and the Opened and Closed events, with the async-operation handlers
		/// behind them, fire while that lock is held. Setting the current state again does nothing.
		/// Moving from Closed straight to Closing or Opened throws, for example "Opened after
		/// Closed".
		/// </summary>
		protected internal void SetState(ChannelState state, Exception ex)
		{
			Monitor.Enter(syncRoot);

			try
			{
				if (state == State)
					return; // nothing to do

				if (Logger.IsDebugEnabled)
				{
					Logger.DebugFormat("State transition from {0} to {1} for {2}", State, state, LogObject);
				}

				if (State == ChannelState.Closed)
				{
					if (state == ChannelState.Closing || state == ChannelState.Opened)
					{
						if (Logger.IsWarnEnabled)
						{
							Logger.Warn("Wrong State sequence");
						}

						throw new ProtocolException(state + " after " + State);
					}
				}

				ClosedEventArgs cea = null;

				if (ex != null)
				{
					// An emergency-close exception is stored as a null cause. OnFireClosed then
					// substitutes a fresh ChannelEmergencyClosedException when the emergency flag
					// is set.
					cea = CreateClosedEventArgs(State, ex is ChannelEmergencyClosedException ? null : ex);
				}
				else if (state == ChannelState.Closed)
				{
					// A Closed transition without an exception still gets new arguments that carry
					// the previous cause, so cea is non-null whenever the state is Closed.
					cea = CreateClosedEventArgs(State, closedEventArgs.Cause);
				}

				base.SetState(state);
				closedEventArgs = cea ?? closedEventArgs;

				switch (state)
				{
					// Unsent-byte counts are sampled from the connection at the moment of closing,
					// and the emergency flag is then cleared for the next attempt.
					case ChannelState.Closed:
						closedEventArgs.HasUnsentBytes = HasUnsentBytes;
						closedEventArgs.UnsentBytes = UnsentBytes;
						if (_emergencyClose)
						{
							closedEventArgs.IsEmergencyClosed = true;
						}

						FireClosed(cea);
						_completeCloseHandle.Set();
						_emergencyClose = false;
						break;

					case ChannelState.Opening:
						_emergencyClose = false;
						_completeCloseHandle.Reset();
						break;

					case ChannelState.Opened:
						FireOpened();
						_completeCloseHandle.Reset();
						break;

					case ChannelState.Closing:
						_completeCloseHandle.Reset();
						break;
				}
			}
			finally
			{
				Monitor.Exit(syncRoot);
			}
		}

		/// <summary>
		/// The connection is detached from its configuration, the base configuration is applied,
		/// and then the endpoint's own configuration is reapplied to the connection. The connection
		/// therefore ends up with the endpoint's configuration, not the argument.
		/// </summary>
		public override void Configure(IConnectionConfiguration connectionConfiguration)
		{
			if (Logger != null && Logger.IsDebugEnabled)
			{
				Logger.Debug("method DuplexChannel.Configure() called.");
			}

			if (connection != null)
				connection.Configure(null);

			base.Configure(connectionConfiguration);

			connectionConfiguration = Endpoint.GetConfiguration();
			if(connection != null && connectionConfiguration != null)
			{
				connection.Configure(connectionConfiguration);
			}
		}

		private void LogEnvironment(ILogger logger)
		{
			StringBuilder headerSb = new StringBuilder("\n");
			headerSb.AppendLine("______________________________ Environment information ______________________________");
			headerSb.AppendLine(ExceptionExtention.EnvironmentInformation());
			headerSb.AppendLine("_____________________________________________________________________________________");
			logger.Debug(headerSb.ToString());
		}

		/// <summary>
		/// Skipped when the endpoint configuration sets SkipLogAssemblyReferences to true.
		/// Otherwise, with debug enabled, it logs environment details, this assembly's version and
		/// each directly referenced assembly.
		/// </summary>
		protected virtual void LogAssemblyReferences()
		{
			if (this.Endpoint != null)
			{
				var cfg = this.Endpoint.GetConfiguration();
				if (cfg != null)
				{
					var optionValue = cfg.GetBoolean(SkipLogAssemblyReferencesKey, false);
					if (optionValue) return;
				}
			}

			if (Logger != null && Logger.IsDebugEnabled)
			{
				LogEnvironment(Logger);
				var protocolAssembly = GetType().Assembly.GetName();
				Logger.Debug("Logging enabled for " + protocolAssembly.Name + " protocol, Version=" + protocolAssembly.Version);
				Logger.Debug("Direct references: ");
				var assemblies = GetType().Assembly.GetReferencedAssemblies();
				for (int i = 0; i < assemblies.Length; i++)
				{
					Logger.Debug("" + assemblies[i].Name + ", ver=" + assemblies[i].Version);
				}
			}
		}

		/// <summary>
		/// Before the first open the connection is null, so only the receiver, if it supports
		/// logging, gets a logger. The connection and packager get their child loggers later, from
		/// CreateConnection and SetupConnection.
		/// </summary>
		protected override void OnEnableLogging(ILogger logger)
		{
			base.OnEnableLogging(logger);

			LogAssemblyReferences();

			var logEnabled = connection as ILogEnabled;
			if(logEnabled != null)   // can be null here!
			{
				logEnabled.EnableLogging(logger.CreateChildLogger("Connection"));
			}

			if (connection != null && connection.MessagePackager != null && connection.MessagePackager is ILogEnabled)
				((ILogEnabled)connection.MessagePackager).EnableLogging(logger.CreateChildLogger(connection.MessagePackager.GetType().ToString()));

			var _lgrEnabled = receiver as ILogEnabled;
			if (_lgrEnabled != null)
			{
				_lgrEnabled.EnableLogging(logger.CreateChildLogger("Receiver"));
			}
		}

		/// <summary>
		/// Late events after Dispose has started are ignored. If the channel is no longer Opening,
		/// for example because the open timed out and rolled back, the late connection is
		/// force-closed with EmergencyClosedConnectionException. A connection without IConnectionEx
		/// gets the exception thrown back into the raiser. In the normal case UnlockOpen wakes
		/// OpenConnectionOperation.
		/// </summary>
		private void HandleConnectionOpened(object sender, EventArgs args)
		{
			if (disposing)
				return;

			lock (syncRoot)
			{
				if (State != ChannelState.Opening)
				{
					UnlockOpen();
					if (Logger.IsDebugEnabled)
					{
						Logger.DebugFormat("Handling {0} connection opened... from state: {1}", LogObject, State);
					}
					var conn = sender as IConnectionEx;
					if (conn != null)
					{
						conn.ForceClose(new EmergencyClosedConnectionException());
					}
					else
					{
						throw new EmergencyClosedConnectionException();
					}
				}
			}

			if (Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("Handling {0} connection opened...", LogObject);
			}

			UnlockOpen();

			if (Logger.IsInfoEnabled)
			{
				Logger.InfoFormat("Completed handling {0} connection opened", LogObject);
			}
			else if (Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("Completed handling {0} connection opened", LogObject);
			}
		}

		/// <summary>
		/// Only logs here. HandshakeOperation.Break calls it when a handshake fails, and subclasses
		/// can override it.
		/// </summary>
		protected virtual void CancelOpenning()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("Cancel opening connection: {0}", Endpoint);
			}
		}

		private void HandleConnectionClosed(object sender, EventArgs args)
		{
			IConnection _conn = connection;

			if (_conn != null)
			{
				_conn.Opened -= HandleConnectionOpened;
				_conn.Closed -= HandleConnectionClosed;
			}

			if (State == ChannelState.Closed || disposing)
				return;

			var cargs = args as ConnectionEventArgs;
			if (cargs != null && cargs.Cause != null)
				closedEventArgs = CreateClosedEventArgs(State, cargs.Cause);
			if(Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("Handling {0} connection closed...", LogObject);
			}

			if (State == ChannelState.Opening)
			{
				if (closedEventArgs == null)
				closedEventArgs = CreateClosedEventArgs(State, new ProtocolException("Unexpected close while opening connection"));
				UnlockOpen();
				CancelOpenning();
			}
			else if (State == ChannelState.Closing)
			{
				UnlockClose();
			}
			else
			{
				var lk = connection;
				lock (lk)	// jic
				{
					if (State != ChannelState.Closed)
					{
						try
						{
							OnClosed();
						}
						catch (Exception e)
						{
							FireError(e);
						}
					}
				}
			}
			if (Logger.IsInfoEnabled)
			{
				Logger.InfoFormat("Completed handling {0} connection closed", LogObject);
			}
			else if (Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("Completed handling {0} connection closed", LogObject);
			}
		}

		public virtual void ClearInput()
		{
			receiver.ClearInput();
		}

		protected void ThrowTimeout(string operation)
		{
			throw new ProtocolTimeoutException(string.Format("[{1}] Timeout on channel. Operation: {0}", operation, EndpointInfo));
		}

		/// <summary>
		/// Allowed only on a closed channel with no Received subscriber. The channel then routes
		/// incoming messages to this receiver and does not dispose it.
		/// </summary>
		public void SetReceiver(IMessageReceiverSupport pReceiver)
		{
			ThrowNullEndpoint();
			ThrowNotClosed();

			if (_received != null)
				throw new ProtocolException("You cannot use 'SetReceiver(...)' method while subscribed to 'Received' event");

			externalReceiver = true;
			DoSetReceiver(pReceiver);
		}


		/// <summary>
		/// Requires a closed channel. It returns to an internal queue receiver of capacity
		/// DefaultInputSize.
		/// </summary>
		public virtual void ResetReceiver()
		{
			ThrowNotClosed();

			externalReceiver = false;
			QueueMessageReceiver recvManager = new QueueMessageReceiver(DefaultInputSize);
			DoSetReceiver(recvManager);
		}


		private void DoSetReceiver(IMessageReceiverSupport pReceiver)
		{
			receiver = pReceiver;
		}


		private IMessageReceiverSupport InternalReceiver
		{
			get
			{
				if (externalReceiver)
				{
					throw new ProtocolException("External receiver is set, use its methods instead");
				}
				return receiver;
			}
		}

		public void ReleaseReceivers()
		{
			InternalReceiver.ReleaseReceivers();
		}

		public virtual IInterceptor Interceptor
		{
			get
			{
				return connection == null ? null : connection.Interceptor;
			}
		}

		public virtual ProtocolDescription ProtocolDescription
		{
			get { return messageFactory == null ? null : messageFactory.ProtocolDescription; }
		}

		/// <summary>
		/// The instance hash code. Both outgoing and incoming messages are stamped with it, and it
		/// forms part of the performance-counter instance name.
		/// </summary>
		public int ProtocolId
		{
			get { return GetHashCode(); }
		}
		
		public string PerformanceCounterInstanceName
		{
			get
			{
				return perfCntr != null ? perfCntr.InstanceName : null;
			}
		}

		/// <summary>
		/// The disposing flag makes repeat calls do nothing and makes late connection events do
		/// nothing. Pending async operations are failed first. A channel that is not closed then
		/// gets a DisposeNonClosedChannelException cause and a forced close, waiting at least 30 s.
		/// Only after that are the handle owner notified, the connection disposed, the wait handles
		/// closed and the internal receiver and counters released.
		/// </summary>
		public override void Dispose()
		{
			if (!disposing)
			{
				disposing = true;

				// Raised as an error even for a closed channel. Open and close operations both
				// fail on Error, so every pending Begin call completes with
				// DisposeNonClosedChannelException.
				RunEvent(ChannelEventCode.OnError, new ErrorArgs(new DisposeNonClosedChannelException("Non-closed channel is disposing: " + LogObject)));
				if (State != ChannelState.Closed)
				{
					SetCloseEventArguments(new DisposeNonClosedChannelException("Non-closed channel is disposing: " + LogObject));
					DoForceCloseImpl(true, false);
				}
				lock (disposeSync)
				{
#pragma warning disable 420
					var externalConnOp = Interlocked.CompareExchange(ref _externalConnectionOperations, null, null) as ConnectionOperations;
#pragma warning restore 420
					if (externalConnOp != null)
					{
						externalConnOp.FireOnDisposing();
					}

					base.Dispose();

					if (connection != null && connection is IDisposable)
					{
						(connection as IDisposable).Dispose();
						connection = null;
					}

					if (openWaitHandle != null)
					{
						openWaitHandle.Close();
						openWaitHandle = null;
					}

					if (closeWaitHandle != null)
					{
						closeWaitHandle.Close();
						closeWaitHandle = null;
					}

					if (!externalReceiver && receiver is IDisposable)
					{
						((IDisposable)receiver).Dispose();
					}

					if (perfCntr != null)
					{
						perfCntr.Release();
						perfCntr = null;
					}

					receiver = null;

					GC.SuppressFinalize(this);
				}
			}
		}

		/// <summary>
		/// The receive path for both the packager and the external transport. Events without
		/// MessageEventArgs are logged and dropped. The message is stamped with the endpoint and
		/// ProtocolId and passed through ProcessIncomingMessage. The debug text is built before
		/// OnReceived hands the message on and is written after delivery and the counter increment.
		/// </summary>
		private void DuplexChannel_Message(object sender, EventArgs e)
		{
			var mea = e as MessageEventArgs;
			if (mea == null)
			{
				if (Logger.IsDebugEnabled)
				{
					Logger.Debug("[DuplexChannel.DuplexChannel_Message] incorrect event arguments");
				}
				return;
			}

			IMessage message = mea.Message;

			var endpointSupport = message as IEndpointSupport;
			if (endpointSupport != null)
				endpointSupport.Endpoint = Endpoint;

			var set = message as IUpdatableProtocolId;
			if (set != null)
				set.SetProtocolId(ProtocolId);

			message = ProcessIncomingMessage(message) ?? message;

		    StringBuilder sb = null;
			if(Logger.IsDebugEnabled)
			{
			    sb = new StringBuilder()
                    .Append("Completed handling ")
                    .Append(LogObject)
                    .Append(" message...\n")
                    .Append(ToStringHelper.ToString(message, true, true, HiddenAttributesList));
			}

			OnReceived(message);
			PCRecvIncrement();

			if (Logger.IsDebugEnabled)
			{
                if (sb != null) Logger.Debug(sb.ToString());
			}
		}

		/// <summary>
		/// Allowed only on a closed channel.
		/// </summary>
		public override void SetConnectionInvoker(IAsyncInvoker connectionInvoker)
		{
			ThrowNotClosed();
			DoSetConnectionInvoker(connectionInvoker);
		}

		/// <summary>
		/// Replacing the remembered default invoker with a different one releases the default.
		/// Passing the same default invoker keeps it.
		/// </summary>
		protected void DoSetConnectionInvoker(IAsyncInvoker connectionInvoker)
		{
			if(defConnInvoker != null && connectionInvoker != defConnInvoker)
			{
				ReleaseDefaultConnInvoker();
			}
			base.SetConnectionInvoker(connectionInvoker);
		}

		/// <summary>
		/// Packager errors become channel errors. Arguments that are not ErrorArgs reach FireError
		/// as null.
		/// </summary>
		private void protMsgPackager_Error(object sender, EventArgs e)
		{
			FireError(e as ErrorArgs);
		}

		protected void LogChannelState()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("Endpoint: {0}, ChannelState:{1}", LogObject, State);
				var cc = connection as CommonConnection;
				if(cc != null)
				{
					cc.LogSocketState();
				}
			}
		}

		/// <summary>
		/// The configured transport-address and transport-port take precedence. Missing parts are
		/// filled from the local IP endpoint. For example, an address with no port and a local IP
		/// endpoint on port 5000 gives that address plus ":5000". With no IP endpoint, a non-IP
		/// local endpoint's text is returned, or else just the configured parts joined, such as
		/// "7000".
		/// </summary>
		internal override string GetLocalPortInfo(Endpoint e)
		{
			if(Endpoint == null)
				return "";
			var cfg = Endpoint.GetConfiguration();
			string addr = null;
			addr = cfg.GetOption("transport-address");
			string port = null;
			port = cfg.GetOption("transport-port");
			if(addr == null || port == null)
			{
				// load exact values from connection
				var ip = LocalEndPoint as System.Net.IPEndPoint;
				if(ip != null)
				{
					if(addr == null)
						addr = ip.Address.ToString();
					if(port == null)
						port = ip.Port.ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					if(LocalEndPoint != null)
						return LocalEndPoint.ToString();
					return (addr ?? "") + (port ?? "");
				}
			}
			return addr + ":" + port;
		}

		#region IAsyncChannel Members

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This method part of API")]
		public override void Open()
		{
			Open(Timeout);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This method part of API")]
		public override void Open(TimeSpan timeOut)
		{
			DoOpenImpl(timeOut, false, true);
		}

		public override void BeginOpen()
		{
			DoOpenImpl(Timeout, true, true);
		}

		/// <summary>
		/// Commit returns its exception instead of throwing it. An OpenCloseSequenceException means
		/// the sequence is busy opening, open or rolling back, and is reported as
		/// ChannelNotClosedException. With async true, only the pre-open checks report here; step
		/// failures arrive later through events.
		/// </summary>
		private void DoOpenImpl(TimeSpan timeOut, bool async, bool checkExternalControl)
		{
			if (checkExternalControl)
			{
				CheckExternalControl();
			}

			var exception = OpenCloseSequenceInstance.Commit(async, timeOut);
			if (exception is OpenCloseSequenceException)
				throw new ChannelNotClosedException("Operation is not allowed on non closed channel");
			if (exception != null)
			{
				if(Logger != null && Logger.IsErrorEnabled)
				{
					Logger.ErrorFormat("[DuplexChannel.Open] Exception: {0}", exception.Message);
				}

				// ensure the exception has information about caller source code
				ExceptionExtention.PreserveStackTrace(exception);

				throw exception;
			}
		}

		#endregion



		#region IAsyncChannel members

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This method part of API")]
		public override void Close()
		{
			Close(Timeout);
		}

		public override void Close(TimeSpan timeout)
		{
			DoCloseImpl(timeout, false, true);
		}

		/// <summary>
		/// Rollback does nothing when the sequence is already Idle. Synchronously it waits for the
		/// rollback and returns a timeout exception or the first rollback error, which is logged
		/// and thrown here.
		/// </summary>
		private void DoCloseImpl(TimeSpan timeout, bool async, bool checkExternalControl)
		{
			if (checkExternalControl)
			{
				CheckExternalControl();
			}

			if (Logger != null && Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("Waiting for close state [timeout = {0} ms]", timeout.TotalMilliseconds);
			}

			var exception = OpenCloseSequenceInstance.Rollback(async, timeout, null);
			if (exception != null)
			{
				if (Logger != null && Logger.IsErrorEnabled)
				{
					Logger.ErrorFormat("[DuplexChannel.Close] Exception: {0}", exception.Message);
				}

				// ensure the exception has information about caller source code
				ExceptionExtention.PreserveStackTrace(exception);

				throw exception;
			}
		}

#pragma warning disable 3006
		public virtual void Close(bool force)
		{
			DoForceCloseImpl(force, true);
		}

		/// <summary>
		/// With force, the emergency flag is set and the connection is torn down at once. Then a
		/// normal synchronous close follows with at least DefaultTimeout. For example, a 10 s
		/// Timeout waits up to 30 s and a 60 s Timeout up to 60 s. Without force it is only that
		/// synchronous close.
		/// </summary>
		protected void DoForceCloseImpl(bool force, bool checkExternalControl)
		{
			if (checkExternalControl)
			{
				CheckExternalControl();
			}

			if (force)
			{
				_emergencyClose = true;
				if (connection != null)
				{
					connection.ForceClose();
				}
			}

			DoCloseImpl((Timeout > DefaultTimeout) ? Timeout : DefaultTimeout, false, false);
		}

		public override void BeginClose()
		{
			DoCloseImpl(Timeout, true, true);
		}
#pragma warning restore 3006

		#endregion

		#region SequenceOfOperations

		/// <summary>
		/// Commit calls this under the sequence lock. The context's stopwatch starts here, so every
		/// step's time counts against the open timeout. Any throw, whether disposed, not closed or
		/// no endpoint, happens before the Opening state is set, and Commit returns the sequence to
		/// Idle.
		/// </summary>
		private OpenCloseSequenceExecutionContext CheckOpenConditions(TimeSpan timeOut)
		{
			ThrowIfDisposed();

			var context = new OpenCloseSequenceExecutionContext
			              {
			              	TimeOut = AdjustTimeoutValue(timeOut),
			              	Channel = this,
			              	Name = "OpenContext"
			              };
			OpenTimeout = context.TimeOut;

			ThrowNotClosed();
			ThrowNullEndpoint();
			NotifyInitiateOpen();
			SetState(ChannelState.Opening);

			return context;
		}

		/// <summary>
		/// The Opened state fires the Opened event, which completes pending BeginOpen operations
		/// while syncRoot is held.
		/// </summary>
		private void NotifyChannelOpened()
		{
			SetState(ChannelState.Opened);

			if (Logger.IsInfoEnabled)
			{
				Logger.InfoFormat("Channel {0} is open.", LogObject);
			}
			else if (Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("Channel {0} is open.", LogObject);
			}
		}

		/// <summary>
		/// Called after a successful open and also after a failed commit, before rollback.
		/// </summary>
		protected virtual void DeliverMessagesToUser()
		{
		}

		/// <summary>
		/// With no explicit cause, the recorded close cause is used. OnClosed runs only when the
		/// channel was not already Closed, so receivers and invokers are not released twice.
		/// </summary>
		private void NotifyChannelClosed(Exception ex)
		{
			ChannelState previousState = State;
			if (ex == null && closedEventArgs != null)
			{
				ex = closedEventArgs.Cause;
			}

			var args = CreateClosedEventArgs(State, ex);
			closedEventArgs = args;

			if (previousState != ChannelState.Closed)
			{
				OnClosed();
			}

			SetState(ChannelState.Closed, args.Cause);

			if (Logger.IsInfoEnabled)
			{
				Logger.InfoFormat("Channel {0} is closed.", LogObject);
			}
			else if (Logger.IsDebugEnabled)
			{
				Logger.DebugFormat("Channel {0} is closed.", LogObject);
			}
		}

		private void AssignConnectionHandlers()
		{
			if (connection != null)
			{
				connection.Opened += HandleConnectionOpened;
				connection.Closed += NewHandleConnectionClosed;
			}
		}

		private void ResetConnectionHandlers()
		{
			if (connection != null)
			{
				connection.Opened -= HandleConnectionOpened;
				connection.Closed -= NewHandleConnectionClosed;
			}
		}

		/// <summary>
		/// The current state is captured as the previous state in the new arguments.
		/// </summary>
		private void SetCloseEventArguments(Exception ex)
		{
			closedEventArgs = CreateClosedEventArgs(State, ex);
		}

		/// <summary>
		/// The open counter is read first. Cause handling and rollback happen only if no new Commit
		/// has started since, so a close from an old attempt cannot roll back a newer one.
		/// </summary>
		private void NewHandleConnectionClosed(object sender, EventArgs args)
		{
			var connectionArgs = args as ConnectionEventArgs;
			Exception cause = connectionArgs == null ? null : connectionArgs.Cause;

			var logger = Logger;
			if (logger != null && logger.IsDebugEnabled)
			{
				logger.DebugFormat("Connection 'Closed' event is received. Cause: {0}", cause == null ? "<null>" : cause.ToString());
			}

			int counter = OpenCloseSequenceInstance.OpenCounter;
			cause = HandleConnectionEventArgs(args, counter);
			AsyncHandleCloseConnection(cause, counter);
		}

		/// <summary>
		/// For the current attempt, the connection's cause is translated: SSL or authentication
		/// errors become ProtocolSecurityException, EmergencyClosedConnectionException becomes
		/// ChannelEmergencyClosedException, SocketException becomes ProtocolIOException, and
		/// InvalidPacketSizeException becomes ProtocolException. Other causes pass unchanged. The
		/// first recorded cause is kept, and the translated cause is returned even when not stored.
		/// </summary>
		internal virtual Exception HandleConnectionEventArgs(EventArgs args, int counter)
		{
			Exception cause = null;
			if (counter == OpenCloseSequenceInstance.OpenCounter)
			{
				var connectionArgs = args as ConnectionEventArgs;
				if (connectionArgs != null && connectionArgs.Cause != null)
				{
					cause = connectionArgs.Cause;
					if (connectionArgs.Cause is ConnectionSSLException || connectionArgs.Cause is AuthenticationException)
					{
						cause = new ProtocolSecurityException(string.Format("[{0}] Error opening connection", EndpointInfo), connectionArgs.Cause);
					}
					else if (connectionArgs.Cause is EmergencyClosedConnectionException)
					{
						cause = new ChannelEmergencyClosedException(string.Format("[{0}] Channel was emergency closed", EndpointInfo), connectionArgs.Cause);
					}
					else if (connectionArgs.Cause is SocketException)
					{
						cause = new ProtocolIOException(string.Format("[{0}] Error opening connection", EndpointInfo), connectionArgs.Cause);
					}
					else if (cause is InvalidPacketSizeException)
					{
						cause = new ProtocolException("Error opening connection", cause);
					}
				}

				if (cause != null)
				{
					if (closedEventArgs == null || closedEventArgs.Cause == null)
					{
						closedEventArgs = CreateClosedEventArgs(State, cause);
					}
				}

				if (Logger != null && Logger.IsDebugEnabled)
				{
					Logger.DebugFormat("[DuplexChannel.NewHandleConnectionClosed] cause: {0}", cause == null ? "<null>" : cause.ToString());
				}
			}
			return cause;
		}

		/// <summary>
		/// Under the sequence lock, rollback is requested only for the same attempt, with at least
		/// DefaultTimeout. UnlockOpen runs in every case, so an OpenConnectionOperation waiting for
		/// the connection wakes and sees it closed.
		/// </summary>
		internal virtual void AsyncHandleCloseConnection(Exception cause, int counter)
		{
			lock (OpenCloseSequenceInstance.SyncLock)
			{
				if (counter == OpenCloseSequenceInstance.OpenCounter)
				{
					OpenCloseSequenceInstance.Rollback((Timeout > DefaultTimeout) ? Timeout : DefaultTimeout, cause);
				}
			}
			UnlockOpen();
		}

		/// <summary>
		/// Created once with double-checked locking. The list order is the commit order, and
		/// rollback undoes the executed steps in reverse.
		/// </summary>
		internal OpenCloseSequence OpenCloseSequenceInstance
		{
			get
			{
				if (_openCloseSequence == null)
				{
					lock (_openCloseSequenceCreateLock)
					{
						if (_openCloseSequence == null)
						{
							_openCloseSequence = new OpenCloseSequence(new List<IOpenCloseSequenceOperation>
							                                           {
							                                           	new CreateConnectionOperation(),
							                                           	new AssignConnectionInvokerOperation(),
							                                           	new ConfigureConnectionOperation(),
							                                           	new OpenConnectionOperation(),
							                                           	new HandshakeOperation()
							                                           }, this, _isServerChannel);
						}
					}
				}
				return _openCloseSequence;
			}
		}

		/// <summary>
		/// Commit moves Idle to Commit and then to Complete, or to Rollback on failure. Rollback
		/// moves Complete or Commit to Rollback, and SyncRollback returns to Idle.
		/// </summary>
		internal enum OpenCloseSequenceExecutionState
		{
			Idle,
			Commit,
			Complete,
			Rollback
		}

        /// <summary>
        /// Returned, not thrown, by Commit when the sequence is not Idle. DoOpenImpl maps it to
        /// ChannelNotClosedException.
        /// </summary>
        private class OpenCloseSequenceException: Exception
        {
            public OpenCloseSequenceExecutionState State { get; private set; }

            internal OpenCloseSequenceException(OpenCloseSequenceExecutionState state)
            {
                State = state;
            }
        }

		/// <summary>
		/// Holds one open or close attempt's budget. The stopwatch starts when the context is
		/// built, and Remaining can go negative. For example, a 10 s TimeOut with 4 s elapsed
		/// leaves 6 s. A negative TimeOut means infinite, so callers check TimeOut &gt;= 0 before
		/// trusting Remaining.
		/// </summary>
		internal class OpenCloseSequenceExecutionContext
		{
			internal TimeSpan TimeOut { get; set; }
			internal TimeSpan Elapsed { get { return _elapsed.Elapsed; } }
			internal TimeSpan Remaining { get { return TimeOut - Elapsed; } }
			internal Exception Cause
			{
				get
				{
					return _cause;
				}
				set
				{
					var oldValue = _cause;
					_cause = value; // should be first
					if (oldValue != null && value == null)
					{
						if (Channel != null && Channel.Logger != null && Channel.Logger.IsDebugEnabled)
						{
							Channel.Logger.DebugFormat("[{0}.SetCause]: <null>.", Name);
						}
					}
					else if (Channel != null && Channel.Logger != null && Channel.Logger.IsDebugEnabled)
					{
						Channel.Logger.DebugFormat("[{0}.SetCause]: {1}", Name, value == null ? "<null>" : value.ToString());
					}
				}
			}

			internal bool Async { get; set; }
			internal DuplexChannel Channel { get; set; }
			internal string Name { get; set; }

			private volatile Exception _cause;
			private readonly Stopwatch _elapsed = Stopwatch.StartNew();
		}

		/// <summary>
		/// Drives the open/close steps. Each step is added to _executedOperations before it
		/// commits, so a rollback also undoes a step that failed midway. _eventComplete is reset
		/// when an attempt or rollback starts and set when it settles in Complete or Idle.
		/// Synchronous closes and second rollback callers wait on it.
		/// </summary>
		internal class OpenCloseSequence
		{
			private readonly object _syncLock = new object();

			internal object SyncLock
			{
				get { return _syncLock; }
			}

			internal int OpenCounter
			{
				get { return _openCounter; }
			}

			/// <summary>
			/// The lock inside the setter is re-entrant, so callers already holding _syncLock can
			/// set the state.
			/// </summary>
			internal OpenCloseSequenceExecutionState ExecutionState
			{
				get { return _executionState; }
				set
				{
					lock (_syncLock)
					{
						if (_executionState == value) return;
						_executionState = value;
					}
				}
			}

			private readonly List<IOpenCloseSequenceOperation> _operations;
			private readonly List<IOpenCloseSequenceOperation> _executedOperations = new List<IOpenCloseSequenceOperation>();
			private readonly ManualResetEvent _eventComplete = new ManualResetEvent(false);
			private volatile OpenCloseSequenceExecutionState _executionState;
			private volatile int _openCounter;
			/// <summary>
			/// Tells a running SyncCommit loop to stop before its next step.
			/// </summary>
			private volatile bool _rollbackFlag;
			private readonly object _rollBackLock = new object();
			/// <summary>
			/// Lets only one ExecRollBack caller create the close context and start the rollback
			/// thread.
			/// </summary>
			private volatile bool _isRollbackStarted;
			/// <summary>
			/// The thread running SyncCommit. Rollback compares it with the current thread to
			/// detect a close requested from inside the commit.
			/// </summary>
			private Thread _openThread;

			private volatile OpenCloseSequenceExecutionContext _openContext;
			private volatile OpenCloseSequenceExecutionContext _closeContext;
			private readonly DuplexChannel _channel;

			/// <summary>
			/// For a server channel the connection is already open, so every step is marked
			/// executed and the state starts at Complete. Close then rolls back all five steps.
			/// </summary>
			internal OpenCloseSequence(List<IOpenCloseSequenceOperation> operations, DuplexChannel channel, bool isServerChannel)
			{
				_operations = operations;
				_channel = channel;

				foreach (var operation in _operations)
				{
					operation.Initialization(channel);
					if (isServerChannel)
						_executedOperations.Add(operation);
				}

				if (isServerChannel)
					ExecutionState = OpenCloseSequenceExecutionState.Complete;
			}

			internal Exception Commit(bool async, TimeSpan timeOut)
			{
				lock (_syncLock)
				{
					// Only Idle can start an attempt. Every other state returns
					// OpenCloseSequenceException.
					switch (ExecutionState)
					{
						case OpenCloseSequenceExecutionState.Commit:
						case OpenCloseSequenceExecutionState.Complete:
						case OpenCloseSequenceExecutionState.Rollback:
							return new OpenCloseSequenceException(ExecutionState);
						case OpenCloseSequenceExecutionState.Idle:
							_eventComplete.Reset();
							_rollbackFlag = false;
							_isRollbackStarted = false;
							_executedOperations.Clear();
							ExecutionState = OpenCloseSequenceExecutionState.Commit;
							// Identifies this attempt, so close events belonging to an earlier
							// attempt are ignored.
							_openCounter++;
							_openThread = null;
							break;
					}

					try
					{
						// If the pre-open checks fail (disposed, not closed, null endpoint), the
						// sequence goes back to Idle and no steps run. The exception is returned,
						// not thrown.
						_openContext = _channel.CheckOpenConditions(timeOut);
						_openContext.Async = async;
					}
					catch (Exception e)
					{
						_openContext = null;
						ExecutionState = OpenCloseSequenceExecutionState.Idle;
						_eventComplete.Set();
						return e;
					}
				}
				// Runs outside the lock. A synchronous open executes the steps on this thread, and
				// an asynchronous open starts a new thread.
				return ExecCommit();
			}

			/// <summary>
			/// Used for connection-closed events. During Commit it raises the rollback flag and
			/// breaks only the last executed step, for example making OpenConnectionOperation
			/// force-close and release its wait. The commit loop then performs the rollback itself,
			/// and e is returned without waiting. In other states an asynchronous rollback is
			/// started.
			/// </summary>
			internal Exception Rollback(TimeSpan timeOut, Exception e)
			{
				IOpenCloseSequenceOperation operation = null;

				lock (_syncLock)
				{
					if (_executionState == OpenCloseSequenceExecutionState.Commit)
					{
						_rollbackFlag = true;

						operation = _executedOperations.LastOrDefault();
						if (operation != null)
						{
							operation.Break(e);
							_openContext.Cause = _openContext.Cause ?? operation.BreakCause;
						}

						return e;
					}
				}

		   		return Rollback(true, timeOut, e);
			}

			/// <summary>
			/// Idle means already closed. Commit means breaking the running commit. Complete means
			/// starting a fresh rollback. Rollback means an asynchronous caller returns at once and
			/// a synchronous caller waits for completion.
			/// </summary>
			internal Exception Rollback(bool async, TimeSpan timeOut, Exception e)
			{
				bool syncRollback = false;
				IOpenCloseSequenceOperation lastOperation = null;
				bool specialBreakNeed = false;

				lock (_syncLock)
				{
					switch (ExecutionState)
					{
						case OpenCloseSequenceExecutionState.Idle:
							_eventComplete.Set();
							return null;
						case OpenCloseSequenceExecutionState.Commit:
							_rollbackFlag = true;
							ExecutionState = OpenCloseSequenceExecutionState.Rollback;
							if (e == null && _channel.closedEventArgs != null)
							{
								e = _channel.closedEventArgs.Cause;
							}

							if (_executedOperations.Count >  0) 
							{
								lastOperation = _executedOperations.Last();
							}

							if (!async)
							{
								// guarantees that in case of commit rollback will be sync
								// because all operations must be executed before Rollback invoking 
								syncRollback = true;
							}

							// True when Close is called from the thread executing the commit, for
							// example from a handler run during a step. Waiting on _eventComplete
							// there would wait for this same thread's own unfinished commit.
							specialBreakNeed = (_openThread == Thread.CurrentThread);
							break;
						// A fully opened channel starts a new rollback. _eventComplete is reset so
						// synchronous waiters block until SyncRollback sets it.
						case OpenCloseSequenceExecutionState.Complete:
							ExecutionState = OpenCloseSequenceExecutionState.Rollback;
							_eventComplete.Reset();
							break;
						case OpenCloseSequenceExecutionState.Rollback:
							if (async)
							{
								return null;
							}
							syncRollback = true;
							break;
					}
				}

				// Breaking the last executed step makes the commit loop stop and run the rollback.
				// The default cause marks the close as an emergency.
				if (lastOperation != null)
				{
					e = e ?? new ChannelEmergencyClosedException("Channel was emergency closed");
					lastOperation.Break(e);

					// RollBack must be executed for BeginOpen otherwise endpoint and invoker will never be released at next open attempt.
					if (specialBreakNeed)
					{
						ExecRollBack(timeOut, true, e);
						return null;
					}

					if (!syncRollback)
					{
						return null;
					}
				}

				// A negative timeout waits without limit. Otherwise an unfinished rollback after
				// the timeout is reported as a close timeout.
				if (syncRollback)
				{
					// Note that an integer.MaxValue overflow occurs at Close and SyncOpClose if the connection does not close for about 24 days.
					if (!_eventComplete.WaitOne(timeOut >= TimeSpan.Zero ? (int)timeOut.TotalMilliseconds : System.Threading.Timeout.Infinite))
					{
						return new ProtocolTimeoutException("Timeout on channel (" + timeOut.TotalMilliseconds + " ms). Operation: close").
							SaveStackTrace();
					}
					return null;
				}

				return ExecRollBack(timeOut, async, e);
			}

			private Exception ExecCommit()
			{
				if (!_openContext.Async)
				{
					return SyncCommit();
				}

				// The returned exception is discarded on this path. The outcome reaches callers
				// through the Opened or Closed events and closedEventArgs.
				new Thread(() => SyncCommit()).Start();

				return null;
			}

			/// <summary>
			/// Steps report failure by setting BreakCause through Break, or by throwing; either
			/// stops the loop. Timeouts are checked only between steps, so a slow step finishes
			/// before the overrun is seen. For example, with a 10 s TimeOut and 11 s elapsed after
			/// OpenConnectionOperation, the cause becomes a timeout and the handshake does not run.
			/// </summary>
			private Exception SyncCommit()
			{
				_openThread = Thread.CurrentThread;

				foreach (var operation in _operations)
				{
					try
					{
						lock (_syncLock)
						{
							if (_rollbackFlag)
							{
								break; // => rollback
							}
							// Skips steps already recorded as executed, such as all steps of a
							// server channel. Initialization clears the step's BreakCause from a
							// previous attempt.
							if (_executedOperations.Contains(operation))
							{
								continue;
							}
							operation.Initialization(_channel);
							_executedOperations.Add(operation);
						}

						// Runs outside _syncLock, so Rollback can break this step from another
						// thread while it waits.
						operation.Commit(_openContext);

						if (operation.BreakCause != null)
						{
							_openContext.Cause = _openContext.Cause ?? operation.BreakCause;
							if(_channel != null && _channel.Logger != null && _channel.Logger.IsDebugEnabled)
							{
								_channel.Logger.DebugFormat("[DuplexChannel.Open.Commit] Operation was broken with cause: {0}", _openContext.Cause == null ? "<null>" : _openContext.Cause.ToString());
							}
							break; // => rollback
						}

						if (_openContext.TimeOut >= TimeSpan.Zero)
						{
							if (_openContext.Remaining.Ticks < 0)
							{
								if (_channel != null && _channel.Logger != null && _channel.Logger.IsDebugEnabled)
								{
									_channel.Logger.Debug("[DuplexChannel.Open.Commit] Operation can not be completed in " 
										+ _openContext.TimeOut.TotalMilliseconds + " ms");
								}
								// Channel.BeginOpen has thrown exception with information about timeout out
								_openContext.Cause = new ProtocolTimeoutException("Timeout on channel (" + _openContext.TimeOut.TotalMilliseconds +
																				  " ms). Operation: open").SaveStackTrace();
								break; // => rollback
							}
						}
					}
					catch (Exception exception)
					{
						_openContext.Cause = exception;

						break; // => rollback
					}
				}

				// Success requires no cause and no rollback request. The channel is then marked
				// Complete, Opened fires, and waiters are released.
				lock (_syncLock)
				{
					if (_openContext.Cause == null && !_rollbackFlag)
					{
						ExecutionState = OpenCloseSequenceExecutionState.Complete;

						if (_channel != null)
						{
							_channel.NotifyChannelOpened();
							_channel.DeliverMessagesToUser();
						}
						_eventComplete.Set();

						return _openContext.Cause;
					}

					if (_channel != null)
					{
						_channel.DeliverMessagesToUser(); 
					}

					// Idle here means a rollback already finished while the steps ran, so nothing
					// remains to undo.
					if (ExecutionState == OpenCloseSequenceExecutionState.Idle)
					{
						return _openContext.Cause;
					}
					// The rollback runs synchronously on this thread with DefaultTimeout, so a
					// synchronous Open returns only after the channel is Closed.
					ExecutionState = OpenCloseSequenceExecutionState.Rollback;
				}

				// rollback execution must be synhronized with the BeginOpen thread.
				ExecRollBack(DefaultTimeout, false, _openContext.Cause);

				return _openContext.Cause;
			}

			
			/// <summary>
			/// The first caller creates the close context and starts the rollback. Later callers
			/// wait up to the close timeout on _eventComplete and return null if the channel has
			/// closed. The channel moves to Closing with the cause recorded, and then a background
			/// thread with a 16 KB stack runs SyncRollback. Asynchronous callers return
			/// immediately. Synchronous callers join that thread within the remaining budget and
			/// get its first error or a timeout.
			/// </summary>
			private Exception ExecRollBack(TimeSpan timeOut, bool async, Exception exception)
			{
				bool syncCall = false;

				lock (_rollBackLock)
				{
					if (_isRollbackStarted)
					{
						syncCall = true;
					}
					else
					{
						_isRollbackStarted = true;
						_closeContext = new OpenCloseSequenceExecutionContext
											{
												TimeOut = timeOut,
												Cause = null,
												Async = async,
												Channel = _channel,
												Name = "CloseContext"
											};
					}
				}

				if (syncCall)
				{
					_eventComplete.WaitOne(_closeContext.TimeOut);
				}

				if (_channel.State == ChannelState.Closed)
				{
					return null;
				}

				_channel.SetState(ChannelState.Closing);
				if (exception != null)
				{
					_channel.SetCloseEventArguments(exception);
				}
				else if (_channel.closedEventArgs == null)
				{
					_channel.SetCloseEventArguments(null);
				}

				var syncProcedure = new Thread(() => SyncRollback(), 16 * 1024)
				{
					IsBackground = true,
					Name = string.Format("OCS.SyncRollback: {0}", _channel.Endpoint)
				};

				syncProcedure.Start();

				if (async)
				{
					return null;
				}

				// Example: a 30 s close budget with 0.2 s already used joins the rollback thread
				// for about 29,800 ms. An overrun budget returns a timeout without joining.
				var remainingMillisecond = _closeContext.Remaining.TotalMilliseconds;
				if (_closeContext.TimeOut >= TimeSpan.Zero
					&& remainingMillisecond < 0)
				{
					return _closeContext.Cause ?? new ProtocolTimeoutException("Timeout on channel (" + timeOut.TotalMilliseconds
						+ " ms). Operation: close").SaveStackTrace();
				}

				// A timed-out join yields a timeout exception only if the rollback has not yet
				// reported an error.
				if (!syncProcedure.Join(_closeContext.TimeOut >= TimeSpan.Zero ? (int) remainingMillisecond : System.Threading.Timeout.Infinite)
					&& _closeContext.Cause == null)
				{
					return new ProtocolTimeoutException("Timeout on channel (" + timeOut.TotalMilliseconds + " ms). Operation: close").SaveStackTrace();
				}
				return _closeContext.Cause;
			}

			/// <summary>
			/// Undoes the steps last to first. A step's exception is recorded, keeping only the
			/// first, and the loop continues so every step is undone. The sequence then returns to
			/// Idle, the channel closes with the open failure preferred over rollback errors, and
			/// waiters are released. The close context's cause is set last, before the thread ends,
			/// so a synchronous caller's Join sees it.
			/// </summary>
			private void SyncRollback()
			{
				Exception error = null;

				_channel.DebugLog(string.Format("Starting synchronous rollback: {0}", _channel.Endpoint));

				while (_executedOperations.Count > 0)
				{
					try
					{
						IOpenCloseSequenceOperation operation;
						lock(_syncLock)
						{
							operation = _executedOperations.Last();
							_executedOperations.Remove(operation);
						}
						
						operation.RollBack(_closeContext);
					}
					catch (Exception e)
					{
						error = error ?? e;
					}
				}
				lock (_syncLock)
				{
					ExecutionState = OpenCloseSequenceExecutionState.Idle;
					if(_openContext != null && _openContext.Cause != null)
					{
						_channel.SetCloseEventArguments(_openContext.Cause);
					}
					_channel.NotifyChannelClosed(_openContext == null
									? error
									: (_openContext.Cause ?? error));

					_eventComplete.Set();
				}

				_closeContext.Cause = error;
				_channel.DebugLog(string.Format("Completed synchronous rollback: {0}", _channel.Endpoint));
			}
		}

		/// <summary>
		/// One open step. Commit does the work and calls Break on failure, RollBack undoes it, and
		/// BreakCause tells SyncCommit to stop.
		/// </summary>
		internal interface IOpenCloseSequenceOperation
		{
			void Initialization(DuplexChannel channel);
			void Commit(OpenCloseSequenceExecutionContext context);
			void RollBack(OpenCloseSequenceExecutionContext context);
			void Break(Exception e);

			Exception BreakCause { get; }
			bool SyncCommit { get; }
		}

		/// <summary>
		/// RollBack in the base moves the channel to Closing, which does nothing if it is already
		/// Closing. Break keeps only its first cause.
		/// </summary>
		private abstract class OpenCloseSequenceOperation : IOpenCloseSequenceOperation
		{
			protected DuplexChannel Channel { get; private set; }
			public Exception BreakCause { get; private set; }
			public bool SyncCommit { get; internal set; }

			public virtual void Initialization(DuplexChannel channel)
			{
				Channel = channel;
				BreakCause = null;
			}

			public virtual void Commit(OpenCloseSequenceExecutionContext context)
			{
				LogOperation("Commit", context);
			}

			public virtual void RollBack(OpenCloseSequenceExecutionContext context)
			{
				LogOperation("Rollback", context);
				Channel.SetState(ChannelState.Closing);
			}

			public virtual void Break(Exception e)
			{
				if (BreakCause != null)
				{
					return;
				}
				// The emergency flag follows the exception type, so a later non-emergency break
				// clears a flag set by a forced close. A null cause leaves closedEventArgs
				// untouched.
				Channel._emergencyClose = e is ChannelEmergencyClosedException;
				if (e != null) Channel.SetCloseEventArguments(e);

				LogOperation("Break", null, e);
				BreakCause = e;
			}

			private void LogOperation(string name, OpenCloseSequenceExecutionContext context)
			{
				LogOperation(name, context, null);
			}

			private void LogOperation(string name, OpenCloseSequenceExecutionContext context, Exception exception)
			{
				if(Channel.Logger == null)
				{
					return;
				}

				if (Channel.Logger.IsDebugEnabled)
				{
					if (context == null)
					{
						string innerException = (exception == null || exception.InnerException == null)
						                        ? string.Empty
						                        : string.Format(",\nInner exception: {0} '{1}'", exception.InnerException.GetType().Name, exception.InnerException.Message);
						Channel.Logger.DebugFormat("[Break] of Executing: {0}.{1}. Cause={2}{3}", GetType().Name, name,
							exception == null ? "<null>" : (exception.GetType().Name + " " + exception.Message), innerException);
					}
					else
					{
						Channel.Logger.DebugFormat("[{2} ms] Executing: {0}.{1}", GetType().Name, name,
						                                 context.Elapsed.TotalMilliseconds.ToString("0.0"));
					}
				}
			}

            /// <summary>
            /// Maps a step's failure to a protocol exception. Null becomes
            /// ChannelEmergencyClosedException only when the emergency flag is set, otherwise it
            /// stays null. SocketException, SSL, authentication, packet-size and connection errors
            /// are wrapped as "Error opening connection". ProtocolException passes unchanged, and
            /// anything else is wrapped as "Exception occurred during channel opening".
            /// </summary>
            protected Exception DefProcessException(Exception e)
            {
                if (e == null)
                {
                    if (Channel._emergencyClose)
                    {
                        return new ChannelEmergencyClosedException("Channel was emergency closed");
                    }
                }
                else
                {
                    if (e is SocketException)
                    {
                        return new ProtocolIOException("Error opening connection", e);
                    }
                    if (e is ConnectionSSLException || e is AuthenticationException)
                    {
                        return new ProtocolSecurityException("Error opening connection", e);
                    }
                    if (e is InvalidPacketSizeException)
                    {
                        return new ProtocolException("Error opening connection", e);
                    }
                    if (e is ConnectionException)
                    {
                        return new ProtocolException("Error opening connection", e);
                    }
                    if (!(e is ProtocolException))
                    {
                        return new ProtocolException("Exception occurred during channel opening", e);
                    }
                }
                return e;
            }
		}

		/// <summary>
		/// Each open creates a new CommonConnection unless an external transport is set. Rollback
		/// only releases the connection's selector; the connection reference stays until the next
		/// open or Dispose.
		/// </summary>
		private class CreateConnectionOperation : OpenCloseSequenceOperation
		{
			public override void Commit(OpenCloseSequenceExecutionContext context)
			{
				base.Commit(context);

				if(Channel._externalTransport == null)
				{
					Channel.connection = Channel.CreateConnection(Channel.Endpoint);
				}
			}

			public override void RollBack(OpenCloseSequenceExecutionContext context)
			{
				base.RollBack(context);

				if(Channel._externalTransport == null)
				{
					Channel.ReleaseConnectionSelector();
				}
			}
		}

		private class AssignConnectionInvokerOperation : OpenCloseSequenceOperation
		{
			public override void Commit(OpenCloseSequenceExecutionContext context)
			{
				base.Commit(context);

				if (Channel._externalTransport == null)
				{
					Channel.AssignConnectionInvoker();
					Channel.AssignConnectionHandlers();
				}

				// Resets the recorded close cause, so a cause from an earlier attempt cannot be
				// reported for this open's timeout or handshake.
				Channel.closedEventArgs = Channel.EmptyClosedEventArgs();
			}

			public override void RollBack(OpenCloseSequenceExecutionContext context)
			{
				base.RollBack(context);

				if (Channel._externalTransport == null)
				{
					Channel.ResetConnectionHandlers();
				}
			}
		}

		/// <summary>
		/// Applies configuration and installs a new packager. Any failure is reported through
		/// Break: SSL or authentication errors become ProtocolSecurityException, and other
		/// non-protocol errors become "Can't open channel".
		/// </summary>
		private class ConfigureConnectionOperation : OpenCloseSequenceOperation
		{
			public override void Commit(OpenCloseSequenceExecutionContext context)
			{
				base.Commit(context);

				try
				{
					Channel.ConfigureByConfig();

					if(Channel.Logger != null && Channel.Logger.IsDebugEnabled)
					{
						Channel.Logger.DebugFormat("Opening channel {0} ...", Channel.LogObject);
					}

					if (Channel._externalTransport == null)
					{
						Channel.SetupConnection();
					}
				}
				catch (Exception e)
				{
					Break(e);
				}
			}


			public override void Break(Exception e)
			{
				if (e is ConnectionSSLException || e is AuthenticationException)
				{
					e = new ProtocolSecurityException("Error opening connection", e);
				}

				if (!(e is ProtocolException))
				{
					e = new ProtocolException("Can't open channel", e);
				}
				base.Break(e);
			}
		}

		/// <summary>
		/// LockOpen resets the handle before the connection starts, so an Opened event that arrives
		/// quickly still releases the wait. The wait ends on Opened, on a Break or on connection
		/// close. After waking, a closed connection is treated as a failure with the recorded
		/// cause.
		/// </summary>
		private class OpenConnectionOperation : OpenCloseSequenceOperation
		{
			public override void Commit(OpenCloseSequenceExecutionContext context)
			{
				base.Commit(context);

				try
				{
					Channel.LockOpen();
					var external = Channel._externalTransport;
					if (external == null)
					{
						if (Channel.connection != null)
						{
							var connectionEx = Channel.connection as CommonConnection;
							if (connectionEx != null)
							{
								connectionEx.Open(context.TimeOut);
							}
							else
							{
								Channel.connection.Open();
							}
						}
					}
					else
					{
						external.Connect(Channel.Endpoint);
					}

					// Waits for the rest of the open budget, never less than zero. For example, a
					// 10 s TimeOut with 1.5 s used by earlier steps waits up to 8,500 ms. A
					// negative TimeOut waits without limit.
					int timeout = context.TimeOut >= TimeSpan.Zero
						? (int) Math.Max(context.Remaining.TotalMilliseconds, 0d)
						: System.Threading.Timeout.Infinite;

					if(Channel.Logger.IsDebugEnabled)
					{
						Channel.Logger.DebugFormat("[DuplexChannel.OpenConnection.Commit] Wait for complete. Timeout: {0} ms", timeout);
					}
					
					// this will either be cleared on opening successful or contain error
					// now sleep while connection is opening
					// timeout may be positive or IntervalTimeout
					// while there's no info, just wait for open
					bool isTimeout = !Channel.openWaitHandle.WaitOne(timeout, true);
					//if no timeout and wait couldn't have been broken then there's an error
					if (isTimeout)
					{
						// A close cause recorded meanwhile takes precedence over a plain timeout
						// exception.
						Exception error = Channel.closedEventArgs.Cause ??
												new ProtocolTimeoutException(
													string.Format("[{1}] Timeout on channel ({0} ms). Operation: open", 
													context.TimeOut.TotalMilliseconds, Channel.EndpointInfo)).SaveStackTrace();
						if (Channel.Logger.IsErrorEnabled)
						{
							Channel.Logger.ErrorFormat("[DuplexChannel.ComleteOpen] Exception: {0}", error.Message);
						}
						Break(error);
					}

					// when both receiver is closed and send fails, the opening is canceled from receiver thread
					if (Channel.connection != null &&
						Channel.connection.State == ConnectionState.Closed)
					{
						// Reached when the connection closed while opening. The cause is the
						// recorded one, or an emergency close when none was recorded.
						Break(Channel.closedEventArgs.Cause ?? new ChannelEmergencyClosedException("Channel was emergency closed"));
					}
				}
				catch (SocketException e)
				{
					// A socket error from starting the connection becomes a ProtocolIOException
					// break. Other exceptions are logged and rethrown, and SyncCommit records them
					// as the open cause.
					Break(new ProtocolIOException("Error opening connection", e));
				}
				catch (Exception e)
				{
					if (Channel.Logger.IsErrorEnabled)
					{
						Channel.Logger.ErrorFormat("[DuplexChannel.ComleteOpen] Unexpected Exception: {0}\n{1}", e.Message, e.StackTrace);
					}
					throw;
				}

                if (Channel.Logger.IsDebugEnabled)
                {
                    Channel.Logger.DebugFormat("[DuplexChannel.OpenConnectionOperation] is completed: Cause: {0} ", this.BreakCause);
                }
            }



			/// <summary>
			/// The cause is translated and recorded, then the connection is torn down immediately
			/// with it, or the external transport is disconnected. UnlockOpen wakes a Commit
			/// blocked waiting for the connection, which matters when Rollback breaks this step
			/// from another thread.
			/// </summary>
			public override void Break(Exception e)
			{
                e = DefProcessException(e);

				base.Break(e);

				var external = Channel._externalTransport;
				if (external == null)
				{
					if (Channel.connection != null)
					{
						var connectionEx = Channel.connection as AbstractConnection;
						if (connectionEx != null)
						{
							connectionEx.ForceClose(e);
						}
						else
						{
							Channel.connection.ForceClose();
						}
					}
				}
				else
				{
					external.Disconnect();
				}

				Channel.UnlockOpen();
			}

			/// <summary>
			/// Closes gracefully, passing the close context's cause, which is null while the
			/// rollback runs.
			/// </summary>
			public override void RollBack(OpenCloseSequenceExecutionContext context)
			{
				base.RollBack(context);

				var external = Channel._externalTransport;
				if (external == null)
				{
					if (Channel.connection != null)
					{
						var connectionEx = Channel.connection as AbstractConnection;
						if (connectionEx != null)
						{
							connectionEx.Close(context.Cause);
						}
						else if (Channel.connection != null)
						{
							Channel.connection.Close();
						}
					}
				}
				else
				{
					external.Disconnect();
				}
			}
		}

		/// <summary>
		/// Runs the subclass OnOpened handshake and maps its exception. A RegistrationException
		/// wrapping a ConnectionException becomes a ProtocolException, other registration and
		/// protocol exceptions are kept, and anything else is wrapped. A close cause recorded
		/// during the handshake can then replace a plain ProtocolException through
		/// CheckClosedEventArguments.
		/// </summary>
		private class HandshakeOperation : OpenCloseSequenceOperation
		{
			private ProtocolException ProcessException(Exception e)
			{
				var regEx = e as RegistrationException;
				if (regEx != null)
				{
					if (Channel.Logger != null && Channel.Logger.IsErrorEnabled)
					{
						Channel.Logger.ErrorFormat("OnOpened has thrown {0}: {1}\nat:{2}", regEx.GetType().FullName, regEx.Message, regEx.StackTrace);
					}

					if(regEx.InnerException is ConnectionException)
					{
						// to conform the old logic, replaces registration error (connection error indication) with protocol exception.
						return new ProtocolException(string.Format("[{0}] Error opening connection", Channel.EndpointInfo),
							regEx.InnerException);
					}
					return regEx;
				}

				var protEx = e as ProtocolException;
				if(protEx != null)
				{
					if (Channel.Logger != null && Channel.Logger.IsErrorEnabled)
					{
						Channel.Logger.ErrorFormat("OnOpened has thrown {0}: {1}\nat:{2}", protEx.GetType().FullName, protEx.Message, protEx.StackTrace);
					}
					return protEx;
				}

				if (Channel.Logger != null && Channel.Logger.IsErrorEnabled)
				{
					Channel.Logger.ErrorFormat("OnOpened has thrown Exception: " + e.Message, e);
				}

				// handshake throws protocol exceptions!!
				return new ProtocolException("OnOpened caused exception: " + e.Message, e);
			}

			public override void Commit(OpenCloseSequenceExecutionContext context)
			{
				base.Commit(context);
				ProtocolException pex = null;
				try
				{
					Channel.OnOpened();
				}
				catch(Exception e)
				{
					pex = ProcessException(e);
				}

				if (Channel.Logger != null && Channel.Logger.IsDebugEnabled)
				{
					Channel.Logger.DebugFormat("Channel OnOpened has returned for {0}...", Channel.LogObject);
				}

				// Also catches a handshake that returned normally while the connection closed
				// underneath it: with pex null and a recorded cause, pex becomes the translated
				// cause and the step breaks.
				Channel.CheckClosedEventArguments(ref pex);
				if (pex != null)
				{
					Break(pex);
				}
			}

			/// <summary>
			/// After recording the translated cause, the opening is cancelled through the
			/// CancelOpenning hook.
			/// </summary>
			public override void Break(Exception e)
			{
                e = DefProcessException(e);
				base.Break(e);

				Channel.CancelOpenning();
			}
		}

		#endregion

		#region ExternalTransport

		/// <summary>
		/// Adapts an IExternalTransport to the channel. Received messages go to
		/// DuplexChannel_Message, Connected goes to HandleConnectionOpened, and Disconnected goes
		/// to NewHandleConnectionClosed with a null-cause ConnectionEventArgs when the transport
		/// supplied other arguments. Send failures are wrapped in PlatformException, which DoSend
		/// turns into ProtocolException.
		/// </summary>
		private class ExternalTransportSupport
		{
			private readonly DuplexChannel _duplexChannel;
			private readonly IExternalTransport _externalTransport;

			internal ExternalTransportSupport(DuplexChannel channel, IExternalTransport transport)
			{
				if (transport == null)
				{
					throw new ArgumentNullException("transport");
				}

				if (channel == null)
				{
					throw new ArgumentNullException("channel");
				}

				_duplexChannel = channel;
				_externalTransport = transport;
				var abstractLogEnabled = transport as AbstractLogEnabled;
				if(abstractLogEnabled != null && channel.Logger != null)
				{
					abstractLogEnabled.EnableLogging(channel.Logger.CreateChildLogger("ExternalTransport"));
				}

				AssignEvents();
			}

			/// <summary>
			/// Unsubscribes from a replaced transport so its events no longer reach the channel.
			/// </summary>
			internal void ResetTransport()
			{
				_externalTransport.ReceivedMessage -= MessageReceived;
				_externalTransport.Connected -= DataSourceConnected;
				_externalTransport.Disconnected -= DataSourceDisconnected;
			}

			private void AssignEvents()
			{
				_externalTransport.ReceivedMessage += MessageReceived;
				_externalTransport.Connected += DataSourceConnected;
				_externalTransport.Disconnected += DataSourceDisconnected;
			}

			private void MessageReceived(object sender, EventArgs e)
			{
				_duplexChannel.DuplexChannel_Message(_duplexChannel, e);
			}

			private void DataSourceConnected(object sender, EventArgs e)
			{
				_duplexChannel.HandleConnectionOpened(sender, e);
			}

			private void DataSourceDisconnected(object sender, EventArgs e)
			{
				_duplexChannel.NewHandleConnectionClosed(sender, e as ConnectionEventArgs ?? new ConnectionEventArgs(sender as IConnection, null));
			}

			internal void SendMessage(IMessage message)
			{
				try
				{
					_externalTransport.SendMessage(message);
				}
				catch(Exception e)
				{
					throw new PlatformException("Problem sending message through external transport.", e);
				}
			}

			internal void Connect(Endpoint endpoint)
			{
				_externalTransport.Connect(endpoint);
			}

			internal void Disconnect()
			{
				_externalTransport.Disconnect();
			}
		}

        #endregion


		#region CustomProtocolSupport

		/// <summary>
		/// The closed check is repeated under the sequence lock, which Commit also takes, so an
		/// open cannot start between the check and the swap. Passing null removes the external
		/// transport, and the next open creates a CommonConnection again.
		/// </summary>
		public void SetExternalTransport(IExternalTransport transport)
		{
			ThrowNotClosed();
			lock (OpenCloseSequenceInstance.SyncLock)
			{
				ThrowNotClosed();
				if (_externalTransport != null)
				{
					_externalTransport.ResetTransport();
					_externalTransport = null;
				}

				if (transport != null)
				{
					_externalTransport = new ExternalTransportSupport(this, transport);
				}
			}
		}
		#endregion
	}
}

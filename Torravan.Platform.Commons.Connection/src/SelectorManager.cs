#region Using section
using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Configuration;
using Torravan.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Diagnostics;
#endregion

namespace Torravan.Platform.Commons.Connection
{
	#region SelectorManager

	internal class SelectorManager : AbstractLogEnabled, IDisposable
	{
		#region SocketErrorStore
		/// <summary>
		/// Counts per socket how often it was rejected. The dictionary has no lock of its own and
		/// entries are only removed by Clear.
		/// </summary>
		private static class SocketErrorStore
		{
			private static Dictionary<Socket, int> err = new Dictionary<Socket, int>();

			public static int AddError(Socket s, ILogger log)
			{
				if (err.ContainsKey(s))
				{
					err[s] = err[s] + 1;
				}
				else
				{
					err[s] = 1;
				}
				int count = err[s];
				// Logs a warning on every 100th rejection of the same socket, for example on the
				// 100th and 200th, and at debug level otherwise.
				if (log.IsWarnEnabled && (count % 100 == 0))
				{
					log.WarnFormat("Socket #{0} was rejected by Selector {1} times", s.Handle, count);
				}
				else
				{
					log.DebugFormat("Socket #{0} was rejected by Selector {1} times", s.Handle, count);
				}
				return count;
			}
			public static int GetErrorCount(Socket s)
			{
				if (err.ContainsKey(s))
					return err[s];
				return 0;
			}
			public static void Clear()
			{
				err.Clear();
			}
		}
		#endregion
		#region Private Attributes
		private static int refCount = 0;
		private static SelectorManager sm = null;
		private bool m_bDisposed;
		private Thread thSelector = null;
		private readonly ManualResetEvent evtCouldSelect;
		private readonly ManualResetEvent threadStarted;
		private readonly AutoResetEvent _evDataReady;
		private readonly SocketList alSockets = null;
		private Exception _threadInitializationException;
		#endregion
		#region Internal Attributes
		internal EventHandler OnThreadFinished;
		#endregion

		#region Methods

		#region Private Methods

		private static SelectorManager GetInstance()
		{
			return GetSelectorManager(null);
		}

		#endregion


		#region Internal Methods

		internal static SelectorManager GetSelectorManager(ILogger logger)
		{
			lock (typeof(SelectorManager))
			{
				if (sm == null)
				{
					// The constructor blocks until the selector thread has tried to register for
					// monitoring. A failure there is stored, and here the half-built instance is
					// disposed and the exception rethrown, so callers never get a dead selector.
					sm = new SelectorManager(logger);
					Exception e = sm._threadInitializationException;
					if (e != null)
					{
						if (sm.Logger != null && sm.Logger.IsDebugEnabled)
							sm.Logger.DebugFormat("Request selector_thread failed. Cause=[{0}:{1}]\n{2}", e.GetType().Name, e.Message, e.StackTrace);
						sm.Dispose();
						sm = null;
						e.PreserveStackTrace();
						throw e;
					}
				}
				// Every successful call must be matched by a Release. The shared instance is
				// disposed when the count drops to 0.
				refCount++;
				if (sm.Logger != null && sm.Logger.IsDebugEnabled)
					sm.Logger.DebugFormat("Request selector_thread. RefCount=[{0}]", refCount);
				return sm;
			}
		}

		#endregion

		#endregion

		#region Overridden methods

		protected override void OnEnableLogging(ILogger logger)
		{
			base.OnEnableLogging(logger);
			if (base.Logger != null && base.Logger.IsDebugEnabled)
				base.Logger.DebugFormat("Enable logging of selector_thread. RefCount=[{0}]", refCount);
		}

		#endregion

		#region AbstractLogEnabled implementation

		internal void Release()
		{
			// Checked again inside the lock, because another thread may dispose between this check
			// and taking the lock.
			if (m_bDisposed) return;
			lock (typeof(SelectorManager))
			{
				if (m_bDisposed)
					return;
				refCount--;
				if (sm.Logger != null && sm.Logger.IsDebugEnabled)
					sm.Logger.DebugFormat("Release selector_thread. RefCount=[{0}]", refCount);

				if (refCount == 0)
					Dispose();
			}
		}
		#endregion
		#region Properties
		public static int WaitInterval
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.SelectorWaitInterval; }
			set { Torravan.Configuration.PsdkCustomization.SelectorWaitInterval.Value = value; }
		}
		#endregion

		#region Internal Methods
		internal void AddSocket(Socket s, ConnectionAcceptor acceptor)
		{
			if (m_bDisposed)
				return;
			if (s == null || acceptor == null)
			{
				return;
			}
			alSockets.AddSocket(s, acceptor);
		}

		internal void AddSocket(Socket s, CommonConnection conn)
		{
			if (m_bDisposed)
				return;
			if (s == null || conn == null)
			{
				return;
			}
			alSockets.AddSocket(s, conn);
		}

		internal void RegisterWriter(Socket s)
		{
			if (m_bDisposed)
				return;
			if (s != null)
			{
				this.alSockets.NeedsToWrite(s);
			}
		}

		internal CommonConnection GetConnection(Socket s)
		{
			SocketObject so = alSockets.GetSocketObject(s);
			if (so == null)
				return null;
			return so.CommonConnection;
		}

		internal ConnectionAcceptor GetAcceptor(Socket s)
		{
			SocketObject sos = alSockets.GetSocketObject(s);
			if (sos == null)
				return null;
			return sos.ConnectionAcceptor;
		}

		internal bool RemoveSocket(Socket s)
		{
			return this.RemoveSocket(s, true);
		}

		internal bool RemoveSocket(Socket s, bool shutDown)
		{
			if (s == null || alSockets == null)
				return false;
			return alSockets.CloseSocket(s, shutDown);
		}
		#endregion

		#region C-tor and D-tor

		private SelectorManager(ILogger logger)
		{
			if (logger != null)
				EnableLogging(logger);
			_evDataReady = new AutoResetEvent(false);
			threadStarted = new ManualResetEvent(false);
			m_bDisposed = false;
			evtCouldSelect = new ManualResetEvent(false);
			alSockets = new SocketList(evtCouldSelect, _evDataReady);
			ThreadStart thrStart = new ThreadStart(selector_thread);
			thSelector = new Thread(thrStart);
			thSelector.Name = "SelectorThread";
			thSelector.Start();
			threadStarted.WaitOne();
		}
		#endregion

		public void NotifyDataReady()
		{
			_evDataReady.Set();
		}

		public AutoResetEvent DataReadyEvent
		{
			get { return _evDataReady; }
		}

		internal static void ProcessException(CommonConnection con, Exception exception, ILogger logger)
		{
			if (exception is InvalidPacketSizeException)
			{
				InvalidPacketSizeException ipe = (InvalidPacketSizeException)exception;
				if (logger != null && logger.IsErrorEnabled)
				{
					logger.ErrorFormat("InvalidPacketSizeException ({0}): {1}", con.Uri, ipe);
					if (ipe.InnerException != null)
					{
						logger.Error("InnerException: " + ipe.InnerException);
					}
				}
				// Only an opened connection is closed on a packet size error.
				// MessageProducerException never closes the connection and is logged only when it
				// asks for it.
				if (con.State == ConnectionState.Opened)
				{
					con.ProcessClosed(ipe);
				}
			}
			else if (exception is MessageProducerException)
			{
				MessageProducerException mpe = (MessageProducerException)exception;
				if ((logger != null) && logger.IsErrorEnabled && mpe.LogInSelectorThread)
				{
					logger.ErrorFormat("InvalidPacketException ({0}): {1}", con.Uri, mpe);
					if (mpe.InnerException != null)
					{
						logger.Error("InnerException: " + mpe.InnerException);
					}
				}
			}
			else if (exception is SocketException)
			{
				SocketException se = (SocketException)exception;
				// 10035 is WSAEWOULDBLOCK, meaning no data was ready on a non-blocking socket. It
				// is logged only and the connection stays open.
				if (se.ErrorCode == 10035)
				{
					//(10035 mean that no data available for non-blocking socket)
					if (logger != null && logger.IsWarnEnabled)
					{
						logger.WarnFormat("WSAEWOULDBLOCK occurred on {0}", con.Uri);
					}
				}
				else
				{
					if (logger != null && logger.IsErrorEnabled)
					{
						logger.ErrorFormat("SocketException while reading socket ({0}): {1}", con.Uri, se);
					}
					if (con != null && con.State != ConnectionState.Closed)
					{
						con.ProcessClosed(se);
					}
				}

			}
			else
			{
				if (logger != null && logger.IsErrorEnabled)
				{
					logger.ErrorFormat("Exception while reading socket ({0}): {1}", con.Uri, exception);
					if (exception.InnerException != null)
					{
						logger.Error("InnerException: " + exception.InnerException);
					}
				}
				if (con != null && con.State != ConnectionState.Closed)
				{
					con.ProcessClosed(exception);
				}
			}
		}

		private void selector_thread()
		{
			if (Logger != null && Logger.IsDebugEnabled)
				Logger.Debug("selector_thread() started");

			try
			{
				if (Logger != null && Logger.IsDebugEnabled)
					Logger.DebugFormat("Registering selector thread for monitoring. ProfilingEnabled='{0}'", Torravan.Configuration.PsdkCustomization.ProfilingEnabled.Value);
				ThreadMonitoring.Register(0, "SelectorThread");
				if (Logger != null && Logger.IsDebugEnabled)
					Logger.Debug("Selector thread is registered for monitoring");
			}
			catch (Exception exception)
			{
				if (Logger != null && Logger.IsErrorEnabled)
					Logger.ErrorFormat("Error registering selector thread. Cause: {0}: '{1}'\n{2}", exception.GetType().Name, exception.Message, exception.StackTrace);
				// The exception is stored before threadStarted is set, so the waiting constructor
				// can read it once released.
				_threadInitializationException =  exception;
				threadStarted.Set();
				return;
			}

			threadStarted.Set();
			while (!m_bDisposed)
			{
				// wait for sockets that are available for reading
				List<Socket> readSocket = null;
				// Short waits keep the loop checking m_bDisposed roughly every 55 ms, even when no
				// event is ever signalled.
				evtCouldSelect.WaitOne(5);//5 ms to complete socket registration
				if (m_bDisposed)
					break;
				// Wait for "data ready" event from externals or timeout in 50 milliseconds.

				_evDataReady.WaitOne(50);
				if (m_bDisposed)
					break;

				ThreadMonitoring.Heartbeat();
				
				// Get connections with data arrived on socket to process.
				readSocket = alSockets.GetSocketsForRead();
				// With no readable sockets the loop goes straight back to waiting.
				if (readSocket == null || readSocket.Count == 0)
					continue;

				// Process incoming data.
				foreach (Socket s in readSocket)
				{
					SocketObject sos = alSockets.GetSocketObject(s);
					if (sos == null)
					{
						if (m_bDisposed)
							break;
						else
							continue;
					}
					CommonConnection con = sos.CommonConnection;
					if (con != null)
					{
						try
						{
							// Exceptions from one connection are handled per socket by
							// ProcessException, so one failing connection does not stop the loop
							// for the others.
							con.OnDataReady(sos);
							if (m_bDisposed)
								break;
							continue;
						}
						catch (Exception exception)
						{
							SelectorManager.ProcessException(con, exception, this.Logger);
							continue;
						}
					}

					ConnectionAcceptor acr = sos.ConnectionAcceptor;
					if (acr != null)
					{
						try
						{
							// Accepts only if the listening socket is readable now. A poll failure
							// closes the acceptor and skips it.
							if (!s.Poll(1, SelectMode.SelectRead))
								continue;
						}
						catch (System.Exception excpt)
						{
							if (this.Logger != null && this.Logger.IsDebugEnabled)
								this.Logger.Debug("Acceptor has thrown an excpetion:", excpt);
							acr.Close();
							continue;
						}
						try
						{
							Socket sock = s.Accept();
							acr.HandleConnection(sock);
						}
						catch (ObjectDisposedException)
						{
							if (this.Logger != null && this.Logger.IsDebugEnabled)

								this.Logger.Debug("Incoming connection was reset.");
						}
						catch (Exception excpt)
						{
							if (this.Logger != null && this.Logger.IsDebugEnabled)
								this.Logger.Debug("Incoming connection was not accepted:", excpt);
						}
					}
				}
			}
			ThreadMonitoring.Unregister();
			if (Logger != null && Logger.IsDebugEnabled)
				Logger.Debug("selector_thread() finished");
			try
			{
				if (OnThreadFinished != null)
				{
					OnThreadFinished.Invoke(null, null);
				}
			}
			catch (Exception exception)
			{
				if (Logger != null && Logger.IsDebugEnabled)
				{
					Logger.DebugFormat("selector_thread() finished event thrown the exception: {0}", exception);
				}
			}
		}

		private void FlushData(Socket s)
		{
			if (s == null)//sanity check
				return;
			SocketObject sos = alSockets.GetSocketObject(s);
			if (sos == null)
				return;
			CommonConnection con = sos.CommonConnection;
			try
			{
				if (con != null)
					con.WritePoint.Flush();
			}
			catch (Exception exception)
			{
				if (con != null)
					con.ProcessClosed(exception);
				if (Logger != null && Logger.IsErrorEnabled)
				{
					Logger.Error("Exception while writing to socket(" + con.Uri + "): " + exception.Message);
				}
			}
		}

		private void RemoveClosed(Exception e, List<Socket> old_writers)
		{
			alSockets.RemoveClosed(e, old_writers);
		}

		#region Implementation of IDisposable

		public void Dispose()
		{
			if (m_bDisposed)
				return;
			lock (typeof(SelectorManager))
			{
				if (!m_bDisposed)
				{
					m_bDisposed = true;
					// When Dispose runs on the selector thread itself, it cannot join that thread.
					// It clears the shared instance and socket list and unregisters monitoring
					// right here instead.
					if (Thread.CurrentThread == thSelector)
					{
						sm = null; // protect from the request of external thread 
	                    alSockets.Dispose();
						thSelector = null;
						ThreadMonitoring.Unregister();
						return;
					}
					// Wakes the selector loop if it is waiting for socket registration, so it sees
					// m_bDisposed sooner.
					evtCouldSelect.Set();
					// Waits at most 100 ms for the selector thread to leave its loop. If it is
					// still running and started without error, it is handed to
					// SelectorThreadsContainer so disposal does not block.
					if ((thSelector != null) && !thSelector.Join(100) && thSelector.IsAlive && (_threadInitializationException == null))
					{
						if (Logger != null && Logger.IsDebugEnabled)
							Logger.Debug("Warning!!! SelectorThread has not stopped during timeout.");
						SelectorThreadsContainer.Push(this, thSelector, Logger);
					}
					thSelector = null;
					alSockets.Dispose();
					sm = null; // protect from the request of external thread 
					GC.SuppressFinalize(this);
				}
			}
		}

		#endregion
	}
	#endregion
	#region SelectorThreadsContainer
	internal static class SelectorThreadsContainer
	{
		private static readonly List<Entry> _list = new List<Entry>();
		private class Entry
		{
			internal SelectorManager Manager;
			internal Thread Thread;
			internal ILogger Logger;
			internal int ThreadId;
			private System.Timers.Timer _timer;
			internal Entry(SelectorManager sm, Thread thread, ILogger logger)
			{
				Manager = sm;
				Thread = thread;
				ThreadId = thread.ManagedThreadId;
				Logger = logger;
				_timer = new System.Timers.Timer(5000);
				// The entry is removed either when the thread reports it has finished or when the
				// 5 s timer fires. On timeout the thread is made a background thread and aborted
				// if it is still alive.
				Manager.OnThreadFinished += delegate { _timer.Enabled = false; _timer.Close(); Remove(this); };
				_timer.Elapsed += delegate
				{
					_timer.Enabled = false;
					_timer.Close();
					if (Thread.IsAlive)
					{
						try
						{
							Thread.IsBackground = true;
							Thread.Abort();
						}
						catch (Exception)
						{
							_timer = null;
							Thread = null;
						}
					}
					Remove(this);
				};
				_timer.Enabled = true;
			}
		}
		internal static void Push(SelectorManager sm, Thread thread, ILogger logger)
		{
			// A thread that cannot be made a background thread is not tracked, so it is neither
			// timed nor aborted.
			if (!thread.IsAlive)
				return;
			try
			{
				thread.IsBackground = true;
			}
			catch (Exception)
			{
				return;
			}
			Entry e = new Entry(sm, thread, logger);
			if (logger != null && logger.IsDebugEnabled)
				logger.Debug("Collect selector thread [" + e.ThreadId + "] and wait for it stops...");
			_list.Add(e);
		}
		private static void Remove(Entry entry)
		{
			_list.Remove(entry);
			if (entry.Logger != null && entry.Logger.IsDebugEnabled)
				entry.Logger.Debug("Thread [" + entry.ThreadId + "] finished.");
		}
	}
	#endregion

	#region SelectorConfiguration
	/// <summary>
	/// Sets the parameters for SelectorThread and connections.
	/// </summary>
    [Obsolete("Use static class PsdkCustomization.")]
    public static class SelectorConfiguration
	{
		#region Public Keys
		/// <summary>
		/// Together with value in milliseconds, supports parsing from static configuration file.
		/// </summary>
		public const string SelectorWaitIntervalKey = "SelectorWaitInterval";
		/// <summary>
		/// Together with value denoting max TLS packet size,
		/// specifies TLS packet size for packetization and parsing.
		/// </summary>
		/// <remarks>
		/// If value is not configured, packet size is unlimited.
		/// In case if the value is set, but it's too small for the TLS communication,
		/// TLS communication fails with exception.
		/// </remarks>
		public const string MaxTlsPacketSizeKey = "MaxTlsPacketSize";
		/// <summary>
		/// Specifies upper limit for output buffer size limit. 
		/// </summary>
		public const string OutputBufferHighWatermarkKey = "OutputBufferHighWatermark";
		/// <summary>
		/// Specifies lower limit for output buffer size limit. 
		/// </summary>
		public const string OutputBufferLowWatermarkKey = "OutputBufferLowWatermark";
		/// <summary>
		/// Specifies default size of socket send buffer limit in bytes.
		/// </summary>
		public const string DefaultSendBufferSizeKey = "DefaultSendBufferSize";
		/// <summary>
		/// Specifies default size of socket receive buffer limit in bytes.
		/// </summary>
		public const string DefaultReceiveBufferSizeKey = "DefaultReceiveBufferSize";
		/// <summary>
		/// Specifies the default size of the buffer to parse messages. 
		/// </summary>
		/// <remarks>
		/// Buffer will be grown when parsing big message until it will be greater then MaxPacketLength.
		/// </remarks>
		public const string DefaultParseBufferSizeKey = "DefaultParseBufferSize";

		/// <summary>
		/// Flag for enable shreshold checking. Default is true.
		/// </summary>
		public const string EnableWatermarkKey = "EnableWatermarks";
		/// <summary>
		/// Parameter for receive queue. Specify max time in ms when request can wait
		/// for taking by selector thread.
		/// </summary>
		/// <remarks>
		/// When reached, selector thread close connection.
		/// Default 5000 ms. Zero to disable overflow checking. 
		/// </remarks>
		public const string ReceiveQueueTimeLimitKey = "ReceiveQueueTimeLimit";
		/// <summary>
		/// Parameter for receive queue: enable extra thread for deserialize.
		/// <remarks>
		/// Default value is 'true'.
		/// </remarks>
		/// </summary>
		public const string EnableManagedReceiverKey = "EnableManagedReceiver";
		/// <summary>
		/// Parameter for receive queue. Specify max count of messages can be added to the queue
		/// every select cycle.
		/// </summary>
		/// <remarks>
		/// Close connection if exceeded. Default 65536 messages. Zero to disable overflow checking.
		/// </remarks>
		public const string ReceiveQueuePeakLimitKey = "ReceiveQueuePeakLimit";
		/// <summary>
		/// Parameter for receive queue support. An amount of messages that can be added
		/// to the queue even if receive queue overflow detected (usually 
		/// in additional events thread.)
		/// </summary>
		/// <remarks>Default 4096 messages. Zero to disable overflow support.</remarks>
		public const string QueueSupportMaxCapacityKey = "QueueSupportMaxCapacity";
		#endregion

		#region Private Parameters
		private static int iWait = 1;
		private static int iMaxTlsSize = 8192;
		private static int _outputBufferHighWatermark = 8388608;
		private static int _outputBufferLowWatermark = 6291456;
		private static int _defaultSendBufferSize = 16384;
		private static bool _useWatermarks = true;
		private static bool _enableManagedReceiver = true;
		private static int _receiveBufferSize = 16384;
		private static int _parseBufferSize = 65536;
		private static int _receiveQueueTimeLimit = 5*1000;
		private static int _receiveQueuePeakLimit = 0x10000;
		private static int _queueSupportMaxCapacity = 0x1000;
		#endregion

		/// <summary>Time period in milliseconds between cheking socket for incoming data.</summary>
		public static int WaitInterval
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.SelectorWaitInterval; }
			set {
				// -1 is the lowest value kept, and anything below it becomes -1.
				if (value < -1)
					value = -1;
				Torravan.Configuration.PsdkCustomization.SelectorWaitInterval.Value = value; }
		}

		/// <summary>Specifies upper limit for output buffer size limit. </summary>
		public static int BufferHighWatermark
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.OutputBufferHighWatermark; }
			set
			{
				// The high watermark is at least 2 MB. The low watermark is then pulled down to
				// stay at least 1 MB below it, for example high 3 MB caps low at 2 MB.
				if (value < (2 << 20))
					value = (2 << 20);
				Torravan.Configuration.PsdkCustomization.OutputBufferHighWatermark.Value = value;
				if ((int)Torravan.Configuration.PsdkCustomization.OutputBufferLowWatermark > (int)Torravan.Configuration.PsdkCustomization.OutputBufferHighWatermark - (1 << 20))
					Torravan.Configuration.PsdkCustomization.OutputBufferLowWatermark.Value = (int)Torravan.Configuration.PsdkCustomization.OutputBufferHighWatermark - (1 << 20);
			}
		}
		/// <summary>Specifies lower limit for output buffer size limit. </summary>
		public static int BufferLowWatermark
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.OutputBufferLowWatermark; }
			set
			{
				// An out-of-range low value is replaced with high minus 1 MB, but never less than
				// 1 MB.
				if ((value < (1 << 20)) || (value > (int)Torravan.Configuration.PsdkCustomization.OutputBufferHighWatermark - (1 << 20)))
					Torravan.Configuration.PsdkCustomization.OutputBufferLowWatermark.Value = Math.Max((1 << 20), ((int)Torravan.Configuration.PsdkCustomization.OutputBufferHighWatermark - (1 << 20)));
				else
					Torravan.Configuration.PsdkCustomization.OutputBufferLowWatermark.Value = value;
			}
		}


		/// <summary>Max TLS packet size, used both for packetization and parsing.</summary>
		/// <remarks>
		/// If value is not configured, packet size is unlimited.
		/// In case if the value is set, but it's too small for the TLS communication,
		/// TLS communication fails with exception.
		/// </remarks>
		public static int MaxTlsPacketSize
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.MaxTlsPacketSize; }
			set
			{
				if (value < 64)
					value = 64;
				Torravan.Configuration.PsdkCustomization.MaxTlsPacketSize.Value = value; 
			}
		}

		/// <summary>Specifies max size of socket send buffer limit in bytes.</summary>
		public static int SendBufferSize
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.DefaultSendBufferSize; }
			set {
				// Values outside 256 to 65536 are not clamped to the nearer bound; they are
				// replaced with 65536.
				if (value < 256 || value > 65536)
					value = 65536;
				Torravan.Configuration.PsdkCustomization.DefaultSendBufferSize.Value = value; 
			}
		}
		/// <summary>Enable shreshold checking.</summary>
		/// <remarks>Default is true.</remarks>
		public static bool UseOutputWatermark
		{
			get { return (bool)Torravan.Configuration.PsdkCustomization.OutputBufferEnableWatermark; }
			set { Torravan.Configuration.PsdkCustomization.OutputBufferEnableWatermark.Value = value; }
		}

		/// <summary>Enable extra thread for deserialize.</summary>
		/// <remarks>Default value is 'true'.</remarks>
        public static bool EnableManagedReceiver
        {
            get { return (bool)Torravan.Configuration.PsdkCustomization.EnableManagedReceiver; }
            set { Torravan.Configuration.PsdkCustomization.EnableManagedReceiver.Value = value; }
        }

		/// <summary>Size of the buffer to receive messages from socket.</summary>
		/// <remarks>Buffer will be grown if there are more messages arrived.</remarks>
		public static int ReceiveBufferSize
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.DefaultReceiveBufferSize; }
			set {
				if (value < 4096) value = 4096;
				if (value > 65536) value = 65536;
				Torravan.Configuration.PsdkCustomization.DefaultReceiveBufferSize.Value = value; 
			}
		}
		
		/// <summary>Size of the buffer to parse messages.</summary>
		/// <remarks>Buffer will be grown when parsing big message until it will be greater then MaxPacketLength.</remarks>
		public static int ParseBufferSize
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.DefaultParseBufferSize; }
			set {
				if (value < 4096) value = 4096;
				if (value > 1048576) value = 1048576;
				Torravan.Configuration.PsdkCustomization.DefaultParseBufferSize.Value = value; 
			}
		}
		/// <summary>
		/// Specify max time in ms when request can wait for taking by selector thread.
		/// </summary>
		/// <remarks>
		/// When reached, receiver close connection. Default 5 seconds. Zero to disable overflow checking.
		/// </remarks>
		public static int ReceiveQueueMaxWaitTime
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.ReceiveQueueTimeLimit; }
			set
			{
				if (value < 0) value = 0;
				Torravan.Configuration.PsdkCustomization.ReceiveQueueTimeLimit.Value = value;
			}
		}
		/// <summary>
		/// Max count of messages can be added to the queue every select cycle. Close connection if exceeded.
		/// </summary>
		/// <remarks>
		/// Default 65536 messages. Zero to disable overflow checking.
		/// </remarks>
		public static int ReceiveQueuePeakLimit
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.ReceiveQueuePeakLimit; }
			set
			{
				if (value < 0) value = 0;
				if (value > 256 * 1024) value = 256 * 1024;
				Torravan.Configuration.PsdkCustomization.ReceiveQueuePeakLimit.Value = value;
			}
		}
		/// <summary>
		/// An amount of messages can be added to the queue even if receive queue overflow detected (usually in additional events thread.)
		/// </summary>
		/// <remarks>
		/// Default 4096 messages. Zero to disable overflow support.
		/// </remarks>
		public static int QueueSupportMaxCapacity
		{
			get { return (int)Torravan.Configuration.PsdkCustomization.QueueSupportMaxCapacity; }
			set
			{
				// Clamped to the range 2048 to 262144 messages, so the 0 described as disabling
				// cannot be set through this property.
				if (value < 2048)
					value = 2048;
				if (value > 256 * 1024)
					value = 256 * 1024;
				Torravan.Configuration.PsdkCustomization.QueueSupportMaxCapacity.Value = value;
			}
		}
		#region C-tor and D-tor
		/// <summary>
		/// Parse SelectorWaitInterval variable from static configuration.
		/// </summary>
		static SelectorConfiguration()
		{
			int tmp;
			// Only WaitInterval and MaxTlsPacketSize go through their setters, and so through
			// PsdkCustomization. The other keys only fill private fields that no property here
			// reads.
			if (int.TryParse(ConfigurationManager.AppSettings[SelectorWaitIntervalKey], out tmp))
				WaitInterval = tmp;
			if (int.TryParse(ConfigurationManager.AppSettings[MaxTlsPacketSizeKey], out tmp))
				MaxTlsPacketSize = tmp;
			if (int.TryParse(ConfigurationManager.AppSettings[OutputBufferHighWatermarkKey], out tmp))
				_outputBufferHighWatermark = tmp;
			if (int.TryParse(ConfigurationManager.AppSettings[OutputBufferLowWatermarkKey], out tmp))
				_outputBufferLowWatermark = tmp;
			if (int.TryParse(ConfigurationManager.AppSettings[DefaultSendBufferSizeKey], out tmp))
				_defaultSendBufferSize = tmp;
			if (int.TryParse(ConfigurationManager.AppSettings[DefaultReceiveBufferSizeKey], out tmp))
				_receiveBufferSize = tmp;
			if (int.TryParse(ConfigurationManager.AppSettings[DefaultParseBufferSizeKey], out tmp))
				_parseBufferSize = tmp;
			if (int.TryParse(ConfigurationManager.AppSettings[ReceiveQueueTimeLimitKey], out tmp))
				_receiveQueueTimeLimit = tmp;
			bool tmpb;
			if (bool.TryParse(ConfigurationManager.AppSettings[EnableWatermarkKey], out tmpb))
				_useWatermarks = tmpb;
			if (bool.TryParse(ConfigurationManager.AppSettings[EnableManagedReceiverKey], out tmpb))
				_enableManagedReceiver = tmpb;
			if (int.TryParse(ConfigurationManager.AppSettings[ReceiveQueuePeakLimitKey], out tmp))
				_receiveQueuePeakLimit = tmp;
			if (int.TryParse(ConfigurationManager.AppSettings[QueueSupportMaxCapacityKey], out tmp))
				_queueSupportMaxCapacity = tmp;
		}
		#endregion
	}
	#endregion

	#region ShiftByteArrayOutputStream implementation

	public class ShiftByteArrayOutputStream : IDisposable
	{
		private const int DefaultBufferSize = 1024;

		private Encoding encoding = Encoding.Default;

		private byte[] buffer = null;
		private int count = 0;
		private int _startPosition = 0;

		public ShiftByteArrayOutputStream(Encoding encoding)
			:this(encoding, DefaultBufferSize)
		{
		}
		public ShiftByteArrayOutputStream(Encoding encoding, int size)
		{
			buffer = new byte[size];
			this.encoding = encoding;
		}

		/// <summary>
		/// Marks pos bytes as consumed from the front without copying. The caller must keep pos
		/// within the current count, since nothing here checks it and count would go negative.
		/// </summary>
		public void ShiftBack(int pos)
		{
			count -= pos;
			_startPosition += pos;
		}

		public byte[] GetBuffer()
		{
			return buffer;
		}

		public int GetBufferOffset
		{
			get { return _startPosition; }
		}

		public string GetAsString()
		{
			// Decodes the whole backing array, including bytes before the start position and
			// unused space past the count.
			return encoding.GetString(buffer);
		}

		public string BytesToString(byte[] buf, int off, int len)
		{
			return encoding.GetString(buf, off, len);
		}

		/// <summary>
		/// Yields the live backing array, not a copy. Readers need GetBufferOffset and Size to find
		/// the valid bytes.
		/// </summary>
		public static implicit operator byte[](ShiftByteArrayOutputStream ar)
		{
			if (ar == null)
				return null;
			return ar.GetBuffer();
		}

		public void Write(byte[] buf, int off, int len)
		{
			// With nothing pending, the start is reset to 0 so later writes reuse the whole buffer
			// instead of drifting toward its end.
			if (count == 0)
			{
				_startPosition = 0;
			}
			// Compacting only when more than half the buffer lies before the start position, so a
			// small leading gap is kept rather than copying on every write. Example: length 1024,
			// start 600, count 100, len 400 gives 1100 > 1024 but 500 <= 1024, so the 100 bytes
			// move to offset 0 and no new array is made.
			if (_startPosition*2 > buffer.Length)
			{
				if (buffer.Length < _startPosition + count + len)
				{
					if (buffer.Length >= count + len)
					{
						Buffer.BlockCopy(buffer, _startPosition, buffer, 0, count);
						_startPosition = 0;
					}
				}
			}

			if (buffer.Length < _startPosition + count + len)
			{
				// The new size rounds up to the next whole multiple of DefaultBufferSize above the
				// needed length. Example: start 0, count 1000, len 100 needs 1100 bytes and gets
				// (1100 / 1024 + 1) * 1024 = 2048.
				byte[] newBuffer = new byte[((_startPosition + count + len) / DefaultBufferSize + 1) * DefaultBufferSize];
				Buffer.BlockCopy(buffer, _startPosition, newBuffer, 0, count);
				_startPosition = 0;
				buffer = newBuffer;
			}

			Buffer.BlockCopy(buf, off, buffer, _startPosition + count, len);
			count += len;
		}

		public int Size()
		{
			return count;
		}

		#region Methods from IDisposable interface

		public void Dispose()
		{
			buffer = null;
		}

		#endregion
	}
	#endregion

	#region SelectorSupport

	/// <summary>
	/// Implements basic factory that create stream with internal socket for Torravan.Platform.Commons.Connection namespace 
	/// </summary>
	/// 
	public sealed class NetworkStreamFactory : IStreamFactory
	{
		#region Methods from IStreamFactory interface

        /// <exception cref="ArgumentNullException"><paramref>
        ///         <name>sck</name>
        ///       </paramref> is a null </exception><exception cref="System.IO.IOException">The connection is broken while trying to gather remote data<paramref>
        ///         <name>sck</name>
        ///       </paramref> is not a valid socket or close</exception>
        ///         
		public System.IO.Stream CreateStream(Socket sck)
		{
			return new NetworkStream(sck);
		}

		#endregion
	}
	public sealed class SimpleSocketStreamFactory : IStreamFactory
	{
		public System.IO.Stream CreateStream(Socket sck)
		{
			return new SimpleSocketStream(sck);
		}
	}
	internal class SimpleSocketStream : System.IO.Stream
	{
		#region Private members
		private readonly Socket sck;
		#endregion

		#region Constructors
		public SimpleSocketStream(Socket s)
		{
			this.sck = s;
		}
		#endregion
		#region System.IO.Stream Overrides Implementation
		public override bool CanRead
		{
			get { return sck.Connected; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return sck.Connected; }
		}

		public override void Flush() {}

		public override long Length
		{
			// Reports the bytes available to read now, not a total stream length.
			get { return sck.Available; }
		}

		public override long Position
		{
			get
			{
				throw new NotImplementedException();}
			set
			{
				throw new NotImplementedException();
			}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			bool isOk=false;
			while(!isOk)
			{
				isOk=true;
				try
				{
					return sck.Receive(buffer, offset, count, SocketFlags.None);
				}
				catch(SocketException se)
				{
					// 10035 (would block) is retried after a 1 ms sleep until data arrives or
					// another error is thrown.
					if(se.ErrorCode==10035)
					{
						isOk=false;
						System.Threading.Thread.Sleep(1);
					}
					else
					{
						throw se;
					}
				}
			}
			return 0;
		}

		public override long Seek(long offset, System.IO.SeekOrigin origin)
		{
			throw new NotImplementedException();
		}

		public override void SetLength(long value)
		{
			throw new NotImplementedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (count <= 0) return;
			int totalSent=0;
			while(totalSent<count)
			{
				if(!sck.Connected)return;
				try
				{
					// Send may write only part of the data, so the loop continues from the offset
					// already sent. If the socket disconnects, it returns without an error even
					// though the data was not all sent.
					totalSent+=sck.Send(buffer, offset+totalSent, count-totalSent, SocketFlags.None);
				}
				catch(SocketException se)
				{
					// 10004 is WSAEINTR, an interrupted call, which is retried after 1 ms. Other
					// socket errors are rethrown.
					if(se.ErrorCode==10004)
					{
						System.Threading.Thread.Sleep(1);
					}
					else
					{
						throw se;
					}
				}
			}
		}
		#endregion
	}
	#endregion

	#region Constants defined for the Connection project

	/// <summary>
	/// Defines constants for the Connection project
	/// </summary>
	public sealed class Constants
	{
		/// <summary>
		/// Maximum packet length
		/// </summary>
		public const int MaxPacketLen = 16384;
		/// <summary>
		/// Maximum length of data in the packet
		/// </summary>
		public const int MaxDataLen = 16380;
		/// <summary>
		/// Tag of the extended packet.
		/// </summary>
		public const string ExtendedPacketTag = "$PACKET EXTENSION V1.00$";
		/// <summary>
		/// Length of the ExtendedPacketTag constant (bytes count)
		/// </summary>
		public static readonly int ExtendedPacketTagLength = ExtendedPacketTag.Length;

		/// <summary>
		/// Constructor
		/// </summary>
		public Constants()
		{
		}
	}
	#endregion
}

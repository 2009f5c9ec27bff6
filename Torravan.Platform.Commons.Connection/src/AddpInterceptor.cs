/*
 * Runs a keep-alive protocol over a connection. It picks out 6-byte control packets that start
 * with 'p','2' in the inbound stream, answers or acts on them, and hands all other bytes to a
 * plain NoInterceptor. One System.Timers.Timer runs one ITimerAction at a time: poll, disconnect
 * or suspend. PollAction measures the time since the last inbound bytes. It either reschedules
 * itself or sends a poll and arms DisconnectAction, which closes the connection if nothing arrived
 * in the meantime. Configure reads timeouts and trace mode from options, and Start sends the init
 * packet and arms the timer. timersSync guards timer swaps, and _lastActivityTimestamp and
 * connectionIdle link the receive path to the timer callbacks.
 */
using System;
using System.Globalization;
using System.Threading;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Connection.Timer;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Commons.Connection
{
	/// <summary>
	/// ADDP protocol intercepter.
	/// </summary>
	public class AddpInterceptor : NoInterceptor, IInterceptorProvider, IDisposable
	{
		#region Constants

		/// <summary>
		/// Each packet holds two signature bytes, a type character and three big-endian data bytes,
		/// so packet data always lies in 0..0xFFFFFF.
		/// </summary>
		private const int PacketSize = 6;

		private const byte PacketSignature0 = (byte)'p';
		private const byte PacketSignature1 = (byte)'2';

		/// <summary>
		/// Bit 23 is the top bit of the 24-bit data field and flags trace, and the lower 23 bits
		/// carry a timeout in ms; for example, 5000 ms with trace is 0x801388.
		/// </summary>
		private const int AddpTraceFlag = 1 << 23;
		private const int AddpVersion = 0x200;
		/// <summary>
		/// Given in seconds; Pause sends it, and SendXoffPacket falls back to it for out-of-range
		/// intervals.
		/// </summary>
		public const int MaxXoffInterval = 3600; // [sec]

		#endregion

		#region Logs

		/// <summary>
		/// Starts as a NullLogger so that InfoLog works before OnEnableLogging supplies the "ADDP"
		/// child logger.
		/// </summary>
		private ILogger addpLog = new NullLogger();

		private ILogger log
		{
			get { return Logger; }
		}

		#endregion

		#region Fields

		/// <summary>
		/// Guards _timer and _currentTimerAction, and makes each timer action's decision atomic
		/// with the StartTimer call it makes.
		/// </summary>
		private readonly object timersSync = new object();

		/// <summary>
		/// Receives every byte sequence that is not an ADDP packet.
		/// </summary>
		private NoInterceptor noProtocol = new NoInterceptor();
		/// <summary>
		/// While false, StartTimer never enables the timer and the timer actions return at once; an
		/// incoming 'I' or 'R' sets it back to true.
		/// </summary>
		private bool active = true;

		private readonly IScheduler timer = TimerFactory.Scheduler;
		private int remoteVersion;
		private int _socketId = -1;
		private ITimerActionTicket timerTicket;
		/// <summary>
		/// Refreshed by every inbound chunk of at least 4 bytes and by Configure; the timer actions
		/// measure idle time from it.
		/// </summary>
		private DateTime _lastActivityTimestamp;
		private ConnectionImpl conn;
		/// <summary>
		/// Local poll timeout in ms; it is -1 when the option is missing, and zero or less means no
		/// polling.
		/// </summary>
		private long timeout;
		/// <summary>
		/// Timeout announced to the peer in 'I' and 'R' packets, clamped to zero or more by
		/// Configure.
		/// </summary>
		private long remoteTimeout;
		private bool started;
		/// <summary>
		/// Set when the "protocol" option is not "addp"; init and reconfig packets then carry 0,
		/// and the timer actions do nothing.
		/// </summary>
		private bool _disabled;
		private bool remoteTrace;
		private bool localTrace;

		private ITimerAction pollAction;
		private ITimerAction disconnectAction;
		private int pollId;
		/// <summary>
		/// Set by PollAction after it sends a poll, and cleared by inbound data or by StartTimer();
		/// DisconnectAction closes the connection only if the flag is still set.
		/// </summary>
		private bool connectionIdle = false;

		private bool disposing = false;

		/// <summary>
		/// While set, the timer actions only re-arm polling instead of checking idleness.
		/// </summary>
		private bool _paused;

		/// <summary>
		/// Action that the next Elapsed event runs; each StartTimer(delay, action) replaces it.
		/// </summary>
		private ITimerAction _currentTimerAction;
		internal void UpdateActivityTime()
		{
			_lastActivityTimestamp = DateTime.Now;
		}

		private System.Timers.Timer _timer;

		/// <summary>
		/// Created disabled; Elapsed is raised on a thread-pool thread, so actions take timersSync
		/// themselves.
		/// </summary>
		private System.Timers.Timer InitTimer()
		{
			System.Timers.Timer result = new System.Timers.Timer();
			result.Elapsed += OnTimerEvent;
			result.Enabled = false;
			return result;
		}

		/// <summary>
		/// The timer is disabled before the action runs, which makes it one-shot, so every action
		/// must re-arm through StartTimer for polling to continue.
		/// </summary>
		private void OnTimerEvent(Object sender, System.Timers.ElapsedEventArgs args)
		{
			_timer.Enabled = false;
			if (_currentTimerAction != null)
			{
				_currentTimerAction.OnTimer();
			}
		}

		/// <summary>
		/// Stop all ADDGP activity
		/// </summary>
		public void Pause()
		{
			// Tells the peer to hold off for MaxXoffInterval seconds, then closes the timer;
			// Continue later creates a new one.
			lock (timersSync)
			{
				SendXoffPacket(MaxXoffInterval);
				_paused = true;
				StopTimers();
			}
		}

		/// <summary>
		/// Restart ADDGP polling if it was paused
		/// </summary>
		public void Continue()
		{
			// The flag is cleared before StartTimer so that the next poll check measures idleness
			// instead of just re-arming.
			lock (timersSync)
			{
				_paused = false;
				SendXonPacket();
				StartTimer();
			}
		}

		/// <summary>
		/// Stops ADDP.
		/// </summary>
		public void Stop()
		{
			// Once started is false, SendPacket drops every outgoing packet.
			StopTimers();
			started = false;
		}

		/// <summary>
		/// With local trace on, or skipTrace set, writes at info level to the ADDP logger;
		/// otherwise it falls back to debug on the main logger. Returns whether anything was
		/// written.
		/// </summary>
		private bool InfoLog(bool skipTrace, string format, params object[] param)
		{
			if (localTrace || skipTrace)
			{
				if (null != addpLog && addpLog.IsInfoEnabled)
				{
					addpLog.InfoFormat(format, param);
					return true;
				}
			}
			if (null != Logger && Logger.IsDebugEnabled)
			{
				Logger.DebugFormat(format, param);
				return true;
			}
			return false;
		}

		private bool InfoLog(string format, params object[] param)
		{
			return InfoLog(false, format, param);
		}

		private bool DebugLog(string format, params object[] param)
		{
			if (null != Logger && Logger.IsDebugEnabled)
			{
				Logger.DebugFormat(format, param);
				return true;
			}
			return false;
		}

		private bool OnlyDebugLog(string format, params object[] param)
		{
			if (null != addpLog && addpLog.IsInfoEnabled && localTrace)
			{
				return false; // duplicated in addp_log
			}
			if (null != Logger && Logger.IsDebugEnabled)
			{
				Logger.DebugFormat(format, param);
				return true;
			}
			return false;
		}

		#endregion

		#region Commands

		/// <summary>
		/// Encapsulates simple ADDP protocol command.
		/// </summary>
		public abstract class AddpCommand : ICommand
		{
			/// <summary>
			/// ADDP protocol intercepter.
			/// </summary>
			protected AddpInterceptor intercept;

			/// <summary>
			/// Executes this command.
			/// </summary>
			public abstract void Execute();

			/// <summary>
			/// ADDP protocol intercepter.
			/// </summary>
			protected internal AddpInterceptor Interceptor
			{
				get { return intercept; }
				set { intercept = value; }
			}
		}


		/// <summary>
		/// ADDP protocol command for suspending connection.
		/// </summary>
		public class SuspendCommand : AddpCommand
		{
			private readonly long suspendInterval;

			/// <summary>
			/// Creates new instance of <c>SuspendCommand</c> class with specified suspend interval.
			/// </summary>
			public SuspendCommand(long suspendInterval)
			{
				this.suspendInterval = suspendInterval;
			}

			#region Overrides of ExecutableCommandBase

			/// <summary>
			/// Executes this command.
			/// </summary>
			public override void Execute()
			{
				// suspendInterval is in seconds; SendXoffPacket replaces a negative value or one
				// wider than 24 bits with MaxXoffInterval.
				if (Interceptor != null)
				{
					Interceptor.SendXoffPacket(suspendInterval);
				}
			}

			#endregion
		}


		/// <summary>
		/// ADDP protocol command for resume connection.
		/// </summary>
		public class ResumeCommand : AddpCommand
		{
			#region Overrides of ExecutableCommandBase

			/// <summary>
			/// Executes this command.
			/// </summary>
			public override void Execute()
			{
				if (Interceptor != null)
				{
					Interceptor.SendXonPacket();
				}
			}

			#endregion
		}

		#endregion

		#region Overrides of NoInterceptor

		/// <summary>
		/// Gets the name of the protocol.
		/// </summary>
		public const string Name = "addp";

		/// <summary>
		/// Key of the timeout parameter for connection.
		/// </summary>
		public const string TimeoutKey = "addp-timeout";

		/// <summary>
		/// Key of the timeout parameter on the server side.
		/// </summary>
		public const string RemoteTimeoutKey = "addp-remote-timeout";

		/// <summary>
		/// Key of the addp-trace parameter for connection.
		/// </summary>
		public const string TraceKey = "addp-trace";

		/// <summary>
		/// Key of the option that switches ADDP activity on or off.
		/// </summary>
		public const string ActiveKey = "x-addp-active";

		/// <summary>
		/// Creates a new instance of <c>AddpInterceptor</c> class.
		/// </summary>
		public AddpInterceptor(ConnectionImpl conn)
		{
			// The poll and disconnect actions are created once and reused, while each XOFF from
			// the peer gets a new SuspendAction.
			this.conn = conn;
			pollAction = new PollAction(this);
			disconnectAction = new DisconnectAction(this);
			_timer = InitTimer();
		}

		/// <summary>
		/// This method is called after logging is enabled.
		/// <para>
		/// Default implementation does nothing. Classes that extend AbstractLogEnabled should override this method.
		/// Classes that are aggregates should override this method and call enableLogging on all encapsulated components.
		/// </para>
		/// </summary>
		/// <param name="logger">The logger.</param>
		protected override void OnEnableLogging(ILogger logger)
		{
			// If CreateChildLogger yields null, addpLog falls back to a NullLogger, so it is never
			// null.
			base.OnEnableLogging(logger);
			if (timer is AbstractLogEnabled)
			{
				((AbstractLogEnabled)timer).EnableLogging(logger.CreateChildLogger("IScheduler"));
			}
			addpLog = logger.CreateChildLogger("ADDP");
			if (null == addpLog)
			{
				addpLog = new NullLogger();
			}

			noProtocol.EnableLogging(logger.CreateChildLogger("NoInterceptorImpl"));
			if (disconnectAction is AbstractLogEnabled)
			{
				((AbstractLogEnabled)disconnectAction).EnableLogging(logger.CreateChildLogger("DisconnectAction"));
			}
		}

		private string UriString
		{
			get { return conn != null ? conn.Connection.Uri : "unknown host"; }
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="command">The protocol specific command.</param>
		public override void ExecuteCommand(ICommand command)
		{
			// The command is bound to this interceptor right before it runs, and any other command
			// type throws.
			if (command is AddpCommand)
			{
				((AddpCommand)command).Interceptor = this;
				((AddpCommand)command).Execute();
			}
			else
			{
				throw new Exception("Not an addp command");
			}
		}

		internal void SetSocketId(int id)
		{
			_socketId = id;
		}

		/// <summary>
		/// Configures the intercepter with the specified config.
		/// </summary>
		/// <param name="config">The config.</param>
		public override void Configure(IConnectionConfiguration config)
		{

			// GetTimeout yields milliseconds, or -1 when the option is missing or unparsable.
			timeout = GetTimeout(config, TimeoutKey);
			// Collects only changes the peer must hear about: remote trace, disabled state and
			// remote timeout; local timeout and local trace are never sent.
			bool timeoutchanged = false;

			long oldRemoteTimeout = remoteTimeout;
			remoteTimeout = GetTimeout(config, RemoteTimeoutKey);

			bool was = remoteTrace;
			remoteTrace = GetRemoteTrace(config, TraceKey);
			timeoutchanged |= remoteTrace != was;

			localTrace = GetLocalTrace(config, TraceKey);

			string addpOption = config.GetOption(ActiveKey);
			string protocol = config.GetOption("protocol");

			bool wasDisabled = _disabled;
			// Case-sensitive: ADDP is enabled only when "protocol" is exactly "addp".
			_disabled = string.IsNullOrEmpty(protocol) || !protocol.Equals(Name);
			timeoutchanged |= _disabled != wasDisabled;

			// The active option overrides the current value only when present; otherwise the
			// previous value stays.
			active = string.IsNullOrEmpty(addpOption) ? active : config.GetBoolean(ActiveKey, true);

			// Values between 0 and 1000 exclusive are raised to 1000; for example, "0.2" parses to
			// 200 ms and becomes 1000, while 0 and -1 stay and mean no polling.
			if (timeout < 1000 && timeout > 0)
			{
				DebugLog("ADDP timeout [{0}] is very low. Will used default timeout 1000ms.", timeout);
				timeout = 1000;
			}

			if (remoteTimeout < 1000 && remoteTimeout > 0)
			{
				DebugLog("ADDP remote timeout [{0}] is very low. Will used default timeout 1000ms.", remoteTimeout);
				remoteTimeout = 1000;
			}
			// A missing remote timeout (-1) becomes 0, so the peer receives 0 in the data field.
			if (remoteTimeout < 0) { remoteTimeout = 0; }

			timeoutchanged |= remoteTimeout != oldRemoteTimeout;
			
			// Trace is logged as a bitmask: 1 for local, 2 for remote, 3 for both.
			InfoLog(true, "\n(addp_mode) active={3}\n(addp_configure) local {0} msec, remote {1} msec, trace ={2};", timeout, remoteTimeout,
					(localTrace ? 1 : 0) + (remoteTrace ? 2 : 0), active);
			UpdateActivityTime();

			// Before Start the settings are only stored; afterwards the timer restarts with the
			// new timeout, and an 'R' goes out only if something the peer uses changed.
			if (started)
			{
				StopTimers();
				if (timeoutchanged)
				{
					SendReconfigPacket();
				}
				StartTimer();
			}
		}

		/// <summary>
		/// Starts protocol operation.
		/// </summary>
		public override void Start()
		{
			// Set first because SendPacket drops packets while started is false.
			started = true;
			// When inactive, neither packet nor timer starts here; a later 'I' or 'R' from the
			// peer sets active and starts polling.
			if (active)
			{
				SendInitPacket();
				StartTimer();
			}
		}

		/// <summary>
		/// Releases resources.
		/// </summary>
		void IDisposable.Dispose()
		{
			// The disposing flag makes repeat calls no-ops; the timer is closed and all references
			// are released.
			if (!disposing)
			{
				disposing = true;
				timerTicket = null;
				if (_timer != null)
				{
					_timer.Close();
					_timer = null;
				}
				conn = null;
				noProtocol = null;
				pollAction = null;
				disconnectAction = null;
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Unlike IDisposable.Dispose, this only stops the timers and keeps the references.
		/// </summary>
		void IInterceptorProvider.Dispose()
		{
			StopTimers();
		}

		/// <summary>
		/// Gets the packet length.
		/// </summary>
		/// <param name="buffer">The buffer.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="len">The length.</param>
		/// <returns>Packet length</returns>
		public override int GetPacketLength(byte[] buffer, int offset, int len)
		{
			// A result of 0 means more bytes are needed. Any chunk of 4 or more bytes counts as
			// activity, ADDP or not. An ADDP packet needs all 6 bytes: "p2" with len 5 gives 0,
			// and with len 6 gives 6.
			if (len < 4)
			{
				return 0;
			}
			UpdateActivityTime();
			connectionIdle = false;
			if (IsAddpPacket(buffer, offset))
			{
				return len < PacketSize ? 0 : PacketSize;
			}
			return noProtocol.GetPacketLength(buffer, offset, len);
		}

		/// <summary>
		/// Only the two signature bytes at offset are compared.
		/// </summary>
		private bool IsAddpPacket(byte[] src, int offset)
		{
			return src[offset] == PacketSignature0 && src[offset + 1] == PacketSignature1;
		}

		/// <summary>
		/// Processes the packet.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <param name="len">The length.</param>
		/// <returns></returns>
		public override bool ProcessPacket(ShiftByteArrayOutputStream stream, int len)
		{
			// An ADDP packet is consumed by shifting len bytes out of the stream and returning
			// true; anything else goes to noProtocol.
			if (stream == null)
			{
				return false;
			}

			byte[] bytes = stream.GetBuffer();
			if (IsAddpPacket(bytes, stream.GetBufferOffset))
			{
				ProcessAddpPacket(bytes, stream.GetBufferOffset);
				stream.ShiftBack(len);
				return true;
			}
			return noProtocol.ProcessPacket(stream, len);
		}

		#endregion

		private void ProcessAddpPacket(byte[] bytes, int offset)
		{
			// Byte 2 holds the type, and bytes 3 to 5 hold the 24-bit data.
			char packetType = (Char) bytes[2 + offset];
			int data = GetPacketData(bytes, offset);
			// Used only for log output: the socket id when set positive, otherwise the port.
			int socket = _socketId > 0 ? _socketId : conn.Connection.Port;
			switch (packetType)
			{
				// Peer init: reply 'i' with the connection's hash code, adopt the peer's timeout
				// and trace flag, then start polling.
				case 'I':
					active = true;
					int connId = conn.GetHashCode();
					SendPacket('i', connId);
					UnpackAddpData(data);
					InfoLog("\n-AI[t/o:{0},trace]-<-{1} @{2}\n-Ai[{3}]->-{1}",
					             timeout, socket, DateTime.Now.ToString("HH:mm:ss.ffff"), connId);
					StartTimer();
					break;

				// Echo the peer's poll id back so that the peer sees traffic.
				case 'P':
					SendPacket('p', data);
					InfoLog("\n-AP[{0}]-<-{1} @{2}\n-Ap[{0}]->-{1}", data, socket, DateTime.Now.ToString("HH:mm:ss.ffff"));
					break;

				// Poll reply: StartTimer clears connectionIdle and replaces the pending disconnect
				// with a fresh poll.
				case 'p':
					StartTimer();
					InfoLog("\n-Ap[{0}]-<-{1} @{2}", data, socket, DateTime.Now.ToString("HH:mm:ss.ffff"));
					break;

				case 'i':
					InfoLog("\n-Ai[{0}]-<-{1} @{2}", data, socket, DateTime.Now.ToString("HH:mm:ss.ffff"));
					break;

				// Reconfig: the reply 'r' carries the current timeout, sent before the peer's new
				// value is adopted.
				case 'R':
					active = true;
					long rto = timeout;
					SendPacket('r', (int)rto);
					UnpackAddpData(data);
					InfoLog("\n-AR[t/o:{0},trace]-<-{1} @{2}\n-Ar[{3}]->-{1}",
					             data, socket, DateTime.Now.ToString("HH:mm:ss.ffff"), rto);
					StartTimer();
					break;

				case 'r':
					InfoLog("\n-Ar[{0}]-<-{1} @{2}", data, socket, DateTime.Now.ToString("HH:mm:ss.ffff"));
					break;

				// Reply with the local version and record the peer's.
				case 'V':
					SendPacket('v', AddpVersion);
					remoteVersion = data;
					break;
				// Nonzero data is a suspend period in seconds, and zero resumes polling.
				case 'X':
					if (data != 0)
					{
						SuspendAddp(data); 
					}
					else
					{
						ResumeAddp();
					}
					InfoLog("\n-AX[3][{0}]-<-{1} @{2}", data, socket, DateTime.Now.ToString("HH:mm:ss.ffff"), data > 0 ? "on" : "off");
					break;

				default:
					if (log.IsWarnEnabled) log.Warn("Strange ADDP packet (" + UriString + "). Type: " + packetType);
					break;
			}
		}

		/// <summary>
		/// Splits the data into the trace bit and the timeout; for example, 0x801388 gives trace
		/// true and a 5000 ms timeout, so the largest timeout is 0x7FFFFF ms.
		/// </summary>
		private void UnpackAddpData(int packetData)
		{
			localTrace = (packetData & AddpTraceFlag) != 0;
			long toval = (long)packetData;
			if (localTrace)
			{
				toval &= ~AddpTraceFlag;
			}
			timeout = toval;
			DebugLog("New timeout: {0}; trace: {1}", timeout, localTrace);
		}

		/// <summary>
		/// Reads the three data bytes big-endian, so the result is never negative.
		/// </summary>
		private int GetPacketData(byte[] bytes, int offset)
		{
			return ((bytes[3 + offset] << 16)&0xFF0000) + ((bytes[4 + offset] << 8) & 0xFF00) + (bytes[5 + offset] & 0xFF);
		}

		/// <summary>
		/// The option is in seconds and may be fractional; the invariant culture makes "1.5" always
		/// yield 1500 ms.
		/// </summary>
		private long GetTimeout(IConnectionConfiguration config, string name)
		{
			string str = config.GetOption(name);
			if (null == str)
			{
				return -1;
			}
			try
			{
				float timeoutSeconds = float.Parse(str, CultureInfo.InvariantCulture);
				return (long)Math.Round(timeoutSeconds * 1000.0f);
			}
			catch (FormatException)
			{
				return -1;
			}
		}

		/// <summary>
		/// Case-insensitive, with any "cfgtm" prefix stripped; for example, "CfgTmBoth" becomes
		/// "both" and yields true, while "local" yields false.
		/// </summary>
		internal static bool GetRemoteTrace(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}
			string tm = value.ToLower();

			if (tm.StartsWith("cfgtm"))
			{
				tm = tm.Substring(5);
			}

			if (tm.Equals("remote") || tm.Equals("full") || tm.Equals("both"))
			{
				return true;
			}

			if (tm.EndsWith("remote") || tm.EndsWith("full") || tm.EndsWith("both") || tm.EndsWith("maxtracemode"))
			{
				return true;
			}

			return false;
		}

		private static bool GetRemoteTrace(IConnectionConfiguration config, string name)
		{
			string value = config.GetOption(name);
			return GetRemoteTrace(value);
		}

		/// <summary>
		/// Also accepts on, true and yes, so "yes" enables local trace but not remote.
		/// </summary>
		internal static bool GetLocalTrace(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}
			string tm = value.ToLower();

			if (tm.StartsWith("cfgtm"))
			{
				tm = tm.Substring(5);
			}

			if (tm.Equals("local") || tm.Equals("on") || tm.Equals("true") || tm.Equals("yes")
				 || tm.Equals("full") || tm.Equals("both"))
			{
				return true;
			}

			if (tm.EndsWith("local") || tm.EndsWith("full") || tm.EndsWith("both") || tm.EndsWith("maxtracemode"))
			{
				return true;
			}

			return false;
		}

		private static bool GetLocalTrace(IConnectionConfiguration config, string name)
		{
			string value = config.GetOption(name);
			return GetLocalTrace(value);
		}

		/// <summary>
		/// When disabled it sends 'I' with 0; otherwise it sends the remote timeout plus the trace
		/// bit, so 3000 ms with trace gives 0x800BB8.
		/// </summary>
		private void SendInitPacket()
		{
			int socket = _socketId > 0 ? _socketId : conn.Connection.Port;
			string msg = "";
			if (_disabled)
			{
				if (conn is AbstractConnection && !((AbstractConnection)conn).IsServerConnection)
				{
					msg = "ADDP is disabled";
				}
				InfoLog(true, "{3}\n-AI[t/o:{0},trace]->-{1} @{2}",
					0, socket, DateTime.Now.ToString("HH:mm:ss.ffff"),msg);
				SendPacket('I', 0);
			}
			else
			{
				if (conn is AbstractConnection && !((AbstractConnection)conn).IsServerConnection)
				{
					msg = string.Format("\n(addp-init) client side ADDP timeout={0} ", timeout);
				}
				InfoLog("{3}\n-AI[t/o:{0},trace]->-{1} @{2}", remoteTimeout, socket,
							 DateTime.Now.ToString("HH:mm:ss.ffff"), msg);
				// SendPacket keeps only the low 24 bits, whose top bit is the trace flag, so the
				// timeout travels in the lower 23 bits.
				int data = (int)remoteTimeout;
				if (remoteTrace)
				{
					data |= AddpTraceFlag;
				}
				SendPacket('I', data);
			}
		}

		/// <summary>
		/// Uses the same data encoding as SendInitPacket, with packet type 'R'.
		/// </summary>
		private void SendReconfigPacket()
		{
			int socket = _socketId > 0 ? _socketId : conn.Connection.Port;
			if (_disabled)
			{
				InfoLog("\nADDP is disabled\n-AR[t/o:{0},trace]->-{1} @{2}",
					0, socket, DateTime.Now.ToString("HH:mm:ss.ffff"));
				SendPacket('R', 0);
			}
			else
			{
				InfoLog("\n-AR[t/o:{0},trace]->-{1} @{2}", remoteTimeout, socket,
						DateTime.Now.ToString("HH:mm:ss.ffff"));
				int data = (int)remoteTimeout;
				if (remoteTrace)
				{
					data |= AddpTraceFlag;
				}
				SendPacket('R', data);
			}
		}

		/// <summary>
		/// Does nothing before Start or after Stop; for example, type 'P' with data 0x0102 is
		/// written as 'p','2','P',0x00,0x01,0x02.
		/// </summary>
		private void SendPacket(char packetType, int data)
		{
			if (!started)
			{
				return;
			}
			byte[] sendBuffer = new byte[PacketSize];
			sendBuffer[0] = PacketSignature0;
			sendBuffer[1] = PacketSignature1;
			sendBuffer[2] = (byte)packetType;
			sendBuffer[3] = (byte)(((data & 0xFFFFFF) >> 16) & 0xFF);
			sendBuffer[4] = (byte)((data & 0xFFFFFF) >> 8 & 0xFF);
			sendBuffer[5] = (byte)(data & 0xFF);
			conn.Write(sendBuffer);
		}

		/// <summary>
		/// Re-arms the poll action with the local timeout and clears the idle flag; called whenever
		/// a packet shows the link is alive.
		/// </summary>
		private void StartTimer()
		{
			lock (timersSync)
			{
				connectionIdle = false;
				StartTimer(timeout, pollAction);
			}
		}

		private void StartTimer(long delay, ITimerAction action)
		{
			lock (timersSync)
			{
				// A non-positive delay becomes -1 and leaves the timer disabled while still
				// recording the action; a timer closed by StopTimers is recreated here.
				delay = delay > 0 ? delay : -1;
				if (_timer == null)
				{
					_timer = InitTimer();
					if (delay > 0)
					{
						DebugLog("Creating new Timer for action [{0}]. Interval = {1} ms", action, delay);
					}
				}
				else
				{
					_timer.Enabled = false;
					if (delay > 0)
					{
						DebugLog("Restarting Timer for action [{0}]. Interval = {1} ms", action, delay);
					}
				}
				_currentTimerAction = action;
					
				if (delay > 0 && active)
				{
					_timer.Interval = delay;
					_timer.Enabled = true;
				}
				else
				{
					DebugLog("Stopped Timer for action [{0}].", action);
				}
			}
		}

		/// <summary>
		/// Closes and drops the timer, so the next StartTimer creates a new one.
		/// </summary>
		private void StopTimers()
		{
			lock (timersSync)
			{
				if (timerTicket != null)
				{
					timerTicket.Cancel();
				}
				if (_timer != null)
				{
					_timer.Close();
					_timer = null;
					DebugLog("Stopped Timer for action [{0}].", _currentTimerAction == null ? "null" : _currentTimerAction.ToString());
				}
			}
		}

		/// <summary>
		/// Do not send data, do not poll the connection for the defined period
		/// </summary>
		/// <param name="timeoutValue">Time in seconds</param>
		private void SuspendAddp(int timeoutValue)
		{
			// The XOFF data is in seconds; StartTimer takes milliseconds, capped at the timer's
			// maximum interval.
			StartTimer(Math.Min(timeoutValue * 1000L, int.MaxValue), new SuspendAction(this));
		}

		/// <summary>
		/// Indicate the server to don't send data for the defined period
		/// </summary>
		/// <param name="timeoutValue">Time in seconds</param>
		private void SendXoffPacket(long timeoutValue)
		{
			// Negative intervals, or ones that do not fit 24 bits, fall back to MaxXoffInterval
			// seconds.
			if (timeoutValue < 0)
			{
				timeoutValue = MaxXoffInterval;
			}
			if (timeoutValue > 0xFFFFFF)
			{
				timeoutValue = MaxXoffInterval;
			}

			int socket = _socketId > 0 ? _socketId : conn.Connection.Port;
			InfoLog("\n-AX{3}[{0}]->-{1} @{2}",
				timeoutValue, socket, DateTime.Now.ToString("HH:mm:ss.ffff"), timeoutValue >= 0 ? "on" : "off");
			SendPacket('X', (int)timeoutValue);
		}

		/// <summary>
		/// Indicate the server to continue send data
		/// </summary>
		private void SendXonPacket()
		{
			// Data 0 in an 'X' packet is what ProcessAddpPacket reads as resume.
			int socket = _socketId > 0 ? _socketId : conn.Connection.Port;
			InfoLog("\n-AXon[{0}]->-{1} @{2}",
					timeout, socket, DateTime.Now.ToString("HH:mm:ss.ffff"));
			SendPacket('X', 0);
		}

		/// <summary>
		/// Replaces the suspend action with a normal poll cycle.
		/// </summary>
		private void ResumeAddp()
		{
			StartTimer();
		}

		/// <summary>
		/// pollId grows with each poll; the peer returns the same id in its 'p' reply.
		/// </summary>
		private void PollConnection()
		{
			int i = pollId++;
			int sckt = _socketId > 0 ? _socketId : conn.Connection.Port;
			InfoLog("\n-AP[{0}]->-{1} @{2}", i, sckt, DateTime.Now.ToString("HH:mm:ss.ffff"), timeout > 0 ? "off" : "on");
			SendPacket('P', i);
		}

		/// <summary>
		/// Fires one timeout after the last arming, and decides between rescheduling and polling.
		/// </summary>
		class PollAction : ITimerAction
		{
			private AddpInterceptor outer;

			public PollAction(AddpInterceptor addp)
			{
				outer = addp;
			}

			public void OnTimer()
			{
				// A closed or closing connection ends the cycle, because the timer is not
				// re-armed.
				ConnectionState state = outer.conn.Connection.State;
				if (state == ConnectionState.Closed || state == ConnectionState.Closing)
				{
					return;
				}
				lock (outer.timersSync)
				{
					if (!outer.active)
					{
						return;
					}
					if (outer._disabled)
					{
						return;
					}
					// With a timeout of zero or less, StartTimer leaves the timer disabled, so
					// polling stops here until reconfigured.
					if (outer._paused || outer.timeout <= 0)
					{
						outer.StartTimer();
					}
					else
					{
						// Example with timeout 5000: traffic 3000 ms ago gives the next check in
						// 2010 ms, while 6000 ms ago sends a poll and arms the disconnect for 5000
						// ms.
						long e = (long)(DateTime.Now - outer._lastActivityTimestamp).TotalMilliseconds;
						if (e >= outer.timeout)
						{
							// AP hasn't received anything for 'timeout'
							// millisecs. Try polling the connection.

							outer.connectionIdle = true; // set the idle state
							outer.PollConnection();
							outer.StartTimer(outer.timeout, outer.disconnectAction);
						}
						else
						{
							// The extra 10 ms places the next check just past the deadline.
							outer.StartTimer(outer.timeout - e + 10, outer.pollAction); // some rest after traffic is over
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs one timeout after a poll was sent, and closes the connection if nothing came back.
		/// </summary>
		class DisconnectAction : AbstractLogEnabled, ITimerAction
		{
			private AddpInterceptor outer;

			public DisconnectAction(AddpInterceptor addp)
			{
				outer = addp;
			}

			public void OnTimer()
			{
				lock (outer.timersSync)
				{
					if (!outer.active)
					{
						return;
					}
					if (outer._disabled)
					{
						return;
					}
					if (outer._paused)
					{
						outer.StartTimer();
						return;
					}
					// Still set means neither inbound data nor a StartTimer call arrived since the
					// poll.
					if (outer.connectionIdle)
					{
						outer.InfoLog("Closing idle connection {0}", outer.UriString);
						outer.InfoLog("ADDP: closing {0} - timed out ({1} msec), remote socket [{2}]", 
							outer._socketId > 0 ? outer._socketId : outer.conn.Connection.Port, outer.timeout, outer.UriString);
						// The close is queued to the thread pool so that it runs outside
						// timersSync and off the timer thread.
						ThreadPool.QueueUserWorkItem(
						                             state => outer.conn.Close(new ConnectionException("Closing idle connection " + outer.UriString))
							);
					}
					else
					{
						// Traffic arrived after the poll, so polling resumes relative to it; for
						// example, timeout 5000 with traffic 1000 ms ago gives 4010 ms.
						long e = (long)(DateTime.Now - outer._lastActivityTimestamp).TotalMilliseconds;
						outer.StartTimer(outer.timeout - e + 10, outer.pollAction); // some rest after traffic is over
					}
				}
			}
		}

		/// <summary>
		/// Runs when an XOFF period ends and returns to normal polling.
		/// </summary>
		class SuspendAction : ITimerAction
		{
			private AddpInterceptor outer;

			public SuspendAction(AddpInterceptor addp)
			{
				outer = addp;
			}

			public void OnTimer()
			{
				outer.ResumeAddp();
			}
		}
	}



}

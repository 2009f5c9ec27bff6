/*
 * Brings up the backup connection. If the proxy already holds an open connection, Init skips
 * reconnecting and moves straight to the state matching the last user link status. Otherwise it
 * starts the backup reconnection timer, creates a second connection from the proxy settings and
 * opens it. A successful open stops the timer and moves to StateBackupRegistering.
 */
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StateBackupConnecting : AbstractConnState
	{
		internal StateBackupConnecting(IConnectionProxy proxy) : base(proxy)
		{
		}

		public override void Init()
		{
			IConnection conn = RealConnection;
			// Only a missing or closed connection triggers a new connection.
			bool shouldReconnect = conn == null || conn.State == ConnectionState.Closed;
			IConnectionProxy own = Proxy;
			if (!shouldReconnect)
			{
				IHAConnState newState = computeNextState(own);
				MakeTransition(newState);
				return;
			}

			TimerUtil.StartBackupReconnectionTimer(own, ParentLogger);

			conn = HAMessagesUtil.CreateSecondConnection(own.ConnectionSettings, Logger);
			// A null connection means no usable settings for a second server, so the proxy gives
			// up and becomes StateNotAvailable.
			if (conn != null)
			{
				// workaround to log frames
				if (conn is AbstractLogEnabled)
				{
					((AbstractLogEnabled)conn).EnableLogging(ParentLogger.CreateChildLogger(conn.GetType().Name));
				}
				own.Connection = conn; // NB: hold the link to connection
				Logger.Debug("Opening backup connection");
				conn.Open();
			}
			else
			{
				StateNotAvailable stNA = new StateNotAvailable(own);
				stNA.EnableLogging(ParentLogger.CreateChildLogger("StateNotAvailable"));
				MakeTransition(stNA);
			}
		}
		/// <summary>
		/// UserLinkStatus holds a message id. EventLinkConnected's id selects StateBackup and
		/// EventLinkDisconnected's id selects StateBackupLinkDisconnected. Any other value selects
		/// StateBackupDropping, which closes the connection and comes back here to reconnect.
		/// </summary>
		private IHAConnState computeNextState(IConnectionProxy proxy)
		{
			IHAConnState newState = null;

			int linkStatus = Context.UserLinkStatus;
			switch (linkStatus)
			{
				case EventLinkConnected.MessageId:
					StateBackup stBackup = new StateBackup(proxy);
					stBackup.EnableLogging(ParentLogger.CreateChildLogger("StateBackup"));
					newState = stBackup;
					break;
				case EventLinkDisconnected.MessageId:
					StateBackupLinkDisconnected stBackupLD = new StateBackupLinkDisconnected(proxy);
					stBackupLD.EnableLogging(ParentLogger.CreateChildLogger("StateBackupLinkDisconnected"));
					newState = stBackupLD;
					break;
				default:
					StateBackupDropping stBD = new StateBackupDropping(proxy);
					stBD.EnableLogging(ParentLogger.CreateChildLogger("StateBackupDropping"));
					newState = stBD;
					break;
			}
			return newState;
		}

		public override void ProcessOpened()
		{
			IConnectionProxy proxy = Proxy;
			TimerUtil.StopBackupReconnectionTimer(proxy);
			StateBackupRegistering newState = new StateBackupRegistering(proxy);
			newState.EnableLogging(ParentLogger.CreateChildLogger("StateBackupRegistering"));
			MakeTransition(newState);
		}
	}
}

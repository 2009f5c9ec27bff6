/*
 * First step of opening the logical connection. Init connects to the host and port from the proxy
 * settings, attaches the connection to the proxy, marks the logical connection as opening and
 * opens it. An opened notification moves to StateRegistering, while a close ends the HA connection
 * with that exception.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StateOpening : AbstractConnState
	{
		public override void Init()
		{
			ConnectionSettings connSett = Proxy.ConnectionSettings;
			String host = connSett.Host;
			int port = connSett.Port;
			OpenConnection(host, port, connSett.ConnectionContext);
		}

		public override void ProcessOpened()
		{
			StateRegistering newState = new StateRegistering(Proxy);
			newState.EnableLogging(ParentLogger.CreateChildLogger("StateRegistering"));
			MakeTransition(newState);
		}

		private void OpenConnection(string host, int port, ConnectionContext connectionContext)
		{
			// With no host nothing is opened and the proxy stays in this state.
			if (host == null)
			{
				Logger.Debug("Host not specified. No connection established");
				return;
			}

			IConnection conn = HAMessagesUtil.CreateConnection(host, host, port, 
				Proxy.ConnectionSettings.ConnectionContext);
			// workaround to log frames
			if (conn is AbstractLogEnabled)
			{
				((AbstractLogEnabled)conn).EnableLogging(ParentLogger.CreateChildLogger(conn.GetType().Name));
			}
			Proxy.Connection = conn;
			Proxy.SetLogicalConnectionState(ConnectionState.Opening);
			conn.Open();
		}

		public override void ProcessClosed(Exception e)
		{
			CloseHAConnection(e);
		}

		internal StateOpening(IConnectionProxy proxy) : base(proxy) {}
	}
}

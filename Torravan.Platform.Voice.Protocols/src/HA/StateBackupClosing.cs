/*
 * Shuts down the backup proxy: Init closes the real connection unless it is missing or already
 * closed, and the closed notification parks the proxy in StateNotAvailable.
 */
using System;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StateBackupClosing : AbstractConnState
	{
		public override void Init()
		{
			IConnection conn = RealConnection;
			if (conn != null && conn.State != ConnectionState.Closed)
			{
				conn.Close();
			}
		}

		public override void ProcessClosed(Exception e)
		{
			StateNotAvailable newState = new StateNotAvailable(Proxy);
			newState.EnableLogging(ParentLogger.CreateChildLogger("StateNotAvailable"));
			MakeTransition(newState);
		}
		internal StateBackupClosing(IConnectionProxy proxy) : base(proxy)
		{
		}
	}
}

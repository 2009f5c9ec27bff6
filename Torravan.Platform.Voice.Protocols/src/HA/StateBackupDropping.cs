/*
 * Drops the backup connection so it can be rebuilt: Init closes the real connection if still open,
 * and the closed notification returns the proxy to StateBackupConnecting.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StateBackupDropping : AbstractConnState
	{
		
		internal StateBackupDropping(IConnectionProxy proxy) : base(proxy)
		{
		}

		public override void Init()
		{
			if (RealConnection != null && RealConnection.State != ConnectionState.Closed)
			{
				RealConnection.Close();
			}
		}

		public override void ProcessClosed(Exception e)
		{
			StateBackupConnecting newState = new StateBackupConnecting(Proxy);
			newState.EnableLogging(ParentLogger.CreateChildLogger("StateBackupConnecting"));
			MakeTransition(newState);
		}
	}
}

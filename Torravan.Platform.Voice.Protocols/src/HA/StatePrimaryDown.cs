/*
 * Final state when the primary is lost with no backup taking over: closes the real connection if
 * open, swallowing any error, then closes the HA connection with a fixed exception.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StatePrimaryDown : AbstractConnState
	{
		public override void Init()
		{
			try
			{
				if (RealConnection != null && RealConnection.State != ConnectionState.Closed)
				{
					RealConnection.Close();
				}
			}
			catch {}

			CloseHAConnection(new Exception("Primary is down or lost link, no backup steped in"));
		}
		internal StatePrimaryDown(IConnectionProxy proxy) : base(proxy)
		{
		}
	}
}

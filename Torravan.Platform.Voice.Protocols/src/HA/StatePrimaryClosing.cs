/*
 * Closes the primary connection whenever one exists, without checking its state, then ends the HA
 * connection with the exception from the closed notification.
 */
using System;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StatePrimaryClosing : AbstractConnState
	{
		public override void Init()
		{
			IConnection conn = RealConnection;
			if (conn != null)
			{
				conn.Close();
			}
		}

		public override void ProcessClosed(Exception e)
		{
			CloseHAConnection(e);
		}

		internal StatePrimaryClosing(IConnectionProxy proxy) : base(proxy)
		{
		}
	}
}

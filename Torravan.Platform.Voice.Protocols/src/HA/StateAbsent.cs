/*
 * Idle state with no real connection: entering it detaches the proxy's connection and cancels any
 * pending backup reconnection timer, and Open starts a fresh attempt by moving to StateOpening.
 */
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Timer;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.HA
{
	/// <summary>
	/// If there is nobody to talk
	/// </summary>
	internal class StateAbsent : AbstractConnState
	{
		public override void Init()
		{
			Proxy.Connection = null;

			// A null ticket means no reconnection timer is pending, so there is nothing to cancel.
			ITimerActionTicket ticket = Context.BackupReconnectionTicket;
			if (ticket != null)
			{
				ticket.Cancel();
			}
		}
		internal StateAbsent(IConnectionProxy proxy) : base(proxy)
		{
		}

		public override void Open()
		{
			StateOpening newState = new StateOpening(Proxy);
			newState.EnableLogging(ParentLogger.CreateChildLogger("StateOpening"));
			MakeTransition(newState);
		}
	}
}

/*
 * Waits after a connection loss for the switch to say which server is now primary, and keeps the
 * reason the connection closed. On entry it may start the shared switchover timer. It closes the
 * whole HA connection when the sibling is also unavailable, and moves to the not-available state
 * when its own real connection is not open. Later restore, link-connected and primary-changed
 * events move the proxy to a backup or primary state; other messages go to the base handling.
 */
using System;

using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Timer;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StateWaitingSwitchover : AbstractConnState, IDisposable
	{
		private Exception closeReason;

		internal StateWaitingSwitchover(IConnectionProxy proxy, Exception closeReason)
			: base(proxy)
		{
			this.closeReason = closeReason;
		}

		public override void Init()
		{
			IConnectionProxy proxy = Proxy;

			// The switchover timer runs only while the sibling is in some other state, and
			// StartSwitchoverTimer schedules nothing if a ticket already exists.
			if (!(proxy.Sibling.HAConnState is PrimaryState))
				if (!(proxy.Sibling.HAConnState is StateNotAvailable))
					TimerUtil.StartSwitchoverTimer(proxy, Logger);

			if (proxy.Sibling.HAConnState is StateNotAvailable)
			{
				CloseHAConnection(closeReason);
				return;
			}
			else
			{
				IConnection conn = RealConnection;
				if (conn == null || (conn != null && conn.State != ConnectionState.Opened))
				{
					StateNotAvailable state = new StateNotAvailable(proxy);
					state.EnableLogging(ParentLogger.CreateChildLogger("StateNotAvailable"));

					MakeTransition(state);
				}
			}
		}

		public override void ProcessMessage(IMessage message)
		{
		    int type = message.Id;
			if (type == (int) EventRestoreConnection.MessageId)
			{
				// A restore event that reports the primary role is ignored here: it makes no
				// transition and does not reach base.ProcessMessage.
				if (!HAMessagesUtil.IsPrimary(message, Logger))
				{
					// Backup
					IConnectionProxy proxy = Proxy;
					// The last link message of this proxy decides whether the backup is entered
					// with or without a switch link.
					if (proxy.LinkMessage is EventLinkConnected)
					{
						StateBackup state = new StateBackup(proxy);
						state.EnableLogging(ParentLogger.CreateChildLogger("StateBackup"));

						MakeTransition(state);
					}
					else
					{
						StateBackupLinkDisconnected state = new StateBackupLinkDisconnected(proxy);
						state.EnableLogging(ParentLogger.CreateChildLogger("StateBackupLinkDisconnected"));

						MakeTransition(state);
					}
				}
			}
			else if (type == (int) EventLinkConnected.MessageId)
			{
				StatePrimary state = new StatePrimary(Proxy);
				state.EnableLogging(ParentLogger.CreateChildLogger("StatePrimary"));

				MakeTransition(state);
			}
			else if (type == (int) EventPrimaryChanged.MessageId)
			{
				StatePrimary state = new StatePrimary(Proxy, (EventPrimaryChanged) message);
				state.EnableLogging(ParentLogger.CreateChildLogger("StatePrimary"));

				MakeTransition(state);
			}
			else
				base.ProcessMessage(message);
		}

		#region IDisposable Members

		public override void Dispose()
		{
			base.Dispose();

			closeReason = null;
		}

		#endregion
	}
}

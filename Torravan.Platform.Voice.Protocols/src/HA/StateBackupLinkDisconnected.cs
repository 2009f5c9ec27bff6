/*
 * Backup proxy whose server has lost its link to the switch. It waits for the link to return,
 * which moves it to StateBackup. If this server is made primary, it moves to
 * StatePrimaryLinkDisconnected instead. Message 52 and EventRestoreConnection are dropped, and
 * anything else is logged as a warning.
 */
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StateBackupLinkDisconnected : BackupState
	{
		private ILogger log
		{
			get { return base.Logger; }
		}

		internal StateBackupLinkDisconnected(IConnectionProxy proxy) : base(proxy)
		{
		}

		public override void Init()
		{
			base.Init();

			log.Info("Backup, no connection to the switch");
		}

		public override void ProcessMessage(IMessage message)
		{
			switch (message.Id)
			{
				case EventLinkConnected.MessageId: // Backup, reconnection: EventLinkDisconnected|EventLinkConnected
					{
						StateBackup newState = new StateBackup(Proxy);
						newState.EnableLogging(ParentLogger.CreateChildLogger("StateBackup"));
						MakeTransition(newState);
					}
					break;
				// The triggering EventPrimaryChanged is handed to the new state.
				case EventPrimaryChanged.MessageId: // Primary, reconnection: EventLinkDisconnected|EventPrimaryChanged
					{
						StatePrimaryLinkDisconnected newState = new StatePrimaryLinkDisconnected(Proxy, (EventPrimaryChanged)message);
						newState.EnableLogging(ParentLogger.CreateChildLogger("StatePrimaryLinkDisconnected"));
						MakeTransition(newState);
					}
					break;
				case 52:
					// Nothing
					break;
				case EventRestoreConnection.MessageId:
					if (log.IsDebugEnabled)
					{
						log.Debug("Ignoring EventRestoreConnection in backup link disconnected");
					}
					break;
				default:
					log.Warn("Unexpected event in StateBackupLinkDisconnected");
					break;
			}
		}
	}
}

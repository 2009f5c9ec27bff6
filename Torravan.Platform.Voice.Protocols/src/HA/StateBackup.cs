/*
 * Steady state for a backup proxy whose server is linked to the switch. Incoming messages are only
 * inspected for state changes and never published to the client; anything unhandled is logged at
 * debug level.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StateBackup : BackupState, IDisposable
	{
		private ILogger log
		{
			get { return base.Logger; }
		}

		public override void Init()
		{
			base.Init();

			log.Info("Backup connected");
		}

		internal StateBackup(IConnectionProxy proxy) : base(proxy)
		{
		}

		public override void ProcessMessage(IMessage message)
		{
			bool processed = CheckAuxMessage(message);

			if (!processed && log.IsDebugEnabled)
			{
				log.Debug("Strange message from backup: " + message.Name);
			}
		}

		/// <summary>
		/// Returns true when the message was consumed here; false makes ProcessMessage log it as
		/// strange.
		/// </summary>
		private bool CheckAuxMessage(IMessage message)
		{
			IConnectionProxy own = Proxy;
			IConnectionProxy sibling = SiblingProxy;
			if (log.IsDebugEnabled)
			{
				log.Debug("Checking message in backup: " + message.Name);
			}

			switch (message.Id)
			{
				case EventLinkDisconnected.MessageId: // Backup
					{
						StateBackupLinkDisconnected newState = new StateBackupLinkDisconnected(own);
						newState.EnableLogging(ParentLogger.CreateChildLogger("StateBackupLinkDisconnected"));
						MakeTransition(newState);
					}
					return true;
				// This proxy becomes primary. If the sibling is currently primary, both proxies
				// change in one transition so the sibling is demoted to backup; otherwise only
				// this proxy changes.
				case EventPrimaryChanged.MessageId: // Primary | Master = Backup
					{
						StatePrimary stPrimary = new StatePrimary(own, (EventPrimaryChanged)message);
						stPrimary.EnableLogging(ParentLogger.CreateChildLogger("StatePrimary"));
						if (sibling.HAConnState is StatePrimary)
						{
							StateBackup stBackup = new StateBackup(sibling);
							stBackup.EnableLogging(ParentLogger.CreateChildLogger("StateBackup"));
							MakeTransition(stPrimary, stBackup);
						}
						else
						{
							MakeTransition(stPrimary);
						}
					}
					return true;
				case 52:
				case 53:
					{
						// Processed at Primitive level
					}
					return true;
				// A restore not marked primary matches this state and is consumed; one marked
				// primary returns false and is only logged.
				case EventRestoreConnection.MessageId: // Backup
					{
						if (!HAMessagesUtil.IsPrimary(message, Logger))
						{
							log.Debug("Ignoring " + message.Name + ", proxy already has StateBackup");
							return true;
						}
						return false;
					}
				default:
					{
						return false;
					}
			}
		}

		public override void Dispose()
		{
			base.Dispose();
		}
	}
}

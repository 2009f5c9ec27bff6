/*
 * Registers the freshly opened backup connection and settles its role. Init sends the registration
 * through MessageGun, and client writes are discarded meanwhile. Each reply first passes a session
 * id check that can drop and rebuild the connection. A link-connected reply makes the proxy
 * primary or backup, and a link-disconnected reply moves it to StateBackupLinkDisconnected.
 */
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StateBackupRegistering : BackupState
	{
		internal StateBackupRegistering(IConnectionProxy proxy) : base(proxy)
		{
		}

		public override void Init()
		{
			MessageGun.ChargeRegisterClient(Proxy, Logger);
		}

		public override void Write(IMessage msg)
		{
			Logger.DebugFormat("Ignoring write for message '{0}' in StateBackupRegistering", msg.Name);
		}

		public override void ProcessMessage(IMessage message)
		{
			int messageId = message.Id;
			// False means CheckSessionId already moved the proxy to StateBackupDropping, so the
			// message must not be handled.
			bool process = HandleSessionId(message, messageId);
			if (process)
			{
				switch (messageId)
				{
					case EventLinkConnected.MessageId: // Backup, initial
					{
						AbstractConnState nextState = null;
						// A primary claim is accepted only when the sibling is in a backup state.
						// Otherwise both sides would be primary, so this proxy stays backup
						// flagged IsSecondPrimary, which StatePrimary uses to resolve the clash.
						if (HAMessagesUtil.IsPrimary(message, Logger))
						{
							if (SiblingProxy.HAConnState is BackupState)
							{
								nextState = new StatePrimary(Proxy);
								nextState.EnableLogging(ParentLogger.CreateChildLogger("StatePrimary"));
								// Listeners are notified only when the last link status given to
								// the user is this same message id.
								if (LogicalConnection != null && LogicalConnection.HAConnectionContext.UserLinkStatus == message.Id)
								{
									LogicalConnection.NotifyMessageHandler(message); // To notify listeners
								}
							}
							else
							{
								nextState = new StateBackup(Proxy);
								nextState.EnableLogging(ParentLogger.CreateChildLogger("StateBackup"));
								Logger.Info("Two primary servers situation detected");
								((StateBackup)nextState).IsSecondPrimary = true;
							}
						}
						else
						{
							nextState = new StateBackup(Proxy);
							nextState.EnableLogging(ParentLogger.CreateChildLogger("StateBackup"));
						}
						MakeTransition(nextState);
					}	break;
					case EventLinkDisconnected.MessageId: // Backup, reconnection
					{
						StateBackupLinkDisconnected newState = new StateBackupLinkDisconnected(Proxy);
						newState.EnableLogging(ParentLogger.CreateChildLogger("StateBackupLinkDisconnected"));
						MakeTransition(newState);
					}	break;
					default:
						Logger.WarnFormat("Unexpected event in StateBackupRegistering: {0}", message.Name);
						break;
				}
			}
		}

		/// <summary>
		/// A ProtocolException while reading the session id is logged at debug level and the
		/// message is still processed.
		/// </summary>
		private bool HandleSessionId(IMessage message, int messageId)
		{
			try
			{
				TServerConnContext CTX = Context;
				int clientSessId = CTX.SessionId;
				int sessId = HAMessagesUtil.GetSessionId(message, messageId, Logger);

				return CheckSessionId(clientSessId, CTX, sessId);
			}
			catch (ProtocolException pe)
			{
				if (Logger.IsDebugEnabled)
				{
					Logger.Debug(pe.Message, pe);
				}
			}
			return true;
		}

		/// <summary>
		/// A negative received id skips the check, a stored 0 adopts the received id, and a
		/// differing one drops the connection. For example, stored 0 and received 17 stores 17; a
		/// later 18 against 17 moves to StateBackupDropping and returns false.
		/// </summary>
		private bool CheckSessionId(int sessionId, TServerConnContext ctx, int sessId)
		{
			if (sessId < 0)
			{
				return true;
			}
			if (sessionId == 0)
			{
				ctx.SessionId = sessId;
			}
			else if (sessId != sessionId)
			{
				StateBackupDropping newState = new StateBackupDropping(Proxy);
				newState.EnableLogging(ParentLogger.CreateChildLogger("StateBackupDropping"));
				MakeTransition(newState);
				return false;
			}
			return true;
		}
	}
}

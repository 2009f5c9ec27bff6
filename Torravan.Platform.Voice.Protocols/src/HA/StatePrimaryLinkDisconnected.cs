/*
 * Handles a primary HA connection that is up but has lost its link to the switch. Client writes
 * still go straight out, and each incoming message is either consumed as an HA control event or
 * published to the client. An EventRestoreConnection reports a server role, and that role decides
 * whether the sibling starts connecting as backup or this proxy drops to backup without a link. An
 * EventLinkConnected is forwarded to the logical connection and moves this proxy back to the
 * linked primary state.
 */
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
	/// <summary>
	///     Represents the state of the Primary connection
	///     in which the link is disconnected.
	/// </summary>
	internal class StatePrimaryLinkDisconnected : PrimaryState
	{
		/// <summary>
		/// Used when no primary-changed event is to be carried; null is passed on to the base for
		/// it.
		/// </summary>
		internal StatePrimaryLinkDisconnected(IConnectionProxy proxy)
			: this(proxy, null)
		{
		}

		internal StatePrimaryLinkDisconnected(IConnectionProxy proxy, EventPrimaryChanged primaryChanged)
			: base(proxy, primaryChanged)
		{
		}

		public override void Init()
		{
			base.Init();

			Logger.Info("Primary, no connection to the switch");

			FirePrimaryChangedAndLink();
		}

		public override void Write(IMessage msg)
		{
			// Requests are not held back while the switch link is down; they go out on the real
			// connection.
			RealWrite(msg);
		}

		public override void ProcessMessage(IMessage message)
		{
			bool aux = CheckAuxMessage(message);

			if (!aux)
			{
				PublishClientMessage(message);
			}
		}

		private bool CheckAuxMessage(IMessage message)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("Checking message in primaryNoLink: " + message.Name);
			}

			if (message.Id == (int) EventRestoreConnection.MessageId)
			{
				CheckSwitchover(message);
				return true;
			}
			if (message.Id == (int) EventLinkConnected.MessageId)
			{
				IConnectionProxy proxy = Proxy;

				// The link event is fired to the logical connection before the transition, so
				// clients receive it even though the new state takes over further processing.
				MessageGun.FireMessage(proxy.LogicalConnection, message, Logger);

				StatePrimary state = new StatePrimary(proxy);
				state.EnableLogging(ParentLogger.CreateChildLogger("StatePrimary"));

				MakeTransition(state);

				return true;
			}
			if (message.Id == (int) EventPrimaryChanged.MessageId)
			{
				// Only logged; falling through to return false lets the event reach the client.
				Logger.Debug("EventPrimaryChanged in primaryNoLink, switchover by timeout?");
			}

			return false;
		}

		private void CheckSwitchover(IMessage message)
		{
			EventRestoreConnection restoreMessage = (EventRestoreConnection) message;

			IConnectionProxy sibling;
			if (restoreMessage.ServerRole == TServer.ServerRole.Primary)
			{
				sibling = SiblingProxy;

				HAMessagesUtil.SetProxySettings(sibling, restoreMessage, Logger);

				MakeSiblingTransition(new StateBackupConnecting(sibling));
			}
			else
			{
				StateBackupLinkDisconnected state = new StateBackupLinkDisconnected(Proxy);
				state.EnableLogging(ParentLogger.CreateChildLogger("StateBackupLinkDisconnected"));

				MakeTransition(state);
			}
		}
	}
}

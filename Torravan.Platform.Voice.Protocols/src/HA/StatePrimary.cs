/*
 * Steady state of the primary proxy. Init announces the primary change and link through the base
 * class, and client writes go straight to the real connection. Incoming messages are published to
 * the client, except EventRestoreConnection and EventLinkDisconnected, which drive switchover
 * decisions with the sibling proxy.
 */
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StatePrimary : PrimaryState
	{
		public override void Init()
		{
			base.Init();

			Logger.Info("Primary connected");

			FirePrimaryChangedAndLink();
		}

		public override void ProcessMessage(IMessage message)
		{
			bool processed = CheckAuxMessage(message);

			if (!processed)
			{
				PublishClientMessage(message);
			}
		}

		public override void Write(IMessage msg)
		{
			RealWrite(msg);
		}

		private bool CheckAuxMessage(IMessage message)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("Checking message in primary: " + message.Name);
			}

			switch (message.Id)
			{
				case EventRestoreConnection.MessageId: // Backup, reconnection
					HandleRestoreConnection(message);
					return true;
				case EventLinkDisconnected.MessageId: // Connection loss, primary server is unavailable
					CheckDisconnectedSwitchover();
					return true;
			}
			return false;
		}

		/// <summary>
		/// The sibling decides the outcome on link loss. If the sibling has no server, or its last
		/// link message is not EventLinkConnected, this proxy becomes StatePrimaryLinkDisconnected.
		/// A sibling linked to the switch makes it wait for a switchover instead.
		/// </summary>
		private void CheckDisconnectedSwitchover()
		{
			IHAConnState siblingState = SiblingProxy.HAConnState;
			if (siblingState is StateNotAvailable)
			{
				StatePrimaryLinkDisconnected newState = new StatePrimaryLinkDisconnected(Proxy);
				newState.EnableLogging(ParentLogger.CreateChildLogger("StatePrimaryLinkDisconnected"));
				MakeTransition(newState);
			} 
			else
			{
				bool connected = SiblingProxy.LinkMessage is EventLinkConnected;
				if (connected)
				{
					StateWaitingSwitchover newState = new StateWaitingSwitchover(Proxy, NoSwitchoverException);
					newState.EnableLogging(ParentLogger.CreateChildLogger("StateWaitingSwitchover"));
					MakeTransition(newState);
				} 
				else
				{
					StatePrimaryLinkDisconnected newState = new StatePrimaryLinkDisconnected(Proxy);
					newState.EnableLogging(ParentLogger.CreateChildLogger("StatePrimaryLinkDisconnected"));
					MakeTransition(newState);
				}
			}
		}

		/// <summary>
		/// A restore marked primary leaves this proxy alone and restarts the sibling as a backup
		/// with settings from the message. Otherwise this proxy is demoted to backup.
		/// </summary>
		private void HandleRestoreConnection(IMessage message)
		{
			if (HAMessagesUtil.IsPrimary(message, Logger))
			{
				IConnectionProxy sibling = SiblingProxy;

				HAMessagesUtil.SetProxySettings(sibling, message, Logger);
				StateBackupConnecting newState = new StateBackupConnecting(sibling);
				newState.EnableLogging(ParentLogger.CreateChildLogger("StateBackupConnecting"));
				MakeSiblingTransition(newState);
			} 
			else
			{
				IHAConnState haConnState = SiblingProxy.HAConnState;
				// Read before this proxy's transition; the flag is set on the sibling by
				// StateBackupRegistering.
				bool secondPrimary = false;
				if (haConnState is BackupState)
				{
					secondPrimary = ((BackupState)haConnState).IsSecondPrimary;
				}

				StateBackup stBackup = new StateBackup(Proxy);
				stBackup.EnableLogging(ParentLogger.CreateChildLogger("StateBackup"));
				MakeTransition(stBackup);
				// The generated EventPrimaryChanged reaches the sibling's StateBackup. Since this
				// proxy is now StateBackup, not StatePrimary, the sibling alone becomes
				// StatePrimary.
				if(secondPrimary)
				{
					Logger.Info("Resolving 2 primaries situation (silent switchover)...");
					Logger.Debug("Sending generated EventPrimaryChanged to backup...");
					EventPrimaryChanged dummy = EventPrimaryChanged.Create();
					SiblingProxy.HAConnState.ProcessMessage(dummy);
				}
			}
		}

		/// <summary>
		/// Used when no EventPrimaryChanged triggered the promotion.
		/// </summary>
		internal StatePrimary(IConnectionProxy proxy) : this(proxy, null)
		{
		}

		internal StatePrimary(IConnectionProxy proxy, EventPrimaryChanged primaryChanged) : base(proxy, primaryChanged)
		{
		}
	}
}

/*
 * Transient state that settles both proxies from one link message. Init copies settings from it
 * onto the sibling, then in a single transition puts this proxy in StateBackup or
 * StateBackupLinkDisconnected and starts the sibling connecting as primary.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StateBackupConnectedFirst : AbstractConnState, IDisposable
	{
		private IMessage linkMessage;

		internal StateBackupConnectedFirst(IConnectionProxy proxy, IMessage linkMessage) : base(proxy)
		{
			this.linkMessage = linkMessage;
		}

		public override void Init()
		{
			IConnectionProxy sibling = SiblingProxy;
			HAMessagesUtil.SetProxySettings(sibling, linkMessage, Logger);

			IHAConnState newState = null;
			if (linkMessage is EventLinkConnected)
			{
				StateBackup stBackup = new StateBackup(Proxy);
				stBackup.EnableLogging(ParentLogger.CreateChildLogger("StateBackup"));
				newState = stBackup;
			} 
			else
			{
				StateBackupLinkDisconnected stBackupLD = new StateBackupLinkDisconnected(Proxy);
				stBackupLD.EnableLogging(ParentLogger.CreateChildLogger("StateBackupLinkDisconnected"));
				newState = stBackupLD;
			}
			// Set before the sibling starts connecting as primary; StatePrimaryConnecting clears
			// it once its connection opens.
			Context.SkipPrimaryChanged = true;
			StatePrimaryConnecting stPrimaryConnecting = new StatePrimaryConnecting(sibling);
			stPrimaryConnecting.EnableLogging(ParentLogger.CreateChildLogger("StatePrimaryConnecting"));
			MakeTransition(newState, stPrimaryConnecting);
		}

		/// <summary>
		/// Drops the link message reference after the base cleanup.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			linkMessage = null;
		}
	}
}

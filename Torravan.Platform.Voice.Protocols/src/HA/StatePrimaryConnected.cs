/*
 * Settles both proxies once the primary connection is up. Init tells the logical connection it is
 * established, copies settings from the link message to the sibling, and picks the sibling's next
 * state from the session id. This proxy then moves to StatePrimary, or to
 * StatePrimaryLinkDisconnected for a link-disconnected message, in one transition with the
 * sibling.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class StatePrimaryConnected : PrimaryState, IDisposable
	{
		private IMessage linkMessage;

		internal StatePrimaryConnected(IConnectionProxy proxy, IMessage linkMessage) : base(proxy)
		{
			this.linkMessage = linkMessage;
		}

		public override void Init()
		{
			base.Init();

			HAConnection logicalConnection = LogicalConnection;
			logicalConnection.NotifyEstablishedHandler();
			IConnectionProxy proxy = Proxy;
			IConnectionProxy sibling = SiblingProxy;
			HAMessagesUtil.SetProxySettings(sibling, linkMessage, Logger);

			IHAConnState nextState = processSessionId(linkMessage);

			if (linkMessage is EventLinkDisconnected)
			{
				StatePrimaryLinkDisconnected stPrimaryLD = new StatePrimaryLinkDisconnected(proxy);
				stPrimaryLD.EnableLogging(ParentLogger.CreateChildLogger("StatePrimaryLinkDisconnected"));
				MakeTransition(stPrimaryLD, nextState);
			} 
			else
			{
				StatePrimary stPrimary = new StatePrimary(proxy);
				stPrimary.EnableLogging(ParentLogger.CreateChildLogger("StatePrimary"));
				MakeTransition(stPrimary, nextState);
			}
		}

		/// <summary>
		/// A session id that differs from the stored one is saved and forces the sibling to
		/// StateBackupDropping; for example, stored 0 and received 5 stores 5 and rebuilds the
		/// backup. A ProtocolException or an unchanged id keeps the sibling's current state, except
		/// that StateNotAvailable becomes StateBackupConnecting.
		/// </summary>
		private IHAConnState processSessionId(IMessage linkMessage)
		{
			IHAConnState newState = null;
			IConnectionProxy sibling = SiblingProxy;
			try
			{
				int status = HAMessagesUtil.GetSessionId(linkMessage, linkMessage.Id, Logger);
				TServerConnContext CTX = Context;
				if (status != CTX.SessionId)
				{
					CTX.SessionId = status;
					StateBackupDropping stBackupDropping = new StateBackupDropping(sibling);
					stBackupDropping.EnableLogging(ParentLogger.CreateChildLogger("StateBackupDropping"));
					newState = stBackupDropping;
				}
			}
			catch (ProtocolException pe)
			{
				Logger.Debug(pe.Message, pe);
			}

			if (newState == null)
			{
				newState = sibling.HAConnState;
				if (newState is StateNotAvailable)
				{
					StateBackupConnecting stBackupConnecting = new StateBackupConnecting(sibling);
					stBackupConnecting.EnableLogging(ParentLogger.CreateChildLogger("StateBackupConnecting"));
					newState = stBackupConnecting;
				}
			}
			return newState;
		}

		public override void Dispose()
		{
			base.Dispose();
			linkMessage = null;
		}
	}
}

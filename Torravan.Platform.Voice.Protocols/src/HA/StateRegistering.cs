/*
 * Registers a client on the switch and picks the HA role from the reply. Init sends the
 * registration request, and the next message processed is taken as the answer. Its session id is
 * stored in the shared context, and then the proxy moves to the primary-connected or
 * backup-connected-first state, each of which receives the reply. Any failure while choosing
 * closes the whole logical connection.
 */
using System;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;

namespace Torravan.Platform.Voice.Protocols.HA
{
	/// <summary>
	///     Represents HA Connection state in which
	///     the connection is registering itself on the switch.
	/// </summary>
	/// <remarks>
	///     - Sends initial messages and waits for response.
	///     - Doesn't fire any messages.
	/// </remarks>
	internal class StateRegistering : PrimaryState
	{
		internal StateRegistering(IConnectionProxy proxy)
			: base(proxy)
		{
		}

		public override void Init()
		{
			base.Init();

			IConnectionProxy proxy = Proxy;
			var conn = proxy.Connection;

			MessageGun.ChargeRegisterClient(proxy, Logger);
		}

		private void HandleSessionId(IMessage linkMessage)
		{
			int messageId = linkMessage.Id;
			try
			{
				int sessionId = HAMessagesUtil.GetSessionId(linkMessage, messageId, Logger);

			    Context.SessionId = sessionId;
			}
			catch (ProtocolException pex)
			{
				// A reply without a usable session id is only warned about, so the role decision
				// still happens and the context keeps its previous session id.
				Logger.Warn(pex.Message, pex);
			}
		}

		public override void ProcessMessage(IMessage linkMessage)
		{
			HandleSessionId(linkMessage);

			try
			{
				if (HAMessagesUtil.IsPrimary(linkMessage, Logger))
				{
					StatePrimaryConnected state = new StatePrimaryConnected(Proxy, linkMessage);
					state.EnableLogging(ParentLogger.CreateChildLogger("StatePrimaryConnected"));

					MakeTransition(state);
				}
				else
				{
					// Backup
					StateBackupConnectedFirst state = new StateBackupConnectedFirst(Proxy, linkMessage);
					state.EnableLogging(ParentLogger.CreateChildLogger("StateBackupConnectedFirst"));

					MakeTransition(state);
				}
			}
			catch (Exception ex)
			{
				if (Logger.IsWarnEnabled)
				{
					Logger.Warn("Exception registering client", ex);
				}

				// Handlers are notified with the exception first, and only then is the logical
				// connection closed.
				LogicalConnection.NotifyCloseHandler(ex);
				LogicalConnection.Close(ex);
			}
		}
	}
}

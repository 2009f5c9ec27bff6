using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
	/// <summary>
	///     Represents HA Connection state for the Primary Connection in which
	///     the connection is registering itself on the switch.
	/// </summary>
	/// <remarks>
	///     - Sends initial messages and waits for response.
	///     - Doesn't fire any messages.
	/// </remarks>
	internal class StatePrimaryRegistering : PrimaryState
	{
		internal StatePrimaryRegistering(IConnectionProxy proxy)
			: base(proxy)
		{
		}

		public override void Init()
		{
			base.Init();

			IConnectionProxy proxy = Proxy;

			MessageGun.ChargeRegisterClient(proxy, Logger);
		}

		public override void ProcessMessage(IMessage message)
		{
			// Only a Primary answer is accepted here; a Backup answer means neither connection can
			// become primary.
			if (HAMessagesUtil.IsPrimary(message, Logger))
			{
				StatePrimaryConnected state = new StatePrimaryConnected(Proxy, message);
				state.EnableLogging(ParentLogger.CreateChildLogger("StatePrimaryConnected"));

				MakeTransition(state);
			}
			else
			{
				// Thrown rather than transitioning, so the registration fails instead of leaving
				// two backup connections.
				throw new ProtocolException("Both connections are backup, check your HA configuration or proxy");
			}
		}
	}
}

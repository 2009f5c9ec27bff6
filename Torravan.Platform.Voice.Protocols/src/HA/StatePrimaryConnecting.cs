/*
 * Opens a second connection meant to act as primary while the switchover timer runs; once it
 * opens, SkipPrimaryChanged is cleared and the proxy moves to StatePrimaryRegistering.
 */
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
	class StatePrimaryConnecting : PrimaryState
	{
		internal StatePrimaryConnecting(IConnectionProxy proxy) : base(proxy)
		{
		}

		public override void Init()
		{
			base.Init();

			IConnectionProxy proxy = Proxy;
			TimerUtil.StartSwitchoverTimer(proxy, Logger);

			IConnection conn = HAMessagesUtil.CreateSecondConnection(proxy.ConnectionSettings, Logger);
			// Without settings the error is logged and the proxy stays in this state, with no
			// connection attached.
			if (conn == null)
			{
				Logger.Error("No settings for primary!");
				return;
			} 
			// workaround to log frames
			if (conn is AbstractLogEnabled)
			{
				((AbstractLogEnabled)conn).EnableLogging(ParentLogger.CreateChildLogger(conn.GetType().Name));
			}
			proxy.Connection = conn;
			conn.Open();
		}

		public override void ProcessOpened()
		{
			Context.SkipPrimaryChanged = false;
			StatePrimaryRegistering newState = new StatePrimaryRegistering(Proxy);
			newState.EnableLogging(ParentLogger.CreateChildLogger("StatePrimaryRegistering"));
			MakeTransition(newState);
		}
	}
}

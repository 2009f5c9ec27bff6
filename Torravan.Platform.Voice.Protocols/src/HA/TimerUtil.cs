/*
 * Starts and stops the two HA timers whose tickets live in the connection's TServerConnContext.
 * One is a backup-reconnection timer that retries the backup connection. The other is a switchover
 * timer that, when it fires, checks whether either proxy holds a primary state. A start schedules
 * only when no ticket is stored, and a stop cancels the ticket and clears it. All four methods
 * lock on the context, so starts and stops do not race. The timer actions run under the proxy's
 * sync object and change states through TransitionManager.
 */
using System;

using Torravan.Platform.Commons.Connection.Timer;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal static class TimerUtil
	{
	    private static readonly IScheduler scheduler = TimerFactory.Scheduler;

		public static void StartBackupReconnectionTimer(IConnectionProxy proxy, ILogger log)
		{
			// A proxy with no connection settings gets no timer; the interval itself comes from
			// the context's master settings.
			if (proxy.ConnectionSettings == null)
			{
				log.Debug("Can't start timer, no backup settings. Single server mode?");
				return;
			}

			HAConnection conn = proxy.LogicalConnection;
			TServerConnContext ctx = conn.HAConnectionContext;
			ConnectionSettings settings = ctx.MasterSettings;

			lock (ctx)
			{
				// A stored ticket means the timer is already running, so repeated starts schedule
				// nothing new.
				if (ctx.BackupReconnectionTicket == null)
				{
					BRCAction action = new BRCAction(proxy);
					action.EnableLogging(log.CreateChildLogger("BRCAction"));

				    long interval = settings.BackupReconnectInterval;
					// The interval is passed as both scheduling arguments, whereas the switchover
					// timer passes a single timeout.
					ITimerActionTicket ticket = scheduler.Schedule(interval, interval, action);

					ctx.BackupReconnectionTicket = ticket;
				}
			}
		}

		public static void StopBackupReconnectionTimer(IConnectionProxy proxy)
		{
			TServerConnContext ctx = proxy.LogicalConnection.HAConnectionContext;

			lock (ctx)
			{
				ITimerActionTicket ticket = ctx.BackupReconnectionTicket;
				if (ticket != null)
				{
					ticket.Cancel();

					ctx.BackupReconnectionTicket = null;
				}
			}
		}

		public static void StartSwitchoverTimer(IConnectionProxy proxy, ILogger log)
		{
			HAConnection conn = proxy.LogicalConnection;
			TServerConnContext ctx = conn.HAConnectionContext;
			lock (ctx)
			{
				if (ctx.SwitchoverTicket == null)
				{
					ConnectionSettings settings = ctx.MasterSettings;
					long timeout = settings.SwitchoverTimeout;

					SwitchoverAction action = new SwitchoverAction(proxy);
					action.EnableLogging(log.CreateChildLogger("SwitchoverAction"));

					ITimerActionTicket ticket = scheduler.Schedule(timeout, action);

					ctx.SwitchoverTicket = ticket;
				}
			}
		}

		public static void StopSwitchoverTimer(IConnectionProxy proxy)
		{
			TServerConnContext ctx = proxy.LogicalConnection.HAConnectionContext;

			lock (ctx)
			{
				ITimerActionTicket ticket = ctx.SwitchoverTicket;
				if (ticket != null)
				{
					ticket.Cancel();

					ctx.SwitchoverTicket = null;
				}
			}
		}

		#region Nested type: BRCAction

		private class BRCAction : AbstractLogEnabled, ITimerAction
		{
			private IConnectionProxy proxy;

			public BRCAction(IConnectionProxy proxy)
			{
				this.proxy = proxy;
			}

			#region ITimerAction Members

			public void OnTimer()
			{
				// The state check and the transition happen under the proxy's sync object, the
				// same lock that TransitionManager takes.
				object mutex = proxy.GetSync();
				lock (mutex)
				{
					IHAConnState state = proxy.HAConnState;
					if (state is StateNotAvailable)
					{
						StateBackupConnecting stateConnecting = new StateBackupConnecting(proxy);
						stateConnecting.EnableLogging(Logger.CreateChildLogger("StateBackupConnecting"));

						TransitionManager.MakeTransition(state, stateConnecting);
					}
					else if (state is StateBackupConnecting)
					{
						// If connection still in connection attempts, we should close it & connect again
						proxy.Connection.Close();

						// The new connecting state replaces one of the same type, so its Init runs
						// again for the fresh attempt.
						StateBackupConnecting stateConnecting = new StateBackupConnecting(proxy);
						stateConnecting.EnableLogging(Logger.CreateChildLogger("StateBackupConnecting"));

						TransitionManager.MakeTransition(state, stateConnecting);
					}
					else
					{
						if (Logger.IsDebugEnabled)
						{
							Logger.Debug("Unexpected state in BRc timer: " + state);
						}
					}
				}
			}
			
			#endregion
		}

		#endregion

		#region Nested type: SwitchoverAction

		private class SwitchoverAction : AbstractLogEnabled, ITimerAction
		{
			private IConnectionProxy proxy;

			public SwitchoverAction(IConnectionProxy proxy)
			{
				this.proxy = proxy;
			}

			#region ITimerAction Members

			public void OnTimer()
			{
				Logger.Debug("Switchover timer triggered");

				object mutex = proxy.GetSync();
				lock (mutex)
				{
					checkDisconection();
				}

				// Stopped outside the proxy lock; clearing the ticket lets a later
				// StartSwitchoverTimer schedule again.
				TimerUtil.StopSwitchoverTimer(proxy);
			}

			#endregion

			public override string ToString()
			{
				return "Switchover timer for proxy '" + proxy;
			}

			private bool checkDisconection()
			{
				bool stopSw = true;

				IConnectionProxy sibling = proxy.Sibling;

				// Both proxies are taken down only when neither this proxy nor its sibling is in a
				// primary state: the sibling goes to backup closing and this proxy to primary
				// down.
				if (!(proxy.HAConnState is PrimaryState))
				{
					if (!(sibling.HAConnState is PrimaryState))
					{
						TransitionManager.MakeTransition(sibling.HAConnState, new StateBackupClosing(sibling));
						TransitionManager.MakeTransition(proxy.HAConnState, new StatePrimaryDown(proxy));
					}
				}

				return stopSw;
			}
		}

		#endregion
	}
}

/*
 * Keeps HA state for one logical connection, reached through that connection by each proxy. It
 * holds the master settings, the backup-reconnection and switchover timer tickets, the user link
 * status, the registration handler, the session id and the SkipPrimaryChanged flag. TimerUtil
 * locks on this instance while it reads and replaces the tickets. Clear resets the per-session
 * values, and Dispose releases the owned objects once.
 */
using System;

using Torravan.Platform.Commons.Connection.Timer;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
	internal class TServerConnContext : AbstractLogEnabled, IDisposable
	{
		private ConnectionSettings masterSettings;

		private ITimerActionTicket backupReconnectionTicket;
		private ITimerActionTicket switchoverTicket;
		/// <summary>
		/// -1 is the value before any link status is set and again after Clear.
		/// </summary>
		private int userLinkStatus = -1;
		private RegistrationHandler registrationHandler;

		private int sessionId;

		private bool skipPrimaryChanged;

		private bool disposing;

		private ILogger log
		{
		    get { return Logger; }
		}
		#region Properties

		public ConnectionSettings MasterSettings
		{
			get { return masterSettings; }
			set { masterSettings = value; }
		}

		public ITimerActionTicket BackupReconnectionTicket
		{
			get { return backupReconnectionTicket; }
			set { backupReconnectionTicket = value; }
		}

		public ITimerActionTicket SwitchoverTicket
		{
			get { return switchoverTicket; }
			set { switchoverTicket = value; }
		}

		public int UserLinkStatus
		{
			get { return userLinkStatus; }
			set { userLinkStatus = value; }
		}

		public RegistrationHandler RegistrationHandler
		{
			get { return registrationHandler; }
			set { registrationHandler = value; }
		}

		public int SessionId
		{
			get
			{
                if (log.IsDebugEnabled)
				{
                    log.Debug("Context session id = " + sessionId);
				}
				return sessionId;
			}
			set { sessionId = value; }
		}

		public bool SkipPrimaryChanged
		{
			get { return skipPrimaryChanged; }
			set { skipPrimaryChanged = value; }
		}

		#endregion Properties 

		#region Methods (2) 

		/// <summary>
		/// Only drops the ticket references without cancelling them, and leaves the master settings
		/// and the registration handler in place; the session id returns to 0 and the link status
		/// to -1.
		/// </summary>
		public void Clear()
		{
			backupReconnectionTicket = null;
			switchoverTicket = null;
			userLinkStatus = -1;

			sessionId = 0;
			skipPrimaryChanged = false;
		}

		public void Dispose()
		{
			// The flag turns later calls into no-ops, so each owned object is released at most
			// once.
			if (!disposing)
			{
				disposing = true;

				if (masterSettings != null)
				{
					masterSettings.Dispose();
				}
				masterSettings = null;

				// A ticket is disposed only when its type implements IDisposable; in either case
				// the reference is dropped.
				if (backupReconnectionTicket is IDisposable)
				{
					((IDisposable) backupReconnectionTicket).Dispose();
				}
				backupReconnectionTicket = null;

				if (switchoverTicket is IDisposable)
				{
					((IDisposable) switchoverTicket).Dispose();
				}
				switchoverTicket = null;

				if (registrationHandler != null)
				{
					((IDisposable) registrationHandler).Dispose();
				}
				registrationHandler = null;

				GC.SuppressFinalize(this);
			}
		}

		#endregion Methods 
	}
}

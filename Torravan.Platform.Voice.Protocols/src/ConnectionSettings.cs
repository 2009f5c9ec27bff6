/*
 * Holds the settings for one server connection: endpoint, application name, password, switchover
 * timeout, backup reconnect interval and connection context. The copy constructor copies field
 * references, so the endpoint and context objects are shared with the source. A null source leaves
 * the defaults of 3600 and 20000.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection.Configuration;

namespace Torravan.Platform.Voice.Protocols
{
	internal class ConnectionSettings : IDisposable
	{
		private Endpoint endpoint;
		private string applicationName;
		private string password;

		private ConnectionContext connectionContext;

		private long switchoverTimeout = 3600L;

		private long backupReconnectInterval = 20000L;

		public ConnectionSettings()
		{

		}

		public ConnectionSettings(ConnectionSettings clone)
		{
			if (clone == null)
			{
				return;
			}
			endpoint = clone.endpoint;
			applicationName = clone.applicationName;
			password = clone.password;
			switchoverTimeout = clone.switchoverTimeout;
			backupReconnectInterval = clone.backupReconnectInterval;
			connectionContext = clone.connectionContext;
		}

		public Endpoint Endpoint
		{
			set
			{
				endpoint = value;
			}
			get 
			{
				return endpoint;
			}
		}

		/// <summary>
		/// Host and Port read through the endpoint, so they throw until Endpoint is set, and again
		/// after Dispose clears it.
		/// </summary>
		public String Host
		{
			get
			{
				return endpoint.Host;
			}
		}

		public int Port
		{
			get
			{
				return endpoint.Port;
			}
		}

		public String ApplicationName
		{
			get
			{
				return applicationName;
			}
			set
			{
				applicationName = value;
			}
		}

		public String Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

		public long SwitchoverTimeout
		{
			get
			{
				return switchoverTimeout;
			}
			set
			{
				switchoverTimeout = value;
			}
		}

		public long BackupReconnectInterval
		{
			get
			{
				return backupReconnectInterval;
			}
			set
			{
				backupReconnectInterval = value;
			}
		}

		public ConnectionContext ConnectionContext
		{
			get
			{
				return connectionContext;
			}
			set
			{
				connectionContext = value;
			}
		}

		/// <summary>
		/// Builds a diagnostic string with host, port, application name, reconnect interval and
		/// switchover timeout; the password is left out.
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder("s{");
			if (endpoint == null)
			{
				sb.Append("null}");
			}
			else
			{
				sb.Append(endpoint.Host).Append(", ").Append(endpoint.Port).Append('}');
			}
			sb.Append("/n: ").Append(applicationName).Append("/r: ").Append(backupReconnectInterval).Append("/sw: ").Append(switchoverTimeout);
			return sb.ToString();
		}


		public void Dispose()
		{
			endpoint = null;
		}
	}
}

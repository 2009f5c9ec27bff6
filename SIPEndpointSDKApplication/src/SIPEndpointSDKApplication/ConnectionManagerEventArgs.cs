/*
 * Event data that carries one IConnectionManager, set at construction and exposed read-only to
 * handlers.
 */
using Torravan.Sip.Endpoint;
using System;

namespace SIPEndpointSDKApplication
{
	public class ConnectionManagerEventArgs : EventArgs
	{
		private IConnectionManager connectionManager;

		public ConnectionManagerEventArgs(IConnectionManager manager)
		{
			connectionManager = manager;
		}

		public IConnectionManager ConnectionManager
		{
			get { return connectionManager; }
		}
	}
}

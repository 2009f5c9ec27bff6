/*
 * Inert state for a proxy with no server to use: every operation and notification is ignored.
 * Other states test for it; StatePrimaryConnected replaces it with StateBackupConnecting, and
 * StatePrimary treats it as having no backup.
 */
using System;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.Voice.Protocols.HA
{
	/// <summary>
	/// If there is nobody to talk
	/// </summary>
	internal class StateNotAvailable : AbstractConnState
	{
		public override void Init()
		{
			// Nothing
		}

		#region ConnectionState Methods
		public override void Open()
		{
			// Nothing
		}

		public override void Close()
		{
			// Nothing
		}

		public override void Write(IMessage msg)
		{
			// Nothing
		}

		public override void ProcessOpened()
		{
			// Nothing
		}

		public override void ProcessMessage(IMessage message)
		{
			// Nothing
		}

		public override void ProcessClosed(Exception e)
		{
			// Nothing
		}
		#endregion

		internal StateNotAvailable(IConnectionProxy proxy) : base(proxy)
		{
		}
	}
}

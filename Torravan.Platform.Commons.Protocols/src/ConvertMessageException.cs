/*
 * Protocol exception that carries the message and connection message involved in a failed
 * conversion and keeps them across serialization; Dispose clears both references.
 */
using System;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using Torravan.Platform.Commons.Connection;

namespace Torravan.Platform.Commons.Protocols
{
	[Serializable]
	public class ConvertMessageException : ProtocolException, IDisposable
	{
		protected ConvertMessageException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Keys must match those written in GetObjectData; a stored value of another type
			// becomes null through the as cast.
			message = info.GetValue("Message", typeof (IMessage)) as IMessage;
			con_msg = info.GetValue("ConnectionMessage", typeof (ConnectionMessage)) as ConnectionMessage;
		}

		public ConvertMessageException(string messageText) : base(messageText)
		{
		}

		public ConvertMessageException(string messageText, IMessage msg, ConnectionMessage con)
			: base(messageText)
		{
			this.message = msg;
			this.con_msg = con;
		}

		/// <summary>
		/// Leaves MessageObject and ConnectionMessage null, as the text-only constructor also does.
		/// </summary>
		public ConvertMessageException(string message, Exception innerException) : base(message, innerException)
		{
		}

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Message", message);
			info.AddValue("ConnectionMessage", con_msg);
			// Base data is written after this class's two values, all into the same info.
			base.GetObjectData(info, context);
		}

		private ConnectionMessage con_msg;

		public IMessage MessageObject
		{
			get { return message; }
		}

		public ConnectionMessage ConnectionMessage
		{
			get { return con_msg; }
		}

		#region IDispose

		private bool disposing;
		private IMessage message;


		public void Dispose()
		{
			// Repeated calls do nothing; afterwards both properties return null.
			if (!disposing)
			{
				disposing = true;

				con_msg = null;
				message = null;

				GC.SuppressFinalize(this);
			}
		}

		#endregion    	
	}
}

/*
 * Message factory for the email protocol: it builds request and event objects from integer message
 * ids, names them, and converts between ids and tag names. Ids 1 (RequestSubmit), 4 (EventAck) and
 * 5 (EventError) are known. Event lookup is tried before request lookup in both GetMessageName and
 * CreateMessage, and an unknown id raises ArgumentException. The protected virtual create and name
 * methods are the extension points, and the internal subclass overrides each of them by delegating
 * to the base.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.WebMedia.Protocols.Email.Requests;
using Torravan.Platform.WebMedia.Protocols.Email.Events;


namespace Torravan.Platform.WebMedia.Protocols.Email
{
	public class EmailProtocolFactory:IMessageFactory,IProtocolDescriptionSupport
	{
		#region tags map

		/// <summary>
		/// Two-way map between message ids and tag names, filled once by the static constructor and
		/// read by GetMessageId and GetTagName.
		/// </summary>
		private static TwoDirMap tags;

		#endregion

        /// <summary>
        /// Shared by every message instance as its initial protocol description; a message may
        /// replace its own through SetProtocolDescription.
        /// </summary>
        internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription("WebMedia", "Email");
        #region constructors

        static EmailProtocolFactory()
		{
			tags = new TwoDirMap();
            tags.Add(RequestSubmit.MessageId, "submit");
            tags.Add(EventAck.MessageId, "ack");
            tags.Add(EventError.MessageId, "error");
		}

		#endregion

		#region IMessageFactory implementation

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescription;
			}
		}

		public string ProtocolVersion
		{
			get { return "7.6.000"; }
		}

		public object ProtocolData
		{
			get
			{
				return protocolData;
			}
			set
			{
				protocolData = value;
			}
		}

		protected virtual IMessage CreateRequest(int id)
		{
            switch (id)
            {
            case RequestSubmit.MessageId :
                return RequestSubmit.Create();
            }
            return null;
		}

		protected virtual IMessage CreateEvent(int id)
		{
			switch(id)
            {
            case EventAck.MessageId :
                return EventAck.Create();
            case EventError.MessageId :
                return EventError.Create();
            }
            return null;
		}

		protected virtual string GetEventMessageName(int id)
		{
			switch(id)
            {
            case EventAck.MessageId :
                return EventAck.MessageName;
            case EventError.MessageId :
                return EventError.MessageName;
            }
            return "";
		}

		protected virtual string GetRequestMessageName(int id)
		{
            switch (id)
            {
            case RequestSubmit.MessageId :
                return RequestSubmit.MessageName;
            }
            return "";
		}

		public string GetMessageName(int id)
		{
			string str = GetEventMessageName(id);
			// Event names are tried first; for id 1 this returns "" and falls through to the
			// request name "RequestSubmit", while an id such as 2 matches neither and throws.
			if(str != string.Empty)
			{
				return str;
			}
			str = GetRequestMessageName(id);
			if(str == null || str == string.Empty)
			{
				throw new ArgumentException("Protocol doesn't support message #" + id);
			}
			return str;
		}

		public IMessage CreateMessage(int id)
		{
			IMessage msg = CreateEvent(id);
			if(msg != null)
			{
				return msg;
			}

			msg = CreateRequest(id);
			if(msg != null)
			{
				return msg;
			}

			throw new ArgumentException("Protocol doesn't support message #" + id);
		}

		public IMessage CreateMessage(int id, string name)
		{
			if(name == null || name == string.Empty)
			{
				return CreateMessage(id);
			}
			IMessage msg = null;
            // The name only picks which creator to try first: CreateMessage(1, "EventAck") gets
            // null from CreateEvent and then falls back to CreateMessage(1), which yields a
            // RequestSubmit.
            if (name.StartsWith(@"Event"))
            {
                msg = CreateEvent(id);
            }
            else
            {
                msg = CreateRequest(id);
            }
			// The fallback throws ArgumentException for an id that no creator supports.
			if(msg == null)
			{
				msg = CreateMessage(id);
			}
            if (msg == null)
            {
                throw new ArgumentException("Protocol doesn't support message #" + id);
            }
			return msg;
		}
		#endregion

		/// <summary>
		/// This method returns internal message id for tag name.
		/// </summary>
		/// <param name="tagName">
		/// Message name (event or request)
		/// </param>
		/// <returns>
		/// Returns a message id or -1 if message does not exist.
		/// </returns>
		public static int GetMessageId(string tagName)
		{
			return (int)tags.GetKey(tagName);
		}

		/// <summary>
		/// This method returns internal tag name for message id.
		/// </summary>
		/// <param name="id">
		/// Message id
		/// </param>
		/// <returns>
		/// Returns a tag name or empty string if tag name does not exist.
		/// </returns>
		public static string GetTagName(int id)
		{
			return (string)tags.GetValue(id);
		}

		/// <summary>
		/// Opaque value stored and returned by ProtocolData; nothing here reads it.
		/// </summary>
		private object protocolData;
	}

	internal class EmailInternalProtocolFactory : EmailProtocolFactory
	{
		protected override IMessage CreateRequest(int id)
		{
			return base.CreateRequest(id);
		}
		protected override IMessage CreateEvent(int id)
		{
			return base.CreateEvent(id);
		}
		protected override string GetEventMessageName(int id)
		{
			return base.GetEventMessageName(id);
		}
		protected override string GetRequestMessageName(int id)
		{
			return base.GetRequestMessageName(id);
		}
	}
}

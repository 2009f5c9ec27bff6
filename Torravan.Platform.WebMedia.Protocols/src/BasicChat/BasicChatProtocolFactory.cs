using System;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Requests;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
	/// <summary>
	/// Protocol description of the BasicChat protocol
	/// </summary>
	public class BasicChatProtocolFactory : IMessageFactory, IProtocolDescriptionSupport
	{
		#region ProtocolDescriptors
		/// <summary>
		/// Two-way map between message ids and XML tag names, used by GetMessageId and GetTagName.
		/// It is filled once in the static constructor.
		/// </summary>
		private static TwoDirMap tags;
		internal static readonly ProtocolDescription protocolDescription;
		static BasicChatProtocolFactory()
		{
			tags = new TwoDirMap();
			// One shared description instance, also referenced by the message classes through
			// protocolDescription.
			protocolDescription = new ProtocolDescription("WebMedia", "BasicChat");
			// A tag string must be unique here as well as its id, because lookups run in both
			// directions.
			tags.Add(RequestRegister.MessageId, "reqRegister");
			tags.Add(RequestJoin.MessageId, "reqJoin");
			tags.Add(RequestReleaseParty.MessageId, "reqReleaseParty");
			tags.Add(RequestMessage.MessageId, "reqMessage");
			tags.Add(RequestNotify.MessageId, "reqNotify");
			tags.Add(EventRegistered.MessageId, "eventRegistered");
			tags.Add(EventSessionInfo.MessageId, "eventSessionInfo");
			tags.Add(EventError.MessageId, "eventError");
		}

		#endregion

		#region Implementation of IMessageFactory

		/// <summary>
		/// Returns protocol description.
		/// </summary>
		/// <returns>A protocol description</returns>
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescription;
			}
		}
		
		/// <summary>
		/// The protocol version implemented by the class
		/// </summary>
		/// <returns>Version of the protocol</returns>
		public string ProtocolVersion
		{
			get
			{
				// Fixed version string reported for this protocol implementation.
				return "7.6.000";
			}
		}

		private object protocolData;

		/// <summary>
		/// Protocol-specific data attached to the factory.
		/// </summary>
		public object ProtocolData
		{
			get { return protocolData; }
			set { protocolData = value; }
		}
		
		/// <summary>
		/// Creates a request instance based on the provided message identifier
		/// </summary>
		/// <param name="id"> Identifier of the message </param>
		/// <returns> An instance of the protocol request</returns>
		protected virtual IMessage CreateRequest(int id)
		{
			// Returns null for unknown ids so that CreateMessage can try the other message family
			// before throwing.
			switch (id)
			{
				case (RequestRegister.MessageId):
					return RequestRegister.Create ( );
				case (RequestJoin.MessageId):
					return RequestJoin.Create ( );
				case (RequestReleaseParty.MessageId):
					return RequestReleaseParty.Create ( );
				case (RequestMessage.MessageId):
					return RequestMessage.Create ( );
				case (RequestNotify.MessageId):
					return RequestNotify.Create ( );
				default:
					return null;
			}
		}
		/// <summary>
		/// Creates a event instance based on the provided message identifier
		/// </summary>
		/// <param name="id"> Identifier of the message </param>
		/// <returns> An instance of the protocol event</returns>
		protected virtual IMessage CreateEvent(int id)
		{
			switch (id)
			{
				case (EventRegistered.MessageId):
					return EventRegistered.Create ( );
				case (EventSessionInfo.MessageId):
					return EventSessionInfo.Create ( );
				case (EventError.MessageId):
					return EventError.Create ( );
				default:
					return null;
			}
		}
		/// <summary>
		/// Returns the name of the message.
		/// </summary>
		/// <param name="id"> The message identifier </param>
		/// <returns> The name of the message</returns>
		protected virtual string GetEventMessageName(int id)
		{
			// A miss returns an empty string, not null; GetMessageName relies on this to fall
			// through to requests.
			switch (id)
			{
				case (EventRegistered.MessageId):
					return EventRegistered.MessageName;
				case (EventSessionInfo.MessageId):
					return EventSessionInfo.MessageName;
				case (EventError.MessageId):
					return EventError.MessageName;
				default:
					return "";
			}
		}
		/// <summary>
		/// Returns the name of the message.
		/// </summary>
		/// <param name="id"> The message identifier </param>
		/// <returns> The name of the message</returns>
		protected virtual string GetRequestMessageName(int id)
		{
			switch (id)
			{
				case (RequestRegister.MessageId):
					return RequestRegister.MessageName;
				case (RequestJoin.MessageId):
					return RequestJoin.MessageName;
				case (RequestReleaseParty.MessageId):
					return RequestReleaseParty.MessageName;
				case (RequestMessage.MessageId):
					return RequestMessage.MessageName;
				case (RequestNotify.MessageId):
					return RequestNotify.MessageName;
				default:
					return "";
			}
		}
		/// <summary>
		/// Returns the name of the message.
		/// </summary>
		/// <param name="id"> The message identifier </param>
		/// <returns> The name of the message</returns>
		public string GetMessageName(int id)
		{
			// Events are checked before requests. If an id were shared by both families, the event
			// name would win.
			string s = GetEventMessageName(id);
			if (s != string.Empty)
				return s;
			s = GetRequestMessageName(id);
			if (s == null || s == string.Empty)
			{
				throw new ArgumentException("Protocol doesn't support message #" + id);
			}
			return s;
		}
		/// <summary>
		/// Creates a message instance based on the provided message identifier
		/// </summary>
		/// <param name="id"> The message identifier </param>
		/// <returns> An instance of the message</returns>
		public IMessage CreateMessage(int id)
		{
			// Same event-first order as GetMessageName, so the name and the instance stay
			// consistent for one id.
			IMessage msg = CreateEvent ( id );
			if (msg != null)
				return msg;
			msg = CreateRequest ( id );
			if (msg != null)
				return msg;
			throw new ArgumentException("Protocol doesn't support message #" + id);
		}
		/// <summary>
		/// Creates a message instance based on the provided message identifier or name
		/// </summary>
		/// <param name="name"> The name of the message </param>
		/// <param name="id"> The message identifier </param>
		/// <returns> An instance of the message</returns>
		public IMessage CreateMessage(int id , string name)
		{
			if (name == null || name == string.Empty)
				return CreateMessage ( id );
			IMessage msg = null;
			// The name prefix picks the family to try first. A miss then falls back to
			// CreateMessage, which throws for ids unknown to both families.
			if (name.StartsWith("Event"))
			{
				msg = CreateEvent ( id );
			}
			else
			{
				msg = CreateRequest ( id );
			}
			if (msg == null)
			{
				msg = CreateMessage ( id );
			}
			if (msg == null)
			{
				throw new ArgumentException("Protocol doesn't support message #" + id);
			}
			return msg;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns the identifier of the message based on the message name
		/// </summary>
		/// <param name="tagName"> The name of the message </param>
		/// <returns> The message identifier</returns>
		public static int GetMessageId(string tagName)
		{
			// Unboxes the stored id; the tag must be one registered in the static constructor.
			return (int) tags.GetKey(tagName);
		}
		/// <summary>
		/// Returns the name of the message based on the message identifier
		/// </summary>
		/// <param name="id"> The message identifier </param>
		/// <returns> The message name</returns>
		public static string GetTagName(int id)
		{
			return (string) tags.GetValue(id);
		}
		#endregion
	}
	/// <summary>
	/// Protocol factory used internally by the channel.
	/// </summary>
	internal class BasicChatInternalProtocolFactory : BasicChatProtocolFactory
	{
		#region Overrides of BasicChatProtocolFactory
		/// <param name="id"> Identifier of the message </param>
		/// <returns> An instance of the protocol request</returns>
		protected override IMessage CreateRequest(int id)
		{

			// Delegates unchanged to the base factory; the override exists as the channel-internal
			// extension point.
			return base.CreateRequest(id);
			
		}
		/// <param name="id"> Identifier of the message </param>
		/// <returns> An instance of the protocol event</returns>
		protected override IMessage CreateEvent(int id)
		{

			return base.CreateEvent(id);
			
		}
		/// <param name="id"> The message identifier </param>
		/// <returns> The name of the message</returns>
		protected override string GetEventMessageName(int id)
		{

			return base.GetEventMessageName(id);
			
		}
		/// <param name="id"> The message identifier </param>
		/// <returns> The name of the message</returns>
		protected override string GetRequestMessageName(int id)
		{

			return base.GetRequestMessageName(id);
			
		}
		#endregion
	}
}

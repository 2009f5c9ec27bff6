using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.WebMedia.Protocols
{
namespace Email.Requests
{
	/// <summary>
	/// RequestSubmit
	/// (generated from email.xml)
	/// </summary>
	[Serializable]
	public abstract class RequestSubmit : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// This property specifies canonical name of the message.
		/// </summary>
		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		/// This property specifies a constant message identifier.
		/// </summary>
		public int Id
		{
			get
			{
				return MessageId;
			}
		}

		/// <summary>
		/// This method returns a message represented in string format.
		/// </summary>
		/// <returns>A message expressed in human readable string.</returns>
		public override string ToString()
		{
			return ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}
		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}
		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}

		/// <summary>
		/// Must match the tag map and the switches in EmailProtocolFactory; ids 1, 4 and 5 must
		/// stay distinct across requests and events.
		/// </summary>
		public const string MessageName = "RequestSubmit";
		public const int MessageId = 1;
		/// <summary>
		/// Stays null until IEndpointSupport.Endpoint is set on the data class.
		/// </summary>
		protected Endpoint end_point = null;
		protected int protId;
		protected ProtocolDescription protocolDescr = EmailProtocolFactory.protocolDescription;

		/// <summary>
		/// Internal, so only RequestSubmitData can derive and callers must use Create.
		/// </summary>
		internal RequestSubmit()
		{ }

		/// <summary>
		/// Create a "RequestSubmit"
		/// </summary>
		public static RequestSubmit Create()
		{
            // Empty request; all fields are unset until assigned.
            return new RequestSubmitData();
		}

		/// <summary>
		/// Create a "RequestSubmit"
		/// </summary>
		/// <param name="mediaType">
		/// Type: string
		/// Media type says Email or IXN for this application.
		/// </param>
		/// <param name="userData">
		/// Type: EmailProperties
		/// User_data defines the email properties we need for this interaction.
		/// </param>
		public static RequestSubmit Create(string mediaType, EmailProperties userData)
		{
            // Only MediaType and UserData are stored; ReferenceId stays unset, so
            // RetrieveReference returns null until it is given one.
            return new RequestSubmitData(mediaType, userData);
		}

		/// <summary>
		/// This property defines a value of the field ReferenceId.
		/// Type: int
		/// </summary>
		public abstract int ReferenceId
		{
			get;
			set;
		}

		/// <summary>
		/// This property defines a value of the field MediaType.
		/// Type: string
		/// </summary>
		public abstract string MediaType
		{
			get;
			set;
		}

		/// <summary>
		/// This property defines a value of the field UserData.
		/// Type: EmailProperties
		/// </summary>
		public abstract EmailProperties UserData
		{
			get;
			set;
		}

		/// <summary>
		/// Accesses by name to an attribute specified in the messages
		/// (header fields are not included).
		/// </summary>
		public abstract object this[string name]
		{
			get;set;
		}

		/// <summary>
		/// This method checks presence an attribute in a message.
		/// It takes into account dynamic extensions.
		/// </summary>
		/// <param name="name">Attribute name.</param>
		/// <returns>TRUE, if the attribute exists in message.</returns>
		public abstract bool Contains(string name);

		/// <summary>
		/// This method returns a message represented in string format.
		/// </summary>
		/// <param name="hide">
		/// False for a message after deserialization.
		/// It's valid if a message has security information.
		/// </param>
		/// <param name="truncate">
		/// False for a message after deserialization.
		/// It's valid if a message has huge body (more than 256 symbols).
		/// </param>
		/// <returns>A message expressed in human readable string.</returns>
		public abstract string ToString(bool hide, bool truncate);
	}
}
}

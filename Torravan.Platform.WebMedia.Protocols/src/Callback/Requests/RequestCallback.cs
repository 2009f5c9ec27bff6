using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Requests
{
	/// <summary>
	/// Request to register a callback.
	/// </summary>
	[Serializable]
	public abstract class RequestCallback : AbstractMessageBase , IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		///  Returns a new instance of RequestCallback.
		/// </summary>
		/// <returns> A empty instance of RequestCallback. </returns>
		public static RequestCallback Create()
		{
			// The empty instance has no fields set. ReferenceId is assigned separately, for
			// example from the channel's CreateReference.
			return new RequestCallbackData();
		}
		
		/// <summary>
		///  Creates a new RequestCallback instance.
		/// </summary>
		/// <returns> An initialized Request instance for using on the client side. </returns>
		public static RequestCallback Create(String contact, MediaType mediaType, Boolean done, String startTime, String endTime, String status, KeyValueCollection userData)
		{
			// There is no ReferenceId parameter; it must be assigned before sending so the reply
			// can be matched to this request.
			return new RequestCallbackData(contact, mediaType, done, startTime, endTime, status, userData);
		}
		/// <summary>
		///  The constructor is reserved for internal usage only.
		/// </summary>
		internal RequestCallback()
			: base()
		{
		}

		/// <summary>
		/// Name of the message class
		/// </summary>
		public const string MessageName = "RequestCallback";
		/// <summary>
		/// Identifier of the message type.
		/// </summary>
		public const int MessageId = 0;

		/// <summary>
		/// Defaults to the Callback protocol description shared through the factory's static field.
		/// </summary>
		protected ProtocolDescription protocolDescr = CallbackProtocolFactory.protocolDescription;

		/// <summary>
		/// Left null here. Derived data classes assign it to record the endpoint a message was
		/// received from.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Zero until a protocol id is assigned by a derived class.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Identifier of the client request
		/// </summary>
		public abstract int ReferenceId { get; set; }

		/// <summary>
		/// Phone Number of the customer, maybe not in E.164 (Telephony) or User ID (IM)
		/// </summary>
		public abstract String Contact { get; set; }

		/// <summary>
		/// Media Type of the request (voice or VoIP)
		/// </summary>
		public abstract MediaType MediaType { get; set; }

		/// <summary>
		/// Whether we reach the end of the history or not
		/// </summary>
		public abstract Boolean Done { get; set; }

		/// <summary>
		/// Start Time in the resulting history sheet, date and time when request was created, in IS08601 format with millisecond precision.
		/// </summary>
		public abstract String StartTime { get; set; }

		/// <summary>
		/// End Time in the resulting history sheet, date and time when request was created, in IS08601 format with millisecond precision
		/// </summary>
		public abstract String EndTime { get; set; }

		/// <summary>
		/// Status of the request
		/// </summary>
		public abstract String Status { get; set; }

		/// <summary>
		/// Callback history information pulled from the HTML Post Data
		/// </summary>
		public abstract KeyValueCollection UserData { get; set; }



		/// <summary>
		/// Allows access to the protocol fields using the indexer notation.
		/// </summary>
		/// <param name="name">Field name</param>
		/// <returns>Field value</returns>
		/// <exception cref="KeyNotFoundException" >If there is no field in the message. Use the contains() method to check out beforehand.</exception>
		public abstract object this[string name]
		{
			get;
			set;
		}

		/// <summary>
		/// Clients should call this method to be sure that the message attribute
		/// exists before retrieving a value.
		/// </summary>
		/// <returns>
		///   <b>True</b>, if the attribute is present in the message.
		///   <b>False</b> if the attribute is not present.
		/// </returns>
		public abstract bool Contains(string name);

		#region ToString {{

		/// <summary>
		/// Converts the message to a string.
		/// </summary>
		/// <param name="hide">Excludes the security information, such as password, from the returned string.</param>
		/// <param name="truncate">Compactly converts the message to string, with a single space instead of tab symbol, space symbols, and the <CODE>newline</CODE> character.
		/// </param>
		/// <returns>The message in a single line of text.</returns>
		/// <remarks>The returned string also includes the message header information, message-specific attributes, one length information
		/// for each of all message type.
		/// </remarks>
		public abstract string ToString(bool hide, bool truncate);


		#endregion ToString }}

		#region CompexClass Members
		/// <summary>
		/// Message name
		/// </summary>
		public string Name
		{
			get
			{
				return MessageName;
			}
		}
		/// <summary>
		/// Message ID
		/// </summary>
		public int Id
		{
			get
			{
				// The id 0 must stay distinct from RequestCancel (1) and RequestSearch (2),
				// because the factory dispatches on it.
				return MessageId;
			}
		}
		#endregion IComplexClass
		#region Object
		/// <summary>
		/// Object method overriding
		/// </summary>
		/// <returns> String object </returns>
		public override string ToString()
		{
			// Hides security data and truncates, the same as the other message classes.
			return ToString (true, true);
		}
		#endregion
		#region IMessage Members
		/// <summary>
		/// Encoding/decoding using
		/// </summary>
		public virtual Endpoint Endpoint
		{ 
			get { return end_point; } 
		}
		#endregion
		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Returns the protocol description that is used for encoding/decoding message.
		/// </summary>
		public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }

		#endregion

		#region IUpdatableProtocolId Members

		/// <summary>
		/// Returns the protocol id that is used for encoding/decoding message.
		/// </summary>
		public int ProtocolId { get { return protId; } }

		#endregion
	}
}

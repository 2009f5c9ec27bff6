using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Requests
{
	/// <summary>
	/// Request to cancel a callback.
	/// </summary>
	[Serializable]
	public abstract class RequestCancel : AbstractMessageBase , IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		///  Returns a new instance of RequestCancel.
		/// </summary>
		/// <returns> A empty instance of RequestCancel. </returns>
		public static RequestCancel Create()
		{
			// The empty instance carries no RequestId. Set it to identify which registered
			// callback to cancel.
			return new RequestCancelData();
		}
		
		/// <summary>
		///  Creates a new RequestCancel instance.
		/// </summary>
		/// <returns> An initialized Request instance for using on the client side. </returns>
		public static RequestCancel Create(String requestId, String contact, KeyValueCollection userData)
		{
			// ReferenceId is not part of this overload and must be assigned separately.
			return new RequestCancelData(requestId, contact, userData);
		}
		/// <summary>
		///  The constructor is reserved for internal usage only.
		/// </summary>
		internal RequestCancel()
			: base()
		{
		}

		/// <summary>
		/// Name of the message class
		/// </summary>
		public const string MessageName = "RequestCancel";
		/// <summary>
		/// Identifier of the message type.
		/// </summary>
		public const int MessageId = 1;

		/// <summary>
		/// Shares the Callback protocol description with the other Callback requests.
		/// </summary>
		protected ProtocolDescription protocolDescr = CallbackProtocolFactory.protocolDescription;

		/// <summary>
		/// Null unless a derived data class assigns the receiving endpoint.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Stays zero until a derived class updates it.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Identifier of the client request
		/// </summary>
		public abstract int ReferenceId { get; set; }

		/// <summary>
		/// Request Identifier for uniqueness
		/// </summary>
		public abstract String RequestId { get; set; }

		/// <summary>
		/// Phone Number of the customer, maybe not in E.164 (Telephony) or User ID (IM)
		/// </summary>
		public abstract String Contact { get; set; }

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
				// The id 1 must stay unique among the Callback messages for factory dispatch.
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
			// Hides security data and prints on a single line.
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

using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Abstract error event. It is created only through Create, which returns EventErrorData.
	/// </summary>
	[Serializable]
	public abstract class EventError : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventError";
		/// <summary>
		/// Wire id 126. It has to match the peer's value, or errors will go unrecognised.
		/// </summary>
		public const int MessageId = 126;

		/// <summary>
		/// Shared protocol description, captured per instance.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Never assigned in this class, so Endpoint defaults to null and ProtocolId to 0.
		/// </summary>
		protected Endpoint end_point;
		protected int protId;

		#region Properties

		/// <summary>
		/// Reference id of request this is acknowledging, field optional
		/// </summary>
		public abstract int ReferenceId {get; set;}
		/// <summary>
		/// Connection identifier related to the Router, that allows the message recipient to respond, field mandatory
		/// </summary>
		public abstract int ProxyClientId {get; set;}
		/// <summary>
		/// Custom attributes sent by client or Media Server, field optional
		/// </summary>
		public abstract KeyValueCollection Extension {get; set;}
		/// <summary>
		/// Error code, field mandatory
		/// </summary>
		public abstract int ErrorCode {get; set;}
		/// <summary>
		/// Error description, field optional
		/// </summary>
		public abstract string ErrorDescription {get; set;}

		/// <summary>
		/// Custom Field Access
		/// </summary>
		public abstract object this[string name] { get; set; }

		/// <summary>
		/// Checks whether the named field is present
		/// </summary>
		public abstract bool Contains(string name);

		#endregion

		#region Constructors

		internal EventError()
		{
		}

		/// <summary>
		/// Creates an empty message. Protocol version by default
		/// </summary>
		/// <returns>New message instance</returns>
		public static EventError Create()
		{
			// Empty message. The mandatory ErrorCode is not set yet.
			return new EventErrorData();
        }

		/// <summary>
		/// Creates message with all frequently used parameters
		/// </summary>
		/// <param name="proxyClientId">Connection identifier related to the Router, that allows the message recipient to respond, field mandatory</param>
		/// <param name="extension">Custom attributes sent by client or Media Server, field optional</param>
		/// <param name="errorCode">Error code, field mandatory</param>
		/// <param name="errorDescription">Error description, field optional</param>
		/// <returns>New message instance</returns>
		public static EventError Create(
			int proxyClientId,
			KeyValueCollection extension,
			int errorCode,
			string errorDescription)
		{
			// ErrorDescription is optional and may be null. ReferenceId, which ties the error to
			// the failed request, still has to be set separately.
			return new EventErrorData(proxyClientId, extension, errorCode, errorDescription);
        }

		/// <summary>
		/// Creates message with most frequently used attributes
		/// </summary>
		/// <param name="errorCode">Error code, field mandatory</param>
		/// <returns>New message instance</returns>
		public static EventError Create(
			int errorCode)
		{
			// Sets only ErrorCode. ProxyClientId and ReferenceId are left for the caller.
			return new EventErrorData(errorCode);
        }
		#endregion

		#region IMessage Members

        /// <summary>
		/// Accesses message name
		/// </summary>
		public String Name
		{
			get { return MessageName; }
		}

		/// <summary>
        /// Accesses message ID
        /// <remarks>
        /// Service assigned ID, used to identify message in serialized form
		/// </remarks>
		/// </summary>
		public int Id
		{
			get { return MessageId; }
		}

		/// <summary>
		/// Returns the string which contains all the message attributes and their values
		/// </summary>
		public override String ToString()
		{
			// Hides passwords and truncates long values, so long descriptions may be cut off.
			return ToString(true,true);
		}

		public virtual Endpoint Endpoint
		{
			get { return end_point; }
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
		/// Returns the string which contains all the message attribute names and their values
		/// </summary>
		/// <param name="hide">if true, hides password glyphs</param>
		/// <param name="truncate">if true, truncates long values</param>
		public abstract String ToString(Boolean hide, Boolean truncate);

		#endregion
	}
}

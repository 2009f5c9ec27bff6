using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Abstract event whose instances come only from the Create factories. The constructor is
	/// internal, so code outside this assembly cannot subclass it, and each factory returns the
	/// concrete EventWorkbinContentData.
	/// </summary>
	[Serializable]
	public abstract class EventWorkbinContent : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventWorkbinContent";
		/// <summary>
		/// Wire id that identifies this event in serialized form. Changing it breaks decoding by
		/// peers that still use the old number.
		/// </summary>
		public const int MessageId = 116;

		/// <summary>
		/// Each instance holds the shared description from InteractionServerProtocolFactory,
		/// captured when the field initializer runs.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// This class never assigns end_point or protId. Unless subclass code sets them, Endpoint
		/// returns null and ProtocolId returns 0.
		/// </summary>
		protected Endpoint end_point;
		protected int protId;

		#region Properties

		/// <summary>
		/// This message unique identifier, field mandatory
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
		/// Interactions list, Key: interaction id, field mandatory
		/// </summary>
		public abstract KeyValueCollection Interactions {get; set;}
		/// <summary>
		/// Initial submission time to Router in UTC format, field optional
		/// </summary>
		public abstract DateTime SubmittedToRouterAt {get; set;}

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

		/// <summary>
		/// Internal so that the only implementations are the ones inside this assembly.
		/// </summary>
		internal EventWorkbinContent()
		{
		}

		/// <summary>
		/// Creates an empty message. Protocol version by default
		/// </summary>
		/// <returns>New message instance</returns>
		public static EventWorkbinContent Create()
		{
			// Sets no fields, so every mandatory field (Interactions, ProxyClientId, ReferenceId)
			// has to be set before sending.
			return new EventWorkbinContentData();
        }

		/// <summary>
		/// Creates message with all frequently used parameters
		/// </summary>
		/// <param name="proxyClientId">Connection identifier related to the Router, that allows the message recipient to respond, field mandatory</param>
		/// <param name="extension">Custom attributes sent by client or Media Server, field optional</param>
		/// <param name="interactions">Interactions list, Key: interaction id, field mandatory</param>
		/// <param name="submittedToRouterAt">Initial submission time to Router in UTC format, field optional</param>
		/// <returns>New message instance</returns>
		public static EventWorkbinContent Create(
			int proxyClientId,
			KeyValueCollection extension,
			KeyValueCollection interactions,
			DateTime submittedToRouterAt)
		{
			// ReferenceId is not a parameter here, so the caller or the sending layer has to
			// assign it separately.
			return new EventWorkbinContentData(proxyClientId, extension, interactions, submittedToRouterAt);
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
			// The parameterless form always hides passwords and truncates long values, so it is
			// the one to use for logging.
			return ToString(true,true);
		}

		/// <summary>
		/// Virtual, so subclasses can supply the endpoint some other way than through end_point.
		/// </summary>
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

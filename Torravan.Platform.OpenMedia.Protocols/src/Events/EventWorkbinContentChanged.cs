using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Abstract event with an internal constructor. Instances come only from Create, which returns
	/// EventWorkbinContentChangedData.
	/// </summary>
	[Serializable]
	public abstract class EventWorkbinContentChanged : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventWorkbinContentChanged";
		/// <summary>
		/// Wire id 117. It must stay unique among this protocol's messages and match the peer's
		/// value, or the event will be decoded as something else or dropped.
		/// </summary>
		public const int MessageId = 117;

		/// <summary>
		/// Shared protocol description, read once per instance when the field initializer runs.
		/// </summary>
		protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Neither field is assigned here. Endpoint stays null and ProtocolId stays 0 unless
		/// subclass code sets them.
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
		/// Operation code describing the assigned interaction event, field mandatory
		/// </summary>
		public abstract InteractionOperation Operation {get; set;}
		/// <summary>
		/// Operation code describing the assigned work bin event, field mandatory
		/// </summary>
		public abstract WorkbinContentOperation WorkbinContentOperation {get; set;}
		/// <summary>
		/// Information about Workbin, field optional
		/// </summary>
		public abstract WorkbinInfo Workbin {get; set;}
		/// <summary>
		/// Interaction to which the event belongs, field mandatory
		/// </summary>
		public abstract InteractionProperties Interaction {get; set;}
		/// <summary>
		/// Actor initiated event, field mandatory
		/// </summary>
		public abstract ActorInfo Actor {get; set;}
		/// <summary>
		/// Reason of the event, field optional
		/// </summary>
		public abstract ReasonInfo Reason {get; set;}
		/// <summary>
		/// Initial submission time to Router in UTC format, field optional
		/// </summary>
		public abstract DateTime SubmittedToRouterAt {get; set;}
		/// <summary>
		/// Custom attributes sent by client or Media Server, field optional
		/// </summary>
		public abstract KeyValueCollection Extension {get; set;}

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

		internal EventWorkbinContentChanged()
		{
		}

		/// <summary>
		/// Creates an empty message. Protocol version by default
		/// </summary>
		/// <returns>New message instance</returns>
		public static EventWorkbinContentChanged Create()
		{
			// Returns an empty message. Operation, WorkbinContentOperation, Interaction, Actor and
			// ProxyClientId are all mandatory and still have to be filled in.
			return new EventWorkbinContentChangedData();
        }

		/// <summary>
		/// Creates message with all frequently used parameters
		/// </summary>
		/// <param name="proxyClientId">Connection identifier related to the Router, that allows the message recipient to respond, field mandatory</param>
		/// <param name="operation">Operation code describing the assigned interaction event, field mandatory</param>
		/// <param name="workbinContentOperation">Operation code describing the assigned work bin event, field mandatory</param>
		/// <param name="workbin">Information about Workbin, field optional</param>
		/// <param name="interaction">Interaction to which the event belongs, field mandatory</param>
		/// <param name="actor">Actor initiated event, field mandatory</param>
		/// <param name="reason">Reason of the event, field optional</param>
		/// <param name="submittedToRouterAt">Initial submission time to Router in UTC format, field optional</param>
		/// <param name="extension">Custom attributes sent by client or Media Server, field optional</param>
		/// <returns>New message instance</returns>
		public static EventWorkbinContentChanged Create(
			int proxyClientId,
			InteractionOperation operation,
			WorkbinContentOperation workbinContentOperation,
			WorkbinInfo workbin,
			InteractionProperties interaction,
			ActorInfo actor,
			ReasonInfo reason,
			DateTime submittedToRouterAt,
			KeyValueCollection extension)
		{
			// Argument order must match the Data constructor exactly. Operation and
			// workbinContentOperation are different enum types, but interaction and workbin are
			// easy to swap by mistake.
			return new EventWorkbinContentChangedData(proxyClientId, operation, workbinContentOperation, workbin, interaction, actor, reason, submittedToRouterAt, extension);
        }

		/// <summary>
		/// Creates message with most frequently used attributes
		/// </summary>
		/// <param name="workbin">Information about Workbin, field optional</param>
		/// <returns>New message instance</returns>
		public static EventWorkbinContentChanged Create(
			WorkbinInfo workbin)
		{
			// Sets only the optional Workbin field and leaves every mandatory field unset, so the
			// caller must fill them in before sending.
			return new EventWorkbinContentChangedData(workbin);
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
			// Calls the abstract overload with passwords hidden and long values truncated, which
			// is the form to use for logs.
			return ToString(true,true);
		}

		/// <summary>
		/// Virtual, so a subclass can override where the endpoint comes from.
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

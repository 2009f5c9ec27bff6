/* Do not edit it manually. This file was generated automatically */

using System;
using System.Xml.XPath;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;

using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Routing.Protocols.RoutingServer;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Events
{
	/// <summary>
	/// Routing Server sends an informational message (EventInfo) to a client connection if 
	/// the Routing Server or Log Distribution component experience normal bad conditions or 
	/// an important change in status, or when a client attempts a prohibited operation.
	/// <br>--Internal Routing Server activities (such as Stat Server disabling or failover)</br>
	/// <br>--Log Distribution activities (such as snapshot failure or LUC failure when passive 
	/// targets are unreachable)</br>
	/// <br>--Forbidden client operations (such as EventInfo_v2 triggered by an EventRegister_v2 
	/// that requests empty routing point status (<c>type</c> = <c>RoutingPointStatus.RPSTYPE_EMPTY</c>).</br>
	/// </summary>
	

	[Serializable]
	public abstract class EventInfo: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{		
		/// <summary>
		/// The message name constant.
		/// </summary>
		public const string MessageName = "EventInfo";

		/// <summary>
		/// The message type Id constant.
		/// </summary>
		public const int MessageId = 2;

		/// <summary>
		/// Contains the Endpoint that created the message.
		/// </summary>
		protected Endpoint end_point;	
		/// <summary>
		/// Contains Id of the protocol that created the message.
		/// </summary>
		protected int protId;

		public abstract int ReferenceId { get; set; }

	
		public abstract int ClientId { get; set; }


	
		public abstract string TServer { get; set; }


	
		public abstract string RoutingPoint { get; set; }


	
		public abstract string Path { get; set; }


	
		public abstract string Timestamp { get; set; }


	
		public abstract string Message { get; set; }


	
		public abstract RoutingPointStatus RoutingPointStatus { get; set; }


	
		public abstract ErrorCode ErrorCode { get; set; }


	
		public abstract string ErrorMessage { get; set; }


	
		public abstract OperationContext Context { get; set; }


	
		public abstract KeyValueCollection Result { get; set; }


		/// <summary>
		/// Accesses message elements by string name.
		/// </summary>
		/// <value>The element's value.</value>
		/// <param name="name">One of the <see cref="MessageBase.Attributes">element names</see></param> 
		public abstract Object this[string name] { get; set; }

		/// <summary>
		/// Determines whether a message contains the specified element.
		/// </summary>
		/// <returns>true if the element is in the message; otherwise false.</returns>
		/// <param name="name">One of the <see cref="MessageBase.Attributes">element names</see></param> 
		public abstract Boolean Contains(string name);

		/// <summary>
		/// Returns a string of the attribute values, separated by <c>delimiter</c>.
		/// </summary>
		/// <returns>A string of the attribute values, separated by <c>delimiter</c>.</returns>
		/// <param name="hide">If true, hide sensitive data, such as card number, password, etc.</param> 
		/// <param name="truncate">If true, truncate the resultant string to a preset length (currently 80 chars).</param>
		public abstract string ToString(bool hide, bool truncate);

		public override string ToString() {
			return ToString(true, true);
		}

		/// <summary>
		/// Contains Protocol Description
		/// </summary>
 		protected ProtocolDescription protocolDescr = RoutingServerProtocolFactory.protocolDescription;

		internal EventInfo() {}		

		/// <summary>
		/// Creates a EventInfo message.
		/// </summary>
		public static EventInfo Create() {
			return new EventInfoData();
		}

	

		/// <summary>
		/// Creates a EventInfo message.
		/// </summary>
		public static EventInfo Create( int clientId, string tServer, string routingPoint, string path, string timestamp, string message, RoutingPointStatus routingPointStatus, ErrorCode errorCode, string errorMessage, OperationContext context, KeyValueCollection result) {		
			return new EventInfoData(clientId, tServer, routingPoint, path, timestamp, message, routingPointStatus, errorCode, errorMessage, context, result);
		}

	
		/// <summary>
		/// Gets the message's name.
		/// </summary>
		/// <value>The message's name.</value>
		public string Name {
			get { return MessageName; }
		}
		/// <summary>
		/// Gets the message's Id.
		/// </summary>
		/// <value>The message's Id.</value>
		public int Id {
			get { return MessageId; }
		}


		/// <summary>
		/// Gets the Endpoint that created the message.
		/// </summary>
		public virtual Endpoint Endpoint {
			get { return end_point; }
		}	

		/// <summary>
		/// Gets the Protocol Description.
		/// </summary>
		/// <value>The Protocol Description.</value>
		public ProtocolDescription ProtocolDescription {
			get { return protocolDescr; }
		}

		/// <summary>
		/// Gets the ID of the protocol that created the message.
		/// </summary>
		public int ProtocolId {
			get { return protId; }
		}
	}
}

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
	/// Sent by the Routing Server to report an error encountered on a client TCP/TLS connection.
	/// EventError is sent when:
	/// <br>--<c>RouterId</c>, <c>ClientId</c>, or <c>LoginId</c> are not unique as specified 
	/// in RequestOpen.</br>
	/// <br>--An AppServer for client's connection cannot be found in Configuration Server's 
	/// directory as specified in RequestOpen.</br>
	/// <br>--The client attempts an operation before a successful RequestOpen, or after a 
	/// successful RequestClose.</br>
	/// <br>--Any unexpected internal errors.</br>
	/// In any of these cases, Routing Server closes the connection.
	/// </summary>
	

	[Serializable]
	public abstract class EventError: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{		
		/// <summary>
		/// The message name constant.
		/// </summary>
		public const string MessageName = "EventError";

		/// <summary>
		/// The message type Id constant.
		/// </summary>
		public const int MessageId = 1;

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


	
		public abstract RoutingPointStatus RoutingPointStatus { get; set; }


	
		public abstract ErrorCode ErrorCode { get; set; }


	
		public abstract string ErrorMessage { get; set; }


	
		public abstract string Message { get; set; }


	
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

		internal EventError() {}		

		/// <summary>
		/// Creates a EventError message.
		/// </summary>
		public static EventError Create() {
			return new EventErrorData();
		}

	

		/// <summary>
		/// Creates a EventError message.
		/// </summary>
		public static EventError Create( int clientId, string tServer, string routingPoint, string path, string timestamp, RoutingPointStatus routingPointStatus, ErrorCode errorCode, string errorMessage, string message, OperationContext context, KeyValueCollection result) {		
			return new EventErrorData(clientId, tServer, routingPoint, path, timestamp, routingPointStatus, errorCode, errorMessage, message, context, result);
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

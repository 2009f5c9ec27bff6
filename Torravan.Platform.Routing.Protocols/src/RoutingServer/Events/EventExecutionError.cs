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
	/// EventExecutionError is sent by the Routing Server to report that a strategy terminated 
	/// with an error. 
	/// For an asynchronous invocation, the Routing Server sends this message to all connected 
	/// clients that applied a request of RequestRegister_v2 type (with the matching <c>ReferenceId</c>) 
	/// when the strategy execution has completed.
	/// </summary>
	

	[Serializable]
	public abstract class EventExecutionError: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{		
		/// <summary>
		/// The message name constant.
		/// </summary>
		public const string MessageName = "EventExecutionError";

		/// <summary>
		/// The message type Id constant.
		/// </summary>
		public const int MessageId = 201;

		/// <summary>
		/// Contains the Endpoint that created the message.
		/// </summary>
		protected Endpoint end_point;	
		/// <summary>
		/// Contains Id of the protocol that created the message.
		/// </summary>
		protected int protId;

		public abstract int ReferenceId { get; set; }


	
		public abstract KeyValueCollection Result { get; set; }


	
		public abstract OperationContext Context { get; set; }


	
		public abstract int ExecutionId { get; set; }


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

		internal EventExecutionError() {}		

		/// <summary>
		/// Creates a EventExecutionError message.
		/// </summary>
		public static EventExecutionError Create() {
			return new EventExecutionErrorData();
		}

	

		/// <summary>
		/// Creates a EventExecutionError message.
		/// </summary>
		public static EventExecutionError Create( KeyValueCollection result, OperationContext context, int executionId) {		
			return new EventExecutionErrorData(result, context, executionId);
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

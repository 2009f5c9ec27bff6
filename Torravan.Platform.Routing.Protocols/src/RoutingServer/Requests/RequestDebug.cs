/* Do not edit it manually. This file was generated automatically */

using System;
using System.Xml.XPath;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;

using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Routing.Protocols.RoutingServer;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	/// <summary>
	/// RequestDebug is sent by a client to the Routing Server in order to start or stop 
	/// debug output.
	/// The Routing Server disables debugging when debug messages are intentionally sent
	/// with an empty <c>debug</c> key-value list.
	/// A debug message can also be sent as a result of routing strategies' graphical debugging.
	/// </summary>
	

	[Serializable]
	public abstract class RequestDebug: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{		
		/// <summary>
		/// The message name constant.
		/// </summary>
		public const string MessageName = "RequestDebug";

		/// <summary>
		/// The message type Id constant.
		/// </summary>
		public const int MessageId = 1000;

		/// <summary>
		/// Contains the Endpoint that created the message.
		/// </summary>
		protected Endpoint end_point;	
		/// <summary>
		/// Contains Id of the protocol that created the message.
		/// </summary>
		protected int protId;

		public abstract int ReferenceId { get; set; }

	
		public abstract string DebugMessage { get; set; }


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

		internal RequestDebug() {}		

		/// <summary>
		/// Creates a RequestDebug message.
		/// </summary>
		public static RequestDebug Create() {
			return new RequestDebugData();
		}

	

		/// <summary>
		/// Creates a RequestDebug message.
		/// </summary>
		public static RequestDebug Create( string debugMessage) {		
			return new RequestDebugData(debugMessage);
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

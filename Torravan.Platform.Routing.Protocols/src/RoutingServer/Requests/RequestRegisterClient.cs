using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.IO;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Requests
{
	/// <summary>
	/// Registers the current client by name
	///Registering client by proper name is an important part of debugging the server logs. Also, it may be used to identify a client from inside an application. For example, the application can deliver a message to a client from a specific workstation.
	/// </summary>
	[Serializable]
	internal abstract class RequestRegisterClient : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// The name of current message.
		/// </summary>
		public const string MessageName = "RequestRegisterClient";


		/// <summary>
		/// Numeric id of current message type.
		/// </summary>
		public const int MessageId = 1;


		/// <summary>
		/// Endpoint and protocol id are filled in by the channel after sending; they are not set by
		/// the factory.
		/// </summary>
		protected Endpoint end_point;
		protected int protId;

		#region Properties
		/// <summary>
		/// The unique name of node owning current connection
		/// </summary>
		/// <example>ClientName is a mandatory Property of a RequestRegisterClient  and is of string type (string by default). The following example illustrates setting ClientName of a RequestRegisterClient message:
		///RequestRegisterClient message = RequestRegisterClient.Create();
		///message.ClientName="8005557215";
		/// 
		///This example illustrates retrieving a ClientName from a RequestRegisterClient message:
		/// 
		///RequestRegisterClient message = obtainRequestRegisterClient();
		///string value = (string)message.ClientName;
		/// </example>
		public abstract string ClientName { get; set; }

		/// <summary>
		/// Indicates type of the connected client
		/// </summary>
		/// <example>ClientType is a mandatory Property of a RequestRegisterClient  and is of ClientType type (ClientType). The following example illustrates setting ClientType of a RequestRegisterClient message:
		///RequestRegisterClient message = RequestRegisterClient.Create();
		///message.ClientType=7;
		/// 
		///This example illustrates retrieving a ClientType from a RequestRegisterClient message:
		/// 
		///RequestRegisterClient message = obtainRequestRegisterClient();
		///ClientType value = (ClientType)message.ClientType;
		/// </example>
		public abstract ClientType ClientType { get; set; }
		#endregion

		/// <summary>
		/// Attribute access via square brackets as in thisevent[&quot;PropName&quot;].
		/// </summary>
		/// <example>
		/// RequestRegisterClient can be accessed as a collection (by typed property name). 
		/// </example>
		public abstract object  this[string name] { get; set; }

		/// <summary>
		/// Checks if property exists
		/// </summary>
		/// <param name="name">Attribute name.</param>
		/// <returns>if property exists in the collection returns true, otherwise it returns false.</returns>
		public abstract bool Contains(string name);

		/// <summary>
		/// Gets the string representation of this instance.
		/// </summary>
		/// <returns>The string representation.</returns>
		public override string ToString()
		{
			// Logs the message with hiding and truncation on by default.
			return ToString(true, true);
		}

		/// <summary>
		/// The message string representation.
		/// </summary>
		/// <param name="hide">Hide personal info or not in the log.</param>
		/// <param name="truncate">convert to xml or cut lob.</param>
		/// <returns>The string representation.</returns>
		public abstract string ToString(bool hide, bool truncate);

		#region StaticFactory
		/// <summary>
		/// Creates an empty message (with no mandatory parameters).
		/// </summary>
		/// <returns>A new object instance.</returns>
		public static RequestRegisterClient Create()
		{
			// An empty request lacks the mandatory name and type, which must be set before it is
			// sent.
			return new RequestRegisterClientData();
		} 
		/// <summary>
		/// Creates an instance of RequestRegisterClient with the specified parameters.
		/// </summary>
		/// <returns>A new object instance.</returns>
		public static RequestRegisterClient Create(
			string clientName,
			ClientType clientType)
		{
			// Used by the channel to build the registration request from its ClientName and
			// ClientType.
			return new RequestRegisterClientData(clientName,clientType);
		}
		#endregion			
			

		/// <summary>
		/// The name of current message.
		/// </summary>
		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		/// Numeric id of current message type.
		/// </summary>
		public int Id
		{
			get
			{
				// The numeric id 1 identifies this message type on the wire and must stay unique
				// within the protocol.
				return MessageId;
			}
		}


#pragma warning disable 1591
		#region Constructor

		/// <summary>
		/// Hides the constructor for a concrete message. Use factory instead.
		/// </summary>
		internal RequestRegisterClient()
		{
		}


		#endregion
#pragma warning restore 1591

		/// <summary>
		/// Each instance takes the shared description from the factory, so all requests report the
		/// same protocol.
		/// </summary>
		protected ProtocolDescription protocolDescr = Torravan.Platform.Routing.Protocols.RoutingServer.RoutingServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Gets endpoint
		/// </summary>
		public virtual Endpoint Endpoint
		{ 
			get { return end_point; }

		}

		/// <summary>
		/// Gets protocol description
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			get { return this.protocolDescr; }
		}

		/// <summary>
		/// Gets protocol Id
		/// </summary>
		public int ProtocolId
		{
			get { return protId; }
		}

	}
}

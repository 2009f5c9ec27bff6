using System;
using System.Xml.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
	/// The EventSchemaInfoRead event is used by Configuration Server to send information to the client about the structure of the 
	/// Configuration Database. The server sends this information after both the server and 
	/// client have completed the protocol version negotiation.
	/// </summary>
	[Serializable]
	internal abstract class EventSchemaInfoRead : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Defines the EventSchemaInfoRead message name,
		/// value: EventSchemaInfoRead.
		/// </summary>
		public const string MessageName = "EventSchemaInfoRead"; 
		/// <summary>
		/// Defines the EventSchemaInfoRead message id,
		/// value: 44.
		/// </summary>
		public const int MessageId = 44;

		/// <summary>
		/// Endpoint of the message sender.
		/// </summary>
		protected Torravan.Platform.Commons.Protocols.Endpoint end_point;
		/// <summary>
		/// Id of the protocol that defines the message.
		/// </summary>
		protected int protId;

		#region Properties

		/// <summary>
		/// Reference Identifier
		/// </summary>
		public abstract System.Int32 ReferenceId { get; set;}
	
		/// <summary>
		/// OldProtocolVersion
		///
		/// Server-supplied version of the Configuration Server protocol, if 
		/// version is 5.1 and above.
		/// </summary>
		public abstract System.String OldProtocolVersion { get; set;}
	
		/// <summary>
		/// Schema Info
		///
		/// XML representation of the Configuration Database schema.
		/// </summary>
		public abstract System.Xml.Linq.XDocument SchemaInfo { get; set;}
	
		/// <summary>
		/// Gets a message field value by field name.
		/// </summary>
		/// <param name="name">The name of the field that are you trying to get.</param>
		/// <returns>The value of the field.</returns>
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">The field is not found.</exception>
		public abstract object this[string name] { get; set; }
	
		#endregion

		#region Methods

		/// <summary>
		/// Determines whether the message contains a certain field.
		/// </summary>
		/// <param name="name">Name of the field.</param>
		/// <returns>true if the message contains the field; otherwise, false.</returns>
		public abstract bool Contains(string name);

		/// <summary>
		/// Returns a string that represents the current message.
		/// </summary>
		/// <param name="hide">true to hide sensitive details such as user name and password, etc.</param>
		/// <param name="truncate">true to truncate the string.</param>
		/// <returns>
		/// A string that represents the current message.
		/// </returns>
		public abstract string ToString(bool hide, bool truncate);

		#endregion
		
		/// <summary>
		/// Protocol description of Configuration Server, which defines the set of requests, events and types.
		/// </summary>
		protected ProtocolDescription protocolDescr = ConfServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Initializes a new instance of the <see cref="EventSchemaInfoRead"/> class.
		/// </summary>
		internal EventSchemaInfoRead()
		{
		}

		/// <summary>
		/// Create a new object.
		/// </summary>
		public static EventSchemaInfoRead Create()
		{
			// Returns the data type, with the version string and schema document null.
			return new EventSchemaInfoReadData();
		}

		/// <summary>
		/// Create a new object with specified field values.
		/// </summary>
		public static EventSchemaInfoRead Create(System.String oldProtocolVersion, System.Xml.Linq.XDocument schemaInfo)
		{
			// Arguments go in parameter order. The schema document is stored without validation.
			return new EventSchemaInfoReadData( oldProtocolVersion, schemaInfo);
		}
				/// <summary>
		/// Gets the message name.
		/// </summary>
		/// <value>Type: System.String.</value>
		public string Name
		{
			// Name constant that pairs with MessageId 44.
			get { return MessageName; }
		}
		/// <summary>
		/// Gets the id of the message.
		/// </summary>
		/// <value>Type: System.Int32.</value>
		public int Id
		{
			// The constant 44 must stay unique among Configuration Server messages.
			get { return MessageId; }
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString()
		{
			// Truncation keeps large schema documents short in default output.
			return ToString(true, true);
		}

		/// <summary>
		/// Gets the endpoint of the message sender.
		/// </summary>
		/// <value>Type: Torravan.Platform.Commons.Protocols.Endpoint.</value>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			// Null unless end_point is assigned.
			get { return end_point; }
		}
		
		/// <summary>
		/// Gets <see cref="Torravan.Platform.Commons.Protocols.ProtocolDescription" />.
		/// </summary>
		/// <value>Type: Torravan.Platform.Commons.Protocols.ProtocolDescription.</value>
		public ProtocolDescription ProtocolDescription
		{
			// Shared Configuration Server description.
			get{ return protocolDescr; }
		}
				
		/// <summary>
		/// Gets the id of protocol that defines the message.
		/// </summary>
		/// <value>Type: System.Int32.</value>
		public int ProtocolId
		{
			// Zero until protId is set.
			get{ return protId; }
		}
	}
}

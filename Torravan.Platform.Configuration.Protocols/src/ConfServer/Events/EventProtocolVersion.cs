using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
	/// The EventProtocolVersion event is sent by Configuration Server to notify client that 
	/// the protocol version negotiation has succeeded.
	/// </summary>
	[Serializable]
	internal abstract class EventProtocolVersion : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Defines the EventProtocolVersion message name,
		/// value: EventProtocolVersion.
		/// </summary>
		public const string MessageName = "EventProtocolVersion"; 
		/// <summary>
		/// Defines the EventProtocolVersion message id,
		/// value: 50.
		/// </summary>
		public const int MessageId = 50;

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
		/// ProtocolVersion
		///
		/// Server-supplied protocol version, as defined by client request.
		/// </summary>
		public abstract System.String OldProtocolVersion { get; set;}
	
		/// <summary>
		/// Error code
		///
		/// This identifier is used internally and is always sent as 0.
		/// </summary>
		public abstract System.Int32 ErrorCode { get; set;}
	
		/// <summary>
		/// Security Parameters
		///
		/// This identifier is used internally and is not currently used.
		/// </summary>
		public abstract System.String SecurityParams { get; set;}
	
		/// <summary>
		/// Server Encoding
		///
		/// Server-supplied encoding of symbols (text) from the server side.
		/// </summary>
		public abstract System.Int32 ServerEncoding { get; set;}
	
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
		/// Initializes a new instance of the <see cref="EventProtocolVersion"/> class.
		/// </summary>
		internal EventProtocolVersion()
		{
		}

		/// <summary>
		/// Create a new object.
		/// </summary>
		public static EventProtocolVersion Create()
		{
			// Returns the data type, with the strings null and the Int32 fields at zero, which
			// matches the documented ErrorCode of 0.
			return new EventProtocolVersionData();
		}

		/// <summary>
		/// Create a new object with specified field values.
		/// </summary>
		public static EventProtocolVersion Create(System.String oldProtocolVersion, System.Int32 errorCode, System.String securityParams, System.Int32 serverEncoding)
		{
			// Arguments go in parameter order. errorCode is stored as given, even though the field
			// comment says it is always sent as 0.
			return new EventProtocolVersionData( oldProtocolVersion, errorCode, securityParams, serverEncoding);
		}
						
		/// <summary>
		/// Create a new object with specified field values.
		/// </summary>
		public static EventProtocolVersion Create(System.String oldProtocolVersion)
		{
			// Sets only the version string. ErrorCode and ServerEncoding stay at zero and
			// SecurityParams stays null.
			return new EventProtocolVersionData( oldProtocolVersion);
		}
		/// <summary>
		/// Gets the message name.
		/// </summary>
		/// <value>Type: System.String.</value>
		public string Name
		{
			// Name constant that pairs with MessageId 50.
			get { return MessageName; }
		}
		/// <summary>
		/// Gets the id of the message.
		/// </summary>
		/// <value>Type: System.Int32.</value>
		public int Id
		{
			// The constant 50 must stay unique among Configuration Server messages.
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
			// The hidden form keeps SecurityParams out of default string output.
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

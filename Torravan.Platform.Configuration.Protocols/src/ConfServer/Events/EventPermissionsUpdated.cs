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
	/// The EventPermissionsUpdated event is sent by Configuration Server to all subscribed clients when a 
	/// configuration object concerning the exchange of ConfigurationPermissions database-based 
	/// security data has changed. 
	/// </summary>
	[Serializable]
	public abstract class EventPermissionsUpdated : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Defines the EventPermissionsUpdated message name,
		/// value: EventPermissionsUpdated.
		/// </summary>
		public const string MessageName = "EventPermissionsUpdated"; 
		/// <summary>
		/// Defines the EventPermissionsUpdated message id,
		/// value: 27.
		/// </summary>
		public const int MessageId = 27;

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
		/// Recursion
		///
		/// A recursion ID.
		/// </summary>
		public abstract System.Int32 Recursion { get; set;}
	
		/// <summary>
		/// Configuration Permissions
		///
		/// XML representation of ConfigurationPermissions database-based security 
		/// definition.
		/// </summary>
		public abstract System.Xml.Linq.XDocument ConfPermissions { get; set;}
	
		/// <summary>
		/// Unsolisited Event Number
		///
		/// Identifier of the changed configuration objects.
		/// </summary>
		public abstract System.Int32 UnsolisitedEventNumber { get; set;}
	
		/// <summary>
		/// Time
		///
		/// Time of the last change to the object.
		/// </summary>
		public abstract System.Int32 Time { get; set;}
	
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
		/// Initializes a new instance of the <see cref="EventPermissionsUpdated"/> class.
		/// </summary>
		internal EventPermissionsUpdated()
		{
		}

		/// <summary>
		/// Create a new object.
		/// </summary>
		public static EventPermissionsUpdated Create()
		{
			// Returns the data type. The Int32 fields start at zero and ConfPermissions starts at
			// null.
			return new EventPermissionsUpdatedData();
		}

		/// <summary>
		/// Create a new object with specified field values.
		/// </summary>
		public static EventPermissionsUpdated Create(System.Int32 recursion, System.Xml.Linq.XDocument confPermissions, System.Int32 unsolisitedEventNumber, System.Int32 time)
		{
			// Arguments go in parameter order. The three Int32 values recursion,
			// unsolisitedEventNumber and time can be swapped without a compile error.
			return new EventPermissionsUpdatedData( recursion, confPermissions, unsolisitedEventNumber, time);
		}
						
		/// <summary>
		/// Create a new object with specified field values.
		/// </summary>
		public static EventPermissionsUpdated Create(System.Int32 recursion)
		{
			// Sets only recursion. The document stays null and the number and time stay at zero.
			return new EventPermissionsUpdatedData( recursion);
		}
		/// <summary>
		/// Gets the message name.
		/// </summary>
		/// <value>Type: System.String.</value>
		public string Name
		{
			// Name constant that pairs with MessageId 27.
			get { return MessageName; }
		}
		/// <summary>
		/// Gets the id of the message.
		/// </summary>
		/// <value>Type: System.Int32.</value>
		public int Id
		{
			// The constant 27 must stay unique among Configuration Server messages.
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
			// Hidden, truncated form by default.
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

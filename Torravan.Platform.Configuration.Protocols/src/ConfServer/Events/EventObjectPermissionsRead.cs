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
	/// The EventObjectPermissionsRead event is used by the server to respond to the 
	/// ObjectPermissionsRead request.
	/// </summary>
	[Serializable]
	public abstract class EventObjectPermissionsRead : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Defines the EventObjectPermissionsRead message name,
		/// value: EventObjectPermissionsRead.
		/// </summary>
		public const string MessageName = "EventObjectPermissionsRead"; 
		/// <summary>
		/// Defines the EventObjectPermissionsRead message id,
		/// value: 48.
		/// </summary>
		public const int MessageId = 48;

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
		/// Permissions
		///
		/// A three digit octal number, each digit can have a value of 0 through 7. Each 
		/// bit represents the right to read, change or delete the object, as shown below:
		/// &lt;table border=1&gt;
		/// &lt;tr&gt;&lt;th&gt;Flag&lt;/th&gt;&lt;th&gt;Value&lt;/th&gt;&lt;th&gt;Indicates&lt;/th&gt;&lt;/tr&gt;
		/// &lt;tr&gt;&lt;th&gt;Read&lt;/th&gt;&lt;th&gt;4&lt;/th&gt;&lt;th&gt;The right to read the configuration object&lt;/th&gt;&lt;/tr&gt;
		/// &lt;tr&gt;&lt;th&gt;Change&lt;/th&gt;&lt;th&gt;2&lt;/th&gt;&lt;th&gt;The right to change the configuration object&lt;/th&gt;&lt;/tr&gt;
		/// &lt;tr&gt;&lt;th&gt;Delete&lt;/th&gt;&lt;th&gt;1&lt;/th&gt;&lt;th&gt;The right to delete the configuration object&lt;/th&gt;&lt;/tr&gt;
		/// &lt;/table&gt;
		/// For example, the value 7 means that the account has all rights; the 
		/// value 0 means it has none. The value 3 indicates that the account has the 
		/// right to update and delete, but no right to read that type of configuration 
		/// object; the most significant bit does not matter because the 
		/// configuration object for the first bit has, by definition, the right to read. 
		/// Note that all values are octal. Examples are:
		/// 0 - none
		/// 1 - delete
		/// 2 - change, private
		/// 3 - change, public, and delete
		/// 4 - read
		/// 5 - read public and delete
		/// 6 - read and change, private
		/// 7 - all
		/// </summary>
		public abstract System.Int32 Permissions { get; set;}
	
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
		/// Initializes a new instance of the <see cref="EventObjectPermissionsRead"/> class.
		/// </summary>
		internal EventObjectPermissionsRead()
		{
		}

		/// <summary>
		/// Create a new object.
		/// </summary>
		public static EventObjectPermissionsRead Create()
		{
			// Returns the data type, with Permissions at zero, which the field comment lists as no
			// rights.
			return new EventObjectPermissionsReadData();
		}

		/// <summary>
		/// Create a new object with specified field values.
		/// </summary>
		public static EventObjectPermissionsRead Create(System.Int32 permissions)
		{
			// The value is stored as given, with no check that it lies in the documented octal
			// range 0 to 7. For example, 6 means read plus change, since 4 + 2 = 6.
			return new EventObjectPermissionsReadData( permissions);
		}
				/// <summary>
		/// Gets the message name.
		/// </summary>
		/// <value>Type: System.String.</value>
		public string Name
		{
			// Name constant that pairs with MessageId 48.
			get { return MessageName; }
		}
		/// <summary>
		/// Gets the id of the message.
		/// </summary>
		/// <value>Type: System.Int32.</value>
		public int Id
		{
			// The constant 48 must stay unique among Configuration Server messages.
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

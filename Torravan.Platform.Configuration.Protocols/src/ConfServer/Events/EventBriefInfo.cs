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
	/// The EventBriefInfo event is used by Configuration Server to notify the client of 
	/// the list of configuration objects in with a brief property structure when the 
	/// client has requested this set of objects.
	/// </summary>
	[Serializable]
	public abstract class EventBriefInfo : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Defines the EventBriefInfo message name,
		/// value: EventBriefInfo.
		/// </summary>
		public const string MessageName = "EventBriefInfo"; 
		/// <summary>
		/// Defines the EventBriefInfo message id,
		/// value: 29.
		/// </summary>
		public const int MessageId = 29;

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
		/// Object Type
		///
		/// Configuration object type.
		/// </summary>
		public abstract System.Int32 ObjectType { get; set;}
	
		/// <summary>
		/// Object Count
		///
		/// Number of objects sent.
		/// </summary>
		public abstract System.Int32 ObjectCount { get; set;}
	
		/// <summary>
		/// Brief Info
		///
		/// XML file with the following structure:
		/// &lt;cs&gt;
		/// &lt;object version=D package=C appid=B dbid=A/&gt;
		/// &lt;options name1=value1 name2=value2...&gt;
		/// &lt;/object&gt;
		/// &lt;/cs&gt;
		/// where A is the DBID, B is the object's application ID, C is the object 
		/// package number, and D is the version of the object.
		/// name1, name2, etc. are option names. value1, value2, etc. are the values of the option 
		/// named name1, name2, etc. There are as many such value pairs as needed
		/// </summary>
		public abstract System.Xml.Linq.XDocument BriefInfo { get; set;}
	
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
		/// Initializes a new instance of the <see cref="EventBriefInfo"/> class.
		/// </summary>
		internal EventBriefInfo()
		{
		}

		/// <summary>
		/// Create a new object.
		/// </summary>
		public static EventBriefInfo Create()
		{
			// Returns the data type, with the counts at zero and BriefInfo null.
			return new EventBriefInfoData();
		}

		/// <summary>
		/// Create a new object with specified field values.
		/// </summary>
		public static EventBriefInfo Create(System.Int32 objectType, System.Int32 objectCount, System.Xml.Linq.XDocument briefInfo)
		{
			// ObjectCount is stored as given. This code does not check it against the number of
			// objects in briefInfo.
			return new EventBriefInfoData( objectType, objectCount, briefInfo);
		}
				/// <summary>
		/// Gets the message name.
		/// </summary>
		/// <value>Type: System.String.</value>
		public string Name
		{
			// Name constant that pairs with MessageId 29.
			get { return MessageName; }
		}
		/// <summary>
		/// Gets the id of the message.
		/// </summary>
		/// <value>Type: System.Int32.</value>
		public int Id
		{
			// The constant 29 must stay unique among Configuration Server messages.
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
			// Hidden, truncated form by default, which keeps large BriefInfo documents out of full
			// logs.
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

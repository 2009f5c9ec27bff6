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
	/// The EventClientRegistered event is used by Configuration Server 
	/// to confirm successful registration. Server provides the version of 
	/// the Configuration Server to which the client has connected and 
	/// additional information used to establish encrypted communication.
	/// </summary>
	[Serializable]
	internal abstract class EventClientRegistered : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Defines the EventClientRegistered message name,
		/// value: EventClientRegistered.
		/// </summary>
		public const string MessageName = "EventClientRegistered"; 
		/// <summary>
		/// Defines the EventClientRegistered message id,
		/// value: 19.
		/// </summary>
		public const int MessageId = 19;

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
		/// Session Identifier
		///
		/// Server-generated identifier of the client session. The client 
		/// may provide this identifier in subsequent requests.
		/// </summary>
		public abstract System.Int32 SessionId { get; set;}
	
		/// <summary>
		/// Old Protocol Version
		///
		/// Server-supplied version of the Configuration Server protocol, 
		/// if version is 5.1 and above.
		/// </summary>
		public abstract System.String OldProtocolVersion { get; set;}
	
		/// <summary>
		/// External Authentication
		///
		/// This identifier is used internally and is not currently used:
		/// 0: Regular authentication used; 1: External authentication used.
		/// </summary>
		public abstract System.Int32 ExternalAuthentication { get; set;}
	
		/// <summary>
		/// Description
		///
		/// A string format description of the server.
		/// </summary>
		public abstract System.String Description { get; set;}
	
		/// <summary>
		/// Protocol Version
		///
		/// Server-supplied version of the Configuration Server protocol
		/// as a string tag list.
		/// </summary>
		public abstract System.String ProtocolVersion { get; set;}
	
		/// <summary>
		/// Server DBID
		///
		/// The DBID of the Configuration Server that receives the 
		/// ClientRegistered After the request, is the same as Backup Server DBID
		/// </summary> 
		public abstract System.Int32 ServerDbid { get; set;}
	
		/// <summary>
		/// Backup Server DBID
		///
		/// The DBID of the Configuration Server Backup that receives the 
		/// ClientRegister. After the request, is the same as Server DBID.
		/// </summary>
		public abstract System.Int32 BackupServerDbid { get; set;}
	
		/// <summary>
		/// Unsolisited Event Number
		///
		/// A client-selected unique identifier of the subsequent 
		/// EventObjectsSent event message.
		/// </summary>
		public abstract System.Int32 UnsolisitedEventNumber { get; set;}
	
		/// <summary>
		/// Crypted Password
		///
		/// This identifier is used internally and is not currently used, 
		/// 0: No password encryption is used; 1: Password is encrypted.
		/// </summary>
		public abstract System.Int32 CryptedPassword { get; set;}
	
		/// <summary>
		/// Schema Version
		///
		/// Version of current Configuration Database schema.
		/// </summary>
		public abstract System.String SchemaVersion { get; set;}
	
		/// <summary>
		/// Parameters 2
		///
		/// Key-value pair information that is sent by the client to the server.
		/// Reserved for future extensions.
		/// </summary>
		public abstract KeyValueCollection Parameters2 { get; set;}
	
		/// <summary>
		/// Server Encoding
		///
		/// Server-supplied encoding of symbols (text) from the server side.
		/// </summary>
		public abstract System.Int32 ServerEncoding { get; set;}
	
		/// <summary>
		/// Locale Version
		///
		/// Version of the current locale. (Depricated)
		/// </summary>
		public abstract System.String LocaleVersion { get; set;}
	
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
		/// Initializes a new instance of the <see cref="EventClientRegistered"/> class.
		/// </summary>
		internal EventClientRegistered()
		{
		}

		/// <summary>
		/// Create a new object.
		/// </summary>
		public static EventClientRegistered Create()
		{
			// Returns the concrete data type behind the abstract message. Every field keeps its
			// type default, so the Int32 fields start at zero and the strings and Parameters2
			// start at null.
			return new EventClientRegisteredData();
		}

		/// <summary>
		/// Create a new object with specified field values.
		/// </summary>
		public static EventClientRegistered Create(System.Int32 sessionId, System.String oldProtocolVersion, System.Int32 externalAuthentication, System.String description, System.String protocolVersion, System.Int32 serverDbid, System.Int32 backupServerDbid, System.Int32 unsolisitedEventNumber, System.Int32 cryptedPassword, System.String schemaVersion, KeyValueCollection parameters2, System.Int32 serverEncoding, System.String localeVersion)
		{
			// Arguments go to the data type in the same order as the parameters. Swapping
			// ServerDbid and BackupServerDbid would compile without error, because both are Int32.
			return new EventClientRegisteredData( sessionId, oldProtocolVersion, externalAuthentication, description, protocolVersion, serverDbid, backupServerDbid, unsolisitedEventNumber, cryptedPassword, schemaVersion, parameters2, serverEncoding, localeVersion);
		}
						
		/// <summary>
		/// Create a new object with specified field values.
		/// </summary>
		public static EventClientRegistered Create(System.Int32 sessionId, System.String oldProtocolVersion, System.String protocolVersion)
		{
			// Short form that sets only the session id and the two version strings. Every other
			// field keeps its default until it is assigned.
			return new EventClientRegisteredData( sessionId, oldProtocolVersion, protocolVersion);
		}
		/// <summary>
		/// Gets the message name.
		/// </summary>
		/// <value>Type: System.String.</value>
		public string Name
		{
			// Fixed name shared by every instance. It must stay in step with the MessageId
			// constant, which is 19.
			get { return MessageName; }
		}
		/// <summary>
		/// Gets the id of the message.
		/// </summary>
		/// <value>Type: System.Int32.</value>
		public int Id
		{
			// The constant 19 identifies this message within the protocol, so it must stay unique
			// among the Configuration Server messages.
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
			// The plain ToString hides sensitive details and truncates. Logging the message this
			// way therefore never shows the full content.
			return ToString(true, true);
		}

		/// <summary>
		/// Gets the endpoint of the message sender.
		/// </summary>
		/// <value>Type: Torravan.Platform.Commons.Protocols.Endpoint.</value>
		public virtual Torravan.Platform.Commons.Protocols.Endpoint Endpoint
		{
			// Holds null unless a subclass or the receiving side assigns end_point, so callers
			// must handle a null sender.
			get { return end_point; }
		}
		
		/// <summary>
		/// Gets <see cref="Torravan.Platform.Commons.Protocols.ProtocolDescription" />.
		/// </summary>
		/// <value>Type: Torravan.Platform.Commons.Protocols.ProtocolDescription.</value>
		public ProtocolDescription ProtocolDescription
		{
			// Every instance points to the single description held by ConfServerProtocolFactory,
			// captured when the field is initialised.
			get{ return protocolDescr; }
		}
				
		/// <summary>
		/// Gets the id of protocol that defines the message.
		/// </summary>
		/// <value>Type: System.Int32.</value>
		public int ProtocolId
		{
			// Reads zero until protId is assigned, so zero means no protocol id has been set.
			get{ return protId; }
		}
	}
}

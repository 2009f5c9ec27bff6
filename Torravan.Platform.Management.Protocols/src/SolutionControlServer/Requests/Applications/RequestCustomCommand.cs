using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;




namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Applications
{
	/// <summary>
	/// Interface for the message 'RequestCustomCommand'.
	/// 
	/// Requests that a command be delivered to the targeted application.
	/// </summary>
	[Serializable]
	public abstract class RequestCustomCommand 
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Abstract methods

		/// <summary>
		/// Optional user data.
		/// </summary>
		public abstract int ReferenceId
		{
			 // Not a parameter of either Create overload.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Control object type
		/// </summary>
		protected abstract ControlObjectType ControlObjectType
		{
			 // Protected and not a Create argument. Only derived types can assign it.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Configuration ID of the Application Object
		/// </summary>
		public abstract int ControlObjectId
		{
			 // Identifies the application that receives the command.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Optional custom data.
		/// </summary>
		public abstract byte[] CustomData
		{
			 // The summary marks this optional, so code reading it should allow a null array as
			 // well as an empty one. Its content is opaque bytes and nothing here interprets it.
			 get; 
			 set; 
		}
		
		#endregion
		
		#region Extended Attribute constructors

		/// <summary>
		/// Create message and parse data
		/// </summary>
		/// <param name='info'></param>
		/// <param name='context'></param>
		protected RequestCustomCommand(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The internal constructor limits subclasses to this assembly.
		/// </summary>
		internal RequestCustomCommand()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestCustomCommandData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestCustomCommand Create()
		{
			// Both the id and the payload keep the data type's defaults.
			return new RequestCustomCommandData();
		}

		/// <summary>
		/// Create TRequestCustomCommandData instance using fields as parameters.
		/// </summary>
		/// <param name='controlObjectId'>Configuration ID of the Application Object</param>
		/// <param name='customData'>Optional custom data.</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestCustomCommand Create(int controlObjectId,byte[] customData)
		{
			// The array reference is handed to the data type as given. Nothing here checks its
			// length or nullness.
			return new RequestCustomCommandData(controlObjectId,customData);
		}		
		
		#endregion

		#region Message Properties

		/// <summary>
		/// A const, so a changed value reaches other assemblies only after they are rebuilt.
		/// </summary>
		public const string MessageName = "RequestCustomCommand";

		public string Name
		{
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 26.
		/// </summary>
		public const int MessageId = 26;

		public int Id
		{
			// Always 26 through the constant.
			get { return MessageId; }
		}

		/// <summary>
		/// Returns the message as string aiding debugging puroposes
		/// </summary>
		/// <returns>The message as string.</returns>
		public override string ToString()
		{
	 		// Both the hide and truncate flags are passed as true.
	 		return ToString(true, true);
		}
		#endregion

		#region Attribute access member

		/// <summary>
		/// Get or set the given message attribute 'name'.
		/// </summary>
		public abstract object this[string name] { get; set; }
		/// <summary>
		/// </summary>
		/// <param name='name'>Returns true if name exists in attribute chain</param>
		public abstract bool Contains(string name);


		#endregion

		#region Members

		/// <summary>
		/// Message endpoint<para/>
		/// Information about endpoint (local or remote) to which message will be sent or was retrieved
		/// </summary>
		protected Endpoint end_point;

		/// <summary>
		/// Message endpoint
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// Null unless a derived type assigns end_point.
			get { return end_point; }
		}

		/// <summary>
		/// Protocol Description
		/// </summary>
		protected ProtocolDescription protocolDescr = SolutionControlServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Protocol Description
		/// </summary>
		public ProtocolDescription ProtocolDescription
		{
			// Taken from the factory's static field at construction.
			get { return protocolDescr; }
		}

		/// <summary>
		/// Protocol Id
		/// </summary>
		protected int protId;

		/// <summary>
		/// Protocol Id
		/// </summary>
		public int ProtocolId
		{
			// 0 unless a derived type assigns protId.
			get { return protId; }
		}


		#endregion

		#region To string

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name='hide'>Flag indicating whether hide or not</param>
		/// <param name='truncate'>Flag indicating whether truncate or not</param>
		/// <returns>String representation of message for logging on Trace Level</returns>
		public abstract string ToString(bool hide, bool truncate);
		#endregion
	}
}

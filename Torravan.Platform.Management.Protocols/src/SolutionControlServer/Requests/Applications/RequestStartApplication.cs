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
	/// Interface for the message 'RequestStartApplication'.
	/// 
	/// Start the specified application.
	/// </summary>
	[Serializable]
	public abstract class RequestStartApplication 
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Abstract methods

		/// <summary>
		/// Control object type
		/// </summary>
		protected abstract ControlObjectType ControlObjectType
		{
			 // Protected, so neither Create overload can set it. Only derived types can read or
			 // write it.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Optional user data.
		/// </summary>
		public abstract int ReferenceId
		{
			 // Not set by any Create overload.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// ID of the client requesting starting the application
		/// </summary>
		public abstract int Client
		{
			 // A plain int with no range check in this class. Any value is passed through.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Configuration ID of the Application Object
		/// </summary>
		public abstract int ControlObjectId
		{
			 // This is the only field the one-argument Create takes, which marks it as the
			 // mandatory one.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Integer that represents the application state
		/// </summary>
		public abstract int ObjectStatus
		{
			 // The state is an int rather than an enum, so nothing here limits it to known states.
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
		protected RequestStartApplication(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The internal constructor confines derivation to this assembly.
		/// </summary>
		internal RequestStartApplication()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestStartApplicationData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestStartApplication Create()
		{
			// Leaves every field at the data type's default.
			return new RequestStartApplicationData();
		}

		/// <summary>
		/// Create TRequestStartApplicationData instance using fields as parameters.
		/// </summary>
		/// <param name='client'>ID of the client requesting starting the application</param>
		/// <param name='controlObjectId'>Configuration ID of the Application Object</param>
		/// <param name='objectStatus'>Integer that represents the application state</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestStartApplication Create(int client,int controlObjectId,int objectStatus)
		{
			// Full form. Client, id and status are forwarded as given, with no validation here.
			return new RequestStartApplicationData(client,controlObjectId,objectStatus);
		}		


		/// <summary>
		/// Create TRequestStartApplicationData instance using mandatory fields 
		/// and fields with default values as parameters.
		/// </summary>
		/// <param name='controlObjectId'>Configuration ID of the Application Object</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestStartApplication Create(int controlObjectId)
		{
			// Short form. Client and ObjectStatus are left for the data type to default, so use
			// the three-argument overload to send specific values.
			return new RequestStartApplicationData(controlObjectId);
		}		
		
		#endregion

		#region Message Properties

		public string Name
		{
			// MessageName is declared near the end of the class. Declaration order does not matter
			// for a const.
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 1.
		/// </summary>
		public int Id
		{
			// Returns the constant MessageId, 1, for every instance. Because it is a const,
			// referencing assemblies hold a copy and need rebuilding after a change.
			get { return MessageId; }
		}

		/// <summary>
		/// Returns the message as string aiding debugging puroposes
		/// </summary>
		/// <returns>The message as string.</returns>
		public override string ToString()
		{
	 		// Hide and truncate are always true from this override.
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
			// Null until a derived type assigns end_point.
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
			// Taken from the factory's static field at construction, so later changes to that
			// field do not reach existing instances.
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

		/// <summary>
		/// Message name for debugging
		/// </summary>
		public const string MessageName = "RequestStartApplication";

		/// <summary>
		/// Message ID.
		/// </summary>
		public const int MessageId = 1;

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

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
	/// Interface for the message 'RequestGetApplicationInfo'.
	/// 
	/// Request information about an application.
	/// </summary>
	[Serializable]
	public abstract class RequestGetApplicationInfo 
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Abstract methods

		/// <summary>
		/// Optional user data
		/// </summary>
		public abstract int ReferenceId
		{
			 // Not taken by either Create overload. Set it on the instance if needed.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Control object type （must be Application）
		/// </summary>
		protected abstract ControlObjectType ControlObjectType
		{
			 // This is protected, so callers cannot set it. The summary requires Application, and
			 // neither Create overload accepts a type, so the value is left to the derived type.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Configuration ID of the application that the user has access to view / open
		/// </summary>
		public abstract int ControlObjectId
		{
			 // This is the only public field that Create(int) sets.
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
		protected RequestGetApplicationInfo(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The internal constructor limits subclasses to this assembly. Public creation goes
		/// through Create.
		/// </summary>
		internal RequestGetApplicationInfo()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestGetApplicationInfoData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestGetApplicationInfo Create()
		{
			// All fields are left at the data type's defaults, including the id.
			return new RequestGetApplicationInfoData();
		}

		/// <summary>
		/// Create TRequestGetApplicationInfoData instance using fields as parameters.
		/// </summary>
		/// <param name='controlObjectId'>Configuration ID of the application that the user has access to view / open</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestGetApplicationInfo Create(int controlObjectId)
		{
			// The id is forwarded without a range check. The object type is not a parameter
			// because it is protected.
			return new RequestGetApplicationInfoData(controlObjectId);
		}		
		
		#endregion

		#region Message Properties

		/// <summary>
		/// This is a compile-time constant, so assemblies that read it keep the old text until they
		/// are rebuilt.
		/// </summary>
		public const string MessageName = "RequestGetApplicationInfo";

		public string Name
		{
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 12.
		/// </summary>
		public const int MessageId = 12;

		/// <summary>
		/// Always returns 12 through the constant. The property is non-virtual.
		/// </summary>
		public int Id
		{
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
			// The description reference is captured from the factory's static field at
			// construction time.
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

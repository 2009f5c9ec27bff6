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
	/// Interface for the message 'RequestChangeExecutionMode'.
	/// 
	/// Change the execution mode of an application that supports Partner Managed Execution 
	/// - Normal, 
	/// - Developer Extended, 
	/// - Developer.
	/// </summary>
	[Serializable]
	public abstract class RequestChangeExecutionMode 
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Abstract methods

		/// <summary>
		/// Control object type (must be Application)
		/// </summary>
		protected abstract ControlObjectType ControlObjectType
		{
			 // Protected, and the summary requires Application. Neither Create overload accepts a
			 // type, so a derived type supplies it.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Optional user data.
		/// </summary>
		public abstract int ReferenceId
		{
			 // Not a Create parameter.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Configuration ID of the application that the user has access to view / open
		/// </summary>
		public abstract int ControlObjectId
		{
			 // This id and ExecutionMode are the two values the full Create forwards.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Execution mode enum
		/// </summary>
		public abstract ApplicationExecutionMode ExecutionMode
		{
			 // C# lets any int be cast to an enum, and nothing in this class rejects undefined
			 // values. The summary lists three modes, and the application must support partner
			 // managed execution.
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
		protected RequestChangeExecutionMode(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The internal constructor confines subclasses to this assembly.
		/// </summary>
		internal RequestChangeExecutionMode()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestChangeExecutionModeData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestChangeExecutionMode Create()
		{
			// Both the id and the mode keep the data type's defaults until they are assigned.
			return new RequestChangeExecutionModeData();
		}

		/// <summary>
		/// Create TRequestChangeExecutionModeData instance using fields as parameters.
		/// </summary>
		/// <param name='controlObjectId'>Configuration ID of the Application Object</param>
		/// <param name='executionMode'>Execution mode enum</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestChangeExecutionMode Create(int controlObjectId,ApplicationExecutionMode executionMode)
		{
			// Forwards the id and the mode unchanged. No validation happens here.
			return new RequestChangeExecutionModeData(controlObjectId,executionMode);
		}		
		
		#endregion

		#region Message Properties

		/// <summary>
		/// A const, so readers in other assemblies see a new value only after they are rebuilt.
		/// </summary>
		public const string MessageName = "RequestChangeExecutionMode";

		public string Name
		{
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 14.
		/// </summary>
		public const int MessageId = 14;

		public int Id
		{
			// Always 14 through the constant.
			get { return MessageId; }
		}

		/// <summary>
		/// Returns the message as string aiding debugging puroposes
		/// </summary>
		/// <returns>The message as string.</returns>
		public override string ToString()
		{
	 		// Both formatting flags are passed as true.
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
			// The reference is copied from the factory's static field when the instance is
			// constructed.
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

using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;




namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms
{
	/// <summary>
	/// Interface for the message 'RequestDeactivateApplicationAlarms'.
	/// 
	/// Request that all alarms be deactivated.
	/// </summary>
	[Serializable]
	public abstract class RequestDeactivateApplicationAlarms 
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Abstract methods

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
		/// Configuration ID of the Application Object
		/// </summary>
		public abstract int ControlObjectId
		{
			 // The only target field. There is no AlarmConditionId, so the request covers every
			 // alarm, as the summary says.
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
		protected RequestDeactivateApplicationAlarms(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The internal constructor limits derivation to this assembly.
		/// </summary>
		internal RequestDeactivateApplicationAlarms()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestDeactivateApplicationAlarmsData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestDeactivateApplicationAlarms Create()
		{
			// Leaves the id at the data type's default until it is set.
			return new RequestDeactivateApplicationAlarmsData();
		}


		/// <summary>
		/// Create TRequestDeactivateApplicationAlarmsData instance using mandatory fields 
		/// and fields with default values as parameters.
		/// </summary>
		/// <param name='controlObjectId'>Configuration ID of the Application Object</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestDeactivateApplicationAlarms Create(int controlObjectId)
		{
			// Forwards the id with no check. Contrast the singular request, whose Create also
			// needs an alarm id.
			return new RequestDeactivateApplicationAlarmsData(controlObjectId);
		}		
		
		#endregion

		#region Message Properties

		public string Name
		{
			// MessageName is a const near the end of the class, inlined into any assembly that
			// reads it.
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 8.
		/// </summary>
		public int Id
		{
			// Always 8 through the constant.
			get { return MessageId; }
		}

		/// <summary>
		/// Returns the message as string aiding debugging puroposes
		/// </summary>
		/// <returns>The message as string.</returns>
		public override string ToString()
		{
	 		// Hide and truncate are both true here.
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
			// The reference is copied from the factory's static field at construction.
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
		public const string MessageName = "RequestDeactivateApplicationAlarms";

		/// <summary>
		/// Message ID.
		/// </summary>
		public const int MessageId = 8;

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

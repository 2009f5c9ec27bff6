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
	/// Interface for the message 'RequestDeactivateApplicationAlarm'.
	/// 
	/// Request that an alarm be deactivated.
	/// </summary>
	[Serializable]
	public abstract class RequestDeactivateApplicationAlarm 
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
			 // There is no ControlObjectType field, so this id is the only reference to the
			 // application.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// A value that uniquely identifies the alarm
		/// </summary>
		public abstract int AlarmConditionId
		{
			 // Selects one alarm. Compare RequestDeactivateApplicationAlarms, which has no such
			 // field and deactivates all alarms.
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
		protected RequestDeactivateApplicationAlarm(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The internal constructor keeps subclasses inside this assembly.
		/// </summary>
		internal RequestDeactivateApplicationAlarm()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestDeactivateApplicationAlarmData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestDeactivateApplicationAlarm Create()
		{
			// Both ids keep the data type's defaults.
			return new RequestDeactivateApplicationAlarmData();
		}

		/// <summary>
		/// Create TRequestDeactivateApplicationAlarmData instance using fields as parameters.
		/// </summary>
		/// <param name='controlObjectId'>Configuration ID of the Application Object</param>
		/// <param name='alarmConditionId'>A value that uniquely identifies the alarm</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestDeactivateApplicationAlarm Create(int controlObjectId,int alarmConditionId)
		{
			// Field for field this matches the activate request. Only MessageName and MessageId
			// differ, 7 here against 6 there.
			return new RequestDeactivateApplicationAlarmData(controlObjectId,alarmConditionId);
		}		
		
		#endregion

		#region Message Properties

		public string Name
		{
			// MessageName is a const declared at the end of the class, with its value inlined into
			// other assemblies.
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 7.
		/// </summary>
		public int Id
		{
			// Always 7 through the constant.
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
			// Captured from the factory's static field at construction time.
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
		public const string MessageName = "RequestDeactivateApplicationAlarm";

		/// <summary>
		/// Message ID.
		/// </summary>
		public const int MessageId = 7;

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

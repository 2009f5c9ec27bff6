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
	/// Interface for the message 'RequestActivateApplicationAlarm'.
	/// 
	/// Request that an alarm be activated.
	/// </summary>
	[Serializable]
	public abstract class RequestActivateApplicationAlarm 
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
			 // Alarm requests have no ControlObjectType at all. The id alone names the
			 // application.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// A value that uniquely identifies the alarm
		/// </summary>
		public abstract int AlarmConditionId
		{
			 // Paired with ControlObjectId. Both are forwarded by the two-argument Create.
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
		protected RequestActivateApplicationAlarm(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The internal constructor restricts derivation to this assembly.
		/// </summary>
		internal RequestActivateApplicationAlarm()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestActivateApplicationAlarmData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestActivateApplicationAlarm Create()
		{
			// Both ids keep the data type's defaults until assigned.
			return new RequestActivateApplicationAlarmData();
		}

		/// <summary>
		/// Create TRequestActivateApplicationAlarmData instance using fields as parameters.
		/// </summary>
		/// <param name='controlObjectId'>Configuration ID of the Application Object</param>
		/// <param name='alarmConditionId'>A value that uniquely identifies the alarm</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestActivateApplicationAlarm Create(int controlObjectId,int alarmConditionId)
		{
			// Same shape as the deactivate request. Only MessageName and MessageId tell the two
			// apart, so calling the wrong type's Create sends the opposite request.
			return new RequestActivateApplicationAlarmData(controlObjectId,alarmConditionId);
		}		
		
		#endregion

		#region Message Properties

		public string Name
		{
			// MessageName is a const declared near the end of the class and inlined into readers.
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 6.
		/// </summary>
		public int Id
		{
			// Always 6 through the constant.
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

		/// <summary>
		/// Message name for debugging
		/// </summary>
		public const string MessageName = "RequestActivateApplicationAlarm";

		/// <summary>
		/// Message ID.
		/// </summary>
		public const int MessageId = 6;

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

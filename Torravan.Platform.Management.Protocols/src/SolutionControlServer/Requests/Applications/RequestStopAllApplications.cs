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
	/// Interface for the message 'RequestStopAllApplications'.
	/// 
	/// Stop all applications for all Hosts at all Locations.
	/// </summary>
	[Serializable]
	public abstract class RequestStopAllApplications 
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Abstract methods

		/// <summary>
		/// Control object type
		/// </summary>
		protected abstract ControlObjectType ControlObjectType
		{
			 // Protected, so no caller can set it. Nothing else in this request names a target
			 // object.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Optional user data.
		/// </summary>
		public abstract int ReferenceId
		{
			 // This is the only public field, so there is no Create overload with parameters.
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
		protected RequestStopAllApplications(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The internal constructor means only this assembly can derive.
		/// </summary>
		internal RequestStopAllApplications()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestStopAllApplicationsData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestStopAllApplications Create()
		{
			// The only factory. ReferenceId is set afterwards if wanted.
			return new RequestStopAllApplicationsData();
		}
		
		#endregion

		#region Message Properties

		public string Name
		{
			// MessageName is declared as a const near the end of the class. Its value is inlined
			// into referencing assemblies.
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 22.
		/// </summary>
		public int Id
		{
			// Always 22 through the constant. The property is non-virtual.
			get { return MessageId; }
		}

		/// <summary>
		/// Returns the message as string aiding debugging puroposes
		/// </summary>
		/// <returns>The message as string.</returns>
		public override string ToString()
		{
	 		// Hide and truncate are both fixed to true here.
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
			// The description is captured from the factory's static field at construction.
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
		public const string MessageName = "RequestStopAllApplications";

		/// <summary>
		/// Message ID.
		/// </summary>
		public const int MessageId = 22;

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

using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;




namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests
{
	/// <summary>
	/// Interface for the message 'RequestUnsubscribe'.
	/// 
	/// Request the Solution Control Server to unsubscribe from receiving status information about a particular control object.
	/// </summary>
	[Serializable]
	public abstract class RequestUnsubscribe 
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Abstract methods

		/// <summary>
		/// User data (optional)
		/// </summary>
		public abstract int ReferenceId
		{
			 // ReferenceId is not a Create parameter. Assign it afterwards if it is needed.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Type of control object
		/// </summary>
		public abstract ControlObjectType ControlObjectType
		{
			 // ControlObjectType is public here, as in RequestSubscribe, so the caller picks the
			 // kind of object to stop hearing about.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// ID of the control object
		/// </summary>
		public abstract int ControlObjectId
		{
			 // This is read together with ControlObjectType. Both go into the two-argument Create.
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
		protected RequestUnsubscribe(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The constructor is internal, so derivation is limited to this assembly. Callers use
		/// Create or deserialization.
		/// </summary>
		internal RequestUnsubscribe()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestUnsubscribeData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestUnsubscribe Create()
		{
			// Produces an instance with nothing assigned. Every field keeps the data type's
			// default.
			return new RequestUnsubscribeData();
		}

		/// <summary>
		/// Create TRequestUnsubscribeData instance using fields as parameters.
		/// </summary>
		/// <param name='controlObjectType'>Type of control object</param>
		/// <param name='controlObjectId'>ID of the control object</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestUnsubscribe Create(ControlObjectType controlObjectType,int controlObjectId)
		{
			// Forwards both values unchecked. An undefined enum value cast from an int is not
			// rejected here.
			return new RequestUnsubscribeData(controlObjectType,controlObjectId);
		}		
		
		#endregion

		#region Message Properties

		/// <summary>
		/// Const values are inlined into referencing assemblies, so a change here only reaches
		/// callers that are recompiled.
		/// </summary>
		public const string MessageName = "RequestUnsubscribe";

		public string Name
		{
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 16.
		/// </summary>
		public const int MessageId = 16;

		/// <summary>
		/// Always 16 for every instance, because the property is non-virtual and reads the
		/// constant.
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
	 		// Hide and truncate are both fixed to true in this override.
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
			// Returns null until a derived type sets end_point. The property is virtual, so a
			// subclass may also supply it another way.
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
			// The reference is taken from the factory's static field when the instance is
			// constructed, not on each read.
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
			// This is 0 unless a derived type assigns protId.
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

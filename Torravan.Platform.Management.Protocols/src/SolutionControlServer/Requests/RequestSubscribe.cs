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
	/// Interface for the message 'RequestSubscribe'.
	/// 
	/// Request the Solution Control Server to subscribe for status events.
	/// </summary>
	[Serializable]
	public abstract class RequestSubscribe 
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Abstract methods

		/// <summary>
		/// User data (optional)
		/// </summary>
		public abstract int ReferenceId
		{
			 // ReferenceId is not a parameter of either Create overload. Set it on the returned
			 // instance when it is wanted.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Type of control object
		/// </summary>
		public abstract ControlObjectType ControlObjectType
		{
			 // This request makes ControlObjectType public and settable, so the caller chooses
			 // which kind of object ControlObjectId refers to.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// ID of the control object
		/// </summary>
		public abstract int ControlObjectId
		{
			 // This is read together with ControlObjectType. That pair is why the two-argument
			 // Create takes both.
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
		protected RequestSubscribe(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The constructor is internal, so only types in this assembly can derive. Outside code
		/// gets instances from Create or from deserialization.
		/// </summary>
		internal RequestSubscribe()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestSubscribeData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestSubscribe Create()
		{
			// Returns the concrete data type with no fields assigned. Any field left alone keeps
			// that type's default.
			return new RequestSubscribeData();
		}

		/// <summary>
		/// Create TRequestSubscribeData instance using fields as parameters.
		/// </summary>
		/// <param name='controlObjectType'>Type of control object</param>
		/// <param name='controlObjectId'>ID of the control object</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestSubscribe Create(ControlObjectType controlObjectType,int controlObjectId)
		{
			// The arguments are passed straight through. Nothing here checks the id or the enum
			// value.
			return new RequestSubscribeData(controlObjectType,controlObjectId);
		}		
		
		#endregion

		#region Message Properties

		/// <summary>
		/// A const is copied into every assembly that reads it at compile time. Changing it means
		/// rebuilding those callers too.
		/// </summary>
		public const string MessageName = "RequestSubscribe";

		public string Name
		{
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 15.
		/// </summary>
		public const int MessageId = 15;

		/// <summary>
		/// Returns the constant, so every instance reports 15 whatever its runtime subclass. The
		/// property is not virtual.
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
	 		// The parameterless override always passes hide and truncate as true. Call the
	 		// two-flag overload for any other combination.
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
			// This is null unless a derived type assigns end_point, because nothing in this class
			// sets it.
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
			// The field initializer copies the factory's static reference when an instance is
			// constructed. Instances built before that static is reassigned keep the old object.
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
			// This stays 0, the int default, unless a derived type assigns protId.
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

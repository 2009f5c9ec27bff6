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
	/// Interface for the message 'RequestStopApplicationGracefully'.
	/// 
	/// Stops the specified application by first issuing a graceful shutdown request to the application.
	/// </summary>
	[Serializable]
	public abstract class RequestStopApplicationGracefully 
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Abstract methods

		/// <summary>
		/// Optional user data.
		/// </summary>
		public abstract int ReferenceId
		{
			 // Not a Create parameter. Assign it afterwards if needed.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Control object type
		/// </summary>
		protected abstract ControlObjectType ControlObjectType
		{
			 // Protected, so only derived types can set it. Neither factory accepts it.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// Configuration ID of the Application Object
		/// </summary>
		public abstract int ControlObjectId
		{
			 // This id alone is the mandatory field, which is why the one-argument Create takes
			 // only it.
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
		protected RequestStopApplicationGracefully(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The internal constructor restricts derivation to this assembly.
		/// </summary>
		internal RequestStopApplicationGracefully()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestStopApplicationGracefullyData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestStopApplicationGracefully Create()
		{
			// Leaves the id at the data type's default until it is assigned.
			return new RequestStopApplicationGracefullyData();
		}


		/// <summary>
		/// Create TRequestStopApplicationGracefullyData instance using mandatory fields 
		/// and fields with default values as parameters.
		/// </summary>
		/// <param name='controlObjectId'>Configuration ID of the Application Object</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestStopApplicationGracefully Create(int controlObjectId)
		{
			// Forwards the id without a range check.
			return new RequestStopApplicationGracefullyData(controlObjectId);
		}		
		
		#endregion

		#region Message Properties

		/// <summary>
		/// A const inlined into referencing assemblies, so changing it needs those rebuilt.
		/// </summary>
		public const string MessageName = "RequestStopApplicationGracefully";

		public string Name
		{
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 24.
		/// </summary>
		public const int MessageId = 24;

		public int Id
		{
			// Always 24 through the constant. The property is non-virtual.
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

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
	/// Interface for the message 'RequestRetrieveEnvironment'.
	/// 
	/// Retrieve environment
	/// </summary>
	[Serializable]
	public abstract class RequestRetrieveEnvironment 
		: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Abstract methods

		/// <summary>
		/// User data (optional).
		/// </summary>
		public abstract int ReferenceId
		{
			 // Not a Create parameter.
			 get; 
			 set; 
		}
			
		/// <summary>
		/// User data for the request
		/// </summary>
		public abstract KeyValueCollection RequestData
		{
			 // This is the only field the one-argument Create takes.
			 get; 
			 set; 
		}
		
		/// <summary>
		/// Protected and absent from both Create overloads. No public property exposes it, so only
		/// derived types read or write it.
		/// </summary>
		protected abstract KeyValueCollection XkvData
		{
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
		protected RequestRetrieveEnvironment(SerializationInfo info,
					StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

		#region Base constructor

		/// <summary>
		/// The internal constructor keeps derivation inside this assembly.
		/// </summary>
		internal RequestRetrieveEnvironment()
			: base()
		{
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Create TRequestRetrieveEnvironmentData instance via factory.
		/// </summary>
		/// <returns>A new empty message instance.</returns>
		public static RequestRetrieveEnvironment Create()
		{
			// RequestData keeps the data type's default until it is assigned.
			return new RequestRetrieveEnvironmentData();
		}

		/// <summary>
		/// Create TRequestRetrieveEnvironmentData instance using fields as parameters.
		/// </summary>
		/// <param name='requestData'>User data for the request</param>
		/// <returns>A new initialized message instance</returns>
		public static RequestRetrieveEnvironment Create(Torravan.Platform.Commons.Collections.KeyValueCollection requestData)
		{
			// The parameter's fully qualified type is the same KeyValueCollection as the property.
			// The collection reference is forwarded as given.
			return new RequestRetrieveEnvironmentData(requestData);
		}		
		
		#endregion

		#region Message Properties

		/// <summary>
		/// A const inlined into readers in other assemblies, so they need rebuilding after a
		/// change.
		/// </summary>
		public const string MessageName = "RequestRetrieveEnvironment";

		public string Name
		{
			get { return MessageName; }
		}

		/// <summary>
		/// Message ID, for this message its value is 27.
		/// </summary>
		public const int MessageId = 27;

		public int Id
		{
			// Always 27 through the constant.
			get { return MessageId; }
		}

		/// <summary>
		/// Returns the message as string aiding debugging puroposes
		/// </summary>
		/// <returns>The message as string.</returns>
		public override string ToString()
		{
	 		// Hide and truncate are both true in this override.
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
			// Copied from the factory's static field when the instance is constructed.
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

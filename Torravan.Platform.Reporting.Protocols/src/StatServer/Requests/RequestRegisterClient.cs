/*
 * Defines the internal abstract request that registers a client, under message id 1024. It carries
 * a protocol name, a library internal version, a client name, a client id and a KeyValueCollection
 * of capabilities. Like the unregister request, and unlike the other requests here, it declares no
 * ReferenceId. The Create overloads return RequestRegisterClientData, with either all five values
 * or everything except capabilities. This base fixes the name and id and provides the endpoint,
 * the protocol id and the protocol description captured from StatServerProtocolFactory.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	internal abstract class RequestRegisterClient : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestRegisterClient Create()
		{
			return new RequestRegisterClientData();
		}

		
		public static RequestRegisterClient Create(string protocolName, Int32 libraryInternalVersion, string clientName, Int32 clientId, KeyValueCollection clientCapabilities)
		{
			return new RequestRegisterClientData(protocolName, libraryInternalVersion, clientName, clientId, clientCapabilities);
		}

		
		/// <summary>
		/// This four-argument form omits client capabilities and leaves that collection to the
		/// concrete constructor.
		/// </summary>
		public static RequestRegisterClient Create(string protocolName, Int32 libraryInternalVersion, string clientName, Int32 clientId)
		{
			return new RequestRegisterClientData(protocolName, libraryInternalVersion, clientName, clientId);
		}

		
		public const string MessageName = "RequestRegisterClient";

		
		public const Int32 MessageId = 1024;
		protected Endpoint end_point;
		protected int protId;

		public abstract string ProtocolName { get;set; }

		
		public abstract Int32 LibraryInternalVersion { get;set; }

		
		public abstract string ClientName { get;set; }

		
		public abstract Int32 ClientId { get;set; }

		
		public abstract KeyValueCollection ClientCapabilities { get;set; }

		
		/// <summary>
		/// Initialized for each instance at construction from the factory's static description.
		/// </summary>
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// The constructor is internal, which keeps derivation inside this assembly.
		/// </summary>
		internal
		RequestRegisterClient()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestRegisterClient Message definition implementation

		

		public string Name
		{
			get { return MessageName; }
		}

		
		public int Id
		{
			get { return MessageId; }
		}

		
		/// <summary>
		/// Passes true for both hide and truncate.
		/// </summary>
		public override string ToString()
		{
			return ToString(true, true);
		}

		
		public virtual Endpoint Endpoint
		{
			get { return end_point; }
		}

		
		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		} 

		
		public int ProtocolId
		{
			get { return protId; }
		} 

		#endregion
		#endregion
	}
}

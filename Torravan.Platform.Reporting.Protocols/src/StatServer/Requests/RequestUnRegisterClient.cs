/*
 * Defines the internal abstract request that unregisters a client, under message id 1035. It
 * carries only a protocol name, a library internal version and a client name, with no client id,
 * capabilities or ReferenceId. Create returns RequestUnRegisterClientData, either empty or with
 * all three values. This base class fixes the name and id and provides the endpoint, the protocol
 * id and a protocol description for each instance from StatServerProtocolFactory.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests
{
	using System;

	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	internal abstract class RequestUnRegisterClient : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
		public static RequestUnRegisterClient Create()
		{
			return new RequestUnRegisterClientData();
		}

		
		/// <summary>
		/// This is the only overload with arguments, and it sets all three fields, so there is no
		/// partial form as there is for the register request.
		/// </summary>
		public static RequestUnRegisterClient Create(string protocolName, Int32 libraryInternalVersion, string clientName)
		{
			return new RequestUnRegisterClientData(protocolName, libraryInternalVersion, clientName);
		}

		
		public const string MessageName = "RequestUnRegisterClient";

		
		public const Int32 MessageId = 1035;
		protected Endpoint end_point;
		protected int protId;

		public abstract string ProtocolName { get;set; }

		
		public abstract Int32 LibraryInternalVersion { get;set; }

		
		public abstract string ClientName { get;set; }

		
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		internal
		RequestUnRegisterClient()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestUnRegisterClient Message definition implementation

		

		public string Name
		{
			get { return MessageName; }
		}

		
		public int Id
		{
			get { return MessageId; }
		}

		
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

		
		/// <summary>
		/// Returns protId, which is 0 until a derived type assigns it.
		/// </summary>
		public int ProtocolId
		{
			get { return protId; }
		} 

		#endregion
		#endregion
	}
}

/*
 * Defines the abstract request that opens a data stream, carrying a tag and a DataStreamInfo
 * description, under message id 1040. Instances come from the Create overloads, which return
 * RequestDataStreamOpenData. This base supplies the constant name and id, the protected endpoint
 * and protocol id fields read by the Endpoint and ProtocolId properties, and the protocol
 * description taken from StatServerProtocolFactory when each instance is built.
 */
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream
{
	using System;

	using Torravan.Platform.Commons.Protocols;

	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Protocols.Internal.Custom;

	

	[Serializable]
	public abstract class RequestDataStreamOpen : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		
	    public static RequestDataStreamOpen Create()
		{
			return new RequestDataStreamOpenData();
		}

		
	    public static RequestDataStreamOpen Create(Int32 tag, Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream.DataStreamInfo streamInfo)
		{
			return new RequestDataStreamOpenData(tag, streamInfo);
		}

		
		public const string MessageName = "RequestDataStreamOpen";

		
		public const Int32 MessageId = 1040;
		protected Endpoint end_point;
		protected int protId;

		public abstract Int32 ReferenceId { get;set; }

		
		public abstract Int32 Tag { get;set; }

		
		/// <summary>
		/// The type is written with the full namespace of the data-stream event types rather than
		/// brought in through a using directive.
		/// </summary>
		public abstract Torravan.Platform.Reporting.Protocols.StatServer.Events.Datastream.DataStreamInfo StreamInfo { get;set; }

		
		protected ProtocolDescription protocolDescr = StatServerProtocolFactory.protocolDescription;

		
		public abstract object this[string name]
		{get;set;}

		
		
		public abstract bool Contains(string name);

		
		public abstract string ToString(bool hide, bool truncate);

		/// <summary>
		/// The constructor is internal, so subclasses stay inside this assembly and public callers
		/// must go through Create.
		/// </summary>
		internal
		RequestDataStreamOpen()
		{
		}
	
		#region	Message fields names implementation

		
		#region	RequestDataStreamOpen Message definition implementation

		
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

		
		/// <summary>
		/// This property is virtual, so a derived type may supply its own endpoint. The base
		/// version returns end_point, which holds null until something assigns it.
		/// </summary>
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

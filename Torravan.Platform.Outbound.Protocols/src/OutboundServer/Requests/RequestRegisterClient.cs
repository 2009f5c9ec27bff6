using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using System;

namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests
{
	/// <summary>
    /// This message is sent by Outbound Contact Server Client as part of registration process.
	/// </summary>
	[Serializable]
	internal abstract class RequestRegisterClient : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestRegisterClient";
		/// <summary>
		/// The message id identifies this message type in the protocol and is returned by Id. Ids
		/// run from 6 up to 11 across these request classes.
		/// </summary>
		public const int MessageId = 6;

		internal RequestRegisterClient()
		{
		}

		/// <summary>
		/// UpdateReference is implementation of IReferenceable interface
		/// </summary>
		public abstract int ReferenceId
		{
			get;
			set;
		}

		public abstract string LibraryProtocol
		{
			get;
			set;
		}

		public abstract KeyValueCollection RequestProperties
		{
			get;
			set;
		}

		/// <summary>
		/// This property provides dynamic access (read or write) to protocol fields
		/// </summary>
		public abstract object this[string name]
		{
			get;
			set;
		}

		/// <summary>
		/// Checks if the message contains the specified protocol field
		/// </summary>
		public abstract bool Contains(string name);

		public override string ToString()
		{
			return ToString(true, true);
		}


		public static RequestRegisterClient Create()
		{
			RequestRegisterClient instance = new RequestRegisterClientData();
			return instance;
		}

		/// <summary>
		/// OSRegHandler calls this overload with the protocol version string as libraryProtocol and
		/// the registration key/value list as requestProperties.
		/// </summary>
		public static RequestRegisterClient Create(String libraryProtocol, KeyValueCollection requestProperties)
		{
			RequestRegisterClient instance = new RequestRegisterClientData(libraryProtocol, requestProperties);
			return instance;
		}

		public static RequestRegisterClient Create(String libraryProtocol)
		{
			RequestRegisterClient instance = new RequestRegisterClientData(libraryProtocol);
			return instance;
		}

		public abstract String ToString(bool hide, bool truncate);

		protected Endpoint end_point;

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		protected int protId;

		/// <summary>
		/// Every instance gets the shared outbound server protocol description when it is
		/// constructed.
		/// </summary>
		protected ProtocolDescription protocolDescr = OutboundServerProtocolFactory.protocolDescription;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}

		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}

		public int Id
		{
			get
			{
				return MessageId;
			}
		}

		public string Name
		{
			get
			{
				return MessageName;
			}
		}
	} // class RequestRegisterClient
} // namespace Torravan.Platform.Outbound.Protocols.OutboundServer.Requests

/*
 * Defines the assembly-internal abstract request with id 3 that carries a client's identity and
 * credentials. These are the client type and name, the user name and password, the current and old
 * protocol versions, a client password, an encoding, a KerberosTicket and a GSSToken. The Create
 * overloads return the concrete RequestRegisterClientData subclass. This base fixes the message
 * name and id and exposes the endpoint, protocol id and protocol description. Compiler warning
 * 1591, raised for public members without XML documentation, is suppressed for the file and
 * restored at its end.
 */
#pragma warning disable 1591
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity
{
    using System;

    using Torravan.Platform.Configuration.Protocols.Types;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;
    using Torravan.Platform.Commons.Collections;

    [Serializable]
    internal abstract class RequestRegisterClient : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants and fields

        public const string MessageName = "RequestRegisterClient";
		public const int MessageId = 3;
		/// <summary>
		/// The field is protected and never assigned in this class, so Endpoint returns the field's
		/// default until a derived class sets it.
		/// </summary>
		protected Endpoint end_point;
        protected int protId;
		#endregion

        public abstract int ReferenceId { get; set; }
		public abstract int ClientType { get; set; }
		public abstract string ClientName { get; set; }
		public abstract string UserName { get; set; }
		public abstract string UserPassword { get; set; }
		public abstract string ProtocolVersion { get; set; }
		public abstract string OldProtocolVersion { get; set; }
		public abstract string ClientPassword { get; set; }
		public abstract int ClientEncoding { get; set; }
		public abstract string KerberosTicket { get; set; }
		public abstract string GSSToken { get; set; }
		public abstract object this[string name]{ get; set; }
		public abstract bool Contains(string name);
		public abstract new string ToString(bool hide, bool truncate);

		#region Constructors

		internal RequestRegisterClient()
		{
		}
		public static RequestRegisterClient Create() { return new RequestRegisterClientData(); }
		public static RequestRegisterClient Create(int clientType, string clientName, string userName, string userPassword, string protocolVersion, string oldProtocolVersion, string clientPassword, int clientEncoding, string kerberosTicket, string gSSToken) { return new RequestRegisterClientData(clientType, clientName, userName, userPassword, protocolVersion, oldProtocolVersion, clientPassword, clientEncoding, kerberosTicket, gSSToken); }
		/// <summary>
		/// This overload takes only the first five values; what OldProtocolVersion, ClientPassword,
		/// ClientEncoding, KerberosTicket and GSSToken hold afterwards is left to the subclass
		/// constructor.
		/// </summary>
		public static RequestRegisterClient Create(int clientType, string clientName, string userName, string userPassword, string protocolVersion) { return new RequestRegisterClientData(clientType, clientName, userName, userPassword, protocolVersion); }
        
		#endregion
		public string Name
		{
			get {return MessageName;}
		}

		public int Id
		{
			// Id returns the literal 3, which equals MessageId; a change to the id has to be made
			// in both places or the two will disagree.
			get {return 3;}
		}

		public override string ToString()
		{
			return ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get {return end_point;}
		}

		protected ProtocolDescription protocolDescr = ConfServerProtocolFactory.protocolDescription;
		public ProtocolDescription ProtocolDescription
		{
			get {return protocolDescr;}
		}
		
		public int ProtocolId
		{
			get {return protId;}
		}
	}
}
#pragma warning restore 1591

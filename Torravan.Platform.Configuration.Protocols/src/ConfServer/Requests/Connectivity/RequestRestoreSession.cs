/*
 * Defines the assembly-internal abstract request with id 40 that carries the client and user
 * fields of RequestRegisterClient plus a SessionId, but not its encoding, KerberosTicket or
 * GSSToken. Instances come only from the Create overloads, which return the concrete
 * RequestRestoreSessionData subclass. This base reports the fixed name and id and holds the
 * endpoint, the protocol id and the protocol description.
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
    internal abstract class RequestRestoreSession : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants and fields

        public const string MessageName = "RequestRestoreSession";
		public const int MessageId = 40;
		protected Endpoint end_point;
        /// <summary>
        /// The field is protected and not written in this class, so ProtocolId reads 0 until a
        /// derived class assigns it.
        /// </summary>
        protected int protId;
		#endregion

        public abstract int ReferenceId { get; set; }
		public abstract int ClientType { get; set; }
		public abstract string ClientName { get; set; }
		public abstract string UserName { get; set; }
		public abstract string UserPassword { get; set; }
		public abstract string ProtocolVersion { get; set; }
		public abstract int SessionId { get; set; }
		public abstract string OldProtocolVersion { get; set; }
		public abstract string ClientPassword { get; set; }
		public abstract object this[string name]{ get; set; }
		public abstract bool Contains(string name);
		public abstract new string ToString(bool hide, bool truncate);

		#region Constructors

		internal RequestRestoreSession()
		{
		}
		public static RequestRestoreSession Create() { return new RequestRestoreSessionData(); }
		public static RequestRestoreSession Create(int clientType, string clientName, string userName, string userPassword, string protocolVersion, int sessionId, string oldProtocolVersion, string clientPassword) { return new RequestRestoreSessionData(clientType, clientName, userName, userPassword, protocolVersion, sessionId, oldProtocolVersion, clientPassword); }
		/// <summary>
		/// This shorter overload omits oldProtocolVersion and clientPassword, so what those
		/// properties hold comes from the subclass constructor.
		/// </summary>
		public static RequestRestoreSession Create(int clientType, string clientName, string userName, string userPassword, string protocolVersion, int sessionId) { return new RequestRestoreSessionData(clientType, clientName, userName, userPassword, protocolVersion, sessionId); }
        
		#endregion
		public string Name
		{
			get {return MessageName;}
		}

		public int Id
		{
			get {return MessageId;}
		}

		public override string ToString()
		{
			return ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get {return end_point;}
		}

		/// <summary>
		/// The field is protected and not readonly, so a subclass may replace it for one instance;
		/// ProtocolDescription returns whatever the field currently holds.
		/// </summary>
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

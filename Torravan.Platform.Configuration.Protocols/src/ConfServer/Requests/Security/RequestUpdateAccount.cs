/*
 * Defines the abstract request with id 32 that carries two XDocuments, an ApplicationId and an
 * AccountId. The Create overloads return RequestUpdateAccountData, and this base supplies the
 * fixed name and id, the default string form, the endpoint and the protocol data.
 */
#pragma warning disable 1591
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Security
{
    using System;
    using System.Xml.Linq;

    using Torravan.Platform.Configuration.Protocols.Types;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;
    using Torravan.Platform.Commons.Collections;

    [Serializable]
    public abstract class RequestUpdateAccount : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants and fields

        public const string MessageName = "RequestUpdateAccount";
		public const int MessageId = 32;
		/// <summary>
		/// Not assigned in this class, so ProtocolId returns 0 until a derived class writes the
		/// field.
		/// </summary>
		protected Endpoint end_point;
        protected int protId;
		#endregion

        public abstract int ReferenceId { get; set; }
		public abstract XDocument ApplicationId { get; set; }
		public abstract XDocument AccountId { get; set; }
		public abstract object this[string name]{ get; set; }
		public abstract bool Contains(string name);
		public abstract new string ToString(bool hide, bool truncate);

		#region Constructors

		internal RequestUpdateAccount()
		{
		}
		public static RequestUpdateAccount Create() { return new RequestUpdateAccountData(); }
		/// <summary>
		/// Both documents are required and are passed on in the order applicationId, accountId.
		/// </summary>
		public static RequestUpdateAccount Create(XDocument applicationId, XDocument accountId) { return new RequestUpdateAccountData(applicationId, accountId); }
        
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
		/// The field is protected and not readonly; a subclass may replace the description for a
		/// single instance.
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

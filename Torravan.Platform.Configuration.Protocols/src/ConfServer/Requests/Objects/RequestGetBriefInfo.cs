/*
 * Defines the abstract request with id 28 that carries an ObjectType and a KeyValueCollection
 * filter. It has the same fields as RequestReadObjects and differs from it only in its name and
 * id. Create returns the concrete RequestGetBriefInfoData, and this base adds the name, id, string
 * form, endpoint and protocol data.
 */
#pragma warning disable 1591
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects
{
    using System;

    using Torravan.Platform.Configuration.Protocols.Types;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;
    using Torravan.Platform.Commons.Collections;

    [Serializable]
    public abstract class RequestGetBriefInfo : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants and fields

        public const string MessageName = "RequestGetBriefInfo";
		public const int MessageId = 28;
		protected Endpoint end_point;
        protected int protId;
		#endregion

        public abstract int ReferenceId { get; set; }
		public abstract int ObjectType { get; set; }
		public abstract KeyValueCollection Filter { get; set; }
		/// <summary>
		/// Gives access to the message's attributes by name; the lookup itself, and Contains, are
		/// implemented by the subclass.
		/// </summary>
		public abstract object this[string name]{ get; set; }
		public abstract bool Contains(string name);
		public abstract new string ToString(bool hide, bool truncate);

		#region Constructors

		internal RequestGetBriefInfo()
		{
		}
		public static RequestGetBriefInfo Create() { return new RequestGetBriefInfoData(); }
		/// <summary>
		/// There is no one-argument overload, so a caller supplies both values here or uses
		/// Create() and sets them through the properties.
		/// </summary>
		public static RequestGetBriefInfo Create(int objectType, KeyValueCollection filter) { return new RequestGetBriefInfoData(objectType, filter); }
        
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
		/// Each instance is initialised from the static
		/// ConfServerProtocolFactory.protocolDescription when it is constructed, so it holds the
		/// reference that field had at that moment.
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

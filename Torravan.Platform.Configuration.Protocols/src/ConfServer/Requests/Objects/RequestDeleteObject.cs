/*
 * Defines the abstract request with id 9 that names its target by an ObjectType and a Dbid, with
 * an optional KeyValueCollection of parameters and no XDocument payload. Instances are built only
 * through the Create overloads, which return RequestDeleteObjectData. This base provides the fixed
 * name and id, the string form, the endpoint and the protocol data.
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
    public abstract class RequestDeleteObject : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants and fields

        public const string MessageName = "RequestDeleteObject";
		public const int MessageId = 9;
		/// <summary>
		/// A derived class assigns this field; Endpoint is virtual, so a subclass may also override
		/// how the endpoint is read.
		/// </summary>
		protected Endpoint end_point;
        protected int protId;
		#endregion

        public abstract int ReferenceId { get; set; }
		public abstract int ObjectType { get; set; }
		public abstract int Dbid { get; set; }
		public abstract KeyValueCollection Parameters { get; set; }
		public abstract object this[string name]{ get; set; }
		public abstract bool Contains(string name);
		public abstract new string ToString(bool hide, bool truncate);

		#region Constructors

		internal RequestDeleteObject()
		{
		}
		public static RequestDeleteObject Create() { return new RequestDeleteObjectData(); }
		public static RequestDeleteObject Create(int objectType, int dbid, KeyValueCollection parameters) { return new RequestDeleteObjectData(objectType, dbid, parameters); }
		/// <summary>
		/// This overload has no parameters argument; the subclass constructor decides what
		/// Parameters holds afterwards.
		/// </summary>
		public static RequestDeleteObject Create(int objectType, int dbid) { return new RequestDeleteObjectData(objectType, dbid); }
        
		#endregion
		public string Name
		{
			get {return MessageName;}
		}

		public int Id
		{
			// Id returns the literal 9, which matches MessageId; changing the id means editing
			// both.
			get {return 9;}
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

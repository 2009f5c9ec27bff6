/*
 * Defines the abstract request with id 7 that carries an object type, the object itself as an
 * XDocument and a KeyValueCollection of parameters. The Create overloads hand back the concrete
 * RequestCreateObjectData subclass, and the internal constructor keeps derivation inside this
 * assembly. This base supplies the name, id, default string form, endpoint and protocol data.
 */
#pragma warning disable 1591
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects
{
    using System;
    using System.Xml.Linq;

    using Torravan.Platform.Configuration.Protocols.Types;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;
    using Torravan.Platform.Commons.Collections;

    [Serializable]
    public abstract class RequestCreateObject : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants and fields

        public const string MessageName = "RequestCreateObject";
		public const int MessageId = 7;
		protected Endpoint end_point;
        protected int protId;
		#endregion

        public abstract int ReferenceId { get; set; }
		public abstract int ObjectType { get; set; }
		public abstract XDocument ConfObject { get; set; }
		public abstract KeyValueCollection Parameters { get; set; }
		public abstract object this[string name]{ get; set; }
		public abstract bool Contains(string name);
		public abstract new string ToString(bool hide, bool truncate);

		#region Constructors

		internal RequestCreateObject()
		{
		}
		public static RequestCreateObject Create() { return new RequestCreateObjectData(); }
		public static RequestCreateObject Create(int objectType, XDocument confObject, KeyValueCollection parameters) { return new RequestCreateObjectData(objectType, confObject, parameters); }
		/// <summary>
		/// The two-argument overload leaves out parameters, so what Parameters holds is up to the
		/// subclass constructor.
		/// </summary>
		public static RequestCreateObject Create(int objectType, XDocument confObject) { return new RequestCreateObjectData(objectType, confObject); }
        
		#endregion
		public string Name
		{
			get {return MessageName;}
		}

		public int Id
		{
			// Id returns the literal 7, kept equal to MessageId by hand; if the id changes, both
			// must change together.
			get {return 7;}
		}

		public override string ToString()
		{
			// This overrides object.ToString, so string formatting and logging of the message use
			// the two-flag form with both flags set to true.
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

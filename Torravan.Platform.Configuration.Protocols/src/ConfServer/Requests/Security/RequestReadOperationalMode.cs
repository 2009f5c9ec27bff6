/*
 * Defines the abstract request with id 38 that has no payload beyond a ReferenceId. Only the
 * parameterless Create exists, and it returns RequestReadOperationalModeData. This base supplies
 * the fixed name and id, the string form, the endpoint and the protocol data.
 */
#pragma warning disable 1591
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Security
{
    using System;

    using Torravan.Platform.Configuration.Protocols.Types;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;
    using Torravan.Platform.Commons.Collections;

    [Serializable]
    public abstract class RequestReadOperationalMode : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants and fields

        public const string MessageName = "RequestReadOperationalMode";
		public const int MessageId = 38;
		protected Endpoint end_point;
        protected int protId;
		#endregion

        public abstract int ReferenceId { get; set; }
		public abstract object this[string name]{ get; set; }
		public abstract bool Contains(string name);
		public abstract new string ToString(bool hide, bool truncate);

		#region Constructors

		internal RequestReadOperationalMode()
		{
		}
		/// <summary>
		/// There are no arguments because the request carries no fields to set.
		/// </summary>
		public static RequestReadOperationalMode Create() { return new RequestReadOperationalModeData(); }
        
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
			// Returns the protected field, which this class never assigns, so the value is the
			// field's default until a subclass sets it.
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

/*
 * Defines the abstract request with id 41 that carries a SessionId and an UnsolisitedEventNumber.
 * Callers cannot derive from it outside this assembly, so they obtain instances from the Create
 * factories, which return the concrete RequestHistoryLogData subclass. This base supplies the
 * fixed name and id, the default string form, the endpoint and the protocol data.
 */
#pragma warning disable 1591
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity
{
    using System;

    using Torravan.Platform.Configuration.Protocols.Types;

    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;
    using Torravan.Platform.Commons.Collections;

    /// <summary>
    /// Marked serializable so that the runtime's serializers can write an instance along with its
    /// fields, including the endpoint and protocol id held here.
    /// </summary>
    [Serializable]
    public abstract class RequestHistoryLog : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		#region Constants and fields

        public const string MessageName = "RequestHistoryLog";
		public const int MessageId = 41;
		protected Endpoint end_point;
        protected int protId;
		#endregion

        public abstract int ReferenceId { get; set; }
		public abstract int SessionId { get; set; }
		public abstract int UnsolisitedEventNumber { get; set; }
		protected abstract bool IsHistoryLog { get; set; }
		public abstract object this[string name]{ get; set; }
		public abstract bool Contains(string name);
		public abstract new string ToString(bool hide, bool truncate);

		#region Constructors

		/// <summary>
		/// The constructor is internal, so only types in this assembly can subclass the request;
		/// everyone else must go through Create.
		/// </summary>
		internal RequestHistoryLog()
		{
		}
		public static RequestHistoryLog Create() { return new RequestHistoryLogData(); }
		public static RequestHistoryLog Create(int sessionId, int unsolisitedEventNumber) { return new RequestHistoryLogData(sessionId, unsolisitedEventNumber); }
        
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
			// The parameterless form always passes true for both hide and truncate; what those
			// flags change in the text is decided by the subclass.
			return ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get {return end_point;}
		}

		/// <summary>
		/// Each new instance copies the reference that
		/// ConfServerProtocolFactory.protocolDescription holds at that moment; reassigning the
		/// static field later does not reach instances that already exist.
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

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Userdata
{
    
    /// <summary>
	/// Remote: Server 
	/// </summary>
	/// <remarks>
	/// This request is used to attach UserData to a call. If UserData already exists in the call it replaces the
	/// existing information.
	/// </remarks>
	[System.Serializable]
    public abstract class RequestAttachUserData: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// The server expects the name "RequestAttachUserData" and 30 together.
		/// </summary>
		public const string MessageName = "RequestAttachUserData";
        public const int MessageId = 30;

       
		/// <summary>
		/// Stays null unless derived code sets it.
		/// </summary>
		protected Endpoint end_point;
		/// <summary>
		/// Reads 0 unless assigned.
		/// </summary>
		protected int protId;

		/// <summary>
		/// Hides the base Name.
		/// </summary>
		public new string Name
		{
			get
			{ 	return MessageName;	}
		}

		/// <summary>
		/// Hides the base Id.
		/// </summary>
		public new int Id
		{
			get
			{
				return MessageId;
			}
		}

		/// <summary>
		/// Returns as String
		/// </summary>
		public override string ToString()
		{
			// Default text hides and truncates, which can hide attached data in logs.
			return ToString(true, true);
		}
		
		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		/// <summary>
		/// Shared factory description.
		/// </summary>
		protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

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

        /// <summary>
        /// Internal, so build instances through Create.
        /// </summary>
        internal RequestAttachUserData() : base() { }


        /// <summary>
        /// Creates a new <b>RequestAttachUserData</b> instance.
        /// </summary>

        public static RequestAttachUserData Create()
        {
            // UserData is unset; attaching replaces data already on the call.
            return new RequestAttachUserDataData();
        }

        /// <summary>
        /// Creates a new <b>RequestAttachUserData</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN, which must be specified for messages that otherwise do
        /// not have a default ConnectionId to specify the message target,
        /// and which is checked against the default ConnectionId if either
        /// it is set, or this key has been specified.
        /// </param>
        /// <param name="connID">
        /// ConnectionID of an original call's DN
        /// </param>
        [System.Obsolete("use other create methods")]
		public static RequestAttachUserData Create(string thisDN, ConnectionId connID)
        {
            // Marked obsolete because it sets no UserData.
            return new RequestAttachUserDataData(thisDN, connID);
        }

        /// <summary>
        /// Preferred form; the given data replaces any data already on the call.
        /// </summary>
        public static RequestAttachUserData Create(string thisDN, ConnectionId connID, KeyValueCollection userData)
        {
            return new RequestAttachUserDataData(thisDN, connID, userData);
        }


        public abstract int ReferenceID { get; set; }

        public abstract string ThisDN { get; set; }

        public abstract ConnectionId ConnID { get; set; }
        public abstract Torravan.Platform.Commons.Collections.KeyValueCollection UserData { get; set; }

		/// <summary>
		/// Keyed access that mirrors the typed properties.
		/// </summary>
		public abstract object this[string name] {get; set; }
		public abstract new bool Contains(string name);
		/// <summary>
		/// Both flags true give the default text form.
		/// </summary>
		public abstract new string ToString(bool hide, bool truncate);
    }
}

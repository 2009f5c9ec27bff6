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
	/// This request is used to add UserData to a call. It is not supported by all switches. There are two types
	/// of data: key-value pairs (UserData, KVList) and strings (ExtendedUserData). If UserData of the appropriate type
	/// already exists in the call, new data is added to or replaces the existing information. Otherwise, this
	/// request creates a new KVList and adds it to the call.
	/// </remarks>
	[System.Serializable]
    public abstract class RequestUpdateUserData: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// The server expects the name "RequestUpdateUserData" and 31 together.
		/// </summary>
		public const string MessageName = "RequestUpdateUserData";
        public const int MessageId = 31;

       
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
			// Default text hides and truncates values.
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
        internal RequestUpdateUserData() : base() { }


        /// <summary>
        /// Creates a new <b>RequestUpdateUserData</b> instance.
        /// </summary>

        public static RequestUpdateUserData Create()
        {
            // UserData is unset; updating adds to or replaces existing keys, unlike attach.
            return new RequestUpdateUserDataData();
        }

        /// <summary>
        /// Creates a new <b>RequestUpdateUserData</b> instance.
        /// Type TMessage implements the IMessage interface.
        /// </summary>
        /// <param name="thisDN">
        /// This DN, which must be specified for messages that otherwise do
        /// not have a default ConnectionId to specify the message target,
        /// and which is checked against the default ConnectionId if either
        /// it is set, or this key has been specified.
        /// </param>
        /// <param name="connID">
        /// ConnectionID of an adjacent DN
        /// </param>
        [System.Obsolete("use other create methods")]
		public static RequestUpdateUserData Create(string thisDN, ConnectionId connID)
        {
            // Marked obsolete because it carries no data to merge.
            return new RequestUpdateUserDataData(thisDN, connID);
        }

        /// <summary>
        /// Keys given here are added, or replace those already on the call.
        /// </summary>
        public static RequestUpdateUserData Create(string thisDN, ConnectionId connID, KeyValueCollection userData)
        {
            return new RequestUpdateUserDataData(thisDN, connID, userData);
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

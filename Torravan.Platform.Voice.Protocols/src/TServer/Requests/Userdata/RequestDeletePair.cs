using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Userdata
{
    
    /// <summary>
	/// Remote: Server 
	/// </summary>
	/// <remarks>
	/// This request removes a key-value pair from user data attached to a call. Only the party owning this
	/// connection is notified.
	/// </remarks>
	[System.Serializable]
    public abstract class RequestDeletePair: AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
		/// <summary>
		/// The server expects the name "RequestDeletePair" and 33 together.
		/// </summary>
		public const string MessageName = "RequestDeletePair";
        public const int MessageId = 33;

       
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
        internal RequestDeletePair() : base() { }


        /// <summary>
        /// Creates a new <b>RequestDeletePair</b> instance.
        /// </summary>

        public static RequestDeletePair Create()
        {
            // DataKey is unset and names the one pair to remove.
            return new RequestDeletePairData();
        }

        /// <summary>
        /// Creates a new <b>RequestDeletePair</b> instance.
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
        /// <param name="dataKey">
        /// Key for deletind the key/value pair
        /// </param>
		public static RequestDeletePair Create(string thisDN, ConnectionId connID, string dataKey)
        {
            // Only the pair under dataKey is removed; the rest of the user data stays.
            return new RequestDeletePairData(thisDN, connID, dataKey);
        }


        public abstract int ReferenceID { get; set; }

        public abstract string ThisDN { get; set; }

        public abstract ConnectionId ConnID { get; set; }

        public abstract string DataKey { get; set; }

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

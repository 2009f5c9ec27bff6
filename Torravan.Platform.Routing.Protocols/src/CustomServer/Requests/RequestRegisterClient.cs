/*
 * Abstract base for the register-client request of the CustomServer protocol. It fixes the message
 * name and id as constants and leaves field storage to a derived data class through the abstract
 * indexer, Contains and ToString(bool, bool). Create always returns a new
 * RequestRegisterClientData, and the factories use it as the only way to obtain an instance.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Routing.Protocols.CustomServer.Requests
{
#pragma warning disable 1591

    [System.Serializable]
    #region class RequestRegisterClient

        internal abstract class RequestRegisterClient : global::Torravan.Platform.Commons.Protocols.Internal.Custom.AbstractMessageBase, global::Torravan.Platform.Commons.Protocols.IMessage, global::Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport
    {
        #region Ctors
        /// <summary>
        /// Internal, so only types in this assembly can derive from it.
        /// </summary>
        internal RequestRegisterClient()
        {
        }
        #endregion


        public static RequestRegisterClient Create()
        {
            return new RequestRegisterClientData();
        }


        #region Public Properties

        /// <summary>
        /// Name and Id return the class constants, so every instance reports the same values.
        /// </summary>
        public string Name
        {
            get { return MessageName; }
        }
        public int Id
        {
            get { return MessageId; }
        }


        public override string ToString()
        {
            return ToString(true, true);
        }


        public virtual Endpoint Endpoint
        {
            get { return end_point; }
        }


        public abstract object this[string name]
        {
            get;
            set;
        }

        public abstract bool Contains(string name);

        #endregion



        #region Public Methods

        /// <summary>
        /// Protected, so derived data classes can replace the default CustomServer description.
        /// </summary>
        protected ProtocolDescription protocolDescr = CustomServerProtocolFactory.protocolDescription;

        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescr; }
        }

        protected int protId;

        public int ProtocolId
        {
            get { return protId; }
        }

        /// <summary>
        /// Not assigned here; the Endpoint property returns whatever a derived type stores in this
        /// field.
        /// </summary>
        protected Endpoint end_point;

        #endregion


        #region Messagename MessageId

        public const string MessageName = "RequestRegisterClient";


        /// <summary>
        /// Matches id 1 in CustomServerInternalProtocolFactory.
        /// </summary>
        public const System.Int32 MessageId = 1;

        #endregion


        #region ToString
        /// <summary>
        /// The parameterless ToString calls this with hide and truncate both true.
        /// </summary>
        public abstract string  ToString(bool hide, bool truncate);

        #endregion
    }
    #endregion
#pragma warning restore 1591
}

/*
 * Defines the abstract request message named "RequestStartCallMonitoring" with id 167. Its payload
 * is a ReferenceID, a RegModeMask and an Extensions collection, plus a by-name indexer. Every
 * Create overload builds a RequestStartCallMonitoringData, which supplies the storage and the
 * abstract Contains and ToString members. The internal constructor keeps other subclasses inside
 * this assembly. Endpoint and ProtocolId read protected fields that this class never assigns.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.CallMonitoring
{
    [Serializable]
    public abstract class RequestStartCallMonitoring : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
#region Generated

        public const string MessageName = "RequestStartCallMonitoring";
        public const int MessageId = 167;
        #region Properties

        protected Endpoint end_point;
        protected int protId;
        /// <summary>
        /// Copied from the factory's shared description each time an instance is built.
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        public abstract int ReferenceID { get; set; }
        public abstract RegModeMask RegModeMask { get; set; }
        public abstract KeyValueCollection Extensions { get; set; }
        public abstract object this[string name] { get; set; }
        #endregion

        internal RequestStartCallMonitoring() { }
        public static RequestStartCallMonitoring Create() {
            return new RequestStartCallMonitoringData();
        }
        /// <summary>
        /// Neither value-taking overload accepts ReferenceID, so set it through the property after
        /// creation.
        /// </summary>
        public static RequestStartCallMonitoring Create(
        RegModeMask regModeMask
        , KeyValueCollection extensions
        )
        {
            return new RequestStartCallMonitoringData(
            regModeMask
            , extensions
            );
        }
        /// <summary>
        /// Use this form when no Extensions are needed; they can still be assigned later through
        /// the property.
        /// </summary>
        public static RequestStartCallMonitoring Create(
        RegModeMask regModeMask
        ) {
            return new RequestStartCallMonitoringData(
            regModeMask
            );
        }

        #region IMessage implementation

        public string Name { get { return MessageName; } }
        public int Id { get { return MessageId; } }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        public override string ToString() { return ToString(true, true); }
        #endregion

        #region IProtocolDescriptionSupport implementation
        public virtual Endpoint Endpoint { get { return end_point; } }
        public ProtocolDescription ProtocolDescription { get { return protocolDescr; } }
        public int ProtocolId { get { return protId; } }

        #endregion
#endregion


    }

}

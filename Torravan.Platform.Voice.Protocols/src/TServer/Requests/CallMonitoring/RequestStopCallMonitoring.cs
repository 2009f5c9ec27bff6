/*
 * Defines the abstract request message named "RequestStopCallMonitoring" with id 168, carrying
 * only a ReferenceID, an Extensions collection and a by-name indexer. Each Create overload returns
 * a RequestStopCallMonitoringData, which implements the properties, Contains and ToString(bool,
 * bool). The plain ToString passes true for both flags. Name and Id are fixed by the constants,
 * and Endpoint and ProtocolId come from protected fields that a derived class must fill.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.CallMonitoring
{
    [Serializable]
    public abstract class RequestStopCallMonitoring : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
#region Generated

        public const string MessageName = "RequestStopCallMonitoring";
        public const int MessageId = 168;
        #region Properties

        protected Endpoint end_point;
        protected int protId;
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        public abstract int ReferenceID { get; set; }
        public abstract KeyValueCollection Extensions { get; set; }
        public abstract object this[string name] { get; set; }
        #endregion

        internal RequestStopCallMonitoring() { }
        public static RequestStopCallMonitoring Create() {
            return new RequestStopCallMonitoringData();
        }
        /// <summary>
        /// Unlike the start request, there is no mask to pass, so Extensions is the only argument.
        /// ReferenceID still has to be set through its property.
        /// </summary>
        public static RequestStopCallMonitoring Create(
        KeyValueCollection extensions
        )
        {
            return new RequestStopCallMonitoringData(
            extensions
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

/*
 * Defines the abstract request message named "RequestTransactionMonitoring" with id 180. Its
 * values are a ReferenceID, a SubscriptionOperation, a SubscriptionID string and an Extensions
 * collection. Because the constructor is internal, instances come from the Create overloads, each
 * of which returns a RequestTransactionMonitoringData implementing the abstract members.
 * ProtocolDescription reads the shared TServer description copied in at construction. Endpoint and
 * ProtocolId read protected fields this class leaves unassigned.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Iscc
{
    [Serializable]
    public abstract class RequestTransactionMonitoring : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
#region Generated

        public const string MessageName = "RequestTransactionMonitoring";
        public const int MessageId = 180;
        #region Properties

        protected Endpoint end_point;
        protected int protId;
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;
        public abstract int ReferenceID { get; set; }
        public abstract SubscriptionOperationType SubscriptionOperation { get; set; }
        public abstract string SubscriptionID { get; set; }
        public abstract KeyValueCollection Extensions { get; set; }
        public abstract object this[string name] { get; set; }
        #endregion

        internal RequestTransactionMonitoring() { }
        public static RequestTransactionMonitoring Create() {
            return new RequestTransactionMonitoringData();
        }
        /// <summary>
        /// Forwards the arguments in this order to the data constructor; ReferenceID is not among
        /// them.
        /// </summary>
        public static RequestTransactionMonitoring Create(
        SubscriptionOperationType subscriptionOperation
        , string subscriptionID
        , KeyValueCollection extensions
        )
        {
            return new RequestTransactionMonitoringData(
            subscriptionOperation
            , subscriptionID
            , extensions
            );
        }
        /// <summary>
        /// Takes only the operation. SubscriptionID and Extensions are left for the caller to set
        /// through their properties when needed.
        /// </summary>
        public static RequestTransactionMonitoring Create(
        SubscriptionOperationType subscriptionOperation
        ) {
            return new RequestTransactionMonitoringData(
            subscriptionOperation
            );
        }

        #region IMessage implementation

        public string Name { get { return MessageName; } }
        public int Id { get { return MessageId; } }
        public abstract bool Contains(string name);
        public abstract string ToString(bool hide, bool truncate);
        /// <summary>
        /// Always asks the two-flag overload for hidden, truncated output.
        /// </summary>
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

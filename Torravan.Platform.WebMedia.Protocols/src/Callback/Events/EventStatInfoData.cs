using Torravan.Platform.Commons.Protocols;
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Events
{
    /// <summary>
    /// Implementation of EventStatInfo with data.
    /// </summary>
    [Serializable]
    internal sealed class EventStatInfoData : EventStatInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Attributes information.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        #region Fields

        /// <summary>
        /// Created in every constructor; no property here decodes lazily, but the indexer and
        /// Contains still consult it.
        /// </summary>
        readonly CodecLazyParser lazyParser;

        #endregion
        #region Properties
        /// <summary>
        /// Get the LazyParser.
        /// </summary>
        /// <value>Value of <see cref="CodecLazyParser"/>lazyParser.</value>
        public CodecLazyParser LazyParser => lazyParser;

        #endregion

        public string GetEnumDescription(Type enumType, int val)
        {
            return CallbackEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Backed data dictionary. It contains all attributes.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

        /// <summary>
        /// EventStatInfoData constructor.
        /// </summary>
        public EventStatInfoData()
        {
            // The full constructor chains here, so the parser exists before its setters run.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// EventStatInfoData constructor.
        /// </summary>
        /// <param name="requestId">Specifies the ID of the request for which this event was prepared.</param>
        /// <param name="contact">Specifies the request contact.</param>
        /// <param name="requestStatus">Specifies the operator's name in the order "FirstName LastName" (a space is used as the separator). If specified, then values in the QueueEstimatedWaitingTime,  RequestPositionInQueue, and RequestEstimatedWaitingTime fields are equal to -1.</param>
        /// <param name="queueSize">Specifies the number of requests in the queue.</param>
        /// <param name="queueEstimatedWaitingTime">Specifies the estimated waiting time in the queue, expressed in seconds. (Present only if the estimated waiting time is available.)</param>
        /// <param name="requestPositionInQueue">Specifies the current position in the queue. This position is reevaluated when the estimated waiting time is announced (see RequestEstimatedWaitingTime). If a request is no longer in the queue, then this value is placed to -1.</param>
        /// <param name="requestEstimatedWaitingTime">Specifies the current number of seconds to wait. Re-evaluated and re-announced upon any change in the queue or in the set of available operators. (Absent if the estimated waiting time has been announced.)</param>
        public EventStatInfoData(String requestId, string contact, string requestStatus, int queueSize, int queueEstimatedWaitingTime, int requestPositionInQueue, int requestEstimatedWaitingTime)
            : this()
        {
            this.RequestId = requestId;
            this.Contact = contact;
            this.RequestStatus = requestStatus;
            this.QueueSize = queueSize;
            this.QueueEstimatedWaitingTime = queueEstimatedWaitingTime;
            this.RequestPositionInQueue = requestPositionInQueue;
            this.RequestEstimatedWaitingTime = requestEstimatedWaitingTime;
        }

        /// <summary>
        /// Runs once per type; every attribute is a plain string or int with no codec.
        /// </summary>
        static EventStatInfoData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refid", false, false, true, false);
            attrsInfo["RequestId"] = new AttributeInfo(typeof(string), "RequestId", "reqid", false, false, true, false);
            attrsInfo["Contact"] = new AttributeInfo(typeof(string), "Contact", "contact", false, false, true, false);
            attrsInfo["RequestStatus"] = new AttributeInfo(typeof(string), "RequestStatus", "reqstatus", false, false, true, false);
            attrsInfo["QueueSize"] = new AttributeInfo(typeof(int), "QueueSize", "queuesize", false, false, true, false);
            attrsInfo["QueueEstimatedWaitingTime"] = new AttributeInfo(typeof(int), "QueueEstimatedWaitingTime", "queueewt", false, false, true, false);
            // RequestPositionInQueue and the waiting-time fields are stored as given, including
            // -1, and are never checked for range.
            attrsInfo["RequestPositionInQueue"] = new AttributeInfo(typeof(int), "RequestPositionInQueue", "reqpos", false, false, true, false);
            attrsInfo["RequestEstimatedWaitingTime"] = new AttributeInfo(typeof(int), "RequestEstimatedWaitingTime", "reqewt", false, false, true, false);
        } // EventStatInfoData()
        
        /// <summary>
        /// Get value of ReferenceId.
        /// </summary>
        public override int ReferenceId 
        {
            get
            {
                if (properties.Contains("ReferenceId")) return (int)properties["ReferenceId"];
                return (int)NullValues.GetDefault(typeof(int));
            }

            set
            {
                properties["ReferenceId"] = value;
            }
        }
        /// <summary>
        /// Get value of RequestId.
        /// </summary>
        public override string RequestId 
        {
            get
            {
                if (properties.Contains("RequestId")) return (string)properties["RequestId"];
                return (string)NullValues.GetDefault(typeof(string));
            }

            set
            {
                properties["RequestId"] = value;
            }
        }
        /// <summary>
        /// Get value of Contact.
        /// </summary>
        public override string Contact 
        {
            get
            {
                if (properties.Contains("Contact")) return (string)properties["Contact"];
                return (string)NullValues.GetDefault(typeof(string));
            }

            set
            {
                properties["Contact"] = value;
            }
        }
        /// <summary>
        /// Get value of RequestStatus.
        /// </summary>
        public override string RequestStatus 
        {
            get
            {
                if (properties.Contains("RequestStatus")) return (string)properties["RequestStatus"];
                return (string)NullValues.GetDefault(typeof(string));
            }

            set
            {
                properties["RequestStatus"] = value;
            }
        }
        /// <summary>
        /// Get value of QueueSize.
        /// </summary>
        public override int QueueSize 
        {
            get
            {
                if (properties.Contains("QueueSize")) return (int)properties["QueueSize"];
                // An unset QueueSize reads as the int default, the same as a queue reported as
                // empty.
                return (int)NullValues.GetDefault(typeof(int));
            }

            set
            {
                properties["QueueSize"] = value;
            }
        }
        /// <summary>
        /// Get value of QueueEstimatedWaitingTime.
        /// </summary>
        public override int QueueEstimatedWaitingTime 
        {
            get
            {
                if (properties.Contains("QueueEstimatedWaitingTime")) return (int)properties["QueueEstimatedWaitingTime"];
                // An unset waiting time reads as the int default; test Contains to tell it from a
                // reported value.
                return (int)NullValues.GetDefault(typeof(int));
            }

            set
            {
                properties["QueueEstimatedWaitingTime"] = value;
            }
        }
        /// <summary>
        /// Get value of RequestPositionInQueue.
        /// </summary>
        public override int RequestPositionInQueue 
        {
            get
            {
                if (properties.Contains("RequestPositionInQueue")) return (int)properties["RequestPositionInQueue"];
                return (int)NullValues.GetDefault(typeof(int));
            }

            set
            {
                properties["RequestPositionInQueue"] = value;
            }
        }
        /// <summary>
        /// Get value of RequestEstimatedWaitingTime.
        /// </summary>
        public override int RequestEstimatedWaitingTime 
        {
            get
            {
                if (properties.Contains("RequestEstimatedWaitingTime")) return (int)properties["RequestEstimatedWaitingTime"];
                return (int)NullValues.GetDefault(typeof(int));
            }

            set
            {
                properties["RequestEstimatedWaitingTime"] = value;
            }
        }
        /// <summary>
        /// Get values of the message's attributes.
        /// </summary>
        /// <value>Value of the message attributes.</value>
        public IDictionary Properties => properties;

        /// <summary>
        /// Get information about attrubutes.
        /// </summary>
        /// <value>Value of the message attributes information.</value>
        public IDictionary AttrsInfo => attrsInfo;

        /// <summary>
        /// Get/set reference to endpoint.
        /// </summary>
        /// <value>Value of implicit <see cref="Endpoint"/>.</value>
        Endpoint IEndpointSupport.Endpoint {
            get {
                // Reads come from the base class; the setter writes its field directly.
                return base.Endpoint;
            }
            set {
                end_point = value;
            }
        }
        /// <summary>
        /// Set protocol description.
        /// </summary>
        public void SetProtocolDescription(ProtocolDescription pd) => protocolDescr = pd;        

        public void SetProtocolId(int prot_id) => protId = prot_id;

        #region Packaging

        /// <summary>
        /// Custom codec.
        /// </summary>
        private ArrayList packagers;

        /// <summary>
        /// Get the list of the custom codecs.
        /// </summary>
        /// <value>This list contains any additional codecs (for packager routines) that are applied to this object.
        /// To supply them, the application must create the codec (derived from FieldCodec), and put it into the end of this list.</value>
        public IList CustomPackagers => packagers;

        #endregion

        /// <summary>
        /// IReferenceable implementation.
        /// </summary>
        /// <returns>Implicit reference value</returns>
        public object RetrieveReference()
        {
            // Returns null when no ReferenceId is stored, so an unset reference differs from a
            // stored zero.
            if (!properties.Contains("ReferenceId"))
                return null;

            return ReferenceId;
        }

        /// <summary>
        /// Updates reference.
        /// </summary>
        /// <param name="reference">Implicit reference value</param>
        public void UpdateReference(object reference)
        {
            // A null reference is ignored and leaves the stored value as it was.
            if (reference == null)
                return;

            ReferenceId = (int)reference;
        }


        /// <summary>
        /// Get or set attribute's value by name.
        /// </summary>
        /// <param name="name">Attribute name</param>
        /// <returns>Attribute value</returns>
        public override object this[string name] 
        {
            get 
            {
                if (properties.Contains(name))
                    return properties[name];

                // Decodes an encoded attribute before the lookup; an unknown name reads as null.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);

                return properties[name];
            }

            set 
            {
                // Known names are cast to string or int and throw on a mismatch; any other name is
                // dropped without storing.
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "RequestId") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "Contact") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "RequestStatus") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "QueueSize") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "QueueEstimatedWaitingTime") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "RequestPositionInQueue") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (String.Compare(name, "RequestEstimatedWaitingTime") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
            }
        }

        public override bool Contains(string name) 
        {
            // True for attributes still held in encoded form.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Events
{
    /// <summary>
    /// Implementation of EventInfo with data.
    /// </summary>
    [Serializable]
    internal sealed class EventInfoData : EventInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
        /// <summary>
        /// Attributes information.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        #region Fields

        /// <summary>
        /// Created in every constructor; MediaType, Done and UserData are decoded through it on
        /// first read.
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
        /// EventInfoData constructor.
        /// </summary>
        public EventInfoData()
        {
            // The full constructor chains here, so the parser is ready before its setters run.
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// EventInfoData constructor.
        /// </summary>
        /// <param name="requestId">Specifies the ID of the request of TGetRequest.</param>
        /// <param name="contact">Specifies the request contact.</param>
        /// <param name="mediaType">Specifies the media type selected by the customer as a result of the negotiation.</param>
        /// <param name="done">Specifies whether a request is finished.</param>
        /// <param name="startTime">Specifies when the request was placed in the T-Server queue.
        /// If the server specifies to send raw UTC timestamps, then the value is in "2009-07-17 12:51:36.157+01" string format (see PostgreSQL Date/Time Types). Otherwise, the value is string with either the special value "now" or a time stamp.</param>
        /// <param name="endTime">Specifies (in the same format as StartTime) when the request was finished. If a request is waiting for an operator, then EndTime is set to either "now" or the current time stamp.</param>
        /// <param name="status">Specifies to what queue the request belongs (this value may be the same as the ReceiverId field value sent with the preceding EventQueueState message).</param>
        /// <param name="userData">Specifies the KVList. If a call triggers this event, then it is possible that the EventInfo event contains the userData data that has been previously sent with the call.</param>
        public EventInfoData(String requestId, string contact, MediaType mediaType, bool done, string startTime, string endTime,
		 string status, KeyValueCollection userData)
            : this()
        {
            this.RequestId = requestId;
            this.Contact = contact;
            this.MediaType = mediaType;
            this.Done = done;
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.Status = status;
            this.UserData = userData;
        }

        /// <summary>
        /// Runs once per type; MediaType, Done and UserData carry codecs, which is why only those
        /// three getters call the parser.
        /// </summary>
        static EventInfoData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refid", false, false, true, false);
            attrsInfo["RequestId"] = new AttributeInfo(typeof(string), "RequestId", "reqid", false, false, true, false);
            attrsInfo["Contact"] = new AttributeInfo(typeof(string), "Contact", "contact", false, false, true, false);
            // The enum codec turns the wire value into MediaType when it is read.
            attrsInfo["MediaType"] = new CodecAttributeInfo<MediaTypeEnumCodec>(typeof(MediaType), "MediaType", "media", false, false, true, false);
            // The boolean codec decodes isdone; an absent Done reads as false.
            attrsInfo["Done"] = new CodecAttributeInfo<BooleanCodec>(typeof(bool), "Done", "isdone", false, false, true, false);
            attrsInfo["StartTime"] = new AttributeInfo(typeof(string), "StartTime", "starttime", false, false, true, false);
            attrsInfo["EndTime"] = new AttributeInfo(typeof(string), "EndTime", "endtime", false, false, true, false);
            attrsInfo["Status"] = new AttributeInfo(typeof(string), "Status", "status", false, false, true, false);
            attrsInfo["UserData"] = new CodecAttributeInfo<XmlKeyValueCodec>(typeof(KeyValueCollection), "UserData", "kvlist", false, false, true, false);
        } // EventInfoData()
        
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
        /// Get value of MediaType.
        /// </summary>
        public override MediaType MediaType 
        {
            get
            {
                // Decodes once; after that the dictionary holds the value, and a value set
                // directly is never replaced by the encoded one.
                if (lazyParser.HasAttribute("MediaType") && !properties.Contains("MediaType")) lazyParser.Parse("MediaType");
                if (properties.Contains("MediaType")) return (MediaType)properties["MediaType"];
                // An unset MediaType reads as the type's null default.
                return (MediaType)NullValues.GetDefault(typeof(MediaType));
            }

            set
            {
                properties["MediaType"] = value;
            }
        }
        /// <summary>
        /// Get value of Done.
        /// </summary>
        public override bool Done 
        {
            get
            {
                // Same decode-once rule; without an encoded or stored value this returns the bool
                // default, false.
                if (lazyParser.HasAttribute("Done") && !properties.Contains("Done")) lazyParser.Parse("Done");
                if (properties.Contains("Done")) return (bool)properties["Done"];
                return (bool)NullValues.GetDefault(typeof(bool));
            }

            set
            {
                properties["Done"] = value;
            }
        }
        /// <summary>
        /// Get value of StartTime.
        /// </summary>
        public override string StartTime 
        {
            get
            {
                if (properties.Contains("StartTime")) return (string)properties["StartTime"];
                return (string)NullValues.GetDefault(typeof(string));
            }

            set
            {
                properties["StartTime"] = value;
            }
        }
        /// <summary>
        /// Get value of EndTime.
        /// </summary>
        public override string EndTime 
        {
            get
            {
                if (properties.Contains("EndTime")) return (string)properties["EndTime"];
                return (string)NullValues.GetDefault(typeof(string));
            }

            set
            {
                properties["EndTime"] = value;
            }
        }
        /// <summary>
        /// Get value of Status.
        /// </summary>
        public override string Status 
        {
            get
            {
                if (properties.Contains("Status")) return (string)properties["Status"];
                return (string)NullValues.GetDefault(typeof(string));
            }

            set
            {
                properties["Status"] = value;
            }
        }
        /// <summary>
        /// Get value of UserData.
        /// </summary>
        public override KeyValueCollection UserData 
        {
            get
            {
                // Decodes the encoded list only when no value is stored yet, so a later direct set
                // wins.
                if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData")) lazyParser.Parse("UserData");
                if (properties.Contains("UserData")) return (KeyValueCollection)properties["UserData"];
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
            }

            set
            {
                properties["UserData"] = value;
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
            // A null reference leaves ReferenceId unchanged; a non-int value throws on the cast.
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

                // Decodes an encoded attribute first; an unknown name reads as null.
                if (lazyParser.HasAttribute(name))
                    lazyParser.Parse(name);

                return properties[name];
            }

            set 
            {
                // Each known name is cast to its declared type, MediaType and bool included; a
                // mismatch throws and any unknown name is ignored.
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
                if (String.Compare(name, "MediaType") == 0)
                {
                    properties[name] = (MediaType)value;
                    return;
                }
                if (String.Compare(name, "Done") == 0)
                {
                    properties[name] = (bool)value;
                    return;
                }
                if (String.Compare(name, "StartTime") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "EndTime") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "Status") == 0)
                {
                    properties[name] = (string)value;
                    return;
                }
                if (String.Compare(name, "UserData") == 0)
                {
                    properties[name] = (KeyValueCollection)value;
                    return;
                }
            }
        }

        public override bool Contains(string name) 
        {
            // Counts attributes still in encoded form as present.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}

/*
 * Holds a data-stream close request, keeping ReferenceId and StatisticId as entries in a
 * per-instance dictionary where an absent key means unset. Typed properties and the indexer share
 * that dictionary. The indexer and Contains fall back to a CodecLazyParser for values not yet
 * decoded. A static attribute table, built once and shared by all instances, describes both fields
 * for the codec.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream
{
    [Serializable]
    internal sealed class RequestDataStreamCloseData : RequestDataStreamClose, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
        private readonly IDictionary properties = new HybridDictionary();
        private ArrayList packagers;

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return StatServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// The other constructor chains here, so lazyParser exists before any value is stored.
        /// </summary>
        public RequestDataStreamCloseData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// For example, new RequestDataStreamCloseData(7) stores StatisticId 7 only;
        /// RetrieveReference then returns null until UpdateReference(12) stores ReferenceId 12.
        /// </summary>
        public RequestDataStreamCloseData(int statisticId)
            : this()
        {
            properties["StatisticId"] = statisticId;
        }


        static RequestDataStreamCloseData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
            attrsInfo["StatisticId"] = new AttributeInfo(typeof(int), "ASSOC_REQ_ID", "23", false, false, true, false);
        }

        /// <summary>
        /// Typed getters read only the dictionary and do not call the lazy parser; a missing key
        /// returns the NullValues default for int.
        /// </summary>
        public override int ReferenceId
        {
            get
            {
                if (properties.Contains("ReferenceId"))
                    return (int)properties["ReferenceId"];
			    return (int)NullValues.GetDefault(typeof(int));
            }
            set { properties["ReferenceId"] = value; }
        }

        public override int StatisticId
        {
            get
            {
                if (properties.Contains("StatisticId"))
                    return (int)properties["StatisticId"];
			    return (int)NullValues.GetDefault(typeof(int));
            }
            set { properties["StatisticId"] = value; }
        }

        /// <summary>
        /// The live dictionary is returned, so changes made through it are seen by every getter.
        /// </summary>
        public IDictionary Properties
        {
            get { return properties; }
        }

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
            get { return base.Endpoint; }
            set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}


        /// <summary>
        /// Allocated on first read; later reads return the same list.
        /// </summary>
        public IList CustomPackagers
        {
            get
            {
                if (packagers == null)
                    packagers = new ArrayList();
                return packagers;
            }
        }

		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		/// <summary>
		/// Null is ignored; a value that is not a boxed int fails the unboxing cast with
		/// InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceId = (int)reference;
		}


        /// <summary>
        /// A stored value wins; otherwise the parser decodes the named attribute and the result is
        /// read back from properties, and an unknown name returns null.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                if (properties.Contains(name))
                    return properties[name];
                else if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                    return properties[name];
                }

                return properties[name];
            }
            // Only ReferenceId and StatisticId are accepted, matched case-sensitively; any other
            // name is ignored without error.
            set
            {
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "StatisticId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }    
                
            }
        }

        /// <summary>
        /// Also true for an attribute still held only by the parser.
        /// </summary>
        public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
    }
}

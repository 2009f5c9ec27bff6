/*
 * Holds a request that sends a block of key-value data for a statistic, keeping ReferenceId,
 * StatisticId and DataStream in a per-instance dictionary where an absent key means unset.
 * DataStream is the one typed property that asks the CodecLazyParser to decode its value on first
 * read. The indexer does the same for any name, and Contains counts parser-held attributes as
 * present. The static attribute table shared by all instances ties DataStream to
 * StatKeyValueCodec.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Requests.Datastream
{
    [Serializable]
    internal sealed class RequestDataStreamSendData : RequestDataStreamSend, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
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
        /// The other constructor chains here, so lazyParser is created before any value is stored.
        /// </summary>
        public RequestDataStreamSendData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores the collection reference as given; ReferenceId is left unset, so
        /// RetrieveReference returns null until a reference is assigned.
        /// </summary>
        public RequestDataStreamSendData(int statisticId, Torravan.Platform.Commons.Collections.KeyValueCollection dataStream)
            : this()
        {
            properties["StatisticId"] = statisticId;
            properties["DataStream"] = dataStream;
        }


        static RequestDataStreamSendData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
            attrsInfo["StatisticId"] = new AttributeInfo(typeof(int), "ASSOC_REQ_ID", "23", false, false, true, false);
            // Unlike the int entries, this one carries StatKeyValueCodec as a type argument, tying
            // the collection-typed attribute to that codec.
            attrsInfo["DataStream"] = new CodecAttributeInfo<Torravan.Platform.Reporting.Protocols.Internal.StatKeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "XAB_DS_DATA", "55", false, false, true, false);
        }

        /// <summary>
        /// ReferenceId and StatisticId read the dictionary only; a missing key gives the NullValues
        /// default for int.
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
        /// Parses only when the parser has the attribute and nothing is stored yet, so a value set
        /// by the setter or constructor is not replaced by a later read. If neither source has it,
        /// the NullValues default for KeyValueCollection is returned.
        /// </summary>
        public override Torravan.Platform.Commons.Collections.KeyValueCollection DataStream
        {
            get
            {
                if (lazyParser.HasAttribute("DataStream") && !properties.Contains("DataStream"))
                    lazyParser.Parse("DataStream");
                if (properties.Contains("DataStream"))
                    return (Torravan.Platform.Commons.Collections.KeyValueCollection)(properties["DataStream"]);
			    return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
            }
            set { properties["DataStream"] = value; }
        }

        /// <summary>
        /// The live dictionary is exposed, so entries written through it bypass the indexer's
        /// casts.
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
        /// Created on first access and reused afterwards.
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
		/// A null argument leaves ReferenceId unchanged; other values must unbox to int or the cast
		/// throws.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceId = (int)reference;
		}


        /// <summary>
        /// The lookup order is the stored entry, then a parser decode followed by a read from
        /// properties, then null for a name that is neither.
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
            // Matches three names case-sensitively; the cast makes a value of the wrong type throw
            // InvalidCastException, and unknown names are dropped silently.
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
                if (string.Compare(name, "DataStream") == 0)
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
                
            }
        }

        /// <summary>
        /// True when the value is stored or the parser can still supply it.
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

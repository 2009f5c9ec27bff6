/*
 * Holds the fields of a StatServer error event as entries in a per-instance dictionary keyed by
 * property name, so a field that was never set can be told apart from one set to a default. Typed
 * properties and the string indexer read and write that same dictionary, and the indexer and
 * Contains also consult a CodecLazyParser that can supply an entry on first request. A static
 * table shared by all instances describes each property for the codec. The other members let
 * protocol code attach an endpoint, a protocol description, a protocol id, a request reference and
 * custom packagers.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events
{
    [Serializable]
    internal sealed class EventErrorData : EventError, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
    {
		/// <summary>
		/// Built once in the static constructor and shared by every instance; its keys match the
		/// property names used in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created with this instance so that parsing can work against this object; readonly and
		/// assigned only in the parameterless constructor.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
        /// <summary>
        /// Holds only values that were set or parsed; a missing key means the field is unset, and
        /// the typed getters then fall back to NullValues.
        /// </summary>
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
        /// Every other constructor chains here through this(), so lazyParser is never null
        /// whichever constructor is used.
        /// </summary>
        public EventErrorData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores only the five given values; ReferenceId stays unset, so RetrieveReference returns
        /// null until it is assigned.
        /// </summary>
        public EventErrorData(int tag, int timestamp, int intervalLength, int intValue, string stringValue)
            : this()
        {
            properties["Tag"] = tag;
            properties["Timestamp"] = timestamp;
            properties["IntervalLength"] = intervalLength;
            properties["IntValue"] = intValue;
            properties["StringValue"] = stringValue;
        }


        /// <summary>
        /// Runs once before the type is first used; the resulting Hashtable is the one AttrsInfo
        /// returns for every instance.
        /// </summary>
        static EventErrorData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
            attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);
            attrsInfo["Timestamp"] = new AttributeInfo(typeof(int), "TM_SERVER", "24", false, false, true, false);
            attrsInfo["IntervalLength"] = new AttributeInfo(typeof(int), "TM_LENGTH", "12", false, false, true, false);
            attrsInfo["IntValue"] = new AttributeInfo(typeof(int), "LONG_VALUE", "25", false, false, true, false);
            attrsInfo["StringValue"] = new AttributeInfo(typeof(string), "STRING_VALUE", "26", false, false, true, false);
            attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);
        }

        /// <summary>
        /// Leaves Tag and ReferenceId unset, so reading Tag yields the NullValues default for int
        /// rather than a stored value.
        /// </summary>
        public EventErrorData(int timestamp, int intervalLength, int intValue)
            : this()
        {

            properties["Timestamp"] = timestamp;
            properties["IntervalLength"] = intervalLength;
            properties["IntValue"] = intValue;

        }




        /// <summary>
        /// Unlike the indexer, these typed getters read only the dictionary and never call
        /// lazyParser, so a value the parser still holds is not returned here.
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

        public override int Tag
        {
            get
            {
                if (properties.Contains("Tag"))
                    return (int)properties["Tag"];
			    return (int)NullValues.GetDefault(typeof(int));
            }
            set { properties["Tag"] = value; }
        }

        public override int Timestamp
        {
            get
            {
                if (properties.Contains("Timestamp"))
                    return (int)properties["Timestamp"];
			    return (int)NullValues.GetDefault(typeof(int));
            }
            set { properties["Timestamp"] = value; }
        }

        public override int IntervalLength
        {
            get
            {
                if (properties.Contains("IntervalLength"))
                    return (int)properties["IntervalLength"];
			    return (int)NullValues.GetDefault(typeof(int));
            }
            set { properties["IntervalLength"] = value; }
        }

        public override int IntValue
        {
            get
            {
                if (properties.Contains("IntValue"))
                    return (int)properties["IntValue"];
			    return (int)NullValues.GetDefault(typeof(int));
            }
            set { properties["IntValue"] = value; }
        }

        public override string StringValue
        {
            get
            {
                if (properties.Contains("StringValue"))
                    return (string)properties["StringValue"];
			    return (string)NullValues.GetDefault(typeof(string));
            }
            set { properties["StringValue"] = value; }
        }

        protected override byte[] VoidValueEx
        {
            get
            {
                if (properties.Contains("VoidValueEx"))
                    return (byte[])properties["VoidValueEx"];
			    return (byte[])NullValues.GetDefault(typeof(byte[]));
            }
            set { properties["VoidValueEx"] = value; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so writes through it skip the type casts done
        /// by the indexer setter.
        /// </summary>
        public IDictionary Properties
        {
            get { return properties; }
        }

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		/// <summary>
		/// Reads through the base Endpoint property but writes the base field end_point directly.
		/// </summary>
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
        /// Creates the list on first access and returns the same instance afterwards, so callers
        /// add packagers to it in place.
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

		/// <summary>
		/// Returns null when ReferenceId was never stored and the boxed int otherwise, so an unset
		/// id and a stored 0 give different results.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		/// <summary>
		/// A null reference leaves ReferenceId untouched; any other value must be a boxed int,
		/// since unboxing a boxed long such as 12L throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			ReferenceId = (int)reference;
		}


        /// <summary>
        /// A stored value wins; otherwise, if the parser knows the name, Parse(name) runs and the
        /// result is read back from properties.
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

                // A name neither stored nor known to the parser yields null, because
                // HybridDictionary returns null for a missing key.
                return properties[name];
            }
            // Names are matched case-sensitively, and each cast throws on a value of the wrong
            // type before the dictionary changes; a name with no branch here leaves the dictionary
            // as it was.
            set
            {
                if (string.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "Tag") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "Timestamp") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "IntervalLength") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "IntValue") == 0)
                {
                    properties[name] = (int)value;
                    return;
                }
                if (string.Compare(name, "StringValue") == 0)
                    properties[name] = (string)value;
            }
        }

        /// <summary>
        /// Also true for an attribute the parser holds but has not decoded yet, so Contains can be
        /// true while Properties lacks the key.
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

/*
 * Keeps a statistic metric's five string attributes in a per-instance dictionary keyed by
 * attribute name, and exposes them through typed overrides, a string indexer and the IDataSupport
 * members. A static table maps each of those names to an AttributeInfo holding a type, a wire name
 * and a code string. A CodecLazyParser built over this instance can add dictionary entries on
 * demand. The typed getters read only the dictionary, while the indexer and Contains also consult
 * the parser, and unset attributes fall back to NullValues.GetDefault.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer
{
    using System;
    using System.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;

#pragma warning disable 1591

    /// <summary>
    ///  Represents a single statistic metric.
    /// </summary>
    [Serializable]
    internal sealed class StatisticMetricData : StatisticMetric, IDataSupport
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor. Its keys are the same
        /// names used in properties and in the indexer, so a new attribute needs an entry here as
        /// well as an accessor and an indexer branch.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Created in the parameterless constructor, which every other constructor chains to, so it
        /// exists before any constructor body writes properties.
        /// </summary>
        private readonly CodecLazyParser lazyParser;

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
            return StatServerEnumDescription.GetDescription(enumType, val);
        }

        /// <summary>
        /// Backing store for every attribute. An attribute counts as set once its key exists, even
        /// when the stored value is null.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();




        public StatisticMetricData()
        {
            lazyParser = new CodecLazyParser(this);
        }



        /// <summary>
        /// Stores all five arguments as given, so a null argument still creates its key and the
        /// matching getter then returns null rather than the default.
        /// </summary>
        public StatisticMetricData(string statisticType, string timeProfile, string filter, string timeRange, string timeRange2)
            : this()
        {
            properties["StatisticType"] = statisticType;
            properties["TimeProfile"] = timeProfile;
            properties["Filter"] = filter;
            properties["TimeRange"] = timeRange;
            properties["TimeRange2"] = timeRange2;
        }

        static StatisticMetricData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["StatisticType"] = new AttributeInfo(typeof (string), "STATTYPE", "36", false, false, true, false);
            attrsInfo["TimeProfile"] = new AttributeInfo(typeof (string), "TIME_PROFILE", "38", false, false, true, false);
            attrsInfo["Filter"] = new AttributeInfo(typeof (string), "ACTION_FILTER", "34", false, false, true, false);
            attrsInfo["TimeRange"] = new AttributeInfo(typeof (string), "Extensions.TimeRange", "TimeRange", false, false, true, false);
            attrsInfo["TimeRange2"] = new AttributeInfo(typeof (string), "Extensions.TimeRange2", "TimeRange2", false, false, true, false);
        }

        public StatisticMetricData(string statisticType)
            : this()
        {
            properties["StatisticType"] = statisticType;
        }

        public override string StatisticType
        {
            get
            {
                return properties.Contains("StatisticType") ? (string) properties["StatisticType"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["StatisticType"] = value; }
        }

        public override string TimeProfile
        {
            get
            {
                // Reads the dictionary only, never the lazy parser. After new
                // StatisticMetricData("X"), for example, no TimeProfile key exists and this
                // returns NullValues.GetDefault(typeof(string)).
                return properties.Contains("TimeProfile") ? (string) properties["TimeProfile"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["TimeProfile"] = value; }
        }

        public override string Filter
        {
            get
            {
                return properties.Contains("Filter") ? (string) properties["Filter"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["Filter"] = value; }
        }

        public override string TimeRange
        {
            get
            {
                return properties.Contains("TimeRange") ? (string) properties["TimeRange"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["TimeRange"] = value; }
        }

        public override string TimeRange2
        {
            get
            {
                return properties.Contains("TimeRange2") ? (string) properties["TimeRange2"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["TimeRange2"] = value; }
        }


        /// <summary>
        /// Returns the field itself, so entries written through it are exactly what the getters and
        /// the indexer read back.
        /// </summary>
        public IDictionary Properties
        {
            get { return properties; }
        }

        public IDictionary AttrsInfo
        {
            get { return attrsInfo; }
        }

        private System.Collections.ArrayList packagers;



        public IList CustomPackagers
        {
            get
            {
                // Created on first access and reused afterwards, so every caller gets the same
                // list for this instance.
                if (packagers == null)
                {
                    packagers = new System.Collections.ArrayList();
                }
                return packagers;
            }
        }

        public override object this[string name]
        {
            get
            {
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                // A name the parser knows is parsed into the dictionary before the final read. A
                // name known to neither side reaches that read with no key, and HybridDictionary
                // returns null for it.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Only these five names are stored; any other name falls through every branch and
                // is dropped without error. The cast throws InvalidCastException for a non-string
                // value.
                if (string.Compare(name, "StatisticType") == 0)
                {
                    properties[name] = (string) value;
                    return;
                }
                if (string.Compare(name, "TimeProfile") == 0)
                {
                    properties[name] = (string) value;
                    return;
                }
                if (string.Compare(name, "Filter") == 0)
                {
                    properties[name] = (string) value;
                    return;
                }
                if (string.Compare(name, "TimeRange") == 0)
                {
                    properties[name] = (string) value;
                    return;
                }
                if (string.Compare(name, "TimeRange2") == 0)
                {
                    properties[name] = (string) value;
                }
            }
        }


        public override bool Contains(string name)
        {
            // True for stored values and for values the parser could still supply, so Contains can
            // be true while a typed getter, which skips the parser, returns the default.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }


        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}

/*
 * Keeps an extended statistic metric in a per-instance dictionary keyed by attribute name:
 * category, two action masks, subject, time profile and filter, four time-range limits, interval
 * settings, dynamic formulas and four protected Spt values. A static table maps each name to an
 * AttributeInfo giving a CLR type, a wire name and a code string, and the two masks use a
 * CodecAttributeInfo tied to ActionsMaskCodec. Four constructors set growing sets of attributes,
 * and all of them chain to the parameterless one that creates the CodecLazyParser. The MainMask
 * and RelativeMask getters ask that parser to decode their value on first read; the other typed
 * getters read the dictionary alone, while the indexer and Contains consult both.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer
{
    using System;
    using System.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;

#pragma warning disable 1591

    /// <summary>
    ///  Represents a single statistic metric, extended to provide more capabilities.
    /// </summary>
    [Serializable]
    internal sealed class StatisticMetricExData : StatisticMetricEx, IDataSupport
    {
        /// <summary>
        /// Shared by all instances and holds twenty entries. These include DnSpt, AgentSpt,
        /// GroupSpt and RpSpt, which the indexer setter has no branch for.
        /// </summary>
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Built with this instance in the parameterless constructor. Every other constructor
        /// chains to it, so the parser exists before their bodies run.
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
        /// Backing store for all attributes. A key present with any value, including null, 0 or
        /// false, counts as set for Contains and the getters.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();




        public StatisticMetricExData()
        {
            lazyParser = new CodecLazyParser(this);
        }



        /// <summary>
        /// Sets only the four core attributes. The others stay absent and read as their NullValues
        /// defaults.
        /// </summary>
        public StatisticMetricExData(StatisticCategory category, ActionsMask mainMask, ActionsMask relativeMask, StatisticSubject subject)
            : this()
        {
            properties["Category"] = category;
            properties["MainMask"] = mainMask;
            properties["RelativeMask"] = relativeMask;
            properties["Subject"] = subject;
        }



        /// <summary>
        /// Adds TimeProfile and Filter to the four core attributes. A null string still creates its
        /// key, so the getter returns null rather than the default.
        /// </summary>
        public StatisticMetricExData(StatisticCategory category, ActionsMask mainMask, ActionsMask relativeMask, StatisticSubject subject, string timeProfile, string filter)
            : this()
        {
            properties["Category"] = category;
            properties["MainMask"] = mainMask;
            properties["RelativeMask"] = relativeMask;
            properties["Subject"] = subject;
            properties["TimeProfile"] = timeProfile;
            properties["Filter"] = filter;
        }



        /// <summary>
        /// Value-type arguments are boxed into the dictionary, so even 0 or false counts as set.
        /// Passing timeRangeLeft = 0, for example, stores a boxed 0 and makes
        /// Contains("TimeRangeLeft") true.
        /// </summary>
        public StatisticMetricExData(StatisticCategory category, ActionsMask mainMask, ActionsMask relativeMask, StatisticSubject subject, string timeProfile, string filter,
            int timeRangeLeft, int timeRangeRight, int timeRangeLeft2, int timeRangeRight2, string dynamicUserDataFormula, bool distinguishByConnId)
            : this()
        {
            properties["Category"] = category;
            properties["MainMask"] = mainMask;
            properties["RelativeMask"] = relativeMask;
            properties["Subject"] = subject;
            properties["TimeProfile"] = timeProfile;
            properties["Filter"] = filter;
            properties["TimeRangeLeft"] = timeRangeLeft;
            properties["TimeRangeRight"] = timeRangeRight;
            properties["TimeRangeLeft2"] = timeRangeLeft2;
            properties["TimeRangeRight2"] = timeRangeRight2;
            properties["DynamicUserDataFormula"] = dynamicUserDataFormula;
            properties["DistinguishByConnId"] = distinguishByConnId;
        }



        /// <summary>
        /// Differs from the previous overload by storing IntervalType, IntervalLength,
        /// DynamicTimeProfile and DynamicFilter in place of TimeProfile and Filter. Those two stay
        /// absent and read as defaults.
        /// </summary>
        public StatisticMetricExData(StatisticCategory category, ActionsMask mainMask, ActionsMask relativeMask, StatisticSubject subject, StatisticInterval intervalType, int intervalLength,
            string dynamicTimeProfile, string dynamicFilter, int timeRangeLeft, int timeRangeRight, int timeRangeLeft2, int timeRangeRight2, string dynamicUserDataFormula,
            bool distinguishByConnId)
            : this()
        {
            properties["Category"] = category;
            properties["MainMask"] = mainMask;
            properties["RelativeMask"] = relativeMask;
            properties["Subject"] = subject;
            properties["IntervalType"] = intervalType;
            properties["IntervalLength"] = intervalLength;
            properties["DynamicTimeProfile"] = dynamicTimeProfile;
            properties["DynamicFilter"] = dynamicFilter;
            properties["TimeRangeLeft"] = timeRangeLeft;
            properties["TimeRangeRight"] = timeRangeRight;
            properties["TimeRangeLeft2"] = timeRangeLeft2;
            properties["TimeRangeRight2"] = timeRangeRight2;
            properties["DynamicUserDataFormula"] = dynamicUserDataFormula;
            properties["DistinguishByConnId"] = distinguishByConnId;
        }

        static StatisticMetricExData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["Category"] = new AttributeInfo(typeof (StatisticCategory), "CATEGORY", "6", false, false, true, false);
            // The two masks are registered with CodecAttributeInfo and ActionsMaskCodec rather
            // than plain AttributeInfo. Their getters are the only typed getters here that trigger
            // lazy parsing.
            attrsInfo["MainMask"] = new CodecAttributeInfo<Torravan.Platform.Reporting.Protocols.Internal.ActionsMaskCodec>(typeof (ActionsMask), "MAIN_MASK", "7", false, false, true, false);
            attrsInfo["RelativeMask"] = new CodecAttributeInfo<Torravan.Platform.Reporting.Protocols.Internal.ActionsMaskCodec>(typeof(ActionsMask), "REL_MASK", "16", false, false, true, false);
            attrsInfo["Subject"] = new AttributeInfo(typeof (StatisticSubject), "SUBJECT", "8", false, false, true, false);
            attrsInfo["TimeProfile"] = new AttributeInfo(typeof (string), "TIME_PROFILE", "38", false, false, true, false);
            attrsInfo["Filter"] = new AttributeInfo(typeof (string), "ACTION_FILTER", "34", false, false, true, false);
            attrsInfo["TimeRangeLeft"] = new AttributeInfo(typeof (int), "TM_LEFT_RANGE_LIMIT", "17", false, false, true, false);
            attrsInfo["TimeRangeRight"] = new AttributeInfo(typeof (int), "TM_RIGHT_RANGE_LIMIT", "18", false, false, true, false);
            attrsInfo["TimeRangeLeft2"] = new AttributeInfo(typeof (int), "TM_LEFT_RANGE_LIMIT2", "39", false, false, true, false);
            attrsInfo["TimeRangeRight2"] = new AttributeInfo(typeof (int), "TM_RIGHT_RANGE_LIMIT2", "40", false, false, true, false);
            attrsInfo["DynamicUserDataFormula"] = new AttributeInfo(typeof (string), "XAS_DYNAMIC_USER_DATA_FORMULA", "74", false, false, true, false);
            // This attribute is typed bool here, in its getter, in its indexer cast and in the
            // constructor argument. Changing its type means changing all four.
            attrsInfo["DistinguishByConnId"] = new AttributeInfo(typeof (bool), "LONG_VALUE", "25", false, false, true, false);
            attrsInfo["IntervalType"] = new AttributeInfo(typeof (StatisticInterval), "INTERVAL", "9", false, false, true, false);
            attrsInfo["DynamicTimeProfile"] = new AttributeInfo(typeof (string), "XAS_DYNAMIC_TIME_PROFILE", "80", false, false, true, false);
            attrsInfo["DynamicFilter"] = new AttributeInfo(typeof (string), "XAS_DYNAMIC_FILTER", "73", false, false, true, false);
            attrsInfo["IntervalLength"] = new AttributeInfo(typeof (int), "TM_LENGTH", "12", false, false, true, false);
            // The four Spt entries pass false as their sixth argument where the other entries pass
            // true. Among the members here they are reached through the protected overrides,
            // Properties or the indexer getter, not the indexer setter.
            attrsInfo["DnSpt"] = new AttributeInfo(typeof (string), "DN_SPT", "19", false, false, false, false);
            attrsInfo["AgentSpt"] = new AttributeInfo(typeof (string), "AGENT_SPT", "20", false, false, false, false);
            attrsInfo["GroupSpt"] = new AttributeInfo(typeof (string), "GROUP_SPT", "21", false, false, false, false);
            attrsInfo["RpSpt"] = new AttributeInfo(typeof (string), "RP_SPT", "22", false, false, false, false);
        }


        public override StatisticCategory Category
        {
            get
            {
                // Casts the stored object to the enum. A value of another type can only arrive
                // through Properties, because this setter and the indexer enforce the type, and it
                // would throw InvalidCastException here.
                return properties.Contains("Category") ? (StatisticCategory) properties["Category"] : (StatisticCategory) NullValues.GetDefault(typeof (StatisticCategory));
            }
            set { properties["Category"] = value; }
        }

        public override ActionsMask MainMask
        {
            get
            {
                // Parses only when the parser has the attribute and no key is stored yet. This
                // getter therefore never overwrites a value set earlier, and it stops parsing once
                // the key exists.
                if (lazyParser.HasAttribute("MainMask") && !properties.Contains("MainMask"))
                {
                    lazyParser.Parse("MainMask");
                }
                // If parsing added no entry, this falls back to the ActionsMask default like the
                // other getters.
                return properties.Contains("MainMask") ? (ActionsMask) properties["MainMask"] : (ActionsMask) NullValues.GetDefault(typeof (ActionsMask));
            }
            set { properties["MainMask"] = value; }
        }


        public override ActionsMask RelativeMask
        {
            get
            {
                // Same lazy-parse rule as MainMask, applied to the relative mask.
                if (lazyParser.HasAttribute("RelativeMask") && !properties.Contains("RelativeMask"))
                {
                    lazyParser.Parse("RelativeMask");
                }
                return properties.Contains("RelativeMask") ? (ActionsMask) properties["RelativeMask"] : (ActionsMask) NullValues.GetDefault(typeof (ActionsMask));
            }
            set { properties["RelativeMask"] = value; }
        }

        public override StatisticSubject Subject
        {
            get
            {
                return properties.Contains("Subject") ? (StatisticSubject) properties["Subject"] : (StatisticSubject) NullValues.GetDefault(typeof (StatisticSubject));
            }
            set { properties["Subject"] = value; }
        }

        public override string TimeProfile
        {
            get
            {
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

        public override int TimeRangeLeft
        {
            get
            {
                // Unboxes the stored int. An absent key gives NullValues.GetDefault(typeof(int))
                // and never a parsed value, even when Contains reports the name through the
                // parser.
                return properties.Contains("TimeRangeLeft") ? (int) properties["TimeRangeLeft"] : (int) NullValues.GetDefault(typeof (int));
            }
            set { properties["TimeRangeLeft"] = value; }
        }

        public override int TimeRangeRight
        {
            get
            {
                return properties.Contains("TimeRangeRight") ? (int) properties["TimeRangeRight"] : (int) NullValues.GetDefault(typeof (int));
            }
            set { properties["TimeRangeRight"] = value; }
        }

        public override int TimeRangeLeft2
        {
            get
            {
                return properties.Contains("TimeRangeLeft2") ? (int) properties["TimeRangeLeft2"] : (int) NullValues.GetDefault(typeof (int));
            }
            set { properties["TimeRangeLeft2"] = value; }
        }

        public override int TimeRangeRight2
        {
            get
            {
                return properties.Contains("TimeRangeRight2") ? (int) properties["TimeRangeRight2"] : (int) NullValues.GetDefault(typeof (int));
            }
            set { properties["TimeRangeRight2"] = value; }
        }

        public override string DynamicUserDataFormula
        {
            get
            {
                return properties.Contains("DynamicUserDataFormula") ? (string) properties["DynamicUserDataFormula"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["DynamicUserDataFormula"] = value; }
        }

        public override bool DistinguishByConnId
        {
            get
            {
                return properties.Contains("DistinguishByConnId") ? (bool) properties["DistinguishByConnId"] : (bool) NullValues.GetDefault(typeof (bool));
            }
            set { properties["DistinguishByConnId"] = value; }
        }

        public override StatisticInterval IntervalType
        {
            get
            {
                return properties.Contains("IntervalType") ? (StatisticInterval) properties["IntervalType"] : (StatisticInterval) NullValues.GetDefault(typeof (StatisticInterval));
            }
            set { properties["IntervalType"] = value; }
        }

        public override string DynamicTimeProfile
        {
            get
            {
                return properties.Contains("DynamicTimeProfile") ? (string) properties["DynamicTimeProfile"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["DynamicTimeProfile"] = value; }
        }

        public override string DynamicFilter
        {
            get
            {
                return properties.Contains("DynamicFilter") ? (string) properties["DynamicFilter"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["DynamicFilter"] = value; }
        }

        public override int IntervalLength
        {
            get
            {
                return properties.Contains("IntervalLength") ? (int) properties["IntervalLength"] : (int) NullValues.GetDefault(typeof (int));
            }
            set { properties["IntervalLength"] = value; }
        }

        /// <summary>
        /// Protected overrides backed by the same dictionary. Because the indexer setter has no
        /// branch for these names, they are written through these setters or through Properties.
        /// </summary>
        protected override string DnSpt
        {
            get
            {
                return properties.Contains("DnSpt") ? (string) properties["DnSpt"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["DnSpt"] = value; }
        }

        protected override string AgentSpt
        {
            get
            {
                return properties.Contains("AgentSpt") ? (string) properties["AgentSpt"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["AgentSpt"] = value; }
        }

        protected override string GroupSpt
        {
            get
            {
                return properties.Contains("GroupSpt") ? (string) properties["GroupSpt"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["GroupSpt"] = value; }
        }

        protected override string RpSpt
        {
            get
            {
                return properties.Contains("RpSpt") ? (string) properties["RpSpt"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["RpSpt"] = value; }
        }


        /// <summary>
        /// Returns the field itself, so writes through it bypass the indexer's casts and go
        /// straight to what the getters read.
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



        /// <summary>
        /// Created on first access and reused afterwards, so every caller shares one list per
        /// instance.
        /// </summary>
        public IList CustomPackagers
        {
            get
            {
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
                // name known to neither side yields null, because HybridDictionary returns null
                // for a missing key.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Each accepted name casts to its declared type before storing. A wrong type
                // throws InvalidCastException, and null for an int, bool or enum name throws
                // NullReferenceException on unboxing. Names without a branch, including the four
                // Spt names, are silently ignored.
                if (string.Compare(name, "Category") == 0)
                {
                    properties[name] = (StatisticCategory) value;
                    return;
                }
                if (string.Compare(name, "MainMask") == 0)
                {
                    properties[name] = (ActionsMask) value;
                    return;
                }
                if (string.Compare(name, "RelativeMask") == 0)
                {
                    properties[name] = (ActionsMask) value;
                    return;
                }
                if (string.Compare(name, "Subject") == 0)
                {
                    properties[name] = (StatisticSubject) value;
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
                if (string.Compare(name, "TimeRangeLeft") == 0)
                {
                    // Assigning this["TimeRangeLeft"] = 30 stores a boxed 30. Assigning 30L throws
                    // InvalidCastException instead, because a boxed long does not unbox to int.
                    properties[name] = (int) value;
                    return;
                }
                if (string.Compare(name, "TimeRangeRight") == 0)
                {
                    properties[name] = (int) value;
                    return;
                }
                if (string.Compare(name, "TimeRangeLeft2") == 0)
                {
                    properties[name] = (int) value;
                    return;
                }
                if (string.Compare(name, "TimeRangeRight2") == 0)
                {
                    properties[name] = (int) value;
                    return;
                }
                if (string.Compare(name, "DynamicUserDataFormula") == 0)
                {
                    properties[name] = (string) value;
                    return;
                }
                if (string.Compare(name, "DistinguishByConnId") == 0)
                {
                    // A boxed bool is required here; 1 or "true" fails the cast.
                    properties[name] = (bool) value;
                    return;
                }
                if (string.Compare(name, "IntervalType") == 0)
                {
                    properties[name] = (StatisticInterval) value;
                    return;
                }
                if (string.Compare(name, "DynamicTimeProfile") == 0)
                {
                    properties[name] = (string) value;
                    return;
                }
                if (string.Compare(name, "DynamicFilter") == 0)
                {
                    properties[name] = (string) value;
                    return;
                }
                // The last branch has no return, since nothing follows it anyway.
                if (string.Compare(name, "IntervalLength") == 0)
                {
                    properties[name] = (int) value;
                }
            }
        }


        public override bool Contains(string name)
        {
            // True for stored values and for values the parser could still supply. As a result,
            // Contains can be true while a typed getter other than the two mask getters returns
            // the default.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }


        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}

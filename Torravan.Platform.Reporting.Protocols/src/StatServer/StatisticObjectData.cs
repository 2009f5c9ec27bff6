/*
 * Keeps a statistic object's id, type, tenant name and tenant password in a per-instance
 * dictionary, and exposes them through typed overrides, a string indexer and the IDataSupport
 * members. A static table maps each name to an AttributeInfo with a type, a wire name and a code
 * string. A CodecLazyParser over this instance can supply entries that the indexer and Contains
 * ask for. The parameterless constructor, which every other constructor chains to, seeds
 * TenantPassword, so that key is present on every new instance.
 */
namespace Torravan.Platform.Reporting.Protocols.StatServer
{
    using System;
    using System.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;

#pragma warning disable 1591

    /// <summary>
    ///  Identifies the object and its tenant.
    /// </summary>
    [Serializable]
    internal sealed class StatisticObjectData : StatisticObject, IDataSupport
    {
        /// <summary>
        /// Shared by all instances. Its keys must match the dictionary keys and the indexer names.
        /// </summary>
        private static readonly Hashtable attrsInfo;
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
        /// Backing store for the four attributes. A key present with a null value still counts as
        /// set.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();




        public StatisticObjectData()
        {
            lazyParser = new CodecLazyParser(this);
            // Runs before any overload body. The three-argument constructor leaves this seeded
            // value in place, while the four-argument one replaces it, even with null.
            properties["TenantPassword"] = "";
        }



        public StatisticObjectData(string objectId, StatisticObjectType objectType, string tenantName, string tenantPassword)
            : this()
        {
            properties["ObjectId"] = objectId;
            properties["ObjectType"] = objectType;
            properties["TenantName"] = tenantName;
            properties["TenantPassword"] = tenantPassword;
        }

        static StatisticObjectData()
        {
            attrsInfo = new Hashtable();
            attrsInfo["ObjectId"] = new AttributeInfo(typeof (string), "OBJECT_ID", "5", false, false, true, false);
            attrsInfo["ObjectType"] = new AttributeInfo(typeof (StatisticObjectType), "OBJECT", "4", false, false, true, false);
            attrsInfo["TenantName"] = new AttributeInfo(typeof (string), "TENANT_ID", "31", false, false, true, false);
            // Unlike the other three entries, this one passes true as its fourth and seventh
            // arguments.
            attrsInfo["TenantPassword"] = new AttributeInfo(typeof (string), "TENANT_PASSWORD", "32", true, false, true, true);
        }

        public StatisticObjectData(string objectId, StatisticObjectType objectType, string tenantName)
            : this()
        {
            properties["ObjectId"] = objectId;
            properties["ObjectType"] = objectType;
            properties["TenantName"] = tenantName;
        }

        public override string ObjectId
        {
            get
            {
                return properties.Contains("ObjectId") ? (string) properties["ObjectId"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["ObjectId"] = value; }
        }

        public override StatisticObjectType ObjectType
        {
            get
            {
                return properties.Contains("ObjectType") ? (StatisticObjectType) properties["ObjectType"] : (StatisticObjectType) NullValues.GetDefault(typeof (StatisticObjectType));
            }
            set { properties["ObjectType"] = value; }
        }

        public override string TenantName
        {
            get
            {
                return properties.Contains("TenantName") ? (string) properties["TenantName"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["TenantName"] = value; }
        }

        public override string TenantPassword
        {
            get
            {
                // Because the key is seeded at construction, this returns the seeded or assigned
                // value rather than the NullValues default, unless the entry is removed through
                // Properties.
                return properties.Contains("TenantPassword") ? (string) properties["TenantPassword"] : (string) NullValues.GetDefault(typeof (string));
            }
            set { properties["TenantPassword"] = value; }
        }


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
        /// Created on first access and reused afterwards, so callers share one list per instance.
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
                // A name the parser knows is parsed before the final read. A name known to neither
                // side yields null from the HybridDictionary.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
                // Only the four attribute names are stored, each cast to its type. ObjectType
                // throws on a non-enum value or on null, and any unmatched name is ignored.
                if (string.Compare(name, "ObjectId") == 0)
                {
                    properties[name] = (string) value;
                    return;
                }
                if (string.Compare(name, "ObjectType") == 0)
                {
                    properties[name] = (StatisticObjectType) value;
                    return;
                }
                if (string.Compare(name, "TenantName") == 0)
                {
                    properties[name] = (string) value;
                    return;
                }
                if (string.Compare(name, "TenantPassword") == 0)
                {
                    properties[name] = (string) value;
                }
            }
        }


        public override bool Contains(string name)
        {
            // True for stored values, including the seeded TenantPassword, and for values the
            // parser could still supply.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }


        public override string ToString(bool hide, bool truncate)
        {
            return ToStringHelper.ToString(this, hide, truncate);
        }
    }
}

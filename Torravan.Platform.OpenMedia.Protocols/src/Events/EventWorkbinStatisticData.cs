/*
 * Holds a workbin statistic event's proxy client id, workbin type id, owner type, statistic
 * collection and extension in a name-keyed dictionary, exposed through typed properties, a string
 * indexer and codec-facing interfaces. The constructors write straight into that dictionary. A
 * CodecLazyParser created with the instance fills WorkbinStatistic and Extension on their first
 * read and any attribute on indexer access. The static attrsInfo table gives each attribute's
 * type, wire name and key, and getters return NullValues defaults for keys never stored.
 * RetrieveReference and UpdateReference expose ReferenceId as an object that is null while unset.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events 
{
    using System;
    using System.Collections;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;

    /// <summary>
    /// Sealed implementation whose typed properties, indexer and Properties share one dictionary.
    /// </summary>
    [Serializable]
    internal sealed class EventWorkbinStatisticData : EventWorkbinStatistic, 
        IDataSupport,
        IEndpointSupport,
        IProtocolDescriptionSupport,
        IUpdatableProtocolId,
        IReferenceable
    {
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Bound to this instance in the parameterless constructor; the other constructors chain to
        /// it, so the parser always exists.
        /// </summary>
        readonly CodecLazyParser lazyParser;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
        /// <summary>
        /// A key present with a null value counts as set: getters return that null and skip lazy
        /// parsing.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        private ArrayList packagers;
        public EventWorkbinStatisticData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Writes all five arguments, nulls included, leaving only ReferenceId absent.
        /// </summary>
        public EventWorkbinStatisticData(int proxyClientId, string workbinTypeId, int workbinOwnerType, KeyValueCollection workbinStatistic, KeyValueCollection extension) : this()
        {
            properties["ProxyClientId"] = proxyClientId;
            properties["WorkbinTypeId"] = workbinTypeId;
            properties["WorkbinOwnerType"] = workbinOwnerType;
            properties["WorkbinStatistic"] = workbinStatistic;
            properties["Extension"] = extension;
        }

        /// <summary>
        /// Filled once per type. WorkbinStatistic and Extension are the KeyValueCodec-backed
        /// entries; the rest are plain AttributeInfo for String and Int32.
        /// </summary>
        static EventWorkbinStatisticData()
        {
            attrsInfo = new Hashtable
			{
				{ "ReferenceId", new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false)},
				{ "ProxyClientId", new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false)},
				{ "WorkbinTypeId", new AttributeInfo(typeof(String), "attr_workbin_type_id", "19", false, false, true, false)},
				{ "WorkbinOwnerType", new AttributeInfo(typeof(Int32), "attr_workbin_owner_type", "99", false, false, true, false)},
				{ "WorkbinStatistic", new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_workbin_statistic", "100", false, false, true, false)},
				{ "Extension", new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false)}
            };
        }
        /// <summary>
        /// Sets only the two workbin identifiers; ProxyClientId and ReferenceId read as Int32
        /// defaults, while WorkbinStatistic and Extension can still come from the lazy parser.
        /// </summary>
        public EventWorkbinStatisticData(String workbinTypeId, Int32 workbinOwnerType) : this()
        {
            properties["WorkbinTypeId"] = workbinTypeId;
            properties["WorkbinOwnerType"] = workbinOwnerType;
        }

        
        /// <summary>
        /// Dictionary-only read; RetrieveReference is the way to see whether a value was ever
        /// stored.
        /// </summary>
        public override int ReferenceId 
        {
            get
            {
                if (!properties.Contains("ReferenceId"))
                {
                    return (Int32)NullValues.GetDefault(typeof(Int32));
                }
                return (Int32)properties["ReferenceId"];
            }
            set
            {
                properties["ReferenceId"] = value;
            }
        }
        public override int ProxyClientId 
        {
            get
            {
                if (!properties.Contains("ProxyClientId"))
                {
                    return (Int32)NullValues.GetDefault(typeof(Int32));
                }
                return (Int32)properties["ProxyClientId"];
            }
            set
            {
                properties["ProxyClientId"] = value;
            }
        }
        /// <summary>
        /// A missing type id returns NullValues' String default, and the lazy parser is not
        /// consulted here.
        /// </summary>
        public override string WorkbinTypeId 
        {
            get
            {
                if (!properties.Contains("WorkbinTypeId"))
                {
                    return (String)NullValues.GetDefault(typeof(String));
                }
                return (String)properties["WorkbinTypeId"];
            }
            set
            {
                properties["WorkbinTypeId"] = value;
            }
        }
        /// <summary>
        /// Same dictionary-only rule: an unset owner type returns the Int32 default.
        /// </summary>
        public override int WorkbinOwnerType 
        {
            get
            {
                if (!properties.Contains("WorkbinOwnerType"))
                {
                    return (Int32)NullValues.GetDefault(typeof(Int32));
                }
                return (Int32)properties["WorkbinOwnerType"];
            }
            set
            {
                properties["WorkbinOwnerType"] = value;
            }
        }
        public override KeyValueCollection WorkbinStatistic 
        {
            get
            {
                // The first read parses the statistic when the parser holds it and no entry
                // exists; a stored entry, even null, prevents parsing.
                if (lazyParser.HasAttribute("WorkbinStatistic") && !properties.Contains("WorkbinStatistic"))
                {
                    lazyParser.Parse("WorkbinStatistic");
                }

                // Checked again because parsing may leave the key absent.
                if (!properties.Contains("WorkbinStatistic"))
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
                }
                return (KeyValueCollection)properties["WorkbinStatistic"];
            }
            set
            {
                properties["WorkbinStatistic"] = value;
            }
        }
        public override KeyValueCollection Extension 
        {
            get
            {
                // Same lazy pattern as WorkbinStatistic, keyed on Extension.
                if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                {
                    lazyParser.Parse("Extension");
                }

                if (!properties.Contains("Extension"))
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
                }
                return (KeyValueCollection)properties["Extension"];
            }
            set
            {
                properties["Extension"] = value;
            }
        }
        
        /// <summary>
        /// Live backing dictionary; entries added here skip the indexer's type casts.
        /// </summary>
        public IDictionary Properties { get { return properties; } }

        /// <summary>
        /// Returns the static table shared by every instance, so edits through it affect them all.
        /// </summary>
        public IDictionary AttrsInfo { get { return attrsInfo; } }

        /// <summary>
        /// Get reads the inherited Endpoint property, while set assigns the inherited end_point
        /// field.
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get { return Endpoint; }
            set { end_point = value; }
        }

        public void SetProtocolDescription(ProtocolDescription pd)
        {
            protocolDescr = pd;
        }


        /// <summary>
        /// Stores the id in the inherited protId field.
        /// </summary>
        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public IList CustomPackagers
        {
            get { return packagers; }
        }

        /// <summary>
        /// Null while unset, so callers can tell a missing reference from a stored 0.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }

        /// <summary>
        /// Null input is ignored; a boxed value other than an int throws InvalidCastException.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
            {
                return;
            }
            ReferenceId = (int)reference;
        }

        public override object this[string name]
        {
            get 
            {
                if (properties.Contains(name))
                {
                    return properties[name];
                }

                // Attributes the parser holds are parsed on indexed access, whatever their type.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // An unknown name returns null, since HybridDictionary yields null for a missing
                // key.
                return properties[name];
            }
            // Each recognized name is cast to its declared type before storing. Null is rejected
            // with NullReferenceException for the Int32 branches but accepted for the String and
            // KeyValueCollection branches. Other names are ignored without error.
            set
            {
                if (String.Compare(name, "ReferenceId") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }

                if (String.Compare(name, "ProxyClientId") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }

                if (String.Compare(name, "WorkbinTypeId") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }

                if (String.Compare(name, "WorkbinOwnerType") == 0)
                {
                    properties[name] = (System.Int32) value;
                    return;
                }

                if (String.Compare(name, "WorkbinStatistic") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                    return;
                }

                if (String.Compare(name, "Extension") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                    return;
                }

			}
		}

        /// <summary>
        /// Counts attributes the parser can still supply, not only stored ones.
        /// </summary>
        public override bool Contains(string name)
        {
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }

        /// <summary>
        /// Delegates to ToStringHelper with the hide and truncate flags.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return (ToStringHelper.ToString(this, hide, truncate));
        }
        
    }
}

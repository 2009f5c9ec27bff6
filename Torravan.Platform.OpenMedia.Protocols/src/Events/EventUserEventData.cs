/*
 * Carries a user event's proxy client id, topic string, event content and extension in a
 * name-keyed dictionary behind typed properties, a string indexer and codec-facing interfaces.
 * Values come either from the constructors or from a CodecLazyParser bound to the instance. That
 * parser fills the two key-value attributes on first read and any attribute on indexer access.
 * Getters fall back to NullValues defaults for keys never stored, and ReferenceId doubles as the
 * reference read and written by RetrieveReference and UpdateReference.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events 
{
    using System;
    using System.Collections;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal;

    [Serializable]
    internal sealed class EventUserEventData : EventUserEvent, 
        IDataSupport,
        IEndpointSupport,
        IProtocolDescriptionSupport,
        IUpdatableProtocolId,
        IReferenceable
    {
        private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Set in the parameterless constructor; both other constructors chain to it, so the parser
        /// is never missing.
        /// </summary>
        readonly CodecLazyParser lazyParser;

        public CodecLazyParser LazyParser { get { return lazyParser; } }

        public string GetEnumDescription(Type enumType, int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
        /// <summary>
        /// Single store shared by every accessor; a key present with a null value counts as set.
        /// </summary>
        private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
        private ArrayList packagers;
        public EventUserEventData()
        {
            lazyParser = new CodecLazyParser(this);
        }

        /// <summary>
        /// Stores every argument, nulls included, so a null psEventContent is returned as null and
        /// is never lazily parsed.
        /// </summary>
        public EventUserEventData(int proxyClientId, KeyValueCollection extension, String psTopic, KeyValueCollection psEventContent) : this()
        {
            properties["ProxyClientId"] = proxyClientId;
            properties["Extension"] = extension;
            properties["PsTopic"] = psTopic;
            properties["PsEventContent"] = psEventContent;
        }

        /// <summary>
        /// Runs once before first use; PsEventContent and Extension are the two KeyValueCodec
        /// entries, matching the two getters that parse lazily.
        /// </summary>
        static EventUserEventData()
        {
            attrsInfo = new Hashtable
			{
				{ "ReferenceId", new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false)},
				{ "ProxyClientId", new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false)},
				{ "Extension", new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false)},
				{ "PsTopic", new AttributeInfo(typeof(String), "attr_ps_topic", "104", false, false, true, false)},
				{ "PsEventContent", new CodecAttributeInfo<Torravan.Platform.Commons.Protocols.Internal.KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_ps_event_content", "105", false, false, true, false)}
            };
        }
        /// <summary>
        /// Sets only PsTopic; ProxyClientId then reads as the Int32 default, while Extension and
        /// PsEventContent can still come from the lazy parser.
        /// </summary>
        public EventUserEventData(String psTopic) : this()
        {
            properties["PsTopic"] = psTopic;
        }

        
        /// <summary>
        /// Before any set this returns the Int32 default, whereas RetrieveReference returns null in
        /// that state.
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
        public override KeyValueCollection Extension 
        {
            get
            {
                // Parses only when the parser holds Extension and nothing is stored yet, so a
                // value assigned through the setter is never overwritten by parsing.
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
        /// Read from the dictionary only; a missing topic yields NullValues' String default.
        /// </summary>
        public override string PsTopic 
        {
            get
            {
                if (!properties.Contains("PsTopic"))
                {
                    return (String)NullValues.GetDefault(typeof(String));
                }
                return (String)properties["PsTopic"];
            }
            set
            {
                properties["PsTopic"] = value;
            }
        }
        public override KeyValueCollection PsEventContent 
        {
            get
            {
                // Follows the same lazy rule as Extension: a stored entry, including null,
                // suppresses parsing.
                if (lazyParser.HasAttribute("PsEventContent") && !properties.Contains("PsEventContent"))
                {
                    lazyParser.Parse("PsEventContent");
                }

                // The key may still be absent if the parser produced no entry, in which case the
                // default is returned.
                if (!properties.Contains("PsEventContent"))
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection));
                }
                return (KeyValueCollection)properties["PsEventContent"];
            }
            set
            {
                properties["PsEventContent"] = value;
            }
        }
        
        /// <summary>
        /// Exposes the live backing dictionary, so entries added here skip the indexer's casts.
        /// </summary>
        public IDictionary Properties { get { return properties; } }

        public IDictionary AttrsInfo { get { return attrsInfo; } }

        /// <summary>
        /// Reads the inherited Endpoint property but writes the inherited end_point field.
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


        public void SetProtocolId(int prot_id)
        {
            protId = prot_id;
        }

        public IList CustomPackagers
        {
            get { return packagers; }
        }

        /// <summary>
        /// Null signals an unset ReferenceId; otherwise this returns the boxed int, for example 7
        /// after UpdateReference(7).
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
        /// Null leaves the stored reference untouched; any other value must be a boxed int.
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

                // Parses any attribute the parser holds on first indexed access, not only the
                // key-value ones.
                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                // Missing keys read as null from the HybridDictionary rather than throwing.
                return properties[name];
            }
            // Casts to each attribute's declared type, so mismatched values throw. The String and
            // KeyValueCollection branches accept null, but the Int32 branches do not. Names
            // matching no branch are dropped without error.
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

                if (String.Compare(name, "Extension") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                    return;
                }

                if (String.Compare(name, "PsTopic") == 0)
                {
                    properties[name] = (System.String) value;
                    return;
                }

                if (String.Compare(name, "PsEventContent") == 0)
                {
                    properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection) value;
                    return;
                }

			}
		}

        /// <summary>
        /// True also for attributes the lazy parser holds but has not yet parsed.
        /// </summary>
        public override bool Contains(string name)
        {
            return (properties.Contains(name) || lazyParser.HasAttribute(name));
        }

        /// <summary>
        /// Delegates to ToStringHelper with the caller's hide and truncate flags.
        /// </summary>
        public override string ToString(bool hide, bool truncate)
        {
            return (ToStringHelper.ToString(this, hide, truncate));
        }
        
    }
}

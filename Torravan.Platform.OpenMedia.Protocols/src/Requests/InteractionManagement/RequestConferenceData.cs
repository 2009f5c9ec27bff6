/*
 * Holds the fields of a conference request in one name-keyed dictionary, so the typed properties,
 * the string indexer and the lazy codec parser all read and write the same store. A static table
 * maps each field name to its attribute type, wire name and tag string, and AttrsInfo exposes that
 * table. Fields still encoded are decoded on demand by a parser that the parameterless constructor
 * creates, and every other constructor chains to that constructor first. Reads of absent fields
 * fall back to per-type defaults from NullValues instead of failing.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	[Serializable]
	internal sealed class RequestConferenceData : RequestConference, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
	    #region DataSupport

	    /// <summary>
	    /// Shared by every instance and filled once by the static constructor, keyed by the same
	    /// names that properties uses.
	    /// </summary>
	    private static readonly Hashtable attrsInfo;
        /// <summary>
        /// Readonly and built only in the parameterless constructor, so every other constructor
        /// chains through this() to get it.
        /// </summary>
        private readonly CodecLazyParser lazyParser;
        private ArrayList packagers;
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
        public string GetEnumDescription(System.Type enumType,int val)
        {
            return InteractionServerEnumDescription.GetDescription(enumType, val);
        }
        /// <summary>
        /// Backing store for every field; a key stored with a null value still counts as present
        /// for Contains and RetrieveReference.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

		public RequestConferenceData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument, null ones included, so each of these keys reports as present
		/// afterwards; ReferenceId stays unset.
		/// </summary>
		public RequestConferenceData(int proxyClientId, KeyValueCollection extension, string interactionId, string agentId, string placeId, VisibilityMode visibilityMode) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["InteractionId"] = interactionId;
			properties["AgentId"] = agentId;
			properties["PlaceId"] = placeId;
			properties["VisibilityMode"] = visibilityMode;
		}
		
		static RequestConferenceData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs the CLR type with a wire name and a tag string; ReferenceId is
			// listed here, but no constructor sets it.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			// Extension uses the codec-specific info type, so its key-value payload goes through
			// KeyValueCodec.
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof(string), "attr_itx_id", "3", false, false, true, false);
			attrsInfo["AgentId"] = new AttributeInfo(typeof(string), "attr_agent_id", "13", false, false, true, false);
			attrsInfo["PlaceId"] = new AttributeInfo(typeof(string), "attr_place_id", "11", false, false, true, false);
			attrsInfo["VisibilityMode"] = new AttributeInfo(typeof(VisibilityMode), "attr_visibility_mode", "46", false, false, true, false);

        }

		public RequestConferenceData(string interactionId) : this()
		{
			properties["InteractionId"] = interactionId;
		}

		/// <summary>
		/// The typed accessors share one pattern: the stored value if the key exists, otherwise the
		/// NullValues default for the type, so an unset field and a field set to that default read
		/// the same.
		/// </summary>
		public override int ReferenceId
		{
			get 
			{
				if(properties.Contains("ReferenceId"))
				{
					return (int)properties["ReferenceId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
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
				if(properties.Contains("ProxyClientId"))
				{
					return (int)properties["ProxyClientId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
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
				// Only this getter consults the lazy parser. On a decoded request the first read
				// parses Extension, and later reads find the stored key and skip the parse.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension"); 
				}

				if(properties.Contains("Extension"))
				{
					return (KeyValueCollection)properties["Extension"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["Extension"] = value;
			}
		}

		public override string InteractionId
		{
			get 
			{
				if(properties.Contains("InteractionId"))
				{
					return (string)properties["InteractionId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["InteractionId"] = value;
			}
		}

		public override string AgentId
		{
			get 
			{
				if(properties.Contains("AgentId"))
				{
					return (string)properties["AgentId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["AgentId"] = value;
			}
		}

		public override string PlaceId
		{
			get 
			{
				if(properties.Contains("PlaceId"))
				{
					return (string)properties["PlaceId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["PlaceId"] = value;
			}
		}

		public override VisibilityMode VisibilityMode
		{
			get 
			{
				if(properties.Contains("VisibilityMode"))
				{
					return (VisibilityMode)properties["VisibilityMode"];
				}
				return (VisibilityMode)NullValues.GetDefault(typeof(VisibilityMode));
			}
			set 
			{
				properties["VisibilityMode"] = value;
			}
		}

		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#endregion

		#region IEndpointSupport Members

		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			// The getter reads the base property, while the setter writes the inherited field
			// directly.
			set { end_point = value; }
		}
		#endregion

		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion

		public IList CustomPackagers
		{
			get { return packagers; }
		}

	    #region Reference support methods
	    /// <summary>
	    /// Returns null rather than the int default when ReferenceId was never stored, so callers
	    /// can tell an unset reference from a default one.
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
        /// A null reference leaves ReferenceId unchanged; any object other than a boxed int fails
        /// the unboxing cast.
        /// </summary>
        public void UpdateReference(object reference)
        {
            if (reference == null)
            {
                return;
            }

            ReferenceId = (int)reference;
        }
        #endregion

		public override object this [string name]
		{
			get
			{
				// Stored values win. Otherwise the parser is asked to decode the name, and a name
				// that is neither stored nor parseable yields null from the dictionary.
				if (properties.Contains(name))
				{
					return properties[name];
				}

                if (lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name); 
                }

                return properties[name];
			}
		
			set
			{
				// Each known name is cast to its declared type before it is stored, so a value of
				// the wrong type throws here; an unrecognised name falls through and nothing is
				// stored.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int) value;
					return;
				}

				if (string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int) value;
					return;
				}

				if (string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection) value;
					return;
				}

				if (string.Compare(name, "InteractionId") == 0)
				{
					properties[name] = (string) value;
					return;
				}

				if (string.Compare(name, "AgentId") == 0)
				{
					properties[name] = (string) value;
					return;
				}

				if (string.Compare(name, "PlaceId") == 0)
				{
					properties[name] = (string) value;
					return;
				}

				if (string.Compare(name, "VisibilityMode") == 0)
				{
					properties[name] = (VisibilityMode) value;
					return;
				}

			}
		}

		public override bool Contains(string name)
		{
			// Also true for fields that are still encoded, so a later read of such a field may
			// trigger a parse.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Formatting is delegated to ToStringHelper, with hide and truncate passed through
			// unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

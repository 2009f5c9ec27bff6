/*
 * Holds the fields of a transfer request in a name-keyed dictionary shared by the typed
 * properties, the string indexer and a lazy codec parser. The static table registers six fields
 * with their types, wire names and tags. Constructors chain to the parameterless one, which
 * creates the parser, before storing their arguments. Only Extension is decoded on demand; the
 * other getters return the stored value or the NullValues default for their type.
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
	internal sealed class RequestTransferData : RequestTransfer, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
	    #region DataSupport

	    /// <summary>
	    /// One table per type, built in the static constructor and shared by all instances.
	    /// </summary>
	    private static readonly Hashtable attrsInfo;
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
        /// Every field value lives here under its property name; a key stored with a null value
        /// still counts as present.
        /// </summary>
        private readonly IDictionary properties = new HybridDictionary();

		public RequestTransferData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// All five arguments are stored even when null, so Contains reports each of these keys;
		/// ReferenceId is left unset.
		/// </summary>
		public RequestTransferData(int proxyClientId, KeyValueCollection extension, string interactionId, string agentId, string placeId) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["InteractionId"] = interactionId;
			properties["AgentId"] = agentId;
			properties["PlaceId"] = placeId;
		}
		
		static RequestTransferData()
		{
			attrsInfo = new Hashtable();
			// The keys match the property names used in properties, so the two dictionaries line
			// up by name.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof(string), "attr_itx_id", "3", false, false, true, false);
			attrsInfo["AgentId"] = new AttributeInfo(typeof(string), "attr_agent_id", "13", false, false, true, false);
			attrsInfo["PlaceId"] = new AttributeInfo(typeof(string), "attr_place_id", "11", false, false, true, false);

        }

		/// <summary>
		/// Sets only InteractionId; everything else reads as its default until it is assigned or
		/// parsed.
		/// </summary>
		public RequestTransferData(string interactionId) : this()
		{
			properties["InteractionId"] = interactionId;
		}

		/// <summary>
		/// The getters return the stored value when the key exists and otherwise the NullValues
		/// default, so a missing field and a stored default read alike.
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
				// Decode on read: the parse runs only while no value is stored, so after the first
				// read or any assignment the stored entry is used.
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
			// Assigns the inherited field directly, while reads go through the base property.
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
	    /// Distinguishes an unset reference (null) from a stored value, which the ReferenceId
	    /// getter cannot do.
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
        /// Null does nothing; any value other than a boxed int throws on the cast.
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
				// Checks stored values before parsing, so a parse is requested only while the name
				// is absent.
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
				// Only these six names are accepted. Other names return without storing anything,
				// and a value of the wrong type throws on the cast.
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

			}
		}

		public override bool Contains(string name)
		{
			// Also true for fields that are still encoded and not yet parsed.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Delegates formatting to ToStringHelper with the hide and truncate flags.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

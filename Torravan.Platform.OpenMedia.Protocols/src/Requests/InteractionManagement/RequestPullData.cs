/*
 * Holds the fields of a pull request in a name-keyed dictionary that the typed properties, the
 * string indexer and the lazy codec parser share. A static table lists each field's type, wire
 * name and tag, and a separate entry registers Reason. Three convenience constructors fill subsets
 * of the fields after chaining to the parameterless one, which creates the parser. The two
 * key-value fields, Extension and PullParameters, are decoded on first read; every other getter
 * returns the stored value or the NullValues default for its type.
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
	internal sealed class RequestPullData : RequestPull, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
	    #region DataSupport

	    /// <summary>
	    /// Static and filled once per type, so every instance shares the same attribute table.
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

	    private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Every other constructor chains here first, so lazyParser is set before any field is
		/// stored or read.
		/// </summary>
		public RequestPullData()
		{
			lazyParser = new CodecLazyParser(this);
		}

        static RequestPullData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["ViewId"] = new AttributeInfo(typeof(string), "attr_view_id", "26", false, false, true, false);
			attrsInfo["PullParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_pull_parameters", "61", false, false, true, false);
			attrsInfo["Count"] = new AttributeInfo(typeof(int), "attr_count", "30", false, false, true, false);
			attrsInfo["TenantId"] = new AttributeInfo(typeof(int), "attr_tenant_id", "12", false, false, true, false);
			attrsInfo["InitialInFocusState"] = new AttributeInfo(typeof(bool), "attr_initial_in_focus_state", "132", false, false, true, false);
			attrsInfo["IgnoreHold"] = new AttributeInfo(typeof(int), "attr_ignore_hold", "154", false, false, true, false);
            // Reason is keyed by its own name and built with a different AttributeInfo overload
            // than the tagged fields above.
            attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);


        }

		/// <summary>
		/// Stores all arguments, nulls included. IgnoreHold is not set here, so its getter keeps
		/// returning the NullValues default until IgnoreHold is assigned.
		/// </summary>
		public RequestPullData(int proxyClientId, KeyValueCollection extension, string viewId, KeyValueCollection pullParameters, int count, int tenantId, bool initialInFocusState, ReasonInfo reason) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["ViewId"] = viewId;
			properties["PullParameters"] = pullParameters;
			properties["Count"] = count;
			properties["TenantId"] = tenantId;
			properties["InitialInFocusState"] = initialInFocusState;
			properties["Reason"] = reason;
		}

        /// <summary>
        /// Sets only ViewId and Reason; every other field reads as its default until it is assigned
        /// or parsed.
        /// </summary>
        public RequestPullData(string viewId, ReasonInfo reason) : this()
		{
			properties["ViewId"] = viewId;
            properties["Reason"] = reason;
		}

		/// <summary>
		/// Same as the first full constructor plus IgnoreHold, so IgnoreHold also becomes present
		/// for Contains and the indexer.
		/// </summary>
		public RequestPullData(int proxyClientId, KeyValueCollection extension, string viewId, KeyValueCollection pullParameters, int count, int tenantId, bool initialInFocusState, int ignoreHold, ReasonInfo reason) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["ViewId"] = viewId;
			properties["PullParameters"] = pullParameters;
			properties["Count"] = count;
			properties["TenantId"] = tenantId;
			properties["InitialInFocusState"] = initialInFocusState;
			properties["IgnoreHold"] = ignoreHold;
            properties["Reason"] = reason;
		}

        /// <summary>
        /// The typed getters share one pattern: a present key returns the stored value, and an
        /// absent key returns the NullValues default. A stored default and a missing field
        /// therefore look alike here, and RetrieveReference is how to tell them apart for
        /// ReferenceId.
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
				// Parses only when the raw attribute exists and nothing is stored yet, so an
				// explicit assignment, even of null, is not replaced by a parse here.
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

		public override string ViewId
		{
			get 
			{
				if(properties.Contains("ViewId"))
				{
					return (string)properties["ViewId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["ViewId"] = value;
			}
		}

		public override KeyValueCollection PullParameters
		{
			get 
			{
				// Same lazy path as Extension: the first read of a decoded request parses
				// PullParameters, and later reads use the stored entry.
				if (lazyParser.HasAttribute("PullParameters") && !properties.Contains("PullParameters"))
				{
					lazyParser.Parse("PullParameters"); 
				}

				if(properties.Contains("PullParameters"))
				{
					return (KeyValueCollection)properties["PullParameters"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["PullParameters"] = value;
			}
		}

		public override int Count
		{
			get 
			{
				if(properties.Contains("Count"))
				{
					return (int)properties["Count"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["Count"] = value;
			}
		}

		public override int TenantId
		{
			get 
			{
				if(properties.Contains("TenantId"))
				{
					return (int)properties["TenantId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["TenantId"] = value;
			}
		}

		public override bool InitialInFocusState
		{
			get 
			{
				if(properties.Contains("InitialInFocusState"))
				{
					return (bool)properties["InitialInFocusState"];
				}
				return (bool)NullValues.GetDefault(typeof(bool));
			}
			set 
			{
				properties["InitialInFocusState"] = value;
			}
		}

		public override int IgnoreHold
		{
			get 
			{
				if(properties.Contains("IgnoreHold"))
				{
					return (int)properties["IgnoreHold"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["IgnoreHold"] = value;
			}
		}

        /// <summary>
        /// Reason is read only from properties; unlike the key-value fields it has no lazy-parse
        /// step.
        /// </summary>
        public override ReasonInfo Reason
        {
            get
            {
                if(properties.Contains("Reason"))
                {
                    return (ReasonInfo)properties["Reason"]; 
                }
                return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
            }
            set
            {
                properties["Reason"] = value;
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
			// Assigning through the interface writes the inherited field directly instead of going
			// through a base setter.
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
	    /// Returns the boxed ReferenceId when one is stored, and null when the key is absent.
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
        /// Ignores null; any other value must be a boxed int or the cast throws.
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
				// Lookup order is the stored entry, then a parse if the parser holds the name,
				// then the dictionary again, which gives null for unknown names.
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
				// Writes are limited to the names handled below, each cast to its declared type.
				// Reason is not among them, so indexer writes to Reason are ignored and it has to
				// be set through its property or a constructor.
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

				if (string.Compare(name, "ViewId") == 0)
				{
					properties[name] = (string) value;
					return;
				}

				if (string.Compare(name, "PullParameters") == 0)
				{
					properties[name] = (KeyValueCollection) value;
					return;
				}

				if (string.Compare(name, "Count") == 0)
				{
					properties[name] = (int) value;
					return;
				}

				if (string.Compare(name, "TenantId") == 0)
				{
					properties[name] = (int) value;
					return;
				}

				if (string.Compare(name, "InitialInFocusState") == 0)
				{
					properties[name] = (bool) value;
					return;
				}

				if (string.Compare(name, "IgnoreHold") == 0)
				{
					properties[name] = (int) value;
					return;
				}

			}
		}

		public override bool Contains(string name)
		{
			// Counts still-encoded fields as present even before any parse has run.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// Output formatting is left to ToStringHelper with the given flags.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	
	/// <summary>
	/// This class is part of an automatically-generated code.
	/// </summary>
	[Serializable]
	internal sealed class RequestGetInteractionPropertiesData : RequestGetInteractionProperties, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Constants and Variables

		/// <summary>
		/// Attributes information
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo = new Hashtable();

		/// <summary>
		/// The two mandatory-looking fields and the optional Extension share ids with other
		/// requests, for example "89" for Extension and "2" for ReferenceId. Only Extension is
		/// codec-decoded.
		/// </summary>
		static RequestGetInteractionPropertiesData()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["InteractionId"] = new AttributeInfo(typeof(System.String), "attr_itx_id", "3", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["SearchByExternalId"] = new AttributeInfo(typeof(System.Boolean), "attr_search_by_external_id", "129", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec> (typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
		}

		
		private readonly CodecLazyParser lazyParser;

		private System.Collections.ArrayList packagers;

		/// <summary>
		/// Lazy parser
		/// </summary>
		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}
		
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}


		/// <summary>
		/// The storage for properties of this RequestGetInteractionPropertiesData message
		/// </summary>
		private readonly System.Collections.IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Initializes a new instance of the "RequestGetInteractionPropertiesData" class.
		/// </summary>
		public RequestGetInteractionPropertiesData()
		{
			// All other constructors chain here, so the lazy parser exists before any property is
			// stored.
			lazyParser = new CodecLazyParser((IDataSupport)this);		}

		/// <summary>
		/// Initializes a new instance of the "RequestGetInteractionPropertiesData" class.
		/// </summary>
		/// <param name="interactionId">  </param>
		/// <param name="proxyClientId">  </param>
		/// <param name="searchByExternalId">  </param>
		public RequestGetInteractionPropertiesData(System.String interactionId, System.Int32 proxyClientId, System.Boolean searchByExternalId) : this()
		{
			properties["InteractionId"] = interactionId;
			properties["ProxyClientId"] = proxyClientId;
			properties["SearchByExternalId"] = searchByExternalId;
		}

		/// <summary>
		/// Initializes a new instance of the "RequestGetInteractionPropertiesData" class.
		/// </summary>
		/// <param name="interactionId">  </param>
		public RequestGetInteractionPropertiesData(System.String interactionId) : this()
		{
			// This overload leaves ProxyClientId and SearchByExternalId unset, so their getters
			// return type defaults: 0 and false.
			properties["InteractionId"] = interactionId;
		}

		/// <summary>
		/// Initializes a new instance of the "RequestGetInteractionPropertiesData" class.
		/// </summary>
		/// <param name="interactionId">  </param>
		/// <param name="proxyClientId">  </param>
		/// <param name="searchByExternalId">  </param>
		/// <param name="extension">  </param>
		public RequestGetInteractionPropertiesData(System.String interactionId, System.Int32 proxyClientId, System.Boolean searchByExternalId, Torravan.Platform.Commons.Collections.KeyValueCollection extension) : this()
		{
			properties["InteractionId"] = interactionId;
			properties["ProxyClientId"] = proxyClientId;
			properties["SearchByExternalId"] = searchByExternalId;
			properties["Extension"] = extension;
		}

		/// <summary>
		/// Gets or sets the correlation ID associated with this request.
		/// </summary>
		/// <value>The correlation ID associated with this request.</value>
		public override System.Int32 ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
				{
					return (System.Int32)properties["ReferenceId"];
				}
				return (System.Int32)NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}

		/// <summary>
		///  (Mandatory)
		/// </summary>
		/// <value>(Mandatory) </value>
		public override System.String InteractionId
		{
			get
			{
				if (properties.Contains("InteractionId"))
				{
					return (System.String)properties["InteractionId"];
				}
				// An absent InteractionId yields the string type's null default, not an exception.
				return (System.String)NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties["InteractionId"] = value;
			}
		}

		/// <summary>
		///  (Mandatory)
		/// </summary>
		/// <value>(Mandatory) </value>
		public override System.Int32 ProxyClientId
		{
			get
			{
				if (properties.Contains("ProxyClientId"))
				{
					return (System.Int32)properties["ProxyClientId"];
				}
				return (System.Int32)NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties["ProxyClientId"] = value;
			}
		}

		/// <summary>
		///  (Mandatory)
		/// </summary>
		/// <value>(Mandatory) </value>
		public override System.Boolean SearchByExternalId
		{
			get
			{
				if (properties.Contains("SearchByExternalId"))
				{
					return (System.Boolean)properties["SearchByExternalId"];
				}
				return (System.Boolean)NullValues.GetDefault(typeof (System.Boolean));
			}
			set
			{
				properties["SearchByExternalId"] = value;
			}
		}

		/// <summary>
		///  (Optional)
		/// </summary>
		/// <value>(Optional) </value>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension
		{
			get
			{
				// This decodes on first read only when no value was stored. After that the stored
				// collection is returned directly.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension")) lazyParser.Parse("Extension");
				if (properties.Contains("Extension"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["Extension"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["Extension"] = value;
			}
		}

		#endregion

		#region IDataSupport Members

		/// <summary>
		/// Gets the properties of this RequestGetInteractionPropertiesData message
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Gets the attributes information of this RequestGetInteractionPropertiesData message
		/// </summary>
		public System.Collections.IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		#endregion

		
		#region IEndpointSupport Members
		
		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				this.end_point = value;
			}
		}
		
		#endregion

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Sets the ProtocolDescription.
		/// </summary>
		/// <param name="pd">The Protocol Description.</param>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		#endregion

		#region IUpdatableProtocolId Members

		/// <summary>
		/// Sets the protocol id.
		/// </summary>
		/// <param name="prot_id">The protocol id.</param>
		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		#endregion

		#region IDataSupport Members

		/// <summary>
		/// Gets the custom packagers.
		/// </summary>
		/// <value>The custom packagers.</value>
		public System.Collections.IList CustomPackagers
		{
			get
			{
				return packagers;
			}
		}

		#endregion


		#region IReferenceable Members

		/// <summary>
		///  Return correlarion ID if it is present inside the message.
		/// </summary>
		/// <returns> Correlarion ID or null if it is not present.</returns>
		public object RetrieveReference()
		{
			// Absence is checked on the dictionary so that a missing ID is reported as null rather
			// than 0.
			if (!properties.Contains("ReferenceId")) return null;
			return this.ReferenceId;
		}

		/// <summary>
		/// Update correlation ID.
		/// </summary>
		/// <param name="reference"> New correlation ID.</param>
		public void UpdateReference(object reference)
		{
			// A null reference leaves the current ID untouched. A non-Int32 value throws on the
			// cast.
			if (reference == null) return ;
			ReferenceId = (System.Int32)reference;
		}

		#endregion


		#region Indexer

		/// <summary>
		/// Gets or sets the property value of this RequestGetInteractionPropertiesData message.
		/// </summary>
		/// <value>The property value.</value>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name) == true)
				{
					return properties[name];
				}
				// Only names the parser reports are parsed. Any other missing name returns null
				// from the dictionary.
				if (lazyParser.HasAttribute(name)) lazyParser.Parse(name);
				return properties[name];
			}
			set
			{
				// The case-sensitive matching means names outside this list, or with different
				// casing, are dropped without error.
				if (String.Compare(name, "ReferenceId", false) == 0)
				{
					properties[name] = (System.Int32)value; return;
				}
				if (String.Compare(name, "InteractionId", false) == 0)
				{
					properties[name] = (System.String)value; return;
				}
				if (String.Compare(name, "ProxyClientId", false) == 0)
				{
					properties[name] = (System.Int32)value; return;
				}
				if (String.Compare(name, "SearchByExternalId", false) == 0)
				{
					properties[name] = (bool)value; return;
				}
				if (String.Compare(name, "Extension", false) == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;
				}

			}
		}

		/// <summary>
		/// Determines whether the RequestGetInteractionPropertiesData contains a specific key.
		/// </summary>
		/// <param name="name">The key to locate.</param>
		/// <returns>True if the RequestGetInteractionPropertiesData contains an element with the specified key; otherwise, false.</returns>
		public override bool Contains(string name)
		{
			// This includes attributes not yet decoded, so it can be true before the dictionary
			// holds the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#endregion

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

}

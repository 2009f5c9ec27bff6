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
	internal sealed class RequestWorkflowConfigurationData : RequestWorkflowConfiguration, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Constants and Variables

		/// <summary>
		/// Attributes information
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo = new Hashtable();

		/// <summary>
		/// Unlike the other requests here, this one has TenantId with attribute id "12". Extension
		/// is still the only codec-decoded entry.
		/// </summary>
		static RequestWorkflowConfigurationData()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec> (typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["TenantId"] = new AttributeInfo(typeof(System.Int32), "attr_tenant_id", "12", false, false, true, false);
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
		/// The storage for properties of this RequestWorkflowConfigurationData message
		/// </summary>
		private readonly System.Collections.IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Initializes a new instance of the "RequestWorkflowConfigurationData" class.
		/// </summary>
		public RequestWorkflowConfigurationData()
		{
			// The parser must be built before any property access. The other constructor chains
			// here to guarantee that.
			lazyParser = new CodecLazyParser((IDataSupport)this);		}

		/// <summary>
		/// Initializes a new instance of the "RequestWorkflowConfigurationData" class.
		/// </summary>
		/// <param name="proxyClientId">  </param>
		/// <param name="extension">  </param>
		/// <param name="tenantId">  </param>
		public RequestWorkflowConfigurationData(System.Int32 proxyClientId, Torravan.Platform.Commons.Collections.KeyValueCollection extension, System.Int32 tenantId) : this()
		{
			// Here Extension is supplied at construction, so a null argument is stored as a
			// present key. That blocks lazy parsing, and the getter returns null.
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["TenantId"] = tenantId;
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
		public override Torravan.Platform.Commons.Collections.KeyValueCollection Extension
		{
			get
			{
				// Decoding happens once, only when the key is absent and the raw attribute exists.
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

		/// <summary>
		///  (Mandatory)
		/// </summary>
		/// <value>(Mandatory) </value>
		public override System.Int32 TenantId
		{
			get
			{
				if (properties.Contains("TenantId"))
				{
					return (System.Int32)properties["TenantId"];
				}
				// When TenantId is unset, the getter returns the Int32 null default and does not
				// signal absence.
				return (System.Int32)NullValues.GetDefault(typeof (System.Int32));
			}
			set
			{
				properties["TenantId"] = value;
			}
		}

		#endregion

		#region IDataSupport Members

		/// <summary>
		/// Gets the properties of this RequestWorkflowConfigurationData message
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Gets the attributes information of this RequestWorkflowConfigurationData message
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
			// This reads the dictionary directly so an unset ID returns null, not the default 0.
			if (!properties.Contains("ReferenceId")) return null;
			return this.ReferenceId;
		}

		/// <summary>
		/// Update correlation ID.
		/// </summary>
		/// <param name="reference"> New correlation ID.</param>
		public void UpdateReference(object reference)
		{
			// Null leaves the ID unchanged. Any non-Int32 value throws InvalidCastException.
			if (reference == null) return ;
			ReferenceId = (System.Int32)reference;
		}

		#endregion


		#region Indexer

		/// <summary>
		/// Gets or sets the property value of this RequestWorkflowConfigurationData message.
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
				// Unknown names skip parsing and return null.
				if (lazyParser.HasAttribute(name)) lazyParser.Parse(name);
				return properties[name];
			}
			set
			{
				// Unmatched or differently cased names are discarded silently.
				if (String.Compare(name, "ReferenceId", false) == 0)
				{
					properties[name] = (System.Int32)value; return;
				}
				if (String.Compare(name, "ProxyClientId", false) == 0)
				{
					properties[name] = (System.Int32)value; return;
				}
				if (String.Compare(name, "Extension", false) == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;
				}
				if (String.Compare(name, "TenantId", false) == 0)
				{
					properties[name] = (System.Int32)value; return;
				}

			}
		}

		/// <summary>
		/// Determines whether the RequestWorkflowConfigurationData contains a specific key.
		/// </summary>
		/// <param name="name">The key to locate.</param>
		/// <returns>True if the RequestWorkflowConfigurationData contains an element with the specified key; otherwise, false.</returns>
		public override bool Contains(string name)
		{
			// The result also covers encoded attributes that have not been parsed yet.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#endregion

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

}

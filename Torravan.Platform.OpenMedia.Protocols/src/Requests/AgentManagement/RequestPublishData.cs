using System;
using System.Collections;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
	
	/// <summary>
	/// This class is part of an automatically-generated code.
	/// </summary>
	[Serializable]
	internal sealed class RequestPublishData : RequestPublish, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Constants and Variables

		/// <summary>
		/// Attributes information
		/// </summary>
		private static readonly System.Collections.Hashtable attrsInfo = new Hashtable();

		/// <summary>
		/// Each entry maps a property name to its value type, a wire attribute name and a numeric
		/// attribute id. The two KeyValueCollection entries use CodecAttributeInfo, which is what
		/// lets the lazy parser decode them on first read instead of up front.
		/// </summary>
		static RequestPublishData()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(System.Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(System.Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["PsTopic"] = new AttributeInfo(typeof(System.String), "attr_ps_topic", "104", false, false, true, false);
			attrsInfo["PsEventContent"] = new CodecAttributeInfo<KeyValueCodec> (typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_ps_event_content", "105", false, false, true, false);
			attrsInfo["DistributeToOriginator"] = new AttributeInfo(typeof(System.Boolean), "attr_distribute_to_originator", "106", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec> (typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "attr_extension", "89", false, false, true, false);
		}

		
		/// <summary>
		/// The parser is built over this message, so it can write decoded values straight into the
		/// properties dictionary.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		/// <summary>
		/// This field is never assigned here, so CustomPackagers returns null unless something else
		/// sets it.
		/// </summary>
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
		/// The storage for properties of this RequestPublishData message
		/// </summary>
		private readonly System.Collections.IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Initializes a new instance of the "RequestPublishData" class.
		/// </summary>
		public RequestPublishData()
		{
			// The parser is created in the parameterless constructor and every other constructor
			// chains to it. Any new constructor must also chain here, or the getters will
			// dereference a null parser.
			lazyParser = new CodecLazyParser((IDataSupport)this);		}

		/// <summary>
		/// Initializes a new instance of the "RequestPublishData" class.
		/// </summary>
		/// <param name="proxyClientId">  </param>
		/// <param name="psTopic">  </param>
		/// <param name="psEventContent">  </param>
		/// <param name="distributeToOriginator">  </param>
		/// <param name="extension">  </param>
		public RequestPublishData(System.Int32 proxyClientId, System.String psTopic, Torravan.Platform.Commons.Collections.KeyValueCollection psEventContent, System.Boolean distributeToOriginator, Torravan.Platform.Commons.Collections.KeyValueCollection extension) : this()
		{
			// Values are stored as boxed objects. A value set here is what the getters return, and
			// it also suppresses lazy parsing of that key.
			properties["ProxyClientId"] = proxyClientId;
			properties["PsTopic"] = psTopic;
			properties["PsEventContent"] = psEventContent;
			properties["DistributeToOriginator"] = distributeToOriginator;
			properties["Extension"] = extension;
		}

		/// <summary>
		/// Initializes a new instance of the "RequestPublishData" class.
		/// </summary>
		/// <param name="psTopic">  </param>
		/// <param name="psEventContent">  </param>
		public RequestPublishData(System.String psTopic, Torravan.Platform.Commons.Collections.KeyValueCollection psEventContent) : this()
		{
			properties["PsTopic"] = psTopic;
			properties["PsEventContent"] = psEventContent;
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
				// A missing key returns the type's null default rather than throwing, so a caller
				// cannot tell an unset field from one explicitly set to that default.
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
		public override System.String PsTopic
		{
			get
			{
				if (properties.Contains("PsTopic"))
				{
					return (System.String)properties["PsTopic"];
				}
				return (System.String)NullValues.GetDefault(typeof (System.String));
			}
			set
			{
				properties["PsTopic"] = value;
			}
		}

		/// <summary>
		///  (Mandatory)
		/// </summary>
		/// <value>(Mandatory) </value>
		public override Torravan.Platform.Commons.Collections.KeyValueCollection PsEventContent
		{
			get
			{
				// The parse runs only when the raw attribute exists and nothing has been stored
				// yet. A value set through the setter therefore always wins over the encoded one,
				// and the field is decoded at most once.
				if (lazyParser.HasAttribute("PsEventContent") && !properties.Contains("PsEventContent")) lazyParser.Parse("PsEventContent");
				if (properties.Contains("PsEventContent"))
				{
					return (Torravan.Platform.Commons.Collections.KeyValueCollection)properties["PsEventContent"];
				}
				return (Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof (Torravan.Platform.Commons.Collections.KeyValueCollection));
			}
			set
			{
				properties["PsEventContent"] = value;
			}
		}

		/// <summary>
		///  (Mandatory)
		/// </summary>
		/// <value>(Mandatory) </value>
		public override System.Boolean DistributeToOriginator
		{
			get
			{
				if (properties.Contains("DistributeToOriginator"))
				{
					return (System.Boolean)properties["DistributeToOriginator"];
				}
				return (System.Boolean)NullValues.GetDefault(typeof (System.Boolean));
			}
			set
			{
				properties["DistributeToOriginator"] = value;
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
		/// Gets the properties of this RequestPublishData message
		/// </summary>
		public System.Collections.IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		/// <summary>
		/// Gets the attributes information of this RequestPublishData message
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
			// This checks the dictionary directly, because ReferenceId would otherwise return the
			// default and make an absent ID look present.
			if (!properties.Contains("ReferenceId")) return null;
			return this.ReferenceId;
		}

		/// <summary>
		/// Update correlation ID.
		/// </summary>
		/// <param name="reference"> New correlation ID.</param>
		public void UpdateReference(object reference)
		{
			// Null is ignored so an existing ID is kept. Any non-Int32 object throws
			// InvalidCastException on unboxing.
			if (reference == null) return ;
			ReferenceId = (System.Int32)reference;
		}

		#endregion


		#region Indexer

		/// <summary>
		/// Gets or sets the property value of this RequestPublishData message.
		/// </summary>
		/// <value>The property value.</value>
		public override object this[string name]
		{
			get
			{
				// A stored value is returned without touching the parser. Otherwise only names the
				// parser knows are parsed. An unknown name falls through to the dictionary lookup
				// and yields null.
				if (properties.Contains(name) == true)
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name)) lazyParser.Parse(name);
				return properties[name];
			}
			set
			{
				// The comparison is case-sensitive. A name matching none of the branches is
				// silently ignored, so it never enters the dictionary. A value of the wrong type
				// throws InvalidCastException before anything is stored.
				if (String.Compare(name, "ReferenceId", false) == 0)
				{
					properties[name] = (System.Int32)value; return;
				}
				if (String.Compare(name, "ProxyClientId", false) == 0)
				{
					properties[name] = (System.Int32)value; return;
				}
				if (String.Compare(name, "PsTopic", false) == 0)
				{
					properties[name] = (System.String)value; return;
				}
				if (String.Compare(name, "PsEventContent", false) == 0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value; return;
				}
				if (String.Compare(name, "DistributeToOriginator", false) == 0)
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
		/// Determines whether the RequestPublishData contains a specific key.
		/// </summary>
		/// <param name="name">The key to locate.</param>
		/// <returns>True if the RequestPublishData contains an element with the specified key; otherwise, false.</returns>
		public override bool Contains(string name)
		{
			// This reports true for encoded-but-unparsed attributes, so it can be true while
			// Properties still lacks the key.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#endregion

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

}

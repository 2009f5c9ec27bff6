/*
 * Holds the attributes of a workbin types info request: a reference id, a proxy client, a tenant
 * and a key-value extension, all in one name-keyed dictionary. A static table describes each
 * attribute by type, wire name and numeric string. Extension is decoded lazily from the parser on
 * first read, and the integer attributes are read only from the dictionary. Apart from the default
 * constructor, the only constructor takes all three request values at once.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;
	

	/// <summary>
	/// Every attribute starts absent, and typed getters return NullValues defaults until a value is
	/// stored.
	/// </summary>
	[Serializable]
	internal sealed class RequestWorkbinTypesInfoData: RequestWorkbinTypesInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
		/// <summary>
		/// Shared by all instances and built once; Extension is the only entry with a
		/// KeyValueCodec.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		readonly private CodecLazyParser lazyParser;
		private IList packagers;
		public CodecLazyParser LazyParser {
			get { return lazyParser; }
		}
		public string GetEnumDescription(Type enumType, Int32 val) {
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Key presence is what Contains and RetrieveReference test, so a stored 0 or null still
		/// counts as set.
		/// </summary>
		readonly private IDictionary properties = new HybridDictionary();
		public RequestWorkbinTypesInfoData() : base() {
			// Creating the parser here, reached by every constructor, keeps lazyParser ready
			// before any property read.
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Stores all three values, so ProxyClientId and TenantId become present even at 0, and a
		/// null extension blocks later parsing of Extension.
		/// </summary>
		public RequestWorkbinTypesInfoData(Int32 proxyClientId, KeyValueCollection extension, Int32 tenantId) 
			: this() {
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["TenantId"] = tenantId;
			
		}

		static RequestWorkbinTypesInfoData() {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["TenantId"] = new AttributeInfo(typeof(Int32), "attr_tenant_id", "12", false, false, true, false);
		}

		/// <summary>
		/// Never consults the parser; an absent key gives the Int32 default from NullValues.
		/// </summary>
		public override Int32 ReferenceId {
			get { 
				if (properties.Contains("ReferenceId")) {
					return (Int32)properties["ReferenceId"];
				}
				return (Int32)NullValues.GetDefault(typeof(Int32)); 
			}
			set {
				properties["ReferenceId"] = value;
			}		
		}
		public override Int32 ProxyClientId {
			get { 
				if (properties.Contains("ProxyClientId")) {
					return (Int32)properties["ProxyClientId"];
				}
				return (Int32)NullValues.GetDefault(typeof(Int32)); 
			}
			set {
				properties["ProxyClientId"] = value;
			}		
		}
		public override KeyValueCollection Extension {
			get { 
				// Decodes only when raw data exists and nothing has been stored yet; a value
				// assigned in code takes precedence over the parsed one.
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension")) {
					lazyParser.Parse("Extension");
				}
				if (properties.Contains("Extension")) {
					return (KeyValueCollection)properties["Extension"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}
			set {
				properties["Extension"] = value;
			}		
		}
		public override Int32 TenantId {
			get { 
				if (properties.Contains("TenantId")) {
					return (Int32)properties["TenantId"];
				}
				return (Int32)NullValues.GetDefault(typeof(Int32)); 
			}
			set {
				properties["TenantId"] = value;
			}		
		}
		#region Complex attributes related

		public IDictionary Properties {
			get { return properties; }
		}
		

		public IDictionary AttrsInfo {
			get { return attrsInfo; }
		}

		#endregion

		#region IEndpointSupport

		/// <summary>
		/// Reading goes through base.Endpoint, and writing sets the inherited end_point field
		/// directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint {
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		#endregion

		public void SetProtocolDescription(ProtocolDescription pd) {
			protocolDescr = pd;
		}

		public void SetProtocolId(Int32 prot_id) {
			protId = prot_id;
		}
		
		public IList CustomPackagers {
			get { return packagers; }
		}

		#region IReferenceable Members
		/// <summary>
		/// The Request Reference ID is assigned by client, 
		/// then bound with Request instance and passed by application to Protocol send method
		/// </summary>
		public object RetrieveReference() {
			// Null signals that no ReferenceId was ever stored, which a plain Int32 read cannot
			// show.
			if (!properties.Contains("ReferenceId")) {
				return null;
			}	
			return ReferenceId;			
		}

		/// <summary>
		/// The Request Reference ID is assigned by client, 
		/// then bound with Request instance and passed by application to Protocol send method
		/// </summary>
		public void UpdateReference(object reference) {
			// A null argument is a no-op, and a non-Int32 box throws InvalidCastException.
			if(reference == null){
				return;
			}
			ReferenceId = (Int32)reference;
		}
		#endregion	

		#region IAttributeSupport

		public override object this[string name] {
			get {
				if (properties.Contains(name)) {
					return properties[name];
				}
				// Names the parser holds, including the integer attributes, are decoded here
				// before the dictionary is read again; names it does not hold return null.
				if (lazyParser.HasAttribute(name)) {
					lazyParser.Parse(name);
				}		
				return properties[name];
			}
			set {
				// Unrecognised or differently cased names fall through all four checks and are
				// dropped without error.
				if(0 == string.Compare(name, "ReferenceId")){
					properties[name] = (Int32)value;
					return;
				}
				if(0 == string.Compare(name, "ProxyClientId")){
					properties[name] = (Int32)value;
					return;
				}
				if(0 == string.Compare(name, "Extension")){
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if(0 == string.Compare(name, "TenantId")){
					properties[name] = (Int32)value;
					return;
				}
			}
		}

		public override bool Contains(string name) {
			// Does not decode; it only reports whether a value is stored or pending in the parser.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#endregion

		#region ToString

		/// <summary>
		/// Formatting, including the hide and truncate choices, is left to ToStringHelper.
		/// </summary>
		public override string ToString(bool hide, bool truncate) {
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}

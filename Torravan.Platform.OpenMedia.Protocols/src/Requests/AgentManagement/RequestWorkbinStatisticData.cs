/*
 * Holds the attributes of a workbin statistic request: a workbin type, a tenant, a proxy client, a
 * reference id and a key-value extension. Values are kept in one name-keyed dictionary described
 * by a static attribute table. Only Extension is decoded lazily through the parser; the string and
 * integer attributes come straight from the dictionary. The typed properties, the indexer and
 * Contains share that dictionary, so any of them sees values written through the others.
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
	/// Unset attributes are simply absent from properties, and typed reads then fall back to
	/// NullValues defaults.
	/// </summary>
	[Serializable]
	internal sealed class RequestWorkbinStatisticData: RequestWorkbinStatistic, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
		/// <summary>
		/// Filled once for the type; WorkbinTypeId is described as a String and TenantId as an
		/// Int32, and only Extension carries a codec.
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
		/// Holds each attribute as it is set or decoded; a key with a null or 0 value still counts
		/// as present.
		/// </summary>
		readonly private IDictionary properties = new HybridDictionary();
		public RequestWorkbinStatisticData() : base() {
			// The parser needs this instance, so the other constructors chain here before storing
			// anything.
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Stores tenantId even when it is 0, so Contains("TenantId") is true afterwards and the
		/// parser is bypassed for it.
		/// </summary>
		public RequestWorkbinStatisticData(Int32 proxyClientId, String workbinTypeId, KeyValueCollection extension, Int32 tenantId) 
			: this() {
			properties["ProxyClientId"] = proxyClientId;
			properties["WorkbinTypeId"] = workbinTypeId;
			properties["Extension"] = extension;
			properties["TenantId"] = tenantId;
			
		}

		static RequestWorkbinStatisticData() {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["WorkbinTypeId"] = new AttributeInfo(typeof(String), "attr_workbin_type_id", "19", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["TenantId"] = new AttributeInfo(typeof(Int32), "attr_tenant_id", "12", false, false, true, false);
		}
		/// <summary>
		/// Sets only WorkbinTypeId; for example new RequestWorkbinStatisticData("x") leaves
		/// TenantId, ProxyClientId and ReferenceId to their defaults and Extension to whatever the
		/// parser can supply.
		/// </summary>
		public RequestWorkbinStatisticData(String workbinTypeId) 
			: this() {
			properties["WorkbinTypeId"] = workbinTypeId;
			
		}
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
		/// <summary>
		/// Reads only the dictionary; a missing key returns the String default from NullValues, not
		/// a parsed value.
		/// </summary>
		public override String WorkbinTypeId {
			get { 
				if (properties.Contains("WorkbinTypeId")) {
					return (String)properties["WorkbinTypeId"];
				}
				return (String)NullValues.GetDefault(typeof(String)); 
			}
			set {
				properties["WorkbinTypeId"] = value;
			}		
		}
		public override KeyValueCollection Extension {
			get { 
				// This is the only lazily decoded property in this type; Parse must store into
				// properties, because the result is read from there on the next line.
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
		/// <summary>
		/// Like the other integer attributes, it consults only the dictionary, so a TenantId still
		/// pending in the parser shows up only through the indexer.
		/// </summary>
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
		/// The setter bypasses any logic in the base property and assigns the end_point field.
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
			// Distinguishes a never-set reference (null) from one explicitly set to 0.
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
			// Null leaves the current ReferenceId as it is; any other value must unbox as Int32 or
			// the cast throws.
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
				// Any name the parser holds is decoded here, WorkbinTypeId and TenantId included,
				// before the final dictionary read, which returns null for unknown names.
				if (lazyParser.HasAttribute(name)) {
					lazyParser.Parse(name);
				}		
				return properties[name];
			}
			set {
				if(0 == string.Compare(name, "ReferenceId")){
					properties[name] = (Int32)value;
					return;
				}
				if(0 == string.Compare(name, "ProxyClientId")){
					properties[name] = (Int32)value;
					return;
				}
				// The (String) cast accepts null, so WorkbinTypeId can be stored as a present but
				// null value; the Int32 names throw on null.
				if(0 == string.Compare(name, "WorkbinTypeId")){
					properties[name] = (String)value;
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
			// True when the value is stored or merely pending in the parser.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#endregion

		#region ToString

		/// <summary>
		/// The two flags are handed to ToStringHelper unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate) {
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}

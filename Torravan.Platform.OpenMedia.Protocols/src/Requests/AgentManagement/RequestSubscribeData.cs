/*
 * Holds the attributes of a subscribe request in a single name-keyed dictionary, and decodes the
 * two key-value attributes only when they are first read. A static table describes each attribute
 * the type knows: its type, its wire name and a numeric string. The typed properties, the string
 * indexer and Contains all read the same dictionary, so a value set one way is visible the others.
 * Reads of Extension or PsTopicList first ask the lazy parser whether it still holds undecoded
 * data for that name, then call Parse before looking in the dictionary.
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
	/// Values live only in the properties dictionary, so an attribute that was never set or parsed
	/// is absent rather than zero or empty.
	/// </summary>
	[Serializable]
	internal sealed class RequestSubscribeData: RequestSubscribe, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
		/// <summary>
		/// Built once by the static constructor and shared by every instance; the key-value
		/// attributes are tied to KeyValueCodec, the integer ones to plain AttributeInfo.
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
		/// The presence of a key, not its value, marks an attribute as set: a stored null or 0
		/// still counts as present for Contains and RetrieveReference.
		/// </summary>
		readonly private IDictionary properties = new HybridDictionary();
		public RequestSubscribeData() : base() {
			// The parser is bound to this instance, and the other constructors chain here so the
			// parser exists before any getter can call it.
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Stores all three arguments, a null extension included, so Extension later returns that
		/// stored null without consulting the parser; ReferenceId stays unset.
		/// </summary>
		public RequestSubscribeData(Int32 proxyClientId, KeyValueCollection extension, KeyValueCollection psTopicList) 
			: this() {
			properties["ProxyClientId"] = proxyClientId;
			properties["Extension"] = extension;
			properties["PsTopicList"] = psTopicList;
			
		}

		static RequestSubscribeData() {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["PsTopicList"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_ps_topic_list", "103", false, false, true, false);
		}
		public RequestSubscribeData(KeyValueCollection psTopicList) 
			: this() {
			properties["PsTopicList"] = psTopicList;
			
		}
		/// <summary>
		/// Reads only the dictionary and never the parser; a missing key yields whatever NullValues
		/// supplies for Int32.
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
				// Parse runs only when the parser holds raw data and nothing is stored yet, so a
				// value set in code is never replaced; the next check reads from properties, so
				// Parse must store its result there for it to be returned.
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
		public override KeyValueCollection PsTopicList {
			get { 
				if (lazyParser.HasAttribute("PsTopicList") && !properties.Contains("PsTopicList")) {
					lazyParser.Parse("PsTopicList");
				}
				if (properties.Contains("PsTopicList")) {
					return (KeyValueCollection)properties["PsTopicList"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)); 
			}
			set {
				properties["PsTopicList"] = value;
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
		/// The getter reads through base.Endpoint, while the setter writes the inherited end_point
		/// field directly.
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
			// Returning null lets callers tell an unset reference from a stored 0, which the
			// ReferenceId getter cannot do.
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
			// A null reference leaves any existing ReferenceId untouched; a boxed value that is
			// not exactly Int32, such as a long, throws InvalidCastException when unboxed.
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
				// Unlike the typed getters, this path parses any name the parser holds, the
				// integer ones included; a name neither stored nor parsable yields null from the
				// dictionary indexer.
				if (lazyParser.HasAttribute(name)) {
					lazyParser.Parse(name);
				}		
				return properties[name];
			}
			set {
				// The comparison is case-sensitive, so "extension" matches nothing; names outside
				// the four are ignored silently, and a null value for an Int32 name throws when
				// unboxed.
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
				if(0 == string.Compare(name, "PsTopicList")){
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}

		public override bool Contains(string name) {
			// Also true for values still waiting in the parser, so it can report an attribute
			// before anything has been decoded.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		#endregion

		#region ToString

		public override string ToString(bool hide, bool truncate) {
			// hide and truncate pass unchanged to ToStringHelper, which formats this instance.
			return ToStringHelper.ToString(this, hide, truncate);
		}

		#endregion
	}
}

/*
 * Keeps the field values of a RequestQueryAddress message in a per-instance dictionary that the
 * typed properties and the string indexer share. A static table, built once per type, gives each
 * of the eight fields its type and attribute name. For Extensions and InputMask it also names a
 * codec, KeyValueCodec and EventMaskCodec. Those two getters, and the indexer for any name,
 * consult the lazy parser when an entry is missing. The other fields are read directly. A field
 * never stored reads as the NullValues default for its type.
 */
using System;
using System.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections.Binding;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Queries {


		/// <remarks>Module is Voice,Message Type is RequestQueryAddress</remarks>
	[Serializable]
	sealed class RequestQueryAddressData : RequestQueryAddress 	    , IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by all instances and returned as is by AttrsInfo, so changes through that
		/// property affect every request of this type.
		/// </summary>
		static readonly Hashtable attrsInfo;
		/// <summary>
		/// Presence of a key decides whether a field is set. Storing null still marks it set, and
		/// the getters then return null instead of a default or a parsed value.
		/// </summary>
		readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// Created in the parameterless constructor, which both field-setting constructors call
		/// first through this().
		/// </summary>
		readonly CodecLazyParser lazyParser;
		ArrayList packagers;

		public CodecLazyParser LazyParser => lazyParser;

		public string GetEnumDescription(Type enumType, int val) {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

		public RequestQueryAddressData() {
								lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all seven arguments, nulls included. A null extensions or inputMask therefore
		/// blocks the lazy parser for that field, because the key is already present.
		/// </summary>
		public RequestQueryAddressData(string thisDN, AddressType addressType, AddressInfoType addressInfoType, string thisQueue, KeyValueCollection extensions, string protocolVersion, EventMask inputMask) : this() {
            this.properties["ThisDN"] = thisDN;
            this.properties["AddressType"] = addressType;
            this.properties["AddressInfoType"] = addressInfoType;
            this.properties["ThisQueue"] = thisQueue;
            this.properties["Extensions"] = extensions;
            this.properties["ProtocolVersion"] = protocolVersion;
            this.properties["InputMask"] = inputMask;
        }
	  
		/// <summary>
		/// Only Extensions and InputMask carry codec types. These are the same two fields whose
		/// typed getters parse on demand.
		/// </summary>
		static RequestQueryAddressData() {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
													attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
													attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
													attrsInfo["AddressInfoType"] = new AttributeInfo(typeof(AddressInfoType), "AttributeAddressInfoType", "56", false, false, true, false);
													attrsInfo["ThisQueue"] = new AttributeInfo(typeof(string), "AttributeThisQueue", "21", false, false, true, false);
													attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
													attrsInfo["ProtocolVersion"] = new AttributeInfo(typeof(string), "AttributeProtocolVersion", "0", false, false, true, false);
													attrsInfo["InputMask"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.EventMaskCodec>(typeof(EventMask), "AttributeInputMask", "45", false, false, true, false);
		}

		/// <summary>
		/// Sets only the three address fields. ThisQueue and ProtocolVersion read as defaults,
		/// while Extensions and InputMask may still come from the lazy parser.
		/// </summary>
		public RequestQueryAddressData(string thisDN, AddressType addressType, AddressInfoType addressInfoType) : this() {
            this.properties["ThisDN"] = thisDN;
            this.properties["AddressType"] = addressType;
            this.properties["AddressInfoType"] = addressInfoType;
        }
		
		/// <summary>
		/// Not set by either constructor, so this returns the NullValues default for int until the
		/// setter, the indexer or UpdateReference stores one.
		/// </summary>
		public override int ReferenceID {
			get {

				if (properties.Contains("ReferenceID"))
				{
					return (int) properties["ReferenceID"];
				}
				else
					return (int)NullValues.GetDefault(typeof(int));
			}
			set
		 	{ 
				properties["ReferenceID"] = value;
			 
			}

		}

		
		public override string ThisDN {
			get {

				if (properties.Contains("ThisDN"))
				{
					return (string) properties["ThisDN"];
				}
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
		 	{ 
				properties["ThisDN"] = value;
			 
			}

		}

		
		public override AddressType AddressType {
			get {

				if (properties.Contains("AddressType"))
				{
					return (AddressType) properties["AddressType"];
				}
				else
					return (AddressType)NullValues.GetDefault(typeof(AddressType));
			}
			set
		 	{ 
				properties["AddressType"] = value;
			 
			}

		}

		
		public override AddressInfoType AddressInfoType {
			get {

				if (properties.Contains("AddressInfoType"))
				{
					return (AddressInfoType) properties["AddressInfoType"];
				}
				else
					return (AddressInfoType)NullValues.GetDefault(typeof(AddressInfoType));
			}
			set
		 	{ 
				properties["AddressInfoType"] = value;
			 
			}

		}

		
		/// <summary>
		/// Unlike Extensions and InputMask, this string field never goes through the lazy parser;
		/// an unstored value reads as the string default.
		/// </summary>
		public override string ThisQueue {
			get {

				if (properties.Contains("ThisQueue"))
				{
					return (string) properties["ThisQueue"];
				}
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
		 	{ 
				properties["ThisQueue"] = value;
			 
			}

		}

		
		public override KeyValueCollection Extensions {
			get {
				// Parsing happens at most while the key is absent. Once a value is stored, by a
				// parse or a setter, later reads take it from the dictionary directly.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection) properties["Extensions"];
				}
				else
					return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
		 	{ 
				properties["Extensions"] = value;
			 
			}

		}

		
		public override string ProtocolVersion {
			get {

				if (properties.Contains("ProtocolVersion"))
				{
					return (string) properties["ProtocolVersion"];
				}
				else
					return (string)NullValues.GetDefault(typeof(string));
			}
			set
		 	{ 
				properties["ProtocolVersion"] = value;
			 
			}

		}

		
		public override EventMask InputMask {
			get {
				// Same order as Extensions: parse only if the parser knows InputMask and nothing
				// is stored, then read again. If Parse stored nothing, the EventMask default is
				// returned.
				if (lazyParser.HasAttribute("InputMask") && !properties.Contains("InputMask"))
				{
					lazyParser.Parse("InputMask");
				}
				if (properties.Contains("InputMask"))
				{
					return (EventMask) properties["InputMask"];
				}
				else
					return (EventMask)NullValues.GetDefault(typeof(EventMask));
			}
			set
		 	{ 
				properties["InputMask"] = value;
			 
			}

		}
		public IDictionary Properties => properties;

		public IDictionary AttrsInfo => attrsInfo;

		/// <summary>
		/// Reads go through the base Endpoint property, while writes set the inherited end_point
		/// field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }

		public void SetProtocolDescription(ProtocolDescription pd) { protocolDescr = pd; }
		public void SetProtocolId(int prot_id) { protId = prot_id; }

            public IList CustomPackagers => packagers;

        /// <summary>
        /// Returns null when ReferenceID was never stored, not the int default.
        /// </summary>
        public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;

			return this.ReferenceID;
		}

		/// <summary>
		/// Ignores null. Any other value must unbox to int, or the cast throws.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if ( reference == null )
				return;
			ReferenceID = (int) reference;
		}

		public override object this[string name] 
		{
			get
			{
				// Checks stored entries before the parser, so an explicit value always wins. A
				// name that is neither stored nor parsed yields null, because HybridDictionary
				// returns null for missing keys.
				if (properties.Contains(name))
				{
					return properties[name];
				}
				else
				{
					if (lazyParser.HasAttribute(name))
					{
						lazyParser.Parse(name);
					}
					return properties[name];
				}
			}
			set
			{
								// Each name is compared case-sensitively and the value is cast to
								// that field's type before storing. A mismatched type throws
								// InvalidCastException, and null throws for the int and enum
								// fields. A name matching no branch changes nothing.
								if ( string.Compare(name, "ReferenceID") == 0)
				{ 
					properties[name] =(int)value;
					return;
				}
								if ( string.Compare(name, "ThisDN") == 0)
				{ 
					properties[name] =(string)value;
					return;
				}
								if ( string.Compare(name, "AddressType") == 0)
				{ 
					properties[name] =(AddressType)value;
					return;
				}
								if ( string.Compare(name, "AddressInfoType") == 0)
				{ 
					properties[name] =(AddressInfoType)value;
					return;
				}
								if ( string.Compare(name, "ThisQueue") == 0)
				{ 
					properties[name] =(string)value;
					return;
				}
								if ( string.Compare(name, "Extensions") == 0)
				{ 
					properties[name] =(KeyValueCollection)value;
					return;
				}
								if ( string.Compare(name, "ProtocolVersion") == 0)
				{ 
					properties[name] =(string)value;
					return;
				}
								if ( string.Compare(name, "InputMask") == 0)
				{ 
					properties[name] =(EventMask)value;
					return;
				}
			}
		}

		/// <summary>
		/// True when the field is stored or the parser has it; the parser is not run, so nothing is
		/// added to the dictionary here.
		/// </summary>
		public override bool Contains(string name)
		{
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
	
}

/*
 * Keeps the field values of a RequestRegisterAddress message in a per-instance dictionary keyed by
 * field name. The typed property overrides and the string indexer are two views onto those same
 * entries. A static table, shared by every instance, maps each field name to its type, attribute
 * name and, for Extensions, a codec. Plain fields are read straight from the dictionary.
 * Extensions and the indexer first ask the lazy parser to fill in a missing entry, and a field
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

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn {


		/// <remarks>Module is Voice,Message Type is RequestRegisterAddress</remarks>
	[Serializable]
	sealed class RequestRegisterAddressData : RequestRegisterAddress 	    , IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once by the static constructor. AttrsInfo returns this same Hashtable, so any
		/// change made through it is seen by every instance of this type.
		/// </summary>
		static readonly Hashtable attrsInfo;
		/// <summary>
		/// Whether a field counts as set depends on its key being present, not on its value. A key
		/// stored with null still counts, and the getter then returns that null.
		/// </summary>
		readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		/// <summary>
		/// Assigned by the parameterless constructor, which every other constructor chains to, so
		/// it is set before any field is stored.
		/// </summary>
		readonly CodecLazyParser lazyParser;
		ArrayList packagers;

		public CodecLazyParser LazyParser => lazyParser;

		public string GetEnumDescription(Type enumType, int val) {
            return TServerEnumDescription.GetDescription(enumType, val);
        }

		public RequestRegisterAddressData() {
								lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores every argument, including a null extensions. The Extensions key is therefore
		/// present, and its getter returns that null without consulting the lazy parser.
		/// ReferenceID is not set and reads as its default until assigned.
		/// </summary>
		public RequestRegisterAddressData(string thisDN, RegisterMode registerMode, ControlMode controlMode, AddressType addressType, KeyValueCollection extensions) : this() {
            this.properties["ThisDN"] = thisDN;
            this.properties["RegisterMode"] = registerMode;
            this.properties["ControlMode"] = controlMode;
            this.properties["AddressType"] = addressType;
            this.properties["Extensions"] = extensions;
        }
	  
		/// <summary>
		/// Extensions is the only entry here that names a codec type, and it is also the only typed
		/// getter that goes through the lazy parser.
		/// </summary>
		static RequestRegisterAddressData() {
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(int), "AttributeReferenceID", "2", false, false, true, false);
													attrsInfo["ThisDN"] = new AttributeInfo(typeof(string), "AttributeThisDN", "20", false, false, true, false);
													attrsInfo["RegisterMode"] = new AttributeInfo(typeof(RegisterMode), "AttributeRegisterMode", "49", false, false, true, false);
													attrsInfo["ControlMode"] = new AttributeInfo(typeof(ControlMode), "AttributeControlMode", "50", false, false, true, false);
													attrsInfo["AddressType"] = new AttributeInfo(typeof(AddressType), "AttributeAddressType", "47", false, false, true, false);
													attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}

		/// <summary>
		/// Unlike the five-argument constructor, this leaves Extensions absent, so a later read of
		/// Extensions goes to the lazy parser or falls back to the default.
		/// </summary>
		public RequestRegisterAddressData(string thisDN, RegisterMode registerMode, ControlMode controlMode, AddressType addressType) : this() {
            this.properties["ThisDN"] = thisDN;
            this.properties["RegisterMode"] = registerMode;
            this.properties["ControlMode"] = controlMode;
            this.properties["AddressType"] = addressType;
        }
		
		/// <summary>
		/// A missing entry never throws; the getter returns the NullValues default for int instead.
		/// Example: neither constructor stores ReferenceID, so this returns that default until the
		/// setter or UpdateReference stores a value.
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

		
		public override RegisterMode RegisterMode {
			get {

				if (properties.Contains("RegisterMode"))
				{
					return (RegisterMode) properties["RegisterMode"];
				}
				else
					return (RegisterMode)NullValues.GetDefault(typeof(RegisterMode));
			}
			set
		 	{ 
				properties["RegisterMode"] = value;
			 
			}

		}

		
		public override ControlMode ControlMode {
			get {

				if (properties.Contains("ControlMode"))
				{
					return (ControlMode) properties["ControlMode"];
				}
				else
					return (ControlMode)NullValues.GetDefault(typeof(ControlMode));
			}
			set
		 	{ 
				properties["ControlMode"] = value;
			 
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

		
		public override KeyValueCollection Extensions {
			get {
				// Parse runs only when the parser reports the attribute and nothing is stored yet.
				// A value set through the setter or a constructor is therefore never replaced by a
				// later parse.
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}
				// Checked again after parsing: if Parse stored nothing, the getter returns the
				// type default rather than throwing.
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
		public IDictionary Properties => properties;

		public IDictionary AttrsInfo => attrsInfo;

		/// <summary>
		/// Reads go through the base property, while writes set the inherited end_point field
		/// directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { end_point = value; } }

		public void SetProtocolDescription(ProtocolDescription pd) { protocolDescr = pd; }
		public void SetProtocolId(int prot_id) { protId = prot_id; }

            public IList CustomPackagers => packagers;

        /// <summary>
        /// Returns null, not the int default, when no ReferenceID is stored. This lets a caller
        /// tell an unset reference from a stored value that happens to equal the default.
        /// </summary>
        public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceID"))
				return null;

			return this.ReferenceID;
		}

		/// <summary>
		/// A null reference is ignored and leaves any stored ReferenceID in place. Any other value
		/// must be a boxed int, or the cast throws InvalidCastException.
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
				// A stored entry wins; otherwise the lazy parser is tried for that name. The final
				// lookup yields null for a name that is neither stored nor parsed, because
				// HybridDictionary returns null for missing keys.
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
								// Names are matched case-sensitively, so "thisdn" matches no
								// branch. Each branch casts to the field's type, so a value of the
								// wrong type throws before anything is stored, and null throws for
								// the int and enum fields. An unlisted name is ignored without
								// error.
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
								if ( string.Compare(name, "RegisterMode") == 0)
				{ 
					properties[name] =(RegisterMode)value;
					return;
				}
								if ( string.Compare(name, "ControlMode") == 0)
				{ 
					properties[name] =(ControlMode)value;
					return;
				}
								if ( string.Compare(name, "AddressType") == 0)
				{ 
					properties[name] =(AddressType)value;
					return;
				}
								if ( string.Compare(name, "Extensions") == 0)
				{ 
					properties[name] =(KeyValueCollection)value;
					return;
				}
			}
		}

		/// <summary>
		/// Reports a field as present if it is stored or the parser has it, without running the
		/// parser.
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

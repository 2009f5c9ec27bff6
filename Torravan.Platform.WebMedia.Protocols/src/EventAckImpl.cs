/*
 * Concrete EventAck and EventError messages that keep their attribute values in a per-instance
 * dictionary keyed by property name. A static attrsInfo table per class describes each attribute's
 * type, property name and short tag name. A CodecLazyParser built in the constructor can supply
 * attributes that have not yet been placed in the dictionary. Typed getters read the dictionary
 * alone and return the NullValues default for the type when a key is absent, while the name
 * indexer and Contains also consult the lazy parser. Reference handling lets callers read and set
 * ReferenceId as an object, with null meaning no reference.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.WebMedia.Protocols
{
namespace Email.Events
{
	[Serializable]
	sealed class EventAckData : EventAck, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Presence of a key, not its value, marks an attribute as set: a stored null still counts
		/// for Contains, while a missing key makes getters fall back to defaults.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		#region IDataSupport Members

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		#endregion

		#region IProtocolDescriptionSupport

		public string GetEnumDescription(Type enumType, int val)
		{
			return EmailEnumDescription.GetDescription(enumType, val);
		}
		#endregion

		public EventAckData()
		{
			// Both constructors reach this one, since the overload chains with this(), so the lazy
			// parser exists before the indexer or Contains use it.
			lazyParser = new CodecLazyParser(this);
		}

		public EventAckData(string requestId)
			: this()
		{
			// Only RequestId is set; ReferenceId stays absent, so RetrieveReference returns null
			// until a reference is assigned.
			properties["RequestId"] = (string)requestId;
		}

		static EventAckData()
		{
			attrsInfo = new Hashtable();
			// Each entry keys the AttributeInfo by the same property name used in properties, and
			// records the attribute's type and a short tag name, refid and reqid here.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refid", false, false, true, false); 
			attrsInfo["RequestId"] = new AttributeInfo(typeof(string), "RequestId", "reqid", false, false, true, false); 
		}

		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
				{
					return (int)properties["ReferenceId"];
				}
				// An absent ReferenceId reads as the int default from NullValues rather than
				// throwing.
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}


		public override string RequestId
		{
			get
			{
				if (properties.Contains("RequestId"))
				{
					return (string)properties["RequestId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["RequestId"] = value;
			}
		}


		#region IDataSupport Members

		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		#endregion

		#region IEndpointSupport Members

		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}

		#endregion

		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion

		#region IUpdateProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion

        public IList CustomPackagers
        {
            get
            {
                return packagers;
            }
        }

        #region IReferenceable Members

        public object RetrieveReference()
        {
            // Tests the key rather than the value, because the int getter cannot tell an unset
            // ReferenceId from a stored default: with no key this returns null, and after
            // UpdateReference(7) it returns 7.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any existing ReferenceId unchanged; any other value must
            // unbox to int or the cast throws.
            if (reference == null)
            {
                return;
            }
            ReferenceId = (int)reference;
        }

        #endregion

		#region impl of abstract methods
        public override object this[string name]
        {
            get
            {
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                // For a name held only by the lazy parser, Parse(name) runs first and the re-read
                // returns whatever it stored; a name known to neither yields null from the
                // dictionary.
                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
				// Only the listed names are stored; string.Compare is case-sensitive, so any other
				// name or casing is ignored, and a value of the wrong type fails the cast with
				// InvalidCastException.
				if (string.Compare(name, @"ReferenceId") == 0)
                {
                    properties[name] = (int)value; 
					return;
                }
				if (string.Compare(name, @"RequestId") == 0)
                {
                    properties[name] = (string)value; 
					return;
                }
            }
        }

		public override bool Contains(string name)
        {
            // True for attributes already stored or still pending in the lazy parser, without
            // triggering a parse.
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

		public override string ToString(bool hide, bool truncate)
        {
			return ToStringHelper.ToString(this, hide, truncate);
        }
		#endregion
	}

	[Serializable]
	sealed class EventErrorData : EventError, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private readonly IDictionary properties = new HybridDictionary();
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		#region IDataSupport Members

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		#endregion

		#region IProtocolDescriptionSupport

		public string GetEnumDescription(Type enumType, int val)
		{
			return EmailEnumDescription.GetDescription(enumType, val);
		}
		#endregion

		public EventErrorData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Unlike the parameterless path, this stores both ErrorCode and Description up front;
		/// ReferenceId stays absent.
		/// </summary>
		public EventErrorData(Errors errorCode, string description)
			: this()
		{
			properties["ErrorCode"] = (Errors)errorCode;
			properties["Description"] = (string)description;
		}

		static EventErrorData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refid", false, false, true, false); 
			// ErrorCode carries the Errors enum type; GetEnumDescription above maps such values to
			// text through EmailEnumDescription.
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(Errors), "ErrorCode", "errcode", false, false, true, false); 
			attrsInfo["Description"] = new AttributeInfo(typeof(string), "Description", "text", false, false, true, false); 
		}

		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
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


		public override Errors ErrorCode
		{
			get
			{
				if (properties.Contains("ErrorCode"))
				{
					return (Errors)properties["ErrorCode"];
				}
				return (Errors)NullValues.GetDefault(typeof(Errors));
			}
			set
			{
				properties["ErrorCode"] = (Errors)value;
			}
		}


		public override string Description
		{
			get
			{
				if (properties.Contains("Description"))
				{
					return (string)properties["Description"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Description"] = (string)value;
			}
		}


		#region IDataSupport Members

		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}

		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		#endregion

		#region IEndpointSupport Members

		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				// Reads through the base Endpoint property, while the setter writes the protected
				// end_point field that this property returns.
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}

		#endregion

		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion

		#region IUpdateProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion

        public IList CustomPackagers
        {
            get
            {
                return packagers;
            }
        }

        #region IReferenceable Members

        public object RetrieveReference()
        {
            // Same rule as in EventAckData: null means no ReferenceId key, not a value of zero.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            if (reference == null)
            {
                return;
            }
            ReferenceId = (int)reference;
        }

        #endregion

		#region impl of abstract methods
        public override object this[string name]
        {
            get
            {
                if (properties.Contains(name))
                {
                    return properties[name];
                }
                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
				// Accepts three names, matched case-sensitively as in EventAckData; any other name
				// is ignored.
				if (string.Compare(name, @"ReferenceId") == 0)
                {
                    properties[name] = (int)value; 
					return;
                }
				if (string.Compare(name, @"ErrorCode") == 0)
                {
					properties[name] = (Errors)value; 
					return;
                }
				if (string.Compare(name, @"Description") == 0)
                {
                    properties[name] = (string)value; 
					return;
                }
            }
        }

		public override bool Contains(string name)
        {
            return properties.Contains(name) || lazyParser.HasAttribute(name);
        }

		public override string ToString(bool hide, bool truncate)
        {
			return ToStringHelper.ToString(this, hide, truncate);
        }
		#endregion
	}
}
}

/*
 * Concrete RequestSubmit message holding ReferenceId, MediaType and UserData in a per-instance
 * dictionary. A static attrsInfo table describes these attributes, and a CodecLazyParser supplies
 * attributes not yet placed in the dictionary. UserData differs from the others: it is an
 * EmailProperties object tied to MailPropertiesCodec through its attribute info, and its getter
 * asks the lazy parser to parse it on first access. Unset values read as NullValues defaults, and
 * ReferenceId is also exposed as a nullable object reference.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.WebMedia.Protocols
{
namespace Email.Requests
{
	[Serializable]
	sealed class RequestSubmitData : RequestSubmit, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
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

		public RequestSubmitData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		public RequestSubmitData(string mediaType, EmailProperties userData)
			: this()
		{
			properties["MediaType"] = (string)mediaType;
			// Both values are stored even when null, so Contains reports them as present.
			properties["UserData"] = userData;
		}

		static RequestSubmitData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "refid", false, false, true, false); 
			attrsInfo["MediaType"] = new AttributeInfo(typeof(string), "MediaType", "media", false, false, true, false); 
			// UserData is the only attribute given a codec, MailPropertiesCodec, and the tag name
			// kvlist; the other two use plain AttributeInfo.
			attrsInfo["UserData"] = new CodecAttributeInfo<MailPropertiesCodec>(typeof(EmailProperties), "UserData", "kvlist", false, false, true, false); 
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


		public override string MediaType
		{
			get
			{
				if (properties.Contains("MediaType"))
				{
					return (string)properties["MediaType"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["MediaType"] = value;
			}
		}


		public override EmailProperties UserData
		{
			get
			{
				// The parse runs only when the lazy parser has UserData and nothing is stored yet;
				// once a value is in properties, including one set through the setter, later reads
				// skip the parser.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
				if (properties.Contains("UserData"))
				{
					return (EmailProperties)properties["UserData"];
				}
				// If parsing stored nothing, the NullValues default for EmailProperties is
				// returned.
				return (EmailProperties)NullValues.GetDefault(typeof(EmailProperties));
			}
			set
			{
				properties["UserData"] = value;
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
            // With no key this returns null, so a missing ReferenceId is not confused with a
            // stored default.
            if (!properties.Contains("ReferenceId"))
            {
                return null;
            }
            return ReferenceId;
        }

        public void UpdateReference(object reference)
        {
            // Null leaves ReferenceId as it was.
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
                // Unlike the UserData getter, this path parses any attribute the lazy parser
                // holds, then re-reads the dictionary, yielding null if nothing was stored.
                if(lazyParser.HasAttribute(name))
                {
                    lazyParser.Parse(name);
                }
                return properties[name];
            }
            set
            {
				if (string.Compare(name, @"ReferenceId") == 0)
                {
                    properties[name] = (int)value; 
					return;
                }
				if (string.Compare(name, @"MediaType") == 0)
                {
                    properties[name] = (string)value; 
					return;
                }
				// A UserData value must be an EmailProperties or null; other names and casings are
				// ignored.
				if (string.Compare(name, @"UserData") == 0)
                {
					properties[name] = (EmailProperties)value; 
					return;
                }
            }
        }

		public override bool Contains(string name)
        {
            // A pending UserData counts as present before it is parsed.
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

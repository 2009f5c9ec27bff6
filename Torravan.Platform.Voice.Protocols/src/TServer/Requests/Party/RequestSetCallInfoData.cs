/*
 * Carries the fields of a request that changes stored information about a call: the current and
 * new connection ids, the kind of operation and the DNs involved. All values sit in one dictionary
 * shared by the typed properties, the string indexer and the codec, with a static table describing
 * each attribute by name. Only the two connection ids can be decoded lazily by the CodecLazyParser
 * on first read. The operation type, DNs and reference id come straight from the dictionary or
 * fall back to NullValues' defaults.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	[Serializable()]
	internal sealed class RequestSetCallInfoData : RequestSetCallInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static attribute table, filled once and shared by all instances; its keys must match the
		/// keys used in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Set in the parameterless constructor, which both other constructors chain to, so every
		/// getter can call it.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Field store keyed by property name; a key that holds null still counts as present and
		/// stops lazy parsing of that field.
		/// </summary>
		readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return TServerEnumDescription.GetDescription(enumType, val);
		}

		public RequestSetCallInfoData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all five values, nulls included, so the lazy parser is never consulted for ConnID
		/// or NewConnID on this instance.
		/// </summary>
		public RequestSetCallInfoData(ConnectionId connID, ConnectionId newConnID, SetOpType setOperation, String thisDN, String otherDN):this()
		{
			properties["ConnID"] = connID;
			properties["NewConnID"] = newConnID;
			properties["SetOperation"] = setOperation;
			properties["ThisDN"] = thisDN;
			properties["OtherDN"] = otherDN;
		}

		static RequestSetCallInfoData()
		{
			attrsInfo =  new System.Collections.Hashtable();
			// ConnID and NewConnID use the connection-id codec and are the two fields read lazily;
			// SetOperation, ReferenceID and both DNs are plain attributes.
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["NewConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeNewConnID", "82", false, false, true, false);
			attrsInfo["SetOperation"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.SetOpType), "AttributeSetOperation", "81", false, false, true, false);
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(System.String), "AttributeOtherDN", "24", false, false, true, false);
		}

		/// <summary>
		/// Same as the five-argument form but leaves OtherDN unset, so its getter returns the
		/// string default until a value is assigned.
		/// </summary>
		public RequestSetCallInfoData(ConnectionId connID, ConnectionId newConnID, SetOpType setOperation, String thisDN):this()
		{
			properties["ConnID"] = connID;
			properties["NewConnID"] = newConnID;
			properties["SetOperation"] = setOperation;
			properties["ThisDN"] = thisDN;
		}

		public override ConnectionId ConnID
		{
			get
			{
				// Parses only when the parser has the attribute and no local value exists; after a
				// successful parse every later read comes from properties.
				if (lazyParser.HasAttribute("ConnID") && !(properties.Contains("ConnID")))
				{
					lazyParser.Parse("ConnID");
				}
				return ((properties.Contains("ConnID")) ? ((ConnectionId)(properties["ConnID"])) : ((ConnectionId)NullValues.GetDefault(typeof(ConnectionId))));
			}
			set
			{
				properties["ConnID"] = value;
			}
		}

		public override ConnectionId NewConnID
		{
			get
			{
				// Follows the same once-only decode as ConnID, but under its own key, so either id
				// can be parsed without touching the other.
				if (lazyParser.HasAttribute("NewConnID") && !(properties.Contains("NewConnID")))
				{
					lazyParser.Parse("NewConnID");
				}
				return ((properties.Contains("NewConnID")) ? ((ConnectionId)(properties["NewConnID"])) : ((ConnectionId)NullValues.GetDefault(typeof(ConnectionId))));
			}
			set
			{
				properties["NewConnID"] = value;
			}
		}

		public override SetOpType SetOperation
		{
			get
			{
				// Not lazily parsed: if SetOperation was never stored, the getter returns
				// NullValues' default for SetOpType.
				return ((properties.Contains("SetOperation")) ? ((SetOpType)(properties["SetOperation"])) : ((SetOpType)NullValues.GetDefault(typeof(SetOpType))));
			}
			set
			{
				properties["SetOperation"] = value;
			}
		}

		public override int ReferenceID
		{
			get
			{
				// A missing key and a stored default read the same here; RetrieveReference
				// distinguishes them.
				return ((properties.Contains("ReferenceID")) ? ((System.Int32)(properties["ReferenceID"])) : ((System.Int32)NullValues.GetDefault(typeof(System.Int32))));
			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}

		public override string ThisDN
		{
			get
			{
				return ((properties.Contains("ThisDN")) ? ((System.String)(properties["ThisDN"])) : ((System.String)NullValues.GetDefault(typeof(System.String))));
			}
			set
			{
				properties["ThisDN"] = value;
			}
		}

		public override string OtherDN
		{
			get
			{
				return ((properties.Contains("OtherDN")) ? ((System.String)(properties["OtherDN"])) : ((System.String)NullValues.GetDefault(typeof(System.String))));
			}
			set
			{
				properties["OtherDN"] = value;
			}
		}

		#region IDataSupport

		public System.Collections.IDictionary Properties
		{
			get { return properties; }
		}

		public System.Collections.IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

        /// <summary>
        /// It's a base interface implementation shoud no be overrided in derived nessage
        /// </summary>
        Endpoint IEndpointSupport.Endpoint
        {
            get
            {
                // Reads via the inherited Endpoint property but writes the inherited end_point
                // field directly.
                return this.Endpoint;
            }
            set
            {
                end_point = value;
            }
        }

		public void SetProtocolDescription(Torravan.Platform.Commons.Protocols.ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		public System.Collections.IList CustomPackagers
		{
			get { return packagers; }
		}

		private System.Collections.ArrayList packagers;

		#endregion

        #region IReferenceable

        public object RetrieveReference()
        {
            // Returns null for a never-set id, so callers can tell absence from a stored 0.
            if (!properties.Contains("ReferenceID"))
            {
                return null;
            }
            else
            {
                return this.ReferenceID;
            }
        }

        public void UpdateReference(object reference)
        {
            // Null leaves the current ReferenceID as it is; anything other than a boxed Int32
            // makes the cast throw.
            if (reference == null)
            {
                return;
            }
            else
            {
                this.ReferenceID = (System.Int32)reference;
            }
        }
        #endregion

		public override Object this[string name]
		{
			get
			{
				// Local values, stored nulls included, come first. After that the parser may fill
				// the key, and a missing name reads as null from the HybridDictionary.
				if (properties.Contains(name))
				{
					return properties[name];
				}

				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// The chain runs in the same order as the attribute table, but order does not
				// matter because each branch returns after storing. An unknown name is ignored,
				// and a null value for SetOperation or ReferenceID fails the unboxing cast.
				if (string.Compare(name,"ConnID")==0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if (string.Compare(name,"NewConnID")==0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if (string.Compare(name,"SetOperation")==0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.SetOpType)value;
					return;
				}
				if (string.Compare(name,"ReferenceID")==0)
				{
					properties[name] = (System.Int32)value;
					return;
				}
				if (string.Compare(name,"ThisDN")==0)
				{
					properties[name] = (System.String)value;
					return;
				}
				if (string.Compare(name,"OtherDN")==0)
				{
					properties[name] = (System.String)value;
				}
			}
		}

		public override Boolean Contains(string name)
		{
			// True for a stored key or one the parser can still decode; no parsing happens here.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// ToStringHelper decides how hide and truncate affect the output.
			return ToStringHelper.ToString(this, hide, truncate);
		}

	}
}

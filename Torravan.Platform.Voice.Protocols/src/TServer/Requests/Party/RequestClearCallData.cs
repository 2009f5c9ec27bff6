/*
 * Carries the fields of a request that clears a call: the party's DN, the connection id and two
 * key-value collections. Every value lives in one dictionary shared by the typed properties, the
 * indexer and the codec, and a static attribute table describes each key. The connection id,
 * reasons and extensions can be decoded on demand by a CodecLazyParser the first time they are
 * read, while the DN and reference id are only ever read from the dictionary.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Voice.Protocols.Internal;

namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
	[Serializable()]
	internal sealed class RequestClearCallData : RequestClearCall, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor and returned by AttrsInfo for every instance.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Bound to this instance in the parameterless constructor, which both other constructors
		/// chain to.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Holds every field under its property name. Storing null still adds the key, which blocks
		/// later lazy parsing of that field.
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

		public RequestClearCallData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Assigns all four keys, even to null, so none of them will be lazily parsed afterwards.
		/// </summary>
		public RequestClearCallData(String thisDN, ConnectionId connID, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}

		static RequestClearCallData()
		{
			attrsInfo =  new System.Collections.Hashtable();
			// Entries built with a codec type are the ones decoded lazily; the others are plain
			// values.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}

		/// <summary>
		/// Only ThisDN and ConnID are stored; Reasons and Extensions stay open to lazy parsing.
		/// </summary>
		public RequestClearCallData(string thisDN, ConnectionId connID):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
		}

		public override int ReferenceID
		{
			get
			{
				// An unset ReferenceID reads as NullValues' Int32 default, the same as a stored
				// default, so use RetrieveReference to tell the two apart.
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

		public override ConnectionId ConnID
		{
			get
			{
				// Decodes the connection id at most once: after Parse stores it, the Contains
				// check is true and later reads skip the parser.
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

		public override KeyValueCollection Reasons
		{
			get
			{
				// If nothing is stored and the parser has no Reasons attribute, the getter returns
				// NullValues' default for KeyValueCollection.
				if (lazyParser.HasAttribute("Reasons") && !(properties.Contains("Reasons")))
				{
					lazyParser.Parse("Reasons");
				}
				return ((properties.Contains("Reasons")) ? ((Torravan.Platform.Commons.Collections.KeyValueCollection)(properties["Reasons"])) : ((Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection))));
			}
			set
			{
				properties["Reasons"] = value;
			}
		}

		public override KeyValueCollection Extensions
		{
			get
			{
				if (lazyParser.HasAttribute("Extensions") && !(properties.Contains("Extensions")))
				{
					lazyParser.Parse("Extensions");
				}
				return ((properties.Contains("Extensions")) ? ((Torravan.Platform.Commons.Collections.KeyValueCollection)(properties["Extensions"])) : ((Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection))));
			}
			set
			{
				properties["Extensions"] = value;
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
                // The getter goes through the inherited Endpoint property, while the setter
                // assigns the inherited end_point field directly.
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
            // Null means the key was never stored; a stored value comes back as a boxed Int32.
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
            // Passing null is a no-op rather than clearing the stored id.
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
				// A stored key is returned at once, even when it holds null. Otherwise a parse is
				// attempted, and an unknown name yields null instead of an exception.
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
				// Names are matched with case-sensitive, culture-sensitive comparison; unmatched
				// names are dropped silently. A wrong value type makes the cast throw before
				// anything is stored.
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
				if (string.Compare(name,"ConnID")==0)
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if (string.Compare(name,"Reasons")==0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (string.Compare(name,"Extensions")==0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				}
			}
		}

		public override Boolean Contains(string name)
		{
			// Answers without parsing, so a true result can still end in a default if Parse later
			// stores nothing.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

	}
}

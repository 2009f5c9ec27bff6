/*
 * Holds the fields of a request that clears a party's call, keeping every value in one name-keyed
 * dictionary that the typed properties, the string indexer and the codec all share. Values come
 * from the constructors and setters or, for the connection id and the key-value collections, from
 * a CodecLazyParser that decodes them on first read. A static table maps each property name to its
 * attribute description. The dictionary keys must match those names exactly so the typed getters,
 * the indexer and the parser all reach the same entry. The reference id is stored like any other
 * field and is read and set through IReferenceable.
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
	internal sealed class RequestApplyTreatmentData : RequestApplyTreatment, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by every instance, filled once by the static constructor and keyed by the same
		/// strings as properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created in the parameterless constructor with this instance; the other constructors
		/// chain to it, so the parser exists before any value is stored or read.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Single store for all field values. A key holding null still counts as set: getters
		/// return that null instead of the type default and do not parse. HybridDictionary starts
		/// as a small list and switches to a hash table as entries grow.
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

		public RequestApplyTreatmentData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all six values as given, nulls included, so each of these keys counts as present
		/// from then on.
		/// </summary>
		public RequestApplyTreatmentData(String thisDN, ConnectionId connID, Torravan.Platform.Voice.Protocols.TServer.TreatmentType treatmentType, KeyValueCollection treatmentParameters, KeyValueCollection extensions, KeyValueCollection reasons):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["TreatmentType"] = treatmentType;
			properties["TreatmentParameters"] = treatmentParameters;
			properties["Extensions"] = extensions;
			properties["Reasons"] = reasons;
		}

		static RequestApplyTreatmentData()
		{
			attrsInfo =  new System.Collections.Hashtable();
			// The codec-backed entries (ConnID, TreatmentParameters, Extensions, Reasons) are
			// exactly the ones whose getters consult the lazy parser; the plain entries are only
			// read from properties.
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(System.Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(System.String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["ConnID"] = new CodecAttributeInfo<ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["TreatmentType"] = new AttributeInfo(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType), "AttributeTreatmentType", "83", false, false, true, false);
			attrsInfo["TreatmentParameters"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeTreatmentParameters", "84", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
		}

		/// <summary>
		/// Leaves TreatmentParameters, Extensions and Reasons unset, so their getters can still
		/// pull them from the lazy parser.
		/// </summary>
		public RequestApplyTreatmentData(string thisDN, ConnectionId connID, Torravan.Platform.Voice.Protocols.TServer.TreatmentType treatmentType):this()
		{
			properties["ThisDN"] = thisDN;
			properties["ConnID"] = connID;
			properties["TreatmentType"] = treatmentType;
		}

		public override int ReferenceID
		{
			get
			{
				// Reads only the dictionary; when the key is unset it returns NullValues' default
				// for Int32 rather than throwing.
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
				// Parses only when the parser reports the attribute and nothing is stored yet, so
				// a locally set value is never replaced on a later read. If Parse stores nothing,
				// the next line falls back to the default.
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

		public override Torravan.Platform.Voice.Protocols.TServer.TreatmentType TreatmentType
		{
			get
			{
				// Not lazily parsed: an unset treatment type yields NullValues' default for the
				// enum.
				return ((properties.Contains("TreatmentType")) ? ((Torravan.Platform.Voice.Protocols.TServer.TreatmentType)(properties["TreatmentType"])) : ((Torravan.Platform.Voice.Protocols.TServer.TreatmentType)NullValues.GetDefault(typeof(Torravan.Platform.Voice.Protocols.TServer.TreatmentType))));
			}
			set
			{
				properties["TreatmentType"] = value;
			}
		}

		public override KeyValueCollection TreatmentParameters
		{
			get
			{
				// Same rule as ConnID: decode on first access, then serve every later read from
				// properties.
				if (lazyParser.HasAttribute("TreatmentParameters") && !(properties.Contains("TreatmentParameters")))
				{
					lazyParser.Parse("TreatmentParameters");
				}
				return ((properties.Contains("TreatmentParameters")) ? ((Torravan.Platform.Commons.Collections.KeyValueCollection)(properties["TreatmentParameters"])) : ((Torravan.Platform.Commons.Collections.KeyValueCollection)NullValues.GetDefault(typeof(Torravan.Platform.Commons.Collections.KeyValueCollection))));
			}
			set
			{
				properties["TreatmentParameters"] = value;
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

		public override KeyValueCollection Reasons
		{
			get
			{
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
                // Reads through the inherited Endpoint property but writes the inherited end_point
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
            // Returns null when ReferenceID was never stored, so an unset id is told apart from a
            // stored 0; otherwise the Int32 comes back boxed.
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
            // A null reference leaves any stored ReferenceID untouched; any other value must be a
            // boxed Int32 or the unboxing cast throws.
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
				// Stored values win, stored nulls included. Otherwise the parser is asked, and a
				// name it cannot supply reads back as null because HybridDictionary returns null
				// for a missing key.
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
				// string.Compare is culture-sensitive and case-sensitive here, and a name matching
				// no branch is ignored without error. Each cast throws on a value of the wrong
				// type, and null fails the unboxing casts for ReferenceID and TreatmentType.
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
				if (string.Compare(name,"TreatmentType")==0)
				{
					properties[name] = (Torravan.Platform.Voice.Protocols.TServer.TreatmentType)value;
					return;
				}
				if (string.Compare(name,"TreatmentParameters")==0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (string.Compare(name,"Extensions")==0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
					return;
				}
				if (string.Compare(name,"Reasons")==0)
				{
					properties[name] = (Torravan.Platform.Commons.Collections.KeyValueCollection)value;
				}
			}
		}

		public override Boolean Contains(string name)
		{
			// A field counts as present if it is stored or the parser can still supply it; this
			// check never triggers a parse.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			// How hide and truncate shape the text is left to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}

	}
}

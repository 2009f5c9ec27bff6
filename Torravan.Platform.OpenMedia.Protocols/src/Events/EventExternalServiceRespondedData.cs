/*
 * Holds the attribute values of an external-service-responded event, carrying the same attributes
 * as the requested event plus an int EspResponseType, eleven names in all. Every value lives in
 * one per-instance dictionary that the typed properties, the string indexer and Contains share. A
 * static table gives each name its type, wire name, code string and flags. The KeyValueCollection
 * attributes are decoded lazily through a CodecLazyParser created in the parameterless
 * constructor, which the full constructor must chain to before storing its ten arguments.
 */
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	using System;
	using Torravan.Platform.Commons.Protocols;
	using Torravan.Platform.Commons.Protocols.Internal;
	using Torravan.Platform.Commons.Collections;
	using System.Collections;
	using System.Collections.Specialized;

	/// <summary>
	/// This is the internal implementation of the event.
	/// </summary>
	[Serializable]
	sealed class EventExternalServiceRespondedData: EventExternalServiceResponded, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId
		, IReferenceable

	{
		#region IEnumTranslationSupport implementation
		/// <summary>
		/// Built once by the static constructor and shared by all instances; AttrsInfo returns this
		/// very table rather than a copy.
		/// </summary>
		static readonly System.Collections.Hashtable attrsInfo;

		/// <summary>
		/// Must be set before any lazy getter, the indexer or Contains runs, since each calls it
		/// without a null check; only the parameterless constructor creates it.
		/// </summary>
		private CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			get
			{
				return this.lazyParser;
			}
		}

		/// <summary>
		/// Delegates entirely to the InteractionServer enum lookup; no instance state affects the
		/// result.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		
		#endregion
		
		/// <summary>
		/// Stores values under the names listed in attrsInfo; an absent key means the value was
		/// never set, and the getters then return NullValues defaults.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		public EventExternalServiceRespondedData()
		{
			this.lazyParser = new CodecLazyParser(this);
		}
		

		/// <summary>
		/// The :this() chain creates lazyParser first. All ten arguments are stored even when null,
		/// so Contains is true for each of those names afterwards; ReferenceId is not among them
		/// and stays absent.
		/// </summary>
		public EventExternalServiceRespondedData(int espClientRefid, int espServerRefid, int proxyClientId, int espResponseType, KeyValueCollection espRequestEnvelope, KeyValueCollection userData, DateTime eventTime, string espRequestId, ActorInfo actor, KeyValueCollection extension)
			:this()
		{
			this.properties["EspClientRefid"] = espClientRefid;
			this.properties["EspServerRefid"] = espServerRefid;
			this.properties["ProxyClientId"] = proxyClientId;
			this.properties["EspResponseType"] = espResponseType;
			this.properties["EspRequestEnvelope"] = espRequestEnvelope;
			this.properties["UserData"] = userData;
			this.properties["EventTime"] = eventTime;
			this.properties["EspRequestId"] = espRequestId;
			this.properties["Actor"] = actor;
			this.properties["Extension"] = extension;
		}

		


		#region FillAttrsInfo
		/// <summary>
		/// Same layout as the requested event's table with one extra int entry, EspResponseType;
		/// the entries typed KeyValueCollection use CodecAttributeInfo with KeyValueCodec.
		/// </summary>
		static EventExternalServiceRespondedData()
		{
			attrsInfo = new System.Collections.Hashtable();
			
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["EspClientRefid"] = new AttributeInfo(typeof(int), "attr_esp_client_refid", "113", false, false, true, false);
			attrsInfo["EspServerRefid"] = new AttributeInfo(typeof(int), "attr_esp_server_refid", "114", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["EspResponseType"] = new AttributeInfo(typeof(int), "attr_esp_response_type", "116", false, false, true, false);
			attrsInfo["EspRequestEnvelope"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_esp_request_envelope", "115", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_user_data", "25", true, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["EspRequestId"] = new AttributeInfo(typeof(string), "attr_esp_request_id", "133", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
		}
		#endregion

		public override int ReferenceId
		{
			get
			{
				// Present key: unboxed as int. Absent key: NullValues default for int, with no
				// exception.
				if (this.properties.Contains("ReferenceId"))
				{
					return (int)this.properties["ReferenceId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["ReferenceId"] = value;
			}
		}

		public override int EspClientRefid
		{
			get
			{
				if (this.properties.Contains("EspClientRefid"))
				{
					return (int)this.properties["EspClientRefid"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["EspClientRefid"] = value;
			}
		}

		public override int EspServerRefid
		{
			get
			{
				if (this.properties.Contains("EspServerRefid"))
				{
					return (int)this.properties["EspServerRefid"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["EspServerRefid"] = value;
			}
		}

		public override int ProxyClientId
		{
			get
			{
				if (this.properties.Contains("ProxyClientId"))
				{
					return (int)this.properties["ProxyClientId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["ProxyClientId"] = value;
			}
		}

		public override int EspResponseType
		{
			get
			{
				// Stored and read as a plain int with no enum translation here; the NullValues
				// default is returned until it is set.
				if (this.properties.Contains("EspResponseType"))
				{
					return (int)this.properties["EspResponseType"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				this.properties["EspResponseType"] = value;
			}
		}

		public override KeyValueCollection EspRequestEnvelope
		{
			get
			{
				// Parsing happens only if the parser holds the attribute and the dictionary lacks
				// it, so a value assigned before the first read takes precedence.
				if (this.lazyParser.HasAttribute("EspRequestEnvelope") && !this.properties.Contains("EspRequestEnvelope"))
				{
					this.lazyParser.Parse("EspRequestEnvelope");
				}

				// The second lookup returns what the parse stored, or the NullValues default when
				// nothing appeared.
				if (this.properties.Contains("EspRequestEnvelope"))
				{
					return (KeyValueCollection)this.properties["EspRequestEnvelope"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				this.properties["EspRequestEnvelope"] = value;
			}
		}

		public override KeyValueCollection UserData
		{
			get
			{
				if (this.lazyParser.HasAttribute("UserData") && !this.properties.Contains("UserData"))
				{
					this.lazyParser.Parse("UserData");
				}

				if (this.properties.Contains("UserData"))
				{
					return (KeyValueCollection)this.properties["UserData"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				this.properties["UserData"] = value;
			}
		}

		public override DateTime EventTime
		{
			get
			{
				if (this.properties.Contains("EventTime"))
				{
					return (DateTime)this.properties["EventTime"];
				}
				return (DateTime)NullValues.GetDefault(typeof(DateTime));
			}
			set
			{
				this.properties["EventTime"] = value;
			}
		}

		public override string EspRequestId
		{
			get
			{
				if (this.properties.Contains("EspRequestId"))
				{
					return (string)this.properties["EspRequestId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				this.properties["EspRequestId"] = value;
			}
		}

		public override ActorInfo Actor
		{
			get
			{
				if (this.properties.Contains("Actor"))
				{
					return (ActorInfo)this.properties["Actor"];
				}
				return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
			}
			set
			{
				this.properties["Actor"] = value;
			}
		}

		public override KeyValueCollection Extension
		{
			get
			{
				if (this.lazyParser.HasAttribute("Extension") && !this.properties.Contains("Extension"))
				{
					this.lazyParser.Parse("Extension");
				}

				if (this.properties.Contains("Extension"))
				{
					return (KeyValueCollection)this.properties["Extension"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				this.properties["Extension"] = value;
			}
		}

		/// <summary>
		/// The live dictionary; entries added here are not cast the way the indexer setter casts
		/// them.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				return this.properties;
			}
		}

		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		/// <summary>
		/// The getter reads through the base Endpoint property; the setter assigns the base
		/// end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				base.end_point = value;
			}
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			base.protocolDescr = pd;
		}
		public void SetProtocolId(int prot_id)
		{
			base.protId = prot_id;
		}

		private System.Collections.ArrayList packagers;

		public IList CustomPackagers 
		{
			get
			{
				return this.packagers;
			}
		}

		/// <summary>
		/// Null signals that no ReferenceId was ever stored; otherwise the stored int comes back
		/// boxed.
		/// </summary>
		public object RetrieveReference()
		{
			if(!properties.Contains("ReferenceId"))
			{
				return null;
			}

			return ReferenceId;
		}
		/// <summary>
		/// Null is ignored, keeping any earlier ReferenceId; a non-int value throws
		/// InvalidCastException on unboxing.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if(reference == null)
			{
				return;
			}

			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			get
			{
				// Stored values win; failing that, a name the parser holds is decoded. The final
				// lookup returns null for any name still missing, because of HybridDictionary's
				// indexer behaviour.
				if (this.properties.Contains(name))
				{
					return this.properties[name];
				}
				else if (this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				return this.properties[name];
			}
			set
			{
				// Only the listed names are accepted, compared case-sensitively, and each value is
				// cast first: a wrong type throws InvalidCastException, null for the int or
				// DateTime names throws NullReferenceException, and any other name is silently
				// ignored.
				if (String.Compare(name, "ReferenceId")==0)
				{
					this.properties[name] = (int)value;
				}
				
				else if (String.Compare(name, "EspClientRefid")==0)
				{
					this.properties[name] = (int)value;
				}
				
				else if (String.Compare(name, "EspServerRefid")==0)
				{
					this.properties[name] = (int)value;
				}
				
				else if (String.Compare(name, "ProxyClientId")==0)
				{
					this.properties[name] = (int)value;
				}
				
				else if (String.Compare(name, "EspResponseType")==0)
				{
					this.properties[name] = (int)value;
				}
				
				else if (String.Compare(name, "EspRequestEnvelope")==0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
				
				else if (String.Compare(name, "UserData")==0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
				
				else if (String.Compare(name, "EventTime")==0)
				{
					this.properties[name] = (System.DateTime)value;
				}
				
				else if (String.Compare(name, "EspRequestId")==0)
				{
					this.properties[name] = (string)value;
				}
				
				else if (String.Compare(name, "Extension")==0)
				{
					this.properties[name] = (KeyValueCollection)value;
				}
				
			}
		}


		/// <summary>
		/// Counts encoded but not yet decoded attributes as present, so Properties may still lack a
		/// name this reports.
		/// </summary>
		public override bool Contains(string name)
		{
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		#region methods
		/// <summary>
		/// Defers to ToStringHelper, passing the hide and truncate flags unchanged.
		/// </summary>
		public override String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion
	}
}

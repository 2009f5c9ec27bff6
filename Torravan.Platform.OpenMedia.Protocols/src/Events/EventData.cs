/*
 * Implements two event message classes that keep every field in a per-instance HybridDictionary
 * keyed by property name, alongside a static table that maps each name to its attribute
 * description. Typed properties, the string indexer and Contains all read that one dictionary. A
 * KeyValueCollection field that is not yet stored is handed to the CodecLazyParser on first read,
 * and the same dictionary is then read again. Every constructor chains to the parameterless one,
 * so the parser exists before any field is assigned. Getters fall back to NullValues.GetDefault
 * when a name is absent, and the reference members let outside code read or assign ReferenceId as
 * a plain object.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// Agent-state event whose fields live only in properties. Its four KeyValueCollection fields
	/// (MediaList, Interactions, MediaListEx and Extension) can be parsed on demand through
	/// lazyParser, while its scalar fields and Actor are read straight from the dictionary.
	/// </summary>
	[Serializable]
	internal sealed class EventPlaceAgentStateData : EventPlaceAgentState, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor and shared by every instance. Its keys are the same
		/// names used in properties, so a lookup in either table for one field uses the same
		/// string.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		/// <summary>
		/// Created with this instance in the parameterless constructor and readonly afterwards, so
		/// each message keeps the one parser it was built with.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public CodecLazyParser LazyParser { get { return lazyParser; } }

		/// <summary>
		/// Delegates to InteractionServerEnumDescription for the text of an enum value and keeps no
		/// state of its own.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// A field exists here only once it has been set or parsed, and absence is how the getters
		/// tell "not present" from a stored value. Reading a missing key from a HybridDictionary
		/// yields null instead of throwing, which the indexer getter depends on.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Every other constructor chains here through this(), so lazyParser is never null when a
		/// property, the indexer or Contains runs.
		/// </summary>
		public EventPlaceAgentStateData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all twelve fields at once, with any null collection or ActorInfo kept as given. A
		/// null value still counts as a present key, so its getter returns that null and never
		/// calls Parse or falls back to NullValues. ReferenceId is not set here, so
		/// RetrieveReference returns null until it is assigned.
		/// </summary>
		public EventPlaceAgentStateData(int proxyClientId, int doNotDisturb, int monitored, KeyValueCollection mediaList, KeyValueCollection interactions, string agentLoginSessionId, DateTime loggedInAt, DateTime dndChangedAt, KeyValueCollection mediaListEx, DateTime eventTime, ActorInfo actor, KeyValueCollection extension) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["DoNotDisturb"] = doNotDisturb;
			properties["Monitored"] = monitored;
			properties["MediaList"] = mediaList;
			properties["Interactions"] = interactions;
			properties["AgentLoginSessionId"] = agentLoginSessionId;
			properties["LoggedInAt"] = loggedInAt;
			properties["DndChangedAt"] = dndChangedAt;
			properties["MediaListEx"] = mediaListEx;
			properties["EventTime"] = eventTime;
			properties["Actor"] = actor;
			properties["Extension"] = extension;
		}

		/// <summary>
		/// Each entry pairs a CLR type with an attribute name string and a code string.
		/// KeyValueCollection fields use CodecAttributeInfo&lt;KeyValueCodec&gt;, so they carry
		/// that codec type in their description.
		/// </summary>
		static EventPlaceAgentStateData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] =
				new AttributeInfo(
					typeof (int),
					"attr_ref_id",
					"2",
					false,
					false,
					true,
					false);

			attrsInfo["ProxyClientId"] =
				new AttributeInfo(
					typeof (int),
					"attr_prxy_client_id",
					"51",
					false,
					false,
					true,
					false);

			attrsInfo["DoNotDisturb"] =
				new AttributeInfo(
					typeof (int),
					"attr_do_not_disturb",
					"43",
					false,
					false,
					true,
					false);

			attrsInfo["Monitored"] =
				new AttributeInfo(
					typeof (int),
					"attr_monitored",
					"44",
					false,
					false,
					true,
					false);

			attrsInfo["MediaList"]
				= new CodecAttributeInfo<KeyValueCodec>(
					typeof (KeyValueCollection),
					"attr_media_list",
					"40",
					false,
					false,
					true,
					false);

			attrsInfo["Interactions"]
				= new CodecAttributeInfo<KeyValueCodec>(
					typeof (KeyValueCollection),
					"attr_itx_list",
					"31",
					false,
					false,
					true,
					false);

			attrsInfo["AgentLoginSessionId"] =
				new AttributeInfo(
					typeof (string),
					"attr_agent_login_session_id",
					"118",
					false,
					false,
					true,
					false);

			attrsInfo["LoggedInAt"] =
				new AttributeInfo(
					typeof (DateTime),
					"attr_logged_in_at",
					"119",
					false,
					false,
					true,
					false);

			attrsInfo["DndChangedAt"] =
				new AttributeInfo(
					typeof (DateTime),
					"attr_dnd_changed_at",
					"120",
					false,
					false,
					true,
					false);

			attrsInfo["MediaListEx"]
				= new CodecAttributeInfo<KeyValueCodec>(
					typeof (KeyValueCollection),
					"attr_media_list_ex",
					"121",
					false,
					false,
					true,
					false);

			attrsInfo["EventTime"] =
				new AttributeInfo(
					typeof (DateTime),
					"attr_event_time",
					"9",
					false,
					false,
					true,
					false);

			attrsInfo["Extension"]
				= new CodecAttributeInfo<KeyValueCodec>(
					typeof (KeyValueCollection),
					"attr_extension",
					"89",
					false,
					false,
					true,
					false);


			// Actor is registered with the shorter AttributeInfo constructor and a plain name,
			// unlike every other entry in this table.
			attrsInfo["Actor"] =
				new AttributeInfo(
					typeof (ActorInfo),
					"Actor",
					"",
					false,
					true);
		}
		
		/// <summary>
		/// Sets only five fields. The rest stay absent, so their getters return NullValues
		/// defaults, and Contains reports them false unless lazyParser has them.
		/// </summary>
		public EventPlaceAgentStateData(int doNotDisturb, int monitored, KeyValueCollection mediaList, KeyValueCollection interactions, ActorInfo actor) : this()
		{
			properties["DoNotDisturb"] = doNotDisturb;
			properties["Monitored"] = monitored;
			properties["MediaList"] = mediaList;
			properties["Interactions"] = interactions;
			properties["Actor"] = actor;
		}

		#region Properties

		/// <summary>
		/// Scalar getters never consult lazyParser. They return a stored value or else
		/// NullValues.GetDefault. The cast unboxes, so a value written through Properties that is
		/// not a boxed int throws InvalidCastException.
		/// </summary>
		public override int ReferenceId 
		{
			get 
			{
				if(properties.Contains("ReferenceId"))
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

		public override int ProxyClientId 
		{
			get 
			{
				if(properties.Contains("ProxyClientId"))
				{
					return (int)properties["ProxyClientId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["ProxyClientId"] = value;
			}
		}

		public override int DoNotDisturb 
		{
			get 
			{
				if(properties.Contains("DoNotDisturb"))
				{
					return (int)properties["DoNotDisturb"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["DoNotDisturb"] = value;
			}
		}

		public override int Monitored 
		{
			get 
			{
				if(properties.Contains("Monitored"))
				{
					return (int)properties["Monitored"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["Monitored"] = value;
			}
		}

		/// <summary>
		/// Parses on first read. When the parser has MediaList and the dictionary does not, Parse
		/// runs and the dictionary is checked again. A value that was set earlier suppresses
		/// parsing, so setting MediaList before reading it hides the received data.
		/// </summary>
		public override KeyValueCollection MediaList 
		{
			get 
			{
				if (lazyParser.HasAttribute("MediaList") && !properties.Contains("MediaList")) 
				{
                    lazyParser.Parse("MediaList");
				}
				if(properties.Contains("MediaList"))
				{
					return (KeyValueCollection)properties["MediaList"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["MediaList"] = value;
			}
		}

		/// <summary>
		/// Same parse-on-first-read pattern as MediaList, keyed by Interactions.
		/// </summary>
		public override KeyValueCollection Interactions 
		{
			get 
			{
				if (lazyParser.HasAttribute("Interactions") && !properties.Contains("Interactions")) 
				{
                    lazyParser.Parse("Interactions");
				}
				if(properties.Contains("Interactions"))
				{
					return (KeyValueCollection)properties["Interactions"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["Interactions"] = value;
			}
		}

		public override string AgentLoginSessionId 
		{
			get 
			{
				if(properties.Contains("AgentLoginSessionId"))
				{
					return (string)properties["AgentLoginSessionId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set 
			{
				properties["AgentLoginSessionId"] = value;
			}
		}

		public override DateTime LoggedInAt 
		{
			get 
			{
				if(properties.Contains("LoggedInAt"))
				{
					return (DateTime)properties["LoggedInAt"];
				}
				return (DateTime)NullValues.GetDefault(typeof(DateTime));
			}
			set 
			{
				properties["LoggedInAt"] = value;
			}
		}

		public override DateTime DndChangedAt 
		{
			get 
			{
				if(properties.Contains("DndChangedAt"))
				{
					return (DateTime)properties["DndChangedAt"];
				}
				return (DateTime)NullValues.GetDefault(typeof(DateTime));
			}
			set 
			{
				properties["DndChangedAt"] = value;
			}
		}

		/// <summary>
		/// Same parse-on-first-read pattern as MediaList, keyed by MediaListEx.
		/// </summary>
		public override KeyValueCollection MediaListEx 
		{
			get 
			{
				if (lazyParser.HasAttribute("MediaListEx") && !properties.Contains("MediaListEx")) 
				{
                    lazyParser.Parse("MediaListEx");
				}
				if(properties.Contains("MediaListEx"))
				{
					return (KeyValueCollection)properties["MediaListEx"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["MediaListEx"] = value;
			}
		}

		public override DateTime EventTime 
		{
			get 
			{
				if(properties.Contains("EventTime"))
				{
					return (DateTime)properties["EventTime"];
				}
				return (DateTime)NullValues.GetDefault(typeof(DateTime));
			}
			set 
			{
				properties["EventTime"] = value;
			}
		}

		/// <summary>
		/// Although Actor is an object field, this getter reads only the dictionary and never asks
		/// lazyParser.
		/// </summary>
		public override ActorInfo Actor 
		{
			get 
			{
				if(properties.Contains("Actor"))
				{
					return (ActorInfo)properties["Actor"];
				}
				return (ActorInfo)NullValues.GetDefault(typeof(ActorInfo));
			}
			set 
			{
				properties["Actor"] = value;
			}
		}

		/// <summary>
		/// Same parse-on-first-read pattern as MediaList, keyed by Extension.
		/// </summary>
		public override KeyValueCollection Extension 
		{
			get 
			{
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension")) 
				{
                    lazyParser.Parse("Extension");
				}
				if(properties.Contains("Extension"))
				{
					return (KeyValueCollection)properties["Extension"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["Extension"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary, not a copy. Writes through it skip the typed casts the
		/// indexer setter performs.
		/// </summary>
		public IDictionary Properties
		{
			get 
			{
				return properties;
			}
		}

		/// <summary>
		/// Returns the shared static Hashtable, so a change made through it is seen by every
		/// instance.
		/// </summary>
		public IDictionary AttrsInfo
		{
			get 
			{
				return attrsInfo;
			}
		}

		/// <summary>
		/// Explicit implementation: reading goes through the inherited Endpoint member, while
		/// writing assigns the end_point field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return Endpoint;
			}
			set
			{
				end_point = value;
			}
		}
		
		/// <summary>
		/// Writes straight into an inherited field without checking the argument.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
		    protocolDescr = pd;
		}
		
		/// <summary>
		/// Writes straight into an inherited field without checking the argument.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
		    protId = prot_id;
		}
		
		public IList CustomPackagers
		{
		    get { return packagers; }
		}

		/// <summary>
		/// Returns null when ReferenceId was never stored, so a caller can tell "unset" apart from
		/// the default the ReferenceId getter would report. Otherwise it returns the stored int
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
		/// A null argument leaves ReferenceId untouched. Any other value is unboxed to int, so a
		/// boxed long such as 5L throws InvalidCastException instead of being converted.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if(reference == null)
			{
				return;
			}
			ReferenceId = (int) reference;
		}

		#endregion

		public override object this[string name] 
		{
			// Lookup order: a stored value is returned at once; otherwise the parser gets a chance
			// to fill the name in, and the dictionary is read again.
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}

				if (lazyParser.HasAttribute(name)) 
				{
                    lazyParser.Parse(name);
				}
           
                // A name that is neither stored nor parsed reads as null here, because
                // HybridDictionary returns null for a missing key.
                return properties[name];
			}
			// Each known name is cast to its declared type before it is stored, so a wrong-typed
			// value throws InvalidCastException and never reaches the dictionary. String.Compare
			// without options is case-sensitive, so "monitored" matches no branch.
			set
			{
				if (String.Compare(name, "ReferenceId") == 0) 
				{
					properties[name] = (int)value;
					return;
				}

				if (String.Compare(name, "ProxyClientId") == 0) 
				{
					properties[name] = (int)value;
					return;
				}

				if (String.Compare(name, "DoNotDisturb") == 0) 
				{
					properties[name] = (int)value;
					return;
				}

				if (String.Compare(name, "Monitored") == 0) 
				{
					properties[name] = (int)value;
					return;
				}

				if (String.Compare(name, "MediaList") == 0) 
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}

				if (String.Compare(name, "Interactions") == 0) 
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}

				if (String.Compare(name, "AgentLoginSessionId") == 0) 
				{
					properties[name] = (string)value;
					return;
				}

				if (String.Compare(name, "LoggedInAt") == 0) 
				{
					properties[name] = (DateTime)value;
					return;
				}

				if (String.Compare(name, "DndChangedAt") == 0) 
				{
					properties[name] = (DateTime)value;
					return;
				}

				if (String.Compare(name, "MediaListEx") == 0) 
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}

				if (String.Compare(name, "EventTime") == 0) 
				{
					properties[name] = (DateTime)value;
					return;
				}
				if (String.Compare(name, "Extension") == 0) 
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}





			}
		}

		/// <summary>
		/// True when the field is stored or still held by the parser, so a field can report present
		/// before its getter has parsed it.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is left to ToStringHelper, with hide and truncate passed through unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
	/// Ping event that uses the same storage scheme as EventPlaceAgentStateData. UserData, PingInfo
	/// and Extension are its three KeyValueCollection fields that can be parsed on demand.
	/// </summary>
	[Serializable]
    internal sealed class EventMessagePingData : EventMessagePing, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Six entries built by the static constructor and shared by every ping instance.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public CodecLazyParser LazyParser { get { return lazyParser; } }

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// The other two constructors chain here, so lazyParser exists before any field is stored.
		/// </summary>
		public EventMessagePingData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all five fields given, with nulls kept as present keys. ReferenceId stays absent,
		/// so RetrieveReference returns null until it is set.
		/// </summary>
		public EventMessagePingData(int proxyClientId, DateTime eventTime, KeyValueCollection userData, KeyValueCollection pingInfo, KeyValueCollection extension) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["EventTime"] = eventTime;
			properties["UserData"] = userData;
			properties["PingInfo"] = pingInfo;
			properties["Extension"] = extension;
		}

		static EventMessagePingData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] =
				new AttributeInfo(
					typeof (int),
					"attr_ref_id",
					"2",
					false,
					false,
					true,
					false);

			attrsInfo["ProxyClientId"] =
				new AttributeInfo(
					typeof (int),
					"attr_prxy_client_id",
					"51",
					false,
					false,
					true,
					false);

			attrsInfo["EventTime"] =
				new AttributeInfo(
					typeof (DateTime),
					"attr_event_time",
					"9",
					false,
					false,
					true,
					false);

			// UserData is the only entry in this table whose first boolean flag is true.
			attrsInfo["UserData"]
				= new CodecAttributeInfo<KeyValueCodec>(
					typeof (KeyValueCollection),
					"attr_user_data",
					"25",
					true,
					false,
					true,
					false);

			attrsInfo["PingInfo"]
				= new CodecAttributeInfo<KeyValueCodec>(
					typeof (KeyValueCollection),
					"attr_ping_info",
					"53",
					false,
					false,
					true,
					false);

			attrsInfo["Extension"]
				= new CodecAttributeInfo<KeyValueCodec>(
					typeof (KeyValueCollection),
					"attr_extension",
					"89",
					false,
					false,
					true,
					false);


		}
		
		/// <summary>
		/// Only EventTime is stored. ProxyClientId and the three collections stay absent, so their
		/// getters return NullValues defaults unless the parser supplies them.
		/// </summary>
		public EventMessagePingData(DateTime eventTime) : this()
		{
			properties["EventTime"] = eventTime;
		}

		#region Properties

		/// <summary>
		/// Reads the dictionary only. A missing value falls back to NullValues.GetDefault, and a
		/// stored value that is not an int throws on unboxing.
		/// </summary>
		public override int ReferenceId 
		{
			get 
			{
				if(properties.Contains("ReferenceId"))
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

		public override int ProxyClientId 
		{
			get 
			{
				if(properties.Contains("ProxyClientId"))
				{
					return (int)properties["ProxyClientId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set 
			{
				properties["ProxyClientId"] = value;
			}
		}

		public override DateTime EventTime 
		{
			get 
			{
				if(properties.Contains("EventTime"))
				{
					return (DateTime)properties["EventTime"];
				}
				return (DateTime)NullValues.GetDefault(typeof(DateTime));
			}
			set 
			{
				properties["EventTime"] = value;
			}
		}

		/// <summary>
		/// Parse runs only when the parser has UserData and the dictionary does not yet. After
		/// that, a stored value wins, even one set before the first read.
		/// </summary>
		public override KeyValueCollection UserData 
		{
			get 
			{
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData")) 
				{
                    lazyParser.Parse("UserData");
				}
				if(properties.Contains("UserData"))
				{
					return (KeyValueCollection)properties["UserData"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["UserData"] = value;
			}
		}

		/// <summary>
		/// Same parse-on-first-read pattern as UserData, keyed by PingInfo.
		/// </summary>
		public override KeyValueCollection PingInfo 
		{
			get 
			{
				if (lazyParser.HasAttribute("PingInfo") && !properties.Contains("PingInfo")) 
				{
                    lazyParser.Parse("PingInfo");
				}
				if(properties.Contains("PingInfo"))
				{
					return (KeyValueCollection)properties["PingInfo"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["PingInfo"] = value;
			}
		}

		/// <summary>
		/// Same parse-on-first-read pattern as UserData, keyed by Extension.
		/// </summary>
		public override KeyValueCollection Extension 
		{
			get 
			{
				if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension")) 
				{
                    lazyParser.Parse("Extension");
				}
				if(properties.Contains("Extension"))
				{
					return (KeyValueCollection)properties["Extension"];
				}
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set 
			{
				properties["Extension"] = value;
			}
		}

		/// <summary>
		/// Returns the live dictionary, so writes through it skip the indexer's casts.
		/// </summary>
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

		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return Endpoint;
			}
			set
			{
				end_point = value;
			}
		}
		
		public void SetProtocolDescription(ProtocolDescription pd)
		{
		    protocolDescr = pd;
		}
		
		public void SetProtocolId(int prot_id)
		{
		    protId = prot_id;
		}
		
		public IList CustomPackagers
		{
		    get { return packagers; }
		}

		/// <summary>
		/// Returns null when ReferenceId was never stored, otherwise the boxed int.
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
		/// Null is ignored. Any other value must be a boxed int, because unboxing to int throws for
		/// other types.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if(reference == null)
			{
				return;
			}
			ReferenceId = (int) reference;
		}

		#endregion

		public override object this[string name] 
		{
			// Returns a stored value first. Otherwise the parser may fill the name in, and a name
			// still missing then reads as null.
			get
			{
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
			// Casts each of the six ping fields to its declared type, so a value of the wrong type
			// throws before it is stored.
			set
			{
				if (String.Compare(name, "ReferenceId") == 0) 
				{
					properties[name] = (int)value;
					return;
				}

				if (String.Compare(name, "ProxyClientId") == 0) 
				{
					properties[name] = (int)value;
					return;
				}

				if (String.Compare(name, "EventTime") == 0) 
				{
					properties[name] = (DateTime)value;
					return;
				}

				if (String.Compare(name, "UserData") == 0) 
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}

				if (String.Compare(name, "PingInfo") == 0) 
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (String.Compare(name, "Extension") == 0) 
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}

			}
		}

		/// <summary>
		/// Reports a field as present once stored or while the parser still holds it unparsed.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formatting is delegated to ToStringHelper with the flags unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}

	}

}

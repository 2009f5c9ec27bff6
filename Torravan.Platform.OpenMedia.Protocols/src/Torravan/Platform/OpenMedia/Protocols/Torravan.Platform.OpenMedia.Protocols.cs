/*
 * Defines the "ExternalService" protocol. It has three message types: one request, id 500, and two
 * events, ids 501 and 502. Each is a public abstract class whose static Create methods return an
 * internal data class that keeps its fields in a per-message dictionary. Messages that hold a lazy
 * parser decode a field only on its first typed read or indexer read, then cache it in that
 * dictionary. The message factory turns a numeric id into a new empty message, trying events
 * before requests, and the client channel and server listener are both built on it. Static
 * attribute tables give each field's type, codec and tag for the codec layer, while
 * InteractionServerContext holds values taken from a registration's extensions.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols
{
	/// <summary>
	/// Carries the same two names as the protocolDescription object held by
	/// ExternalServiceProtocolFactory, so the channel and its messages describe one protocol.
	/// </summary>
	[ProtocolDescriptionAttribute("OpenMedia", "ExternalService")]
	public class ExternalServiceProtocol: ClientChannel
	{
		/// <summary>
		/// Hands the base channel the shared internal factory and an IntReferenceBuilder; every
		/// message type here keeps ReferenceId as an int and exposes it through RetrieveReference
		/// and UpdateReference.
		/// </summary>
		public ExternalServiceProtocol(Endpoint settings)
			: base(externalServiceFactory, settings, new IntReferenceBuilder())
		{
		}

		/// <summary>
		/// One factory instance serves every client channel; its only mutable state is
		/// ProtocolData, so a value stored there is shared by all of them.
		/// </summary>
		private static readonly OpenMedia.Protocols.ExternalService.ExternalServiceInternalProtocolFactory externalServiceFactory =
			new OpenMedia.Protocols.ExternalService.ExternalServiceInternalProtocolFactory();

		/// <summary>
		/// Description of this Protocol.
		/// </summary>
		public static readonly ProtocolDescription Description = OpenMedia.Protocols.ExternalService.ExternalServiceProtocolFactory.protocolDescription;
	}

	/// <summary>
	/// Server-side counterpart that uses the public factory type; it behaves the same as the
	/// internal subclass the client uses, because that subclass only defers to its base.
	/// </summary>
	public sealed class ExternalServiceProtocolListener: ServerChannel
	{
		public ExternalServiceProtocolListener(Endpoint settings)
			: base(settings, externalServiceFactory)
		{
		}

		/// <summary>
		/// Shared by all listeners in the same way the client factory is shared by all client
		/// channels.
		/// </summary>
		private static readonly OpenMedia.Protocols.ExternalService.ExternalServiceProtocolFactory externalServiceFactory =
			new OpenMedia.Protocols.ExternalService.ExternalServiceProtocolFactory();
	}
}
namespace Torravan.Platform.OpenMedia.Protocols.ExternalService.Request
{
	/// <summary>
	/// Represents request Request3rdServer.
	/// </summary>
	[Serializable]
	public abstract class Request3rdServer : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "Request3rdServer";

		/// <summary>
		/// CreateRequest and GetRequestMessageName switch on this constant, so changing it changes
		/// which id builds this type.
		/// </summary>
		public const int MessageId = 500;

		/// <summary>
		/// Stays null until the data class's explicit IEndpointSupport setter assigns it; the
		/// public Endpoint property only reads it.
		/// </summary>
		protected Endpoint end_point;

		/// <summary>
		/// Zero until SetProtocolId is called on the data class.
		/// </summary>
		protected int protId;

		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public int Id
		{
			get
			{
				return MessageId;
			}
		}

		public override string ToString()
		{
			// Passes true for both flags of the abstract overload, which the data classes hand to
			// ToStringHelper.
			return ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		/// <summary>
		/// Every instance starts with the shared static description; SetProtocolDescription on the
		/// data class replaces it for that instance only.
		/// </summary>
		protected ProtocolDescription protocolDescr = ExternalServiceProtocolFactory.protocolDescription;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}

		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}

		/// <summary>
		/// In the data class an unset ReferenceId reads as NullValues' default for int, while
		/// RetrieveReference returns null, so callers can tell the two cases apart.
		/// </summary>
		public abstract int ReferenceId
		{
			get;
			set;
		}

		public abstract KeyValueCollection Request
		{
			get;
			set;
		}

		public abstract KeyValueCollection UserData
		{
			get;
			set;
		}
        /// <summary>
        /// Internal, so only types in this assembly can derive; outside callers get instances
        /// through the Create methods.
        /// </summary>
        internal Request3rdServer()
		{
		}

		/// <summary>
		/// The Factory method to create message Request3rdServer with default values
		/// </summary>
		public static Request3rdServer Create()
		{
			// No fields are set; every typed getter returns its NullValues default until a setter
			// runs, and there is no parser content to decode.
			return new Request3rdServerData();
		}
		/// <summary>
		/// The Factory method to create message Request3rdServer from mandatory properties
		/// </summary>
		public static Request3rdServer Create(KeyValueCollection request, KeyValueCollection userData)
		{
			return new Request3rdServerData(request, userData);
		}
		/// <summary>
		/// The Factory method to create message Request3rdServer with custom properties
		/// </summary>
		public static Request3rdServer Create(KeyValueCollection request)
		{
			// Sets only Request; UserData stays absent from the dictionary and reads as the
			// NullValues default.
			return new Request3rdServerData(request);
		}
		/// <summary>
		/// Keys are the same property names listed in the data class's attribute table; the setter
		/// ignores any other name.
		/// </summary>
		public abstract object this[string name]
		{
			get;
			set;
		}

		/// <summary> See base description.</summary>
		/// <param name="name">Name of the tag</param>
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);
	}
}
namespace Torravan.Platform.OpenMedia.Protocols.ExternalService.Event
{
	/// <summary>
	/// Represents event Event3rdServerResponse.
	/// </summary>
	[Serializable]
	public abstract class Event3rdServerResponse : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "Event3rdServerResponse";

		/// <summary>
		/// CreateEvent is tried before CreateRequest, and ids 501 and 502 are the only ones it
		/// knows.
		/// </summary>
		public const int MessageId = 501;

		protected Endpoint end_point;

		protected int protId;

		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public int Id
		{
			get
			{
				return MessageId;
			}
		}

		public override string ToString()
		{
			return ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		protected ProtocolDescription protocolDescr = ExternalServiceProtocolFactory.protocolDescription;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}

		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}

		public abstract int ReferenceId
		{
			get;
			set;
		}

		public abstract KeyValueCollection Request
		{
			get;
			set;
		}

		public abstract KeyValueCollection UserData
		{
			get;
			set;
		}
        /// <summary>
        /// Same pattern as the request: only in-assembly types can derive, so
        /// Event3rdServerResponseData is the only implementation built here.
        /// </summary>
        internal Event3rdServerResponse()
		{
		}

		/// <summary>
		/// The Factory method to create message Event3rdServerResponse with default values
		/// </summary>
		public static Event3rdServerResponse Create()
		{
			return new Event3rdServerResponseData();
		}
		/// <summary>
		/// The Factory method to create message Event3rdServerResponse from mandatory properties
		/// </summary>
		public static Event3rdServerResponse Create(KeyValueCollection request, KeyValueCollection userData)
		{
			// Both collections are stored exactly as passed, null included.
			return new Event3rdServerResponseData(request, userData);
		}
		/// <summary>
		/// The Factory method to create message Event3rdServerResponse with custom properties
		/// </summary>
		public static Event3rdServerResponse Create(KeyValueCollection request)
		{
			return new Event3rdServerResponseData(request);
		}
		public abstract object this[string name]
		{
			get;
			set;
		}

		/// <summary> See base description.</summary>
		/// <param name="name">Name of the tag</param>
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);
	}

	/// <summary>
	/// Represents event Event3rdServerFault.
	/// </summary>
	[Serializable]
	public abstract class Event3rdServerFault : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "Event3rdServerFault";

		/// <summary>
		/// Like 501, this id is looked up in CreateEvent and GetEventMessageName.
		/// </summary>
		public const int MessageId = 502;

		protected Endpoint end_point;

		protected int protId;

		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		public int Id
		{
			get
			{
				return MessageId;
			}
		}

		public override string ToString()
		{
			return ToString(true, true);
		}

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		protected ProtocolDescription protocolDescr = ExternalServiceProtocolFactory.protocolDescription;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}

		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}

		public abstract int ReferenceId
		{
			get;
			set;
		}

		/// <summary>
		/// This event has no UserData member, so its attribute table, indexer and constructors
		/// cover only ReferenceId and Request.
		/// </summary>
		public abstract KeyValueCollection Request
		{
			get;
			set;
		}
        internal Event3rdServerFault()
		{
		}

		/// <summary>
		/// The Factory method to create message Event3rdServerFault with default values
		/// </summary>
		public static Event3rdServerFault Create()
		{
			// Returns a message with neither ReferenceId nor Request set.
			return new Event3rdServerFaultData();
		}
		/// <summary>
		/// The Factory method to create message Event3rdServerFault from mandatory properties
		/// </summary>
		public static Event3rdServerFault Create(KeyValueCollection request)
		{
			return new Event3rdServerFaultData(request);
		}
		public abstract object this[string name]
		{
			get;
			set;
		}

		/// <summary> See base description.</summary>
		/// <param name="name">Name of the tag</param>
		public abstract bool Contains(string name);
		public abstract string ToString(bool hide, bool truncate);
	}
}
namespace Torravan.Platform.OpenMedia.Protocols.ExternalService.Request
{
	/// <summary>
	/// This is request sent from the 3rd-party server to the ICS in order to submit the information,
	/// please refer to Table 26 for the user data keys in this structure.
	/// </summary>
	[Serializable]
	internal sealed class Request3rdServerData: Request3rdServer, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once by the static constructor and shared by all instances; it maps each property
		/// name to its type, codec and tag for the codec layer, exposed through AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Created in the parameterless constructor, which the other constructors chain to through
		/// this(), so every instance has a parser before any field is stored.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		private ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return ExternalServiceEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Message's data.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// Default contructor of Request3rdServer
		/// </summary>
		public Request3rdServerData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Constructor of Request3rdServer with mandatory properties.
		/// </summary>
		/// <param name="request">Corresponds key "Request".</param>
		/// <param name="userData">Corresponds key "UserData".</param>
		public Request3rdServerData(KeyValueCollection request, KeyValueCollection userData)
			: this()
		{
			// A null argument is still stored under the key, so Contains reports it and the getter
			// returns null instead of asking the parser.
			properties["Request"] = request;
			properties["UserData"] = userData;
		}

		static Request3rdServerData()
		{
			attrsInfo = new Hashtable();
			// ReferenceId is described without a codec, and the two collections with
			// KeyValueCodec; these keys are the same strings that the getters, the indexer and
			// Contains use.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "0", false, false, true, false);
			attrsInfo["Request"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "Request", "1", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "UserData", "2", false, false, true, false);
		}

		/// <summary>
		/// Constructor of Request3rdServer with custom properties.
		/// </summary>
		/// <param name="request">Corresponds key "Request".</param>
		public Request3rdServerData(KeyValueCollection request)
			: this()
		{
			properties["Request"] = request;
		}

		public override int ReferenceId
		{
			get
			{
				// Unlike the collection getters this never asks the lazy parser, so an undecoded
				// wire value is not seen here; the indexer does parse it.
				if (properties.Contains("ReferenceId"))
				{
					return (System.Int32) properties["ReferenceId"];
				}
				return (System.Int32) NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}

		public override KeyValueCollection Request
		{
			get
			{
				// Parses only when the parser still has the raw attribute and nothing is cached,
				// so the second read comes straight from the dictionary and a value set earlier
				// wins over the wire value.
				if(lazyParser.HasAttribute("Request") && !properties.Contains("Request"))
				{
					lazyParser.Parse("Request");
				}
                
				// Re-checked after parsing because the parse is expected to fill the dictionary;
				// if it is still empty, the type's NullValues default is returned.
				if (properties.Contains("Request"))
				{
					return (KeyValueCollection) properties["Request"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				// Storing a value makes properties.Contains true, which stops the getter from ever
				// parsing this attribute afterwards.
				properties["Request"] = value;
			}
		}

		public override KeyValueCollection UserData
		{
			get
			{
				// Same decode-once rule as Request, applied to the UserData attribute.
				if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
                
				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection) properties["UserData"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["UserData"] = value;
			}
		}
		public IDictionary Properties
		{
			get
			{
				// Returns the live dictionary, so writes through it skip the type casts that the
				// indexer setter applies.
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
		/// <summary>
		/// Explicit implementation: the getter reads the base property, and the setter is the only
		/// code that writes end_point.
		/// </summary>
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
			get
			{
				return packagers;
			}
		}
		public object RetrieveReference()
		{
			// Checks the dictionary rather than the getter so that a never-set ReferenceId gives
			// null instead of the int default.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		public void UpdateReference(object reference)
		{
			// A null reference leaves any stored ReferenceId unchanged; a boxed value that is not
			// an int throws InvalidCastException on the cast.
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int)reference;
		}
		public override object this[string name]
		{
			get
			{
				// Cached values come first, so a field is decoded at most once per message.
				if(properties.Contains(name))
				{
					return properties[name];
				}
                
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
                
				// Read again after a possible parse; for a name neither cached nor parsed, the
				// non-generic dictionary indexer yields null, not the NullValues default the typed
				// getters use.
				return properties[name];
			}
			set
			{
				// String.Compare is case-sensitive here, and a name matching none of the three
				// branches is dropped without error; a value of the wrong type throws on the cast,
				// and null for ReferenceId throws on unboxing.
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (System.Int32) value;
				}
                
				else if (String.Compare(name, "Request") == 0)
				{
					properties[name] = (KeyValueCollection) value;
				}
                
				else if (String.Compare(name, "UserData") == 0)
				{
					properties[name] = (KeyValueCollection) value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True if the field is cached or still undecoded in the parser; it never triggers a
			// parse.
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}
		public override string ToString(bool hide, bool truncate)
		{
			// Both flags are handed unchanged to ToStringHelper, which formats using this
			// message's members.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
namespace Torravan.Platform.OpenMedia.Protocols.ExternalService.Event
{
	/// <summary>
	/// This is response server (ICS) sent to the 3rd-party server in response to the Request3rdServer,
	/// please refer to Table 27.
	/// </summary>
	[Serializable]
	internal sealed class Event3rdServerResponseData: Event3rdServerResponse, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Same layout and tags as the request's table, built once for all response events.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		private readonly CodecLazyParser lazyParser;

		private ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return ExternalServiceEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Message's data.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// Default contructor of Event3rdServerResponse
		/// </summary>
		public Event3rdServerResponseData()
		{
			// The other constructors chain here, so the parser exists before they store Request or
			// UserData.
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Constructor of Event3rdServerResponse with mandatory properties.
		/// </summary>
		/// <param name="request">Corresponds key "Request".</param>
		/// <param name="userData">Corresponds key "UserData".</param>
		public Event3rdServerResponseData(KeyValueCollection request, KeyValueCollection userData)
			: this()
		{
			// Stores both collections as given; either may be null, and a stored null is what the
			// getter then returns.
			properties["Request"] = request;
			properties["UserData"] = userData;
		}

		static Event3rdServerResponseData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "0", false, false, true, false);
			attrsInfo["Request"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "Request", "1", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "UserData", "2", false, false, true, false);
		}

		/// <summary>
		/// Constructor of Event3rdServerResponse with custom properties.
		/// </summary>
		/// <param name="request">Corresponds key "Request".</param>
		public Event3rdServerResponseData(KeyValueCollection request)
			: this()
		{
			properties["Request"] = request;
		}

		public override int ReferenceId
		{
			get
			{
				// Reads only the dictionary; a ReferenceId still in the parser shows here as the
				// default until the indexer decodes it.
				if (properties.Contains("ReferenceId"))
				{
					return (System.Int32) properties["ReferenceId"];
				}
				return (System.Int32) NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}

		public override KeyValueCollection Request
		{
			get
			{
				// Decodes Request only when it is present in the parser and not yet cached, then
				// reads the result from the dictionary.
				if(lazyParser.HasAttribute("Request") && !properties.Contains("Request"))
				{
					lazyParser.Parse("Request");
				}
                
				if (properties.Contains("Request"))
				{
					return (KeyValueCollection) properties["Request"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Request"] = value;
			}
		}

		public override KeyValueCollection UserData
		{
			get
			{
				// Same rule for UserData; once a setter or a parse has stored a value, the parser
				// is not consulted again.
				if(lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}
                
				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection) properties["UserData"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["UserData"] = value;
			}
		}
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
		/// <summary>
		/// The setter fills the protected end_point field that the read-only Endpoint property
		/// returns.
		/// </summary>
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
			get
			{
				return packagers;
			}
		}
		public object RetrieveReference()
		{
			// Null means ReferenceId was never stored, which differs from a stored zero.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		public void UpdateReference(object reference)
		{
			// Null is ignored; any other value must unbox to int.
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int)reference;
		}
		public override object this[string name]
		{
			get
			{
				// A cached entry, including a stored null, is returned without parsing.
				if(properties.Contains(name))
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
				// Only the three known names are stored; any other name is ignored.
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (System.Int32) value;
				}
                
				else if (String.Compare(name, "Request") == 0)
				{
					properties[name] = (KeyValueCollection) value;
				}
                
				else if (String.Compare(name, "UserData") == 0)
				{
					properties[name] = (KeyValueCollection) value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Reports a field as present without decoding it.
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
	/// This is an event where the error condition is described.
	/// </summary>
	[Serializable]
	internal sealed class Event3rdServerFaultData: Event3rdServerFault, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Holds only ReferenceId and Request, matching the two members this event declares.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		private readonly CodecLazyParser lazyParser;

		private ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get
			{
				return lazyParser;
			}
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return ExternalServiceEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Message's data.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// Default contructor of Event3rdServerFault
		/// </summary>
		public Event3rdServerFaultData()
		{
			// Each constructor reaches this one, so every fault instance owns its own parser.
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Constructor of Event3rdServerFault with custom properties.
		/// </summary>
		/// <param name="request">Corresponds key "Request".</param>
		public Event3rdServerFaultData(KeyValueCollection request)
			: this()
		{
			// Request may be null; it is still stored and reported by Contains.
			properties["Request"] = request;
		}

		static Event3rdServerFaultData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "ReferenceId", "0", false, false, true, false);
			// There is no UserData entry, so UserData is not described for this event.
			attrsInfo["Request"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "Request", "1", false, false, true, false);
		}

		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
				{
					return (System.Int32) properties["ReferenceId"];
				}
				return (System.Int32) NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}

		public override KeyValueCollection Request
		{
			get
			{
				// Same decode-once rule as the other messages: parse only if the raw attribute
				// exists and nothing is cached yet.
				if(lazyParser.HasAttribute("Request") && !properties.Contains("Request"))
				{
					lazyParser.Parse("Request");
				}
                
				if (properties.Contains("Request"))
				{
					return (KeyValueCollection) properties["Request"];
				}
				return (KeyValueCollection) NullValues.GetDefault(typeof(KeyValueCollection));
			}
			set
			{
				properties["Request"] = value;
			}
		}
		/// <summary>
		/// The live dictionary; entries added here under other names are visible to the indexer
		/// getter and Contains.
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
				return base.Endpoint;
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
			get
			{
				return packagers;
			}
		}
		public object RetrieveReference()
		{
			// Null distinguishes an unset ReferenceId from a stored zero.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		public void UpdateReference(object reference)
		{
			// Ignores null and keeps the current value.
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int)reference;
		}
		public override object this[string name]
		{
			get
			{
				// Returns cached values first, then parses if the parser knows the name, then
				// reads the dictionary again.
				if(properties.Contains(name))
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
				// Handles only ReferenceId and Request; a UserData assignment is ignored, because
				// this event has no such field.
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (System.Int32) value;
				}
                
				else if (String.Compare(name, "Request") == 0)
				{
					properties[name] = (KeyValueCollection) value;
				}
			}
		}

		public override bool Contains(string name)
		{
			// True if cached or still held raw by the parser; no decoding happens.
			return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}
namespace Torravan.Platform.OpenMedia.Protocols.ExternalService
{
	public class ExternalServiceEnumDescription
	{
		public static string GetDescription(Type enumType, int value)
		{
			return "";
		}
	}

	/// <summary>
	/// Maps numeric message ids to new, empty message instances and to message names; all lookups
	/// go through the virtual switch methods so a subclass can extend them.
	/// </summary>
	public class ExternalServiceProtocolFactory : IMessageFactory, IProtocolDescriptionSupport
	{
		/// <summary>
		/// Stored and returned as given; nothing else in the factory reads it.
		/// </summary>
		private object protocolData;

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescription;
			}
		}

		public string ProtocolVersion
		{
			get
			{
				return "7.6.000";
			}
		}

		public object ProtocolData
		{
			get
			{
				return protocolData;
			}
			set
			{
				protocolData = value;
			}
		}

		/// <summary>
		/// Create request message
		/// </summary>
		protected virtual IMessage CreateRequest(int id)
		{
			// Only id 500 is known; any other id returns null so the caller can try the event
			// category or report the id as unsupported.
			switch (id)
			{
				case Request.Request3rdServer.MessageId: // 500
					return Request.Request3rdServer.Create();
				default:
					return null;
			}
		}

		/// <summary>
		/// Create event message
		/// </summary>
		protected virtual IMessage CreateEvent(int id)
		{
			// Returns null for any id other than 501 and 502, which CreateMessage treats as "try
			// requests next".
			switch (id)
			{
				case Event.Event3rdServerResponse.MessageId: // 501
					return Event.Event3rdServerResponse.Create();
				case Event.Event3rdServerFault.MessageId: // 502
					return Event.Event3rdServerFault.Create();
				default:
					return null;
			}
		}

		/// <summary>
		/// Get event message name by message id
		/// </summary>
		protected virtual string GetEventMessageName(int id)
		{
			// An empty result tells GetMessageName to fall through to the request names.
			switch (id)
			{
				case Event.Event3rdServerResponse.MessageId: // 501
					return "Event3rdServerResponse";
				case Event.Event3rdServerFault.MessageId: // 502
					return "Event3rdServerFault";
				default:
					return "";
			}
		}

		/// <summary>
		/// Get request message name by message id
		/// </summary>
		protected virtual string GetRequestMessageName(int id)
		{
			switch (id)
			{
				case Request.Request3rdServer.MessageId: // 500
					return "Request3rdServer";
				default:
					return "";
			}
		}

		/// <summary>
		/// Get message name by id
		/// </summary>
		public string GetMessageName(int id)
		{
			// Example: id 500 gets an empty string here, falls through, and GetRequestMessageName
			// returns "Request3rdServer"; id 999 gets empty from both lookups and throws.
			string messageName = GetEventMessageName(id);
			if (messageName != string.Empty)
				return messageName;

			messageName = GetRequestMessageName(id);
			// Also treats null as unknown, in case an override returns null instead of an empty
			// string.
			if ((messageName == null) || (messageName == string.Empty))
				throw new System.ArgumentException("Protocol doesn't support message #" + id.ToString());

			return messageName;
		}

		/// <summary>
		/// Create message by id
		/// </summary>
		public IMessage CreateMessage(int id)
		{
			// Events are tried first; ids 500 to 502 don't overlap between the two lookups, so the
			// order only matters if an override adds a shared id.
			IMessage message = CreateEvent(id);
			if (message != null)
				return message;

			message = CreateRequest(id);
			if (message != null)
				return message;

			// Reached only when both lookups return null, so an unknown id fails here instead of
			// yielding a null message.
			throw new System.ArgumentException("Protocol doesn't support message #" + id.ToString());
		}

		/// <summary>
		/// Create message by id and name
		/// </summary>
		public IMessage CreateMessage(int id, string name)
		{
			// A null or empty name falls back to lookup by id alone.
			if ((name == null) || (name == string.Empty))
				return CreateMessage(id);

			IMessage message = null;

			// The name only picks which lookup runs first; the id decides the type. Example: id
			// 500 with name "Event3rdServerResponse" makes CreateEvent return null, then
			// CreateMessage(500) builds a Request3rdServer.
			if (name.StartsWith("Event"))
				message = CreateEvent(id);
			else
				message = CreateRequest(id);

			// Falls back to the id-only overload, which tries both categories and throws for an
			// unknown id.
			if (message == null)
				message = CreateMessage(id);

			if (message == null)
				throw new System.ArgumentException("Protocol doesn't support message #" + id.ToString());

			return message;
		}

        /// <summary>
        /// One shared description object, which the channel's Description field and every new
        /// message's protocolDescr field point to.
        /// </summary>
        internal static readonly ProtocolDescription protocolDescription = new ProtocolDescription("OpenMedia", "ExternalService");
		
	}

	/// <summary>
	/// Each override calls its base, so the client channel gets exactly the same id mapping as the
	/// listener.
	/// </summary>
	class ExternalServiceInternalProtocolFactory : ExternalServiceProtocolFactory
	{
		protected override IMessage CreateRequest(int id)
		{
			return base.CreateRequest(id);
		}

		protected override IMessage CreateEvent(int id)
		{
			return base.CreateEvent(id);
		}

		protected override string GetEventMessageName(int id)
		{
			return base.GetEventMessageName(id);
		}

		protected override string GetRequestMessageName(int id)
		{
			return base.GetRequestMessageName(id);
		}
	}

}
namespace Torravan.Platform.OpenMedia.Protocols
{
	/// <summary>
	/// Contains information about the current registration.
	/// </summary>
	public class InteractionServerContext
	{
		/// <summary>
		/// Key read from the registration extensions to fill ServerVersion.
		/// </summary>
		private const string ServerVersionKey = "ServerVersion";
		

		private int proxyId;
		private KeyValueCollection registrationExtensions;
		private string serverVersion;

		/// <summary>
		/// The server version is read once here, so later changes to the extensions collection are
		/// not reflected in ServerVersion.
		/// </summary>
		internal InteractionServerContext(int proxyId, KeyValueCollection registrationExtensions)
		{
			this.proxyId = proxyId;
			this.registrationExtensions = registrationExtensions;
			// With null extensions, serverVersion stays null and RegistrationExtensions returns
			// null.
			if (registrationExtensions != null)
			{
				serverVersion = registrationExtensions.GetAsString(ServerVersionKey);
			}
		}

		/// <summary>
		/// Gets the proxy id of the Interaction Server substantial registration context.
		/// </summary>
		/// <value>The proxy id.</value>
		/// 
		public int ProxyId
		{
			get { return proxyId; }
		}

		/// <summary>
		/// Gets the extensions of the Interaction Server substantial registration context.
		/// </summary>
		/// <value>The extensions.</value>
		/// 
		public KeyValueCollection RegistrationExtensions
		{
			get { return registrationExtensions; }
		}

		/// <summary>
		/// Gets the version of the interaction server.
		/// </summary>
		/// <value>The interaction server version.</value>
		public string ServerVersion
		{
			// Whatever GetAsString returned at construction time for the "ServerVersion" key.
			get { return serverVersion; }
		}
    }
}

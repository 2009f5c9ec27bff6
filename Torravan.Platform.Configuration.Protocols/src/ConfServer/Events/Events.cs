/*
 * Defines six event message types that keep their attribute values in one dictionary per instance,
 * keyed by property name. Each type has a static table that describes every property: its value
 * type, a symbolic attribute name, a numeric code kept as a string, and four flags. Properties and
 * AttrsInfo expose the dictionary and that table. A CodecLazyParser owned by each instance can
 * hold attributes that are not yet in the dictionary. The string indexer and the XDocument getters
 * parse such an attribute on first read, and Contains already counts it as present. Typed getters
 * fall back to NullValues defaults when a key is absent. The reference id pairs an event with its
 * request through RetrieveReference and UpdateReference.
 */
using System;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Internal.Codecs;
using Torravan.Platform.Configuration.Protocols.ConfServer;
using System.ComponentModel;
namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
#region Event_Header
/// 
/// The WelcomeClient event is distributed by Configuration Server in response to 
/// a request for connection, and informs the client that its request
/// for service has been accepted. This event is distributed only in response to a request 
/// (protocol version, safe authentication, or time) recognized by Configuration Server.
/// 
/// 
#endregion
	/// </summary>
	/// 
	/// See Also: 
	///    Torravan.Platform.Configuration.Protocols.ConfServer.EventProtocolVersion
	///
	[System.Serializable]
	internal sealed class EventProtocolVersionData : EventProtocolVersion, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by all instances of this type. The static constructor fills it once, before any
		/// instance or static member is used, so AttrsInfo never exposes a partly filled table. Its
		/// keys must match the strings used by the property accessors and the indexer setter.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		/// <summary>
		/// The parameterless constructor creates it with this instance as owner. Every other
		/// constructor chains to that one, so the field is never null after construction.
		/// </summary>
		readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get{ return lazyParser; }
		}


		/// <summary>
		/// Turns an integer value of the given enum type into text by delegating to
		/// ConfServerEnumDescription. Nothing in this type is consulted.
		/// </summary>
		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}


		/// <summary>
		/// Holds values by property name. A HybridDictionary returns null for a missing key instead
		/// of throwing, and the indexer getter relies on that. A key can be present with a null
		/// value, for example when a constructor is given a null string.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Stays null until CustomPackagers is first read.
		/// </summary>
		ArrayList packagers;		

		public EventProtocolVersionData()
		{
			lazyParser=new CodecLazyParser(this);
		}
	
		/// <summary>
		/// Stores all four values, null strings included, but no ReferenceId. RetrieveReference
		/// therefore returns null until an id is set.
		/// </summary>
		public EventProtocolVersionData(string oldProtocolVersion
			, int errorCode
			, string securityParams
			, int serverEncoding)
		: this()
		{
			properties["OldProtocolVersion"]=oldProtocolVersion;
			properties["ErrorCode"]=errorCode;
			properties["SecurityParams"]=securityParams;
			properties["ServerEncoding"]=serverEncoding;
		}

		static EventProtocolVersionData()
		{
			// The arguments are the value type, the symbolic attribute name, a numeric code as a
			// string, and four flags. The ReferenceId entry is identical in every type in this
			// file.
			attrsInfo["ReferenceId"]=new AttributeInfo(typeof(int), "IATRCFG_REQUESTID","2",false,false,true,false);
			attrsInfo["OldProtocolVersion"]=new AttributeInfo(typeof(string), "SATRCFG_PROTOCOL","1",false,false,true,false);
			attrsInfo["ErrorCode"]=new AttributeInfo(typeof(int), "IATRCFG_ERRORCODE","0",false,false,true,false);
			attrsInfo["SecurityParams"]=new AttributeInfo(typeof(string), "SATRCFG_SECURITYPARAMS","66",false,false,true,false);
			attrsInfo["ServerEncoding"]=new AttributeInfo(typeof(int), "IATRCFG_SERVERENCODING","71",false,false,true,false);
		}

		public EventProtocolVersionData(string oldProtocolVersion)
		: this()
		{
			properties["OldProtocolVersion"]=oldProtocolVersion;
		}

		public override int ReferenceId
		{
			// Reads only the dictionary and never asks the lazy parser, unlike the indexer. An
			// absent key yields the NullValues default for int.
			get{ return properties.Contains("ReferenceId")?(int)properties["ReferenceId"]:(int)NullValues.GetDefault(typeof(int)); }
			set{ properties["ReferenceId"]=value; }
		}

		public override string OldProtocolVersion
		{
			get{ return properties.Contains("OldProtocolVersion")?(string)properties["OldProtocolVersion"]:(string)NullValues.GetDefault(typeof(string)); }
			set{ properties["OldProtocolVersion"]=value; }
		}

		public override int ErrorCode
		{
			get{ return properties.Contains("ErrorCode")?(int)properties["ErrorCode"]:(int)NullValues.GetDefault(typeof(int)); }
			set{ properties["ErrorCode"]=value; }
		}

		public override string SecurityParams
		{
			get{ return properties.Contains("SecurityParams")?(string)properties["SecurityParams"]:(string)NullValues.GetDefault(typeof(string)); }
			set{ properties["SecurityParams"]=value; }
		}

		public override int ServerEncoding
		{
			get{ return properties.Contains("ServerEncoding")?(int)properties["ServerEncoding"]:(int)NullValues.GetDefault(typeof(int)); }
			set{ properties["ServerEncoding"]=value; }
		}

		public IDictionary Properties
		{
			get{ return properties; }
		}

		public IDictionary AttrsInfo
		{
			get{ return attrsInfo; }
		}

		/// <summary>
		/// Explicit interface implementation. The getter returns base.Endpoint and the setter
		/// assigns the inherited end_point field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get{ return base.Endpoint; }
			set{ end_point = value; }
		}

		/// <summary>
		/// Stores the description in an inherited field without checking it.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr=pd;
		}

		/// <summary>
		/// Stores the id in an inherited field as given.
		/// </summary>
		public void SetProtocolId(int prot_id)
		{
			protId=prot_id;
		}

		/// <summary>
		/// Creates an empty list on first read and returns that same list afterwards, so items
		/// callers add stay for the life of the instance. This type seeds no codecs.
		/// </summary>
		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
				}
				return packagers;
			}
		}

		/// <summary>
		/// Returns null when no id was stored, rather than the int default, so callers can tell an
		/// unset id from a real one. For example, after UpdateReference(7) this returns a boxed 7.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		/// <summary>
		/// A null reference leaves the current id unchanged. Any other value must be a boxed Int32:
		/// a boxed long or a string throws InvalidCastException at the unboxing cast.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceId = (Int32)reference;
		}

		public override object this[string name]
		{
			get
			{
				// A stored value wins over anything the parser still holds. If the parser holds
				// the name, Parse is expected to put the value in the dictionary, and the final
				// read returns it. An unknown name falls through to a dictionary read that yields
				// null.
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
				// Only the five names registered in attrsInfo are accepted, each cast to its
				// declared type, and any other name is silently ignored. string.Compare is
				// culture-sensitive and case-sensitive, and a null name matches nothing. Null
				// given for an Int32 property throws NullReferenceException on unboxing, while
				// null given for a string property is stored.
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "OldProtocolVersion") == 0) {
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ErrorCode") == 0) {
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "SecurityParams") == 0) {
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ServerEncoding") == 0) {
					properties[name] = (Int32)value;
					return;
				}
			}

		}

		/// <summary>
		/// True for values already stored and for attributes still waiting in the parser, so an
		/// attribute counts as present before its first read.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		/// <summary>
		/// Formats through ToStringHelper and passes the hide and truncate flags through unchanged.
		/// </summary>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
#region Event_Header
/// 
/// The LocaleRead event is sent by Configuration Server in response to a client's LocaleRead
/// request. This event contains a description of the locale contact information schema for the requested locale.  
/// This description is an XML document stored in a DATA section of the file.
/// 
/// ReferenceID
/// A unique identification number assigned by the requesting client application, used to establish 
/// a one-to-one relationship between this event and the corresponding request message.
/// 
/// LocaleID
/// The regional ID of the locale.
/// 
/// SchemaInfo
/// XML document describing the locale format/structure.
/// 
/// 
#endregion
	/// </summary>
	/// 
	/// See Also: 
	///    Torravan.Platform.Configuration.Protocols.ConfServer.EventLocaleRead
	///
	[System.Serializable]
	internal sealed class EventLocaleReadData : EventLocaleRead, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// The static table here uses CodecAttributeInfo&lt;XDocumentCodecV6&gt; for SchemaInfo,
		/// which ties that attribute to the XDocument codec.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get{ return lazyParser; }
		}


		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}


		readonly IDictionary properties = new HybridDictionary();
		ArrayList packagers;		

		public EventLocaleReadData()
		{
			lazyParser=new CodecLazyParser(this);
		}
	
		/// <summary>
		/// LocaleId is boxed into the dictionary. A null schemaInfo is still stored as a present
		/// key, so the SchemaInfo getter will not parse a pending value.
		/// </summary>
		public EventLocaleReadData(int localeId
			, XDocument schemaInfo)
		: this()
		{
			properties["LocaleId"]=localeId;
			properties["SchemaInfo"]=schemaInfo;
		}

		static EventLocaleReadData()
		{
			attrsInfo["ReferenceId"]=new AttributeInfo(typeof(int), "IATRCFG_REQUESTID","2",false,false,true,false);
			attrsInfo["LocaleId"]=new AttributeInfo(typeof(int), "IATRCFG_LCID","31",false,false,true,false);
			// Registered with a codec-specific attribute info because the value is an XDocument
			// rather than an int or a string.
			attrsInfo["SchemaInfo"]=new CodecAttributeInfo<XDocumentCodecV6>(typeof(XDocument), "SATRCFG_SCHEMAINFO","27",false,false,true,false);
		}

		public override int ReferenceId
		{
			get{ return properties.Contains("ReferenceId")?(int)properties["ReferenceId"]:(int)NullValues.GetDefault(typeof(int)); }
			set{ properties["ReferenceId"]=value; }
		}

		public override int LocaleId
		{
			// Reads only the dictionary, as ReferenceId does. Only SchemaInfo parses from its
			// typed getter.
			get{ return properties.Contains("LocaleId")?(int)properties["LocaleId"]:(int)NullValues.GetDefault(typeof(int)); }
			set{ properties["LocaleId"]=value; }
		}

		public override XDocument SchemaInfo
		{
			get
			{
				// Parses only when the parser holds the attribute and no value is stored yet, so a
				// value set by a constructor or setter is never replaced by parsed data. For
				// example, if SchemaInfo is pending, the first read parses it and the second read
				// finds the key and parses nothing.
				if (lazyParser.HasAttribute("SchemaInfo") && !properties.Contains("SchemaInfo"))
				{
					lazyParser.Parse("SchemaInfo");
				}
				// If parsing stored nothing, the NullValues default for XDocument is returned.
				return properties.Contains("SchemaInfo")?(XDocument)properties["SchemaInfo"]:(XDocument)NullValues.GetDefault(typeof(XDocument));
			}
			set{ properties["SchemaInfo"]=value; }
		}

		public IDictionary Properties
		{
			get{ return properties; }
		}

		public IDictionary AttrsInfo
		{
			get{ return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get{ return base.Endpoint; }
			set{ end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr=pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId=prot_id;
		}

		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
					// Seeds the list with one XDocumentCodecV6 on first access, matching the codec
					// named for SchemaInfo in attrsInfo. Later reads return the same list and add
					// nothing more.
					packagers.Add(new XDocumentCodecV6());
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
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
			ReferenceId = (Int32)reference;
		}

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
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "LocaleId") == 0) {
					properties[name] = (Int32)value;
					return;
				}
				// Assigning anything other than an XDocument or null throws InvalidCastException
				// at this cast.
				if (string.Compare(name, "SchemaInfo") == 0) {
					properties[name] = (XDocument)value;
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
	}

	/// <summary>
#region Event_Header
/// 
/// The PermissionsNotificationRegistered event is sent by Configuration Server in response to a client's PermissionsNotificationRegister
/// request.  This event indicates that Configuration Server has registered the client to receive notifications about access right changes for the specific DBID.
/// 
/// ReferenceID
/// A unique identification number assigned by the requesting client application, used to establish 
/// a one-to-one relationship between this event and the corresponding request message.
/// 
/// 
#endregion
	/// </summary>
	/// 
	/// See Also: 
	///    Torravan.Platform.Configuration.Protocols.ConfServer.EventPermissionsNotificationRegistered
	///
	[System.Serializable]
	internal sealed class EventPermissionsNotificationRegisteredData : EventPermissionsNotificationRegistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// This event carries only the reference id, so the table has a single entry and no
		/// constructor takes values.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get{ return lazyParser; }
		}


		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}


		readonly IDictionary properties = new HybridDictionary();
		ArrayList packagers;		

		/// <summary>
		/// The only instance constructor. ReferenceId must be set afterwards through the property,
		/// the indexer or UpdateReference.
		/// </summary>
		public EventPermissionsNotificationRegisteredData()
		{
			lazyParser=new CodecLazyParser(this);
		}
	
		static EventPermissionsNotificationRegisteredData()
		{
			attrsInfo["ReferenceId"]=new AttributeInfo(typeof(int), "IATRCFG_REQUESTID","2",false,false,true,false);
		}

		public override int ReferenceId
		{
			get{ return properties.Contains("ReferenceId")?(int)properties["ReferenceId"]:(int)NullValues.GetDefault(typeof(int)); }
			set{ properties["ReferenceId"]=value; }
		}

		public IDictionary Properties
		{
			get{ return properties; }
		}

		public IDictionary AttrsInfo
		{
			get{ return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get{ return base.Endpoint; }
			set{ end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr=pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId=prot_id;
		}

		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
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
			ReferenceId = (Int32)reference;
		}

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
				// ReferenceId is the only name this setter accepts, and every other name is
				// ignored.
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (Int32)value;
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
	}

	/// <summary>
#region Event_Header
/// 
/// The PermissionsNotificationUnregistered event is sent by Configuration Server in response to a client's PermissionsNotificationUnregister
/// request.
/// 
/// This event indicates that Configuration Server has unregistered the client.
/// When its own connection to the server is closed, the client does not receive this event message.
/// 
/// ReferenceID
/// A unique identification number assigned by the requesting client application, used to establish 
/// a one-to-one relationship between this event and the corresponding request message.
/// 
/// 
#endregion
	/// </summary>
	/// 
	/// See Also: 
	///    Torravan.Platform.Configuration.Protocols.ConfServer.EventPermissionsNotificationUnregistered
	///
	[System.Serializable]
	internal sealed class EventPermissionsNotificationUnregisteredData : EventPermissionsNotificationUnregistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Same shape as the registration event: one table entry, for ReferenceId.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get{ return lazyParser; }
		}


		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}


		readonly IDictionary properties = new HybridDictionary();
		ArrayList packagers;		

		/// <summary>
		/// Creates an instance with no stored values. ReferenceId reads as the int default and
		/// RetrieveReference returns null until an id is set.
		/// </summary>
		public EventPermissionsNotificationUnregisteredData()
		{
			lazyParser=new CodecLazyParser(this);
		}
	
		static EventPermissionsNotificationUnregisteredData()
		{
			attrsInfo["ReferenceId"]=new AttributeInfo(typeof(int), "IATRCFG_REQUESTID","2",false,false,true,false);
		}

		public override int ReferenceId
		{
			get{ return properties.Contains("ReferenceId")?(int)properties["ReferenceId"]:(int)NullValues.GetDefault(typeof(int)); }
			set{ properties["ReferenceId"]=value; }
		}

		public IDictionary Properties
		{
			get{ return properties; }
		}

		public IDictionary AttrsInfo
		{
			get{ return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get{ return base.Endpoint; }
			set{ end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr=pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId=prot_id;
		}

		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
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
			ReferenceId = (Int32)reference;
		}

		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				// For this type only ReferenceId can be pending, so parsing is limited to that one
				// name.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}

			set
			{
				// Any name other than ReferenceId is dropped without error.
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (Int32)value;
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
	}

	/// <summary>
#region Event_Header
/// 
/// The PermissionsChanged event is sent by Configuration Server to any client registered to receive PermissionsChanged notifications
/// if the client does not correspond to a role whose permissions have been changed.
/// 
/// This event indicates that permissions have been changed.
/// 
/// 
#endregion
	/// </summary>
	/// 
	/// See Also: 
	///    Torravan.Platform.Configuration.Protocols.ConfServer.EventPermissionsChanged
	///
	[System.Serializable]
	internal sealed class EventPermissionsChangedData : EventPermissionsChanged, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		private static readonly Hashtable attrsInfo = new Hashtable();
		readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get{ return lazyParser; }
		}


		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}


		readonly IDictionary properties = new HybridDictionary();
		ArrayList packagers;		

		public EventPermissionsChangedData()
		{
			lazyParser=new CodecLazyParser(this);
		}
	
		/// <summary>
		/// Stores both values, with Time boxed. The one-argument overload leaves Time unset, so its
		/// getter then returns the int default.
		/// </summary>
		public EventPermissionsChangedData(XDocument confId
			, int time)
		: this()
		{
			properties["ConfId"]=confId;
			properties["Time"]=time;
		}

		static EventPermissionsChangedData()
		{
			attrsInfo["ReferenceId"]=new AttributeInfo(typeof(int), "IATRCFG_REQUESTID","2",false,false,true,false);
			// ConfId is an XDocument here, so it uses the same codec-specific registration as
			// SchemaInfo in the locale event.
			attrsInfo["ConfId"]=new CodecAttributeInfo<XDocumentCodecV6>(typeof(XDocument), "SATRCFG_ID","17",false,false,true,false);
			attrsInfo["Time"]=new AttributeInfo(typeof(int), "IATRCFG_TIMESTAMP","26",false,false,true,false);
		}

		public EventPermissionsChangedData(XDocument confId)
		: this()
		{
			properties["ConfId"]=confId;
		}

		public override int ReferenceId
		{
			get{ return properties.Contains("ReferenceId")?(int)properties["ReferenceId"]:(int)NullValues.GetDefault(typeof(int)); }
			set{ properties["ReferenceId"]=value; }
		}

		public override XDocument ConfId
		{
			get
			{
				// Parses only when the attribute is pending and not yet stored, so a ConfId
				// supplied to a constructor is kept as given, even a null one.
				if (lazyParser.HasAttribute("ConfId") && !properties.Contains("ConfId"))
				{
					lazyParser.Parse("ConfId");
				}
				return properties.Contains("ConfId")?(XDocument)properties["ConfId"]:(XDocument)NullValues.GetDefault(typeof(XDocument));
			}
			set{ properties["ConfId"]=value; }
		}

		public override int Time
		{
			// Comes only from the dictionary. An unset Time yields the NullValues int default and
			// is never parsed here.
			get{ return properties.Contains("Time")?(int)properties["Time"]:(int)NullValues.GetDefault(typeof(int)); }
			set{ properties["Time"]=value; }
		}

		public IDictionary Properties
		{
			get{ return properties; }
		}

		public IDictionary AttrsInfo
		{
			get{ return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get{ return base.Endpoint; }
			set{ end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr=pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId=prot_id;
		}

		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
					// Added once, when the list is first built, because ConfId needs the XDocument
					// codec. Repeated reads do not add it again.
					packagers.Add(new XDocumentCodecV6());
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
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
			ReferenceId = (Int32)reference;
		}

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
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (Int32)value;
					return;
				}
				// The cast accepts an XDocument or null and throws InvalidCastException for
				// anything else.
				if (string.Compare(name, "ConfId") == 0) {
					properties[name] = (XDocument)value;
					return;
				}
				// Null passed for Time throws NullReferenceException at the unboxing cast.
				if (string.Compare(name, "Time") == 0) {
					properties[name] = (Int32)value;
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
	}

	/// <summary>
#region Event_Header
/// 
/// The Authenticated event is distributed by Configuration Server following
/// a login operation to inform the client that its login was successful and the
/// client can proceed with other tasks. Delivery of this event occurs only if
/// the login operation succeeds and does not occur if the login fails.
/// 
#endregion
	/// </summary>
	/// 
	/// See Also: 
	///    Torravan.Platform.Configuration.Protocols.ConfServer.EventAuthenticated
	///
	[System.Serializable]
	internal sealed class EventAuthenticatedData : EventAuthenticated, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Two entries here: ReferenceId and a string Description.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		readonly CodecLazyParser lazyParser;

		public CodecLazyParser LazyParser
		{
			get{ return lazyParser; }
		}


		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}


		readonly IDictionary properties = new HybridDictionary();
		ArrayList packagers;		

		public EventAuthenticatedData()
		{
			lazyParser=new CodecLazyParser(this);
		}
	
		/// <summary>
		/// A null description is stored as a present key, and the getter returns null either way.
		/// </summary>
		public EventAuthenticatedData(string description)
		: this()
		{
			properties["Description"]=description;
		}

		static EventAuthenticatedData()
		{
			attrsInfo["ReferenceId"]=new AttributeInfo(typeof(int), "IATRCFG_REQUESTID","2",false,false,true,false);
			attrsInfo["Description"]=new AttributeInfo(typeof(string), "SATRCFG_DESCRIPTION","45",false,false,true,false);
		}

		public override int ReferenceId
		{
			get{ return properties.Contains("ReferenceId")?(int)properties["ReferenceId"]:(int)NullValues.GetDefault(typeof(int)); }
			set{ properties["ReferenceId"]=value; }
		}

		public override string Description
		{
			// Reads only the dictionary, so a Description still held by the parser appears only
			// through the string indexer.
			get{ return properties.Contains("Description")?(string)properties["Description"]:(string)NullValues.GetDefault(typeof(string)); }
			set{ properties["Description"]=value; }
		}

		public IDictionary Properties
		{
			get{ return properties; }
		}

		public IDictionary AttrsInfo
		{
			get{ return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get{ return base.Endpoint; }
			set{ end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr=pd;
		}

		public void SetProtocolId(int prot_id)
		{
			protId=prot_id;
		}

		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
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
			ReferenceId = (Int32)reference;
		}

		public override object this[string name]
		{
			get
			{
				// The lookup order matches the other types: the dictionary first, then a parse on
				// demand.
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
				if (string.Compare(name, "ReferenceId") == 0) {
					properties[name] = (Int32)value;
					return;
				}
				// A non-string value throws InvalidCastException, while null is stored as a
				// present key.
				if (string.Compare(name, "Description") == 0) {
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
			// The hide and truncate flags go straight to ToStringHelper, which formats this
			// instance.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

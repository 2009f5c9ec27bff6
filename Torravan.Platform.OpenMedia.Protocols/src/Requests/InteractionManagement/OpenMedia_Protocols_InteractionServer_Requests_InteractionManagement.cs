/*
 * Holds four interaction-server request messages as property bags. Each class keeps attribute
 * values in its own dictionary keyed by attribute name, and a static table, built once per class,
 * gives each attribute's type, external name and id string. Typed properties and the string
 * indexer read and write that dictionary, and an unset attribute yields a NullValues default.
 * Extension may arrive still encoded: its property or the indexer decodes it through the lazy
 * parser on first read, while Contains only asks whether it is stored or pending. The classes
 * differ only in what they carry besides the common attributes: an interaction id, a workbin, or a
 * workbin plus an integer NotifyPropertyChanges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
	/// <summary>
	/// This class implements interface for RequestLeaveInteraction.
	/// </summary>
	[Serializable]
	internal sealed class RequestLeaveInteractionData : RequestLeaveInteraction, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once by the static constructor and shared by every instance. AttrsInfo hands out
		/// this same Hashtable, so any change made through it is seen by all instances of the
		/// class.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		/// <summary>
		/// Holds attributes that are still encoded. The Extension getter, the indexer getter and
		/// Contains all consult it before deciding that an attribute is absent.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		/// <summary>
		/// Decoded values keyed by attribute name. A missing key means the attribute is unset,
		/// which differs from a key that holds null: HybridDictionary stores the null and Contains
		/// reports true.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		/// <summary>
		/// Every other constructor chains here through this(), so lazyParser is always assigned
		/// before any property can be read.
		/// </summary>
		public RequestLeaveInteractionData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all four keys even when extension is null. Contains("Extension") is then true,
		/// and the Extension getter returns the stored null instead of the default without
		/// consulting the parser. ReferenceId is left unset.
		/// </summary>
		public RequestLeaveInteractionData(int proxyClientId, KeyValueCollection extension, string interactionId, ReasonInfo reason) : this()
		{
			properties["ProxyClientId"] = (int)proxyClientId;
			properties["Extension"] = (KeyValueCollection)extension;
			properties["InteractionId"] = (string)interactionId;
			properties["Reason"] = (ReasonInfo)reason;
		}

		/// <summary>
		/// Runs once, before the class is first used. The entries given a non-empty id string are
		/// exactly the names the indexer setter accepts. Reason uses the shorter AttributeInfo form
		/// with an empty id.
		/// </summary>
		static RequestLeaveInteractionData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo( typeof(int), "attr_ref_id", "2", false, false, true, false );
			attrsInfo["ProxyClientId"] = new AttributeInfo( typeof(int), "attr_prxy_client_id", "51", false, false, true, false );
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false );
			attrsInfo["InteractionId"] = new AttributeInfo( typeof(string), "attr_itx_id", "3", false, false, true, false );
			attrsInfo["Reason"] = new AttributeInfo( typeof(ReasonInfo), "Reason", "", false, true );
		}

		/// <summary>
		/// Leaves ProxyClientId, Extension and ReferenceId unset, so their getters fall back to
		/// NullValues defaults until they are assigned.
		/// </summary>
		public RequestLeaveInteractionData(string interactionId, ReasonInfo reason) : this()
		{
			properties["InteractionId"] = (string)interactionId;
			properties["Reason"] = (ReasonInfo)reason;
		}

		public override int ReferenceId { 
			get{
				// An unset key returns NullValues.GetDefault(typeof(int)) instead of throwing. The
				// cast only unboxes a value that the setter has already forced to int.
				if(properties.Contains("ReferenceId"))
				return (int)(int)properties["ReferenceId"];
				else
				return (int)NullValues.GetDefault(typeof(int));
				}
			set{ 
				properties["ReferenceId"] = (int)value;
				}
		}
		public override int ProxyClientId { 
			get{
				if(properties.Contains("ProxyClientId"))
				return (int)(int)properties["ProxyClientId"];
				else
				return (int)NullValues.GetDefault(typeof(int));
				}
			set{ 
				properties["ProxyClientId"] = (int)value;
				}
		}
		public override KeyValueCollection Extension { 
			get{
				// Parses only when the attribute is pending and not yet decoded. For a received
				// message, the first read runs Parse and the next read finds the value in
				// properties and skips the parser.
				if(lazyParser.HasAttribute("Extension")&& !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				// Checked again after parsing. If Parse stored nothing, or nothing was pending,
				// the getter returns the KeyValueCollection default.
				if(properties.Contains("Extension"))
				return  (KeyValueCollection)properties["Extension"];
				else
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			set{ 
				properties["Extension"] = (KeyValueCollection)value;
				}
		}
		public override string InteractionId { 
			get{
				if(properties.Contains("InteractionId"))
				return (string)(string)properties["InteractionId"];
				else
				return (string)NullValues.GetDefault(typeof(string));
				}
			set{ 
				properties["InteractionId"] = (string)value;
				}
		}
		public override ReasonInfo Reason { 
			get{
				if(properties.Contains("Reason"))
				return  (ReasonInfo)properties["Reason"];
				else
				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
				}
			set{ 
				properties["Reason"] = (ReasonInfo)value;
				}
		}
		public IDictionary Properties
		{
			get { return properties; }
		}
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		/// <summary>
		/// Explicit implementation, so it is reachable only through an IEndpointSupport reference.
		/// The getter reads the base property, and the setter writes the base field end_point
		/// directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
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
		/// Returns null when ReferenceId was never set, so a caller can tell an unset reference
		/// from one set to zero. After UpdateReference(5) it returns a boxed 5.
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
		/// A null reference is ignored and keeps the current ReferenceId. Any other value must be a
		/// boxed int, or the unboxing cast throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}

			ReferenceId = (int) reference;
		}

		public override object this[string name] {
			get{
				// A stored value is returned at once. Otherwise a pending attribute is parsed
				// first, and the final lookup returns null for any name that is still missing,
				// because HybridDictionary does not throw on an absent key.
				if(properties.Contains(name))
				{
					return properties[name];
				}
				else if(lazyParser.HasAttribute(name)) {
					lazyParser.Parse(name);
				}
				return properties[name];
				}
			set {
				// The comparison is case-sensitive, and only the four listed names are stored. Any
				// other name, Reason included, leaves properties unchanged without error. The int
				// casts unbox, so passing a boxed long for ProxyClientId throws
				// InvalidCastException.
				if( string.Compare( name, "ReferenceId") == 0 ) 
				{
					properties[name] = (int)value;
				}
				else if( string.Compare( name, "ProxyClientId") == 0 ) 
				{
					properties[name] = (int)value;
				}
				else if( string.Compare( name, "Extension") == 0 ) 
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if( string.Compare( name, "InteractionId") == 0 ) 
				{
					properties[name] = (string)value;
				}
			}
		}

		/// Records the current status indicating whether the attribute is defined.
		/// <param name="name">Name of the attribute.</param>
		public override bool Contains(string name)
		{
			// Reports a pending encoded attribute as present without parsing it, so this call
			// never fills properties.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

	///<summary>Return a message string, which includes the message name and all of its attributes. </summary>
	///<param name="hide">If hide is true, mask the secure values.</param>
	///<param name="truncate">If truncate is true, the big values will be truncated for debugging purpose.</param>
		public override string ToString(bool hide, bool truncate)
		{
			// Hands the whole instance to ToStringHelper, which receives hide and truncate
			// unchanged.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
	/// This class implements interface for RequestGetWorkbinContent.
	/// </summary>
	[Serializable]
	internal sealed class RequestGetWorkbinContentData : RequestGetWorkbinContent, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Same shared table as in the other classes, but Workbin replaces InteractionId, and its
		/// entry has an empty id string.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		/// <summary>
		/// Keyed by attribute name, as in the other classes. Workbin and Reason are present only
		/// when a constructor or a setter has stored them.
		/// </summary>
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		public RequestGetWorkbinContentData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores ProxyClientId, Extension, Workbin and Reason. A null extension still counts as
		/// set and bypasses the lazy parser.
		/// </summary>
		public RequestGetWorkbinContentData(int proxyClientId, KeyValueCollection extension, WorkbinInfo workbin, ReasonInfo reason) : this()
		{
			properties["ProxyClientId"] = (int)proxyClientId;
			properties["Extension"] = (KeyValueCollection)extension;
			properties["Workbin"] = (WorkbinInfo)workbin;
			properties["Reason"] = (ReasonInfo)reason;
		}

		/// <summary>
		/// Only ReferenceId, ProxyClientId and Extension get id strings here. Those three are the
		/// only names the indexer setter below accepts.
		/// </summary>
		static RequestGetWorkbinContentData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo( typeof(int), "attr_ref_id", "2", false, false, true, false );
			attrsInfo["ProxyClientId"] = new AttributeInfo( typeof(int), "attr_prxy_client_id", "51", false, false, true, false );
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false );
			attrsInfo["Workbin"] = new AttributeInfo( typeof(WorkbinInfo), "Workbin", "", false, true );
			attrsInfo["Reason"] = new AttributeInfo( typeof(ReasonInfo), "Reason", "", false, true );
		}

		/// <summary>
		/// Leaves ProxyClientId and Extension unset, so the lazy parser or the defaults supply them
		/// on read.
		/// </summary>
		public RequestGetWorkbinContentData(WorkbinInfo workbin, ReasonInfo reason) : this()
		{
			properties["Workbin"] = (WorkbinInfo)workbin;
			properties["Reason"] = (ReasonInfo)reason;
		}

		public override int ReferenceId { 
			get{
				if(properties.Contains("ReferenceId"))
				return (int)(int)properties["ReferenceId"];
				else
				return (int)NullValues.GetDefault(typeof(int));
				}
			set{ 
				properties["ReferenceId"] = (int)value;
				}
		}
		public override int ProxyClientId { 
			get{
				if(properties.Contains("ProxyClientId"))
				return (int)(int)properties["ProxyClientId"];
				else
				return (int)NullValues.GetDefault(typeof(int));
				}
			set{ 
				properties["ProxyClientId"] = (int)value;
				}
		}
		public override KeyValueCollection Extension { 
			get{
				// Parses Extension at most once per decoded value. Once a value sits in
				// properties, later reads skip the parser.
				if(lazyParser.HasAttribute("Extension")&& !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				if(properties.Contains("Extension"))
				return  (KeyValueCollection)properties["Extension"];
				else
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			set{ 
				properties["Extension"] = (KeyValueCollection)value;
				}
		}
		/// <summary>
		/// Workbin is read only from properties and never through the lazy parser. If it is unset,
		/// the WorkbinInfo default from NullValues is returned.
		/// </summary>
		public override WorkbinInfo Workbin { 
			get{
				if(properties.Contains("Workbin"))
				return (WorkbinInfo)properties["Workbin"];
				else
				return (WorkbinInfo)NullValues.GetDefault(typeof(WorkbinInfo));
				}
			set{ 
				properties["Workbin"] = (WorkbinInfo)value;
				}
		}
		public override ReasonInfo Reason { 
			get{
				if(properties.Contains("Reason"))
				return  (ReasonInfo)properties["Reason"];
				else
				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
				}
			set{ 
				properties["Reason"] = (ReasonInfo)value;
				}
		}
		public IDictionary Properties
		{
			get { return properties; }
		}
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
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
		/// Returns null when no ReferenceId is stored, and otherwise the boxed int from the typed
		/// getter.
		/// </summary>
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

			ReferenceId = (int) reference;
		}

		public override object this[string name] {
			// Parses a pending attribute before the lookup. An unknown name yields null.
			get{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				else if(lazyParser.HasAttribute(name)) {
					lazyParser.Parse(name);
				}
				return properties[name];
				}
			set {
				// Only ReferenceId, ProxyClientId and Extension are written. Setting Workbin or
				// Reason by name does nothing, so use the typed properties for those.
				if( string.Compare( name, "ReferenceId") == 0 ) 
				{
					properties[name] = (int)value;
				}
				else if( string.Compare( name, "ProxyClientId") == 0 ) 
				{
					properties[name] = (int)value;
				}
				else if( string.Compare( name, "Extension") == 0 ) 
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}

		/// Records the current status indicating whether the attribute is defined.
		/// <param name="name">Name of the attribute.</param>
		public override bool Contains(string name)
		{
			// True for stored or still-encoded attributes, and it never forces a parse.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

	///<summary>Return a message string, which includes the message name and all of its attributes. </summary>
	///<param name="hide">If hide is true, mask the secure values.</param>
	///<param name="truncate">If truncate is true, the big values will be truncated for debugging purpose.</param>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
	/// This class implements interface for RequestWorkbinNotifications.
	/// </summary>
	[Serializable]
	internal sealed class RequestWorkbinNotificationsData : RequestWorkbinNotifications, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// The shared table for this class adds NotifyPropertyChanges, typed int, with its own id
		/// string.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		public RequestWorkbinNotificationsData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores five keys, including NotifyPropertyChanges. Passing 0 stores 0, and Contains then
		/// reports it as set.
		/// </summary>
		public RequestWorkbinNotificationsData(int proxyClientId, KeyValueCollection extension, WorkbinInfo workbin, ReasonInfo reason, int notifyPropertyChanges) : this()
		{
			properties["ProxyClientId"] = (int)proxyClientId;
			properties["Extension"] = (KeyValueCollection)extension;
			properties["Workbin"] = (WorkbinInfo)workbin;
			properties["Reason"] = (ReasonInfo)reason;
			properties["NotifyPropertyChanges"] = (int)notifyPropertyChanges;
		}

		/// <summary>
		/// NotifyPropertyChanges joins ReferenceId, ProxyClientId and Extension as the attributes
		/// that carry id strings. All four are accepted by the indexer setter.
		/// </summary>
		static RequestWorkbinNotificationsData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo( typeof(int), "attr_ref_id", "2", false, false, true, false );
			attrsInfo["ProxyClientId"] = new AttributeInfo( typeof(int), "attr_prxy_client_id", "51", false, false, true, false );
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false );
			attrsInfo["NotifyPropertyChanges"] = new AttributeInfo( typeof(int), "attr_notify_property_changes", "138", false, false, true, false );
			attrsInfo["Workbin"] = new AttributeInfo( typeof(WorkbinInfo), "Workbin", "", false, true );
			attrsInfo["Reason"] = new AttributeInfo( typeof(ReasonInfo), "Reason", "", false, true );
		}

		/// <summary>
		/// Leaves NotifyPropertyChanges unset as well, so its getter returns
		/// NullValues.GetDefault(typeof(int)) until it is assigned.
		/// </summary>
		public RequestWorkbinNotificationsData(WorkbinInfo workbin, ReasonInfo reason) : this()
		{
			properties["Workbin"] = (WorkbinInfo)workbin;
			properties["Reason"] = (ReasonInfo)reason;
		}

		public override int ReferenceId { 
			get{
				if(properties.Contains("ReferenceId"))
				return (int)(int)properties["ReferenceId"];
				else
				return (int)NullValues.GetDefault(typeof(int));
				}
			set{ 
				properties["ReferenceId"] = (int)value;
				}
		}
		public override int ProxyClientId { 
			get{
				if(properties.Contains("ProxyClientId"))
				return (int)(int)properties["ProxyClientId"];
				else
				return (int)NullValues.GetDefault(typeof(int));
				}
			set{ 
				properties["ProxyClientId"] = (int)value;
				}
		}
		public override KeyValueCollection Extension { 
			get{
				// Decodes a pending Extension on first read. After that, reads come straight from
				// properties.
				if(lazyParser.HasAttribute("Extension")&& !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				if(properties.Contains("Extension"))
				return  (KeyValueCollection)properties["Extension"];
				else
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			set{ 
				properties["Extension"] = (KeyValueCollection)value;
				}
		}
		public override WorkbinInfo Workbin { 
			get{
				if(properties.Contains("Workbin"))
				return (WorkbinInfo)properties["Workbin"];
				else
				return (WorkbinInfo)NullValues.GetDefault(typeof(WorkbinInfo));
				}
			set{ 
				properties["Workbin"] = (WorkbinInfo)value;
				}
		}
		public override ReasonInfo Reason { 
			get{
				if(properties.Contains("Reason"))
				return  (ReasonInfo)properties["Reason"];
				else
				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
				}
			set{ 
				properties["Reason"] = (ReasonInfo)value;
				}
		}
		/// <summary>
		/// Read only from properties, with no lazy parse. An unset value returns the int default
		/// from NullValues.
		/// </summary>
		public override int NotifyPropertyChanges { 
			get{
				if(properties.Contains("NotifyPropertyChanges"))
				return (int)(int)properties["NotifyPropertyChanges"];
				else
				return (int)NullValues.GetDefault(typeof(int));
				}
			set{ 
				properties["NotifyPropertyChanges"] = (int)value;
				}
		}
		public IDictionary Properties
		{
			get { return properties; }
		}
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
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
		/// A null result means ReferenceId was never stored, and any other result is a boxed int.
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
		/// Null leaves the reference unchanged, and a value that is not an int throws when it is
		/// unboxed.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
			{
				return;
			}

			ReferenceId = (int) reference;
		}

		public override object this[string name] {
			get{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				else if(lazyParser.HasAttribute(name)) {
					lazyParser.Parse(name);
				}
				return properties[name];
				}
			set {
				// Accepts four names, NotifyPropertyChanges among them, which must arrive as a
				// boxed int. Workbin and Reason set by name are dropped.
				if( string.Compare( name, "ReferenceId") == 0 ) 
				{
					properties[name] = (int)value;
				}
				else if( string.Compare( name, "ProxyClientId") == 0 ) 
				{
					properties[name] = (int)value;
				}
				else if( string.Compare( name, "Extension") == 0 ) 
				{
					properties[name] = (KeyValueCollection)value;
				}
				else if( string.Compare( name, "NotifyPropertyChanges") == 0 ) 
				{
					properties[name] = (int)value;
				}
			}
		}

		/// Records the current status indicating whether the attribute is defined.
		/// <param name="name">Name of the attribute.</param>
		public override bool Contains(string name)
		{
			// Answers from properties or the lazy parser without decoding anything.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

	///<summary>Return a message string, which includes the message name and all of its attributes. </summary>
	///<param name="hide">If hide is true, mask the secure values.</param>
	///<param name="truncate">If truncate is true, the big values will be truncated for debugging purpose.</param>
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}

	/// <summary>
	/// This class implements interface for RequestCancelWorkbinNotifications.
	/// </summary>
	[Serializable]
	internal sealed class RequestCancelWorkbinNotificationsData : RequestCancelWorkbinNotifications, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// The shared table has the same attribute set as in RequestGetWorkbinContentData.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}
		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();

		public RequestCancelWorkbinNotificationsData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores ProxyClientId, Extension, Workbin and Reason. ReferenceId stays unset until
		/// UpdateReference or its setter assigns it.
		/// </summary>
		public RequestCancelWorkbinNotificationsData(int proxyClientId, KeyValueCollection extension, WorkbinInfo workbin, ReasonInfo reason) : this()
		{
			properties["ProxyClientId"] = (int)proxyClientId;
			properties["Extension"] = (KeyValueCollection)extension;
			properties["Workbin"] = (WorkbinInfo)workbin;
			properties["Reason"] = (ReasonInfo)reason;
		}

		/// <summary>
		/// ReferenceId, ProxyClientId and Extension carry id strings, and Workbin and Reason use
		/// the empty-id form.
		/// </summary>
		static RequestCancelWorkbinNotificationsData()
		{
			attrsInfo = new System.Collections.Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo( typeof(int), "attr_ref_id", "2", false, false, true, false );
			attrsInfo["ProxyClientId"] = new AttributeInfo( typeof(int), "attr_prxy_client_id", "51", false, false, true, false );
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>( typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false );
			attrsInfo["Workbin"] = new AttributeInfo( typeof(WorkbinInfo), "Workbin", "", false, true );
			attrsInfo["Reason"] = new AttributeInfo( typeof(ReasonInfo), "Reason", "", false, true );
		}

		/// <summary>
		/// Sets only Workbin and Reason. The other attributes read as defaults, or as parsed values
		/// when the lazy parser holds them.
		/// </summary>
		public RequestCancelWorkbinNotificationsData(WorkbinInfo workbin, ReasonInfo reason) : this()
		{
			properties["Workbin"] = (WorkbinInfo)workbin;
			properties["Reason"] = (ReasonInfo)reason;
		}

		public override int ReferenceId { 
			get{
				if(properties.Contains("ReferenceId"))
				return (int)(int)properties["ReferenceId"];
				else
				return (int)NullValues.GetDefault(typeof(int));
				}
			set{ 
				properties["ReferenceId"] = (int)value;
				}
		}
		public override int ProxyClientId { 
			get{
				if(properties.Contains("ProxyClientId"))
				return (int)(int)properties["ProxyClientId"];
				else
				return (int)NullValues.GetDefault(typeof(int));
				}
			set{ 
				properties["ProxyClientId"] = (int)value;
				}
		}
		public override KeyValueCollection Extension { 
			get{
				// Consults the parser only while Extension is pending and not yet stored in
				// properties.
				if(lazyParser.HasAttribute("Extension")&& !properties.Contains("Extension"))
				{
					lazyParser.Parse("Extension");
				}
				if(properties.Contains("Extension"))
				return  (KeyValueCollection)properties["Extension"];
				else
				return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
				}
			set{ 
				properties["Extension"] = (KeyValueCollection)value;
				}
		}
		/// <summary>
		/// Workbin has no lazy path, so an unset value returns the NullValues default.
		/// </summary>
		public override WorkbinInfo Workbin { 
			get{
				if(properties.Contains("Workbin"))
				return (WorkbinInfo)properties["Workbin"];
				else
				return (WorkbinInfo)NullValues.GetDefault(typeof(WorkbinInfo));
				}
			set{ 
				properties["Workbin"] = (WorkbinInfo)value;
				}
		}
		public override ReasonInfo Reason { 
			get{
				if(properties.Contains("Reason"))
				return  (ReasonInfo)properties["Reason"];
				else
				return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
				}
			set{ 
				properties["Reason"] = (ReasonInfo)value;
				}
		}
		public IDictionary Properties
		{
			get { return properties; }
		}
		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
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
		/// Returns null for an unset ReferenceId, and otherwise the stored value boxed.
		/// </summary>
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

			ReferenceId = (int) reference;
		}

		public override object this[string name] {
			// Parses a pending attribute on demand. A name that is still missing returns null
			// rather than throwing.
			get{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				else if(lazyParser.HasAttribute(name)) {
					lazyParser.Parse(name);
				}
				return properties[name];
				}
			set {
				// Writes only the three listed names, with unboxing casts. Any other name is
				// ignored.
				if( string.Compare( name, "ReferenceId") == 0 ) 
				{
					properties[name] = (int)value;
				}
				else if( string.Compare( name, "ProxyClientId") == 0 ) 
				{
					properties[name] = (int)value;
				}
				else if( string.Compare( name, "Extension") == 0 ) 
				{
					properties[name] = (KeyValueCollection)value;
				}
			}
		}

		/// Records the current status indicating whether the attribute is defined.
		/// <param name="name">Name of the attribute.</param>
		public override bool Contains(string name)
		{
			// A pending encoded attribute counts as present, and calling this does not decode it.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

	///<summary>Return a message string, which includes the message name and all of its attributes. </summary>
	///<param name="hide">If hide is true, mask the secure values.</param>
	///<param name="truncate">If truncate is true, the big values will be truncated for debugging purpose.</param>
		public override string ToString(bool hide, bool truncate)
		{
			// Formatting of the whole instance is left entirely to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

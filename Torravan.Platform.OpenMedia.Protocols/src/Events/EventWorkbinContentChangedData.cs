/*
 * Holds the fields of a workbin-content-changed event in a HybridDictionary keyed by property
 * name: the operation kinds, the workbin, interaction, actor and reason objects, a submission
 * time, the proxy client id and an extension collection. Typed getters read the dictionary and
 * return a NullValues default when a key is missing. Only Extension is parsed on demand through
 * the CodecLazyParser. The static attrsInfo table describes each attribute, registering the four
 * object-valued ones through a shorter AttributeInfo form. The string indexer reads every name but
 * writes only the scalar and extension names, so object values go through typed setters or
 * constructors.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// This class is an implementation portion of the EventWorkbinContentChanged event class.
	/// </summary>
	[Serializable]
	internal sealed class EventWorkbinContentChangedData : EventWorkbinContentChanged, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor and shared by all instances through AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		public string GetEnumDescription(Type enumType, int val)
		{
			return InteractionServerEnumDescription.GetDescription(enumType, val);
		}

		/// <summary>
		/// Whether a key is present decides if getters use the stored value; reading a missing key
		/// through the indexer gives null.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Constructs empty data object.
		/// </summary>
		
		public EventWorkbinContentChangedData()
		{
			// Every other constructor chains here, so the parser exists before properties are
			// filled.
			lazyParser = new CodecLazyParser(this);
		}

		
		public EventWorkbinContentChangedData(
			int proxyClientId,
			InteractionOperation operation,
			WorkbinContentOperation workbinContentOperation,
			WorkbinInfo workbin,
			InteractionProperties interaction,
			ActorInfo actor,
			ReasonInfo reason,
			DateTime submittedToRouterAt,
			KeyValueCollection extension) : this()
		{
			// Writes all nine keys, so even null objects or extension count as present and
			// Extension will not be parsed lazily.
			properties["ProxyClientId"] = proxyClientId;
			properties["Operation"] = operation;
			properties["WorkbinContentOperation"] = workbinContentOperation;
			properties["Workbin"] = workbin;
			properties["Interaction"] = interaction;
			properties["Actor"] = actor;
			properties["Reason"] = reason;
			properties["SubmittedToRouterAt"] = submittedToRouterAt;
			properties["Extension"] = extension;
		}

		static EventWorkbinContentChangedData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(Int32), "attr_ref_id", @"2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(Int32), "attr_prxy_client_id", @"51", false, false, true, false);
			// The two operation attributes are typed by their enums and SubmittedToRouterAt by
			// DateTime; the getters cast stored values back to the same types.
			attrsInfo["Operation"] = new AttributeInfo(typeof(InteractionOperation), "attr_operation", @"70", false, false, true, false);
			attrsInfo["WorkbinContentOperation"] = new AttributeInfo(typeof(WorkbinContentOperation), "attr_workbin_content_operation", @"107", false, false, true, false);
			attrsInfo["SubmittedToRouterAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_submitted_to_router_at", @"109", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", @"89", false, false, true, false);

			// These four object-valued attributes use a shorter AttributeInfo overload with an
			// empty id string, and their getters do no lazy parsing.
			attrsInfo["Workbin"] = new AttributeInfo(typeof(WorkbinInfo), "Workbin", "", false, true);
			attrsInfo["Interaction"] = new AttributeInfo(typeof(InteractionProperties), "Interaction", "", false, true);
			attrsInfo["Actor"] = new AttributeInfo(typeof(ActorInfo), "Actor", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
		}

		public EventWorkbinContentChangedData(WorkbinInfo workbin) : this()
		{
			// Only Workbin is stored; every other property reads as its NullValues default until
			// set.
			properties["Workbin"] = workbin;
		}
		public override Int32 ReferenceId
		{
			get 
			{
				// A missing ReferenceId gives the NullValues default here, while RetrieveReference
				// returns null instead.
				if (properties.Contains("ReferenceId")) {
					return ((Int32)properties["ReferenceId"]);
				} else {
					return ((Int32)NullValues.GetDefault(typeof(Int32)));
				}
			}
			set 
			{
				properties["ReferenceId"] = value;
			}
		}
		public override Int32 ProxyClientId
		{
			get 
			{
				if (properties.Contains("ProxyClientId")) {
					return ((Int32)properties["ProxyClientId"]);
				} else {
					return ((Int32)NullValues.GetDefault(typeof(Int32)));
				}
			}
			set 
			{
				properties["ProxyClientId"] = value;
			}
		}
		public override InteractionOperation Operation
		{
			get 
			{
				// An unset Operation reads as the NullValues default cast to InteractionOperation
				// rather than throwing.
				if (properties.Contains("Operation")) {
					return ((InteractionOperation)properties["Operation"]);
				} else {
					return ((InteractionOperation)NullValues.GetDefault(typeof(InteractionOperation)));
				}
			}
			set 
			{
				properties["Operation"] = value;
			}
		}
		public override WorkbinContentOperation WorkbinContentOperation
		{
			get 
			{
				if (properties.Contains("WorkbinContentOperation")) {
					return ((WorkbinContentOperation)properties["WorkbinContentOperation"]);
				} else {
					return ((WorkbinContentOperation)NullValues.GetDefault(typeof(WorkbinContentOperation)));
				}
			}
			set 
			{
				properties["WorkbinContentOperation"] = value;
			}
		}
		public override WorkbinInfo Workbin
		{
			get 
			{
				// Workbin is read only from the dictionary; this getter does not consult the lazy
				// parser.
				if (properties.Contains("Workbin")) {
					return ((WorkbinInfo)properties["Workbin"]);
				} else {
					return ((WorkbinInfo)NullValues.GetDefault(typeof(WorkbinInfo)));
				}
			}
			set 
			{
				properties["Workbin"] = value;
			}
		}
		public override InteractionProperties Interaction
		{
			get 
			{
				if (properties.Contains("Interaction")) {
					return ((InteractionProperties)properties["Interaction"]);
				} else {
					return ((InteractionProperties)NullValues.GetDefault(typeof(InteractionProperties)));
				}
			}
			set 
			{
				properties["Interaction"] = value;
			}
		}
		public override ActorInfo Actor
		{
			get 
			{
				if (properties.Contains("Actor")) {
					return ((ActorInfo)properties["Actor"]);
				} else {
					return ((ActorInfo)NullValues.GetDefault(typeof(ActorInfo)));
				}
			}
			set 
			{
				properties["Actor"] = value;
			}
		}
		public override ReasonInfo Reason
		{
			get 
			{
				if (properties.Contains("Reason")) {
					return ((ReasonInfo)properties["Reason"]);
				} else {
					return ((ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo)));
				}
			}
			set 
			{
				properties["Reason"] = value;
			}
		}
		public override DateTime SubmittedToRouterAt
		{
			get 
			{
				// An unset submission time reads as whatever NullValues supplies for DateTime.
				if (properties.Contains("SubmittedToRouterAt")) {
					return ((DateTime)properties["SubmittedToRouterAt"]);
				} else {
					return ((DateTime)NullValues.GetDefault(typeof(DateTime)));
				}
			}
			set 
			{
				properties["SubmittedToRouterAt"] = value;
			}
		}
		public override KeyValueCollection Extension
		{
			get 
			{
				// Parses Extension only when the parser holds it and no value is stored; a later
				// setter call replaces whatever was parsed or stored.
				if ((lazyParser.HasAttribute("Extension") && (!properties.Contains("Extension")))) {
					lazyParser.Parse("Extension");
				}
				if (properties.Contains("Extension")) {
					return ((KeyValueCollection)properties["Extension"]);
				} else {
					return ((KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection)));
				}
			}
			set 
			{
				properties["Extension"] = value;
			}
		}
		public IDictionary Properties { get { return properties; } }

		public IDictionary AttrsInfo { get { return attrsInfo; } }

		/// <summary>
		/// Field endpoint
		/// </summary>
		Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { this.end_point = value; } }

		/// <summary>
		/// Sets a description of the protocol.
		/// </summary>
		/// <param name="pd">Protocol description</param>
		public void SetProtocolDescription(ProtocolDescription pd) { this.protocolDescr = pd; }

		/// <summary>
		/// Sets the identifier of the protocol used to build the request/event message.
		/// </summary>
		/// <param name="prot_id">Protocol identifier</param>
		public void SetProtocolId(int prot_id) { this.protId = prot_id; }

		/// <summary>
		/// Specifies additional packagers to be used for packaging/unpackaging
		/// the message in addition to the standard ones.
		/// </summary>
		public IList CustomPackagers { get { return this.packagers; } }

		public object RetrieveReference()
		{
			// Returns null when ReferenceId is absent, otherwise the boxed Int32.
			if (!properties.Contains("ReferenceId")) {
				return null;
			}
			return ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference is ignored; any non-null value must unbox to Int32 or the cast
			// throws.
			if (reference == null) {
				return;
			}
			ReferenceId = (Int32)reference;
		}

		public override object this[string name]
		{
			get
			{
				// Stored values are returned directly; otherwise any attribute the parser holds is
				// parsed first, then the dictionary is read, giving null for unknown names.
				if (this.properties.Contains(name)) {
					return this.properties[name];
				} else {
					if (this.lazyParser.HasAttribute(name)) {
						this.lazyParser.Parse(name);
					}
					return this.properties[name];
				}
			}
			set
			{
				// Matches names case-sensitively and casts each value to its property's type; a
				// null for an Int32, enum or DateTime name throws NullReferenceException. Workbin,
				// Interaction, Actor, Reason and any other name fall through every branch and
				// leave the dictionary unchanged.
				if (String.Compare(name, @"ReferenceId") == 0) {
					this.properties[name] = (Int32)value;
				} else if (String.Compare(name, @"ProxyClientId") == 0) {
					this.properties[name] = (Int32)value;
				} else if (String.Compare(name, @"Operation") == 0) {
					this.properties[name] = (InteractionOperation)value;
				} else if (String.Compare(name, @"WorkbinContentOperation") == 0) {
					this.properties[name] = (WorkbinContentOperation)value;
				} else if (String.Compare(name, @"SubmittedToRouterAt") == 0) {
					this.properties[name] = (DateTime)value;
				} else if (String.Compare(name, @"Extension") == 0) {
					this.properties[name] = (KeyValueCollection)value;
				}
			}
		}
		/// <summary>
		/// A name counts as present if it is stored or the parser reports it, even before it is
		/// parsed.
		/// </summary>
		public override bool Contains(string name) { return (this.properties.Contains(name) || this.lazyParser.HasAttribute(name)); }
		public override string ToString(bool hide, bool truncate)
		{
			// Text output with the hide and truncate flags is produced by ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

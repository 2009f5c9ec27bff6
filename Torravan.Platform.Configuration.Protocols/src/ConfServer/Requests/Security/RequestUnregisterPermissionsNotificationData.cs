/*
 * Models an unregister-permissions-notification request whose only field is ReferenceId, stored by
 * name in a HybridDictionary and described by a one-entry static AttributeInfo table. Reads
 * through the indexer parse on demand with a CodecLazyParser created for each instance, while the
 * typed ReferenceId property sees only stored values. IReferenceable lets outside code read and
 * replace the id as a boxed object.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Security
{
	[Serializable]
	sealed class RequestUnregisterPermissionsNotificationData : RequestUnregisterPermissionsNotification,IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}

		public CodecLazyParser LazyParser => lazyParser;
        private readonly CodecLazyParser lazyParser;

		private readonly IDictionary properties = new HybridDictionary();

		public RequestUnregisterPermissionsNotificationData()
		{
			// Builds the parser around this instance; there is no other constructor, so no field
			// is set at creation.
			lazyParser = new CodecLazyParser(this);
		}

		static private readonly Hashtable attrsInfo;

		static RequestUnregisterPermissionsNotificationData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"]           = new AttributeInfo(typeof(Int32),             "IATRCFG_REQUESTID", "2", false, false, true, false);
		}

		public override Int32 ReferenceId
		{
			set { properties["ReferenceId"] = value; }
			// A missing id reads as NullValues' Int32 default, so this property cannot tell an
			// unset id from a set one, but RetrieveReference can.
			get { return properties.Contains("ReferenceId") ? (Int32)properties["ReferenceId"] : (Int32)NullValues.GetDefault(typeof(Int32)); }
		}

		public IDictionary Properties => properties;
        public IDictionary AttrsInfo => attrsInfo;


        Endpoint IEndpointSupport.Endpoint
		{
			// The setter writes the base field end_point, and the getter reads the base Endpoint
			// property.
			set { end_point = value; }
			get { return base.Endpoint; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
            protocolDescr = pd;
		}
				
		public void SetProtocolId(Int32 prot_id)
		{
            protId = prot_id;
		}

		private ArrayList packagers;

		public IList CustomPackagers => 
			packagers ?? (packagers = new ArrayList());

        public object RetrieveReference()
		{
			return !properties.Contains("ReferenceId") ? null : ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// Ignores null, so a missing reference never clears or overwrites the stored id.
			if (reference == null)
            {
				return;
            }
			ReferenceId = (Int32)reference;
		}

		public override object this[string name]
		{
			set
			{
				// Only ReferenceId is accepted; the cast to Int32 throws for null or any other
				// type.
				if (string.Compare(name, "ReferenceId") == 0)
                {
					properties["ReferenceId"] = (Int32)value;
                }
			}
			get
			{
				if (properties.Contains(name))
                {
					return properties[name];
                }
                // Names the parser recognises are parsed first; unknown names give null from the
                // dictionary.
                CodecLazyParser parser = LazyParser;
				if (parser.HasAttribute(name))
                {
					parser.Parse(name);
                }
				return properties[name];
			}
		}

		public override bool Contains(string name)
		{
			// True for stored or parseable names; calling it does not parse anything.
			return properties.Contains(name) || LazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

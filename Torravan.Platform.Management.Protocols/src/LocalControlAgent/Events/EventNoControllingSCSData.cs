/*
 * Carries a no-controlling-SCS event that defines no attributes: its attribute table is empty and
 * its indexer setter stores nothing. It keeps the same lazy-parser handling as the
 * host-under-control data class. The parser is created on first use under a lock, made to parse
 * everything before serialization, and consulted by the indexer getter and by Contains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Events
{
	[Serializable]
	internal sealed class EventNoControllingSCSData : EventNoControllingSCS, IDataSupport, ILazyParsingActionAvailabilitySupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IUpdatableDescription
	{
		/// <summary>
		/// Empty, because this event has no attributes for the codec to describe.
		/// </summary>
		private static readonly Hashtable attrsInfo =
			new Hashtable()
				{
				};
		private readonly IDictionary properties = new OrderedHashtable(7);
		/// <summary>
		/// Volatile for the double-checked creation in LazyParser; not serialized, hence the flush
		/// in OnSerializing.
		/// </summary>
		[NonSerialized] private volatile CodecLazyParser lazyParser;
		[NonSerialized] private System.Collections.ArrayList packagers;

		protected EventNoControllingSCSData(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser
		{
			get
			{
				if (lazyParser != null)
					return lazyParser;
				lock (this) {
					if (lazyParser != null)
						return lazyParser;
					lazyParser = new CodecLazyParser(this);
				}
				return lazyParser;
			}
		}

		/// <summary>
		/// Parses any pending attributes before serialization so that none remain only in the
		/// non-serialized parser.
		/// </summary>
		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
			var actions = lazyParser;
			if (actions != null)
				actions.ParseAll();
		}

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions
		{
			get { return lazyParser != null && lazyParser.HasActions; }
		}
		public string GetEnumDescription(Type enumType, int val)
		{
			return Torravan.Platform.Management.Protocols.LocalControlAgent.LocalControlAgentEnumDescription.GetDescription(enumType, val);
		}

		public EventNoControllingSCSData()
		{
		}

		public IDictionary Properties
		{
			get { return this.properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { this.end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		public System.Collections.IList CustomPackagers
		{
			get { return packagers; }
		}

		public override object this[string name]
		{
			get
			{
				if (lazyParser != null)
					lazyParser.Parse(name);
				return this.properties[name];
			}
			// Accepts any name and discards the value, because the event declares no attributes.
			set
			{
			}
		}

		public override bool Contains(string name)
		{
			// True only if the dictionary holds the name or the parser still reports it.
			return this.properties.Contains(name) || lazyParser != null && lazyParser.HasAttribute(name);
		}

		public override System.String ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

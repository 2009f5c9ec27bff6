/*
 * Holds one event whose only attribute is ReferenceId, kept in a per-instance dictionary keyed by
 * property name and described by a static table under both the name and the key "0". Unlike the
 * other typed reads, the ReferenceId getter and RetrieveReference go through the indexer and
 * Contains, so a parser that already exists is consulted before the stored value is checked.
 * Serialization first forces that parser, if any, to parse everything.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Management.Protocols.LocalControlAgent.Events 
{
	[Serializable]
	internal sealed class EventSuspendApplicationData : EventSuspendApplication, Torravan.Platform.Commons.Protocols.Internal.IDataSupport, Torravan.Platform.Commons.Protocols.Internal.ILazyParsingActionAvailabilitySupport, 
		 Torravan.Platform.Commons.Protocols.IEndpointSupport, 
		 Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport, 
		 Torravan.Platform.Commons.Protocols.IUpdatableProtocolId, 
		 Torravan.Platform.Commons.Protocols.IUpdatableDescription, 
		 Torravan.Platform.Commons.Protocols.IReferenceable
	{

		#region lazy parser
		[NonSerialized]
		private volatile CodecLazyParser lazyParser;

		/// <summary>
		/// Created once per instance with double-checked locking. The volatile field lets an
		/// unlocked read see a parser made on another thread.
		/// </summary>
		public CodecLazyParser LazyParser 
		{ 
			get 
			{ 
				if (lazyParser != null) 
					return lazyParser;

				lock (this) 
				{
					if (lazyParser != null) 
						return lazyParser;

					lazyParser = new CodecLazyParser(this);
					return lazyParser;
				}		
			} 
		}

		/// <summary>
		/// Parses all pending values before serialization, because the parser itself is not
		/// serialized.
		/// </summary>
		[OnSerializing()]
		void OnSerializing(StreamingContext context)
		{
			CodecLazyParser lazyParserTmp = lazyParser;
			if (lazyParserTmp != null)
				lazyParserTmp.ParseAll();
		}
		#endregion

		bool ILazyParsingActionAvailabilitySupport.HasLazyActions 
		{ 
			get 
			{ 
				// False when no parser has been created yet.
				return lazyParser != null && lazyParser.HasActions; 
			} 
		}

		public string GetEnumDescription (Type enumType, int val) 
		{
			return LocalControlAgentEnumDescription.GetDescription (enumType, val);
		}
		
		private static readonly Hashtable attrsInfo = new Hashtable ();

		private readonly System.Collections.IDictionary properties = new Torravan.Platform.Commons.Collections.Internal.OrderedHashtable(7);

		#region ctors

		public EventSuspendApplicationData() : base()
		{
		}

		protected EventSuspendApplicationData(SerializationInfo info, StreamingContext context) : base(info, context)
		{			
		}

		#endregion

		#region AttrsInfo

		static EventSuspendApplicationData()
		{
			AttributeInfo info;
			// Two entries for the one attribute, differing only in the ninth argument: true under
			// "0", false under "ReferenceId".
			info = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", true, false, false);
			attrsInfo["0"] = info;
			info = new AttributeInfo(typeof(int), "attr_ref_id", "0", false, false, true, false, "ReferenceId", false, false, false);
			attrsInfo["ReferenceId"] = info;
		}

		#endregion
		#region Properties

		public override System.Int32 ReferenceId 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{ 
				// Reads through the indexer first, so an existing parser parses ReferenceId into
				// the dictionary before the Contains check that follows. If the key is still
				// absent, v is discarded and the NullValues default for int is returned.
				object v = this["ReferenceId"];
				if (properties.Contains("ReferenceId"))
					return (System.Int32)v; 
				return (System.Int32)NullValues.GetDefault(typeof(System.Int32));
			}
			[System.Diagnostics.DebuggerStepThrough]
			set { properties["ReferenceId"] = value; }
		}

		public System.Collections.IDictionary Properties
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return properties;
			}
		}

		public System.Collections.IDictionary AttrsInfo
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return attrsInfo;
			}
		}
		#endregion

		#region True members

		Endpoint IEndpointSupport.Endpoint 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get { return base.Endpoint; } 
			[System.Diagnostics.DebuggerStepThrough]
			set { base.end_point = value; } 
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void SetProtocolDescription (ProtocolDescription pd)
		{
			base.protocolDescr = pd;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void SetProtocolId (int prot_id)
		{
			base.protId = prot_id;
		}

		#endregion
		#region CustomPackagers
		[NonSerialized]
		private System.Collections.ArrayList packagers;
		public IList CustomPackagers 
		{
			[System.Diagnostics.DebuggerStepThrough]
			get 
			{
				return packagers;
			}
		}
		#endregion

		#region Reference functions
		[System.Diagnostics.DebuggerStepThrough]
		public object RetrieveReference()
		{
			// Uses Contains, so a ReferenceId that an existing parser reports through HasAttribute
			// counts as present, and the getter then parses it. Returns null when neither the
			// dictionary nor the parser has it.
			if (!Contains("ReferenceId"))
				return null;
			else
				return ReferenceId;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;
			// Null leaves the value as it is. Anything other than a boxed int throws
			// InvalidCastException.
			ReferenceId=(Int32)reference;
		}
		#endregion

		#region Indexer
		public override object this [string name] 
		{ 
			[System.Diagnostics.DebuggerStepThrough]
			get { 
				if (lazyParser != null) 
					lazyParser.Parse(name);
				return properties[name]; 
			} 
			[System.Diagnostics.DebuggerStepThrough]
			set 
			{ 				
				// Every name other than ReferenceId, and a null name, is ignored. A value that is
				// not a boxed int throws on unboxing.
				if (String.Compare(name, "ReferenceId") == 0)
					properties[name] = (System.Int32)value;
			}
		}
		#endregion

		#region Contains
		[System.Diagnostics.DebuggerStepThrough]
		public override bool Contains(string name)
		{
			// True when stored, or when an existing parser reports the name through HasAttribute.
			return properties.Contains(name) || (lazyParser != null && lazyParser.HasAttribute(name));
		}
		#endregion
		#region ToString(hide, truncate)
		override public string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString (this, hide, truncate);
		}
		#endregion
	}

}

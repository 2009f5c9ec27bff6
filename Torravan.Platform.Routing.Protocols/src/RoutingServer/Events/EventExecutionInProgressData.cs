/*
 * Carries an in-progress notification whose only registered attribute is ReferenceId. The value
 * lives in a per-instance dictionary, described by a table shared across the type, with a lazy
 * parser created in the constructor. The typed ReferenceId getter reads only the dictionary, while
 * the indexer and Contains also ask the parser about any name.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;


namespace Torravan.Platform.Routing.Protocols.RoutingServer.Events
{
	#region EventExecutionInProgressData

	[Serializable]
	internal sealed class  EventExecutionInProgressData : EventExecutionInProgress, IDataSupport, IReferenceable, IProtocolDescriptionSupport, IEndpointSupport, IUpdatableProtocolId
	{
		/// <summary>
		/// Keyed by attribute name. With only ReferenceId settable, it normally holds at most that
		/// one entry plus anything the parser adds.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Filled once per type in the static constructor and shared by all instances through
		/// AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
			{ get { return lazyParser; } }
		private ArrayList packagers;
		
		public string GetEnumDescription(Type enumType, int val)
		{
			return RoutingServerEnumDescription.GetDescription(enumType, val);
		}
		
		///<sumary>
		/// <para>
        ///A default constructor.
        /// </para>
        ///</sumary>
		public EventExecutionInProgressData()
		{
			// The only constructor, so every instance gets its parser here.
			lazyParser = new CodecLazyParser(this);
		}

		static EventExecutionInProgressData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
		}
	

		#region baseEventExecutionProgress Members
		

		///<sumary>
		/// Contains a source ID of the operation. 
		///</sumary>
		public override int ReferenceId
		{
			set { properties["ReferenceId"] = value;  }
			get {
				// If nothing is stored, this returns the NullValues default for int, and no parse
				// is tried.
				if (properties.Contains("ReferenceId"))
					return (int) properties["ReferenceId"];
				return (int) NullValues.GetDefault(typeof (int));
			}
		}
		#endregion
		
		#region IMessage Members

		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		Endpoint IEndpointSupport.Endpoint { 
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		#endregion
			
		#region IProtocolDescriptionSupport Members

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion 

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}

		#endregion 

		#region ICustomMessageHandlerProvider Members

		public IList CustomPackagers
		{
			get { return packagers; }
		}
		#endregion
		
		#region IReferenceable Members

		public object RetrieveReference()
		{
			// Returns null instead of the int default when nothing is stored. For example, after
			// UpdateReference(3) it returns a boxed 3.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			// Null leaves any stored value unchanged. Any non-int object throws on the unboxing
			// cast.
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int)reference;
		}
		#endregion

		#region IAttributesSupport Members
		
		public override object this[string name]
		{			
			set
			{
				// ReferenceId is the only name accepted; every other name is ignored without
				// error.
				if (string.Compare(name, "ReferenceId") == 0)
					this.properties["ReferenceId"] = (int) value;
			}
			get
			{
				// Any name can still be read: stored value first, then the parser, then the
				// dictionary again. A name still missing yields null.
				if (properties.Contains(name))
					return properties[name];
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
		}

		public override bool Contains(string name)
		{
			// Reports presence without parsing, counting names the parser knows as well as stored
			// ones.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		#endregion
		
		#region IToStringSupport Members
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion

	}
	#endregion

}

#pragma warning restore 1591

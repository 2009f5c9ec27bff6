/*
 * Holds an acknowledgement event's attributes (ReferenceId, Result, Context and ExecutionId) in a
 * per-instance dictionary keyed by attribute name. A table built once for the type maps each name
 * to its type and wire identifiers. Values come in through the constructor, the typed properties,
 * the string indexer or a lazy parser. The indexer and Contains check the dictionary first and
 * then the parser for any name. Among the typed getters, only Result and Context consult the
 * parser; ReferenceId and ExecutionId are read from the dictionary alone.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

using Torravan.Platform.Routing.Protocol;
using Torravan.Platform.Routing.Protocol.RoutingServer.Internal;

namespace Torravan.Platform.Routing.Protocols.RoutingServer.Events
{
	#region EventExecutionAckData

	/// <summary>
	/// Each interface member below reads or writes the properties dictionary, the static attrsInfo
	/// table, or fields inherited from EventExecutionAck.
	/// </summary>
	[Serializable]
	internal sealed class  EventExecutionAckData : EventExecutionAck, IDataSupport, IReferenceable, IProtocolDescriptionSupport, IEndpointSupport, IUpdatableProtocolId
	{
		/// <summary>
		/// Uses the same keys as attrsInfo. A key that is present but holds null still counts as
		/// present for Contains and for the getters.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Shared by every instance and filled once in the static constructor. AttrsInfo returns
		/// this same table, so any change to it affects all acknowledgements.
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
		public EventExecutionAckData()
		{
			// Every constructor chains here, so the parser exists before any property or indexer
			// access.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
        /// <para>
        /// Parameter-based constructor that initializes the request Event with required attributes. 
        /// </para>
        /// </summary>

		public EventExecutionAckData(
				KeyValueCollection result,
			
				OperationContext context,
			
				int executionId
			
			):
				this()
		{
			// Values are stored as given, including null. A null result makes the Result getter
			// return null rather than the NullValues default, and the parser is never asked for
			// that name.
			properties["Result"] = result;
			properties["Context"] = context;
			properties["ExecutionId"] = executionId;
		}

		static EventExecutionAckData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs an attribute name with its CLR type and two wire identifiers.
			// Result and Context use codec-backed entries that name the codec type used for them.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
			attrsInfo["Result"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "R_result", "16", false, false, true, false);
			attrsInfo["Context"] = new CodecAttributeInfo<OperationContextCodec>(typeof(OperationContext), "Context", "Context", false, false, true, false);
			attrsInfo["ExecutionId"] = new AttributeInfo(typeof(int), "R_CTL_REF", "ReqReferenceID", false, false, true, false);
		}

		#region baseEventExecutionAck Members
		

		///<sumary>
		/// Contains a source ID of the operation. 
		///</sumary>
		public override int ReferenceId
		{
			set { properties["ReferenceId"] = value;  }
			get {
				// Reads only the dictionary, so an unset ReferenceId yields the NullValues default
				// for int even if the parser holds one.
				if (properties.Contains("ReferenceId"))
					return (int) properties["ReferenceId"];
				return (int) NullValues.GetDefault(typeof (int));
			}
		}

		///<sumary>
		/// Contains the contents of the DirectInfo KVList. Will be an empty Key Value List if Result not specified. 
		///</sumary>
		public override KeyValueCollection Result
		{
			set { properties["Result"] = value;  }
			get {
				// Parse is attempted only while Result is absent from properties, so once a value
				// is stored, later reads skip it. If nothing ends up stored, the NullValues
				// default is returned.
				if (lazyParser.HasAttribute("Result") && !properties.Contains("Result"))
				{
					lazyParser.Parse("Result");				
				}
				if (properties.Contains("Result"))
					return (KeyValueCollection) properties["Result"];
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
		}

		///<sumary>
		/// Contains information echoed from the related EventRequest. 
		///</sumary>
		public override OperationContext Context
		{
			set { properties["Context"] = value;  }
			get {
				if (lazyParser.HasAttribute("Context") && !properties.Contains("Context"))
				{
					lazyParser.Parse("Context");				
				}
				if (properties.Contains("Context"))
					return (OperationContext) properties["Context"];
				return (OperationContext) NullValues.GetDefault(typeof (OperationContext));
			}
		}

		///<sumary>
		/// Uniquely identifies outbound event related to the acknowledgment. 
		///</sumary>
		public override int ExecutionId
		{
			set { properties["ExecutionId"] = value;  }
			get {
				if (properties.Contains("ExecutionId"))
					return (int) properties["ExecutionId"];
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

		/// <summary>
		/// The getter reads through the base Endpoint property, while the setter writes the
		/// inherited end_point field directly.
		/// </summary>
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

		/// <summary>
		/// Returns null rather than 0 when ReferenceId was never stored, so callers can tell
		/// "absent" from zero. For example, after UpdateReference(7) it returns a boxed 7.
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
		/// A null reference is ignored and leaves any stored ReferenceId in place. Any other object
		/// is unboxed as int and throws if it is not one.
		/// </summary>
		public void UpdateReference(object reference)
		{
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
				// Names are matched case-sensitively. An unknown name is silently dropped, and a
				// value of the wrong type throws at the cast before anything is stored.
				if (string.Compare(name, "ReferenceId") == 0)
					this.properties["ReferenceId"] = (int) value;
				else if (string.Compare(name, "Result") == 0)
					this.properties["Result"] = (KeyValueCollection) value;
				else if (string.Compare(name, "Context") == 0)
					this.properties["Context"] = (OperationContext) value;
				else if (string.Compare(name, "ExecutionId") == 0)
					this.properties["ExecutionId"] = (int) value;
			}
			get
			{
				// Looks first for a stored value, then runs a lazy parse, then reads the
				// dictionary again. A name that is neither stored nor parsed yields null from
				// HybridDictionary.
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
			// True if the name is stored or the parser knows it; no parse is triggered.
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

/*
 * Carries the reply to a connection open, which holds ReferenceId, ClientId and ErrorCode. Values
 * sit in a per-instance dictionary keyed by attribute name, and a table built once per type
 * describes each attribute's type and wire identifiers. All three typed getters read only the
 * dictionary and fall back to NullValues defaults. The indexer and Contains also ask the lazy
 * parser about any name.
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
	#region EventOpenOKData

	[Serializable]
	internal sealed class  EventOpenOKData : EventOpenOK, IDataSupport, IReferenceable, IProtocolDescriptionSupport, IEndpointSupport, IUpdatableProtocolId
	{
		/// <summary>
		/// Keyed by the names in attrsInfo. The two-argument constructor fills ClientId and
		/// ErrorCode, and ReferenceId comes later through its setter, the indexer or
		/// UpdateReference.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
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
		public EventOpenOKData()
		{
			// Chained from the two-argument constructor too, so the parser is always present.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
        /// <para>
        /// Parameter-based constructor that initializes the request Event with required attributes. 
        /// </para>
        /// </summary>

		public EventOpenOKData(
				int clientId,
			
				ErrorCode errorCode
			
			):
				this()
		{
			// For example, new EventOpenOKData(5, code) stores ClientId 5 and the given ErrorCode.
			// ReferenceId stays absent, so RetrieveReference returns null.
			properties["ClientId"] = clientId;
			properties["ErrorCode"] = errorCode;
		}

		static EventOpenOKData()
		{
			attrsInfo = new Hashtable();
			// Each entry records the CLR type and two wire identifiers for one attribute. The
			// table is shared by all instances through AttrsInfo.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
			attrsInfo["ClientId"] = new AttributeInfo(typeof(int), "R_client_number", "12", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(ErrorCode), "R_ErrorCode", "9", false, false, true, false);
		}

		#region baseEventOpenOk Members
		

		///<sumary>
		/// Contains a source ID of the operation. 
		///</sumary>
		public override int ReferenceId
		{
			set { properties["ReferenceId"] = value;  }
			get {
				// Dictionary-only: no parse is attempted, and an absent value gives the NullValues
				// default for int.
				if (properties.Contains("ReferenceId"))
					return (int) properties["ReferenceId"];
				return (int) NullValues.GetDefault(typeof (int));
			}
		}

		///<sumary>
		/// ID of that client in Routing Server. Returned in the EventOpenOk message. Mandatory for all outbound messages. 
		///</sumary>
		public override int ClientId
		{
			set { properties["ClientId"] = value;  }
			get {
				// Reads only the dictionary, like ReferenceId; a ClientId known only to the parser
				// is not seen here.
				if (properties.Contains("ClientId"))
					return (int) properties["ClientId"];
				return (int) NullValues.GetDefault(typeof (int));
			}
		}

		///<sumary>
		/// Code of the error occurred during open connection processing by routing server. 
		///</sumary>
		public override ErrorCode ErrorCode
		{
			set { properties["ErrorCode"] = value;  }
			get {
				// Casts the stored boxed enum, or the NullValues default for ErrorCode when the
				// key is missing.
				if (properties.Contains("ErrorCode"))
					return (ErrorCode) properties["ErrorCode"];
				return (ErrorCode) NullValues.GetDefault(typeof (ErrorCode));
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
		/// The getter goes through the base Endpoint property, while the setter writes the
		/// inherited end_point field.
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

		public object RetrieveReference()
		{
			// Returns null rather than 0 when ReferenceId is absent.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			// Null is ignored; anything other than a boxed int throws on the cast.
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
				// Only the three registered names are accepted, matched case-sensitively. Others
				// are dropped, and a wrongly typed value throws before storing.
				if (string.Compare(name, "ReferenceId") == 0)
					this.properties["ReferenceId"] = (int) value;
				else if (string.Compare(name, "ClientId") == 0)
					this.properties["ClientId"] = (int) value;
				else if (string.Compare(name, "ErrorCode") == 0)
					this.properties["ErrorCode"] = (ErrorCode) value;
			}
			get
			{
				// Checks the dictionary, then the parser, then the dictionary again. A name found
				// in neither yields null.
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
			// True for stored names and for names the parser knows; no parse is triggered.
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

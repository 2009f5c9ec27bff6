/*
 * Carries a routing-point information event with twelve attributes, from client and routing-point
 * identity through status and error details to Context and Result. Each value is stored by name in
 * a per-instance dictionary. A table built once per type describes every attribute's type and wire
 * identifiers. Only Context and Result are decoded lazily by the typed getters. The other ten
 * typed getters read the dictionary and fall back to NullValues defaults. The indexer and Contains
 * consult the parser for any name, so even a scalar attribute can be pulled in through the
 * indexer.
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
	#region EventInfoData

	[Serializable]
	internal sealed class  EventInfoData : EventInfo, IDataSupport, IReferenceable, IProtocolDescriptionSupport, IEndpointSupport, IUpdatableProtocolId
	{
		/// <summary>
		/// Holds every attribute value keyed by the names registered in attrsInfo. Explicitly
		/// stored nulls count as present.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		/// <summary>
		/// Built once in the static constructor and returned unchanged by AttrsInfo, so every
		/// EventInfoData shares it.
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
		public EventInfoData()
		{
			// Both constructors run this, so the parser exists before any accessor can call it.
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
        /// <para>
        /// Parameter-based constructor that initializes the request Event with required attributes. 
        /// </para>
        /// </summary>

		public EventInfoData(
				int clientId,
			
				string tServer,
			
				string routingPoint,
			
				string path,
			
				string timestamp,
			
				string message,
			
				RoutingPointStatus routingPointStatus,
			
				ErrorCode errorCode,
			
				string errorMessage,
			
				OperationContext context,
			
				KeyValueCollection result
			):
				this()
		{
			// Stores all eleven attributes except ReferenceId exactly as passed, so null strings,
			// Context or Result become present entries. Their getters then return null rather than
			// a default, and the parser is bypassed for them.
			properties["ClientId"] = clientId;
			properties["TServer"] = tServer;
			properties["RoutingPoint"] = routingPoint;
			properties["Path"] = path;
			properties["Timestamp"] = timestamp;
			properties["Message"] = message;
			properties["RoutingPointStatus"] = routingPointStatus;
			properties["ErrorCode"] = errorCode;
			properties["ErrorMessage"] = errorMessage;
			properties["Context"] = context;
			properties["Result"] = result;
		}

		static EventInfoData()
		{
			attrsInfo = new Hashtable();
			// Each entry gives the attribute's CLR type and the two identifiers used on the wire.
			// Context and Result are codec-backed and name the codec type for them.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "R_refID", "1", false, false, true, false);
			attrsInfo["ClientId"] = new AttributeInfo(typeof(int), "R_client_number", "12", false, false, true, false);
			attrsInfo["TServer"] = new AttributeInfo(typeof(string), "R_tserver", "3", false, false, true, false);
			attrsInfo["RoutingPoint"] = new AttributeInfo(typeof(string), "R_cdn", "4", false, false, true, false);
			attrsInfo["Path"] = new AttributeInfo(typeof(string), "R_path", "5", false, false, true, false);
			attrsInfo["Timestamp"] = new AttributeInfo(typeof(string), "R_time", "6", false, false, true, false);
			attrsInfo["Message"] = new AttributeInfo(typeof(string), "R_Message", "11", false, false, true, false);
			// The two enum-typed attributes are registered with their enum types, which
			// GetEnumDescription can describe through RoutingServerEnumDescription.
			attrsInfo["RoutingPointStatus"] = new AttributeInfo(typeof(RoutingPointStatus), "R_cdn_status", "8", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(ErrorCode), "R_ErrorCode", "9", false, false, true, false);
			attrsInfo["ErrorMessage"] = new AttributeInfo(typeof(string), "R_ErrorMessage", "10", false, false, true, false);
			attrsInfo["Context"] = new CodecAttributeInfo<OperationContextCodec>(typeof(OperationContext), "Context", "Context", false, false, true, false);
			attrsInfo["Result"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "R_result", "16", false, false, true, false);
		}

		#region base.TEvent Members
		

		///<sumary>
		/// Contains a source ID of the operation. 
		///</sumary>
		public override int ReferenceId
		{
			set { properties["ReferenceId"] = value;  }
			get {
				// Dictionary-only lookup; no lazy parse is tried, and an absent value gives the
				// NullValues default for int.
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
				// Same pattern as ReferenceId: a ClientId that is only in the parsed source is not
				// seen here until it has been moved into properties, for example by the indexer.
				if (properties.Contains("ClientId"))
					return (int) properties["ClientId"];
				return (int) NullValues.GetDefault(typeof (int));
			}
		}

		///<sumary>
		/// Contains the name of the configuration object which represents the server and port specified in the start-up configuration.. 
		///</sumary>
		public override string TServer
		{
			set { properties["TServer"] = value;  }
			get {
				// String getters return whatever NullValues gives for string when the key is
				// missing. A stored null is returned as null.
				if (properties.Contains("TServer"))
					return (string) properties["TServer"];
				return (string) NullValues.GetDefault(typeof (string));
			}
		}

		///<sumary>
		/// Indicates the business process ID (routing point). 
		///</sumary>
		public override string RoutingPoint
		{
			set { properties["RoutingPoint"] = value;  }
			get {
				if (properties.Contains("RoutingPoint"))
					return (string) properties["RoutingPoint"];
				return (string) NullValues.GetDefault(typeof (string));
			}
		}

		///<sumary>
		/// Indicates the current path for the interaction. (e.g. InboundGeneric_Extended) 
		///</sumary>
		public override string Path
		{
			set { properties["Path"] = value;  }
			get {
				if (properties.Contains("Path"))
					return (string) properties["Path"];
				return (string) NullValues.GetDefault(typeof (string));
			}
		}

		///<sumary>
		/// UTC time stamp returned in ISO 8601 format. 
		///</sumary>
		public override string Timestamp
		{
			set { properties["Timestamp"] = value;  }
			get {
				if (properties.Contains("Timestamp"))
					return (string) properties["Timestamp"];
				return (string) NullValues.GetDefault(typeof (string));
			}
		}

		///<sumary>
		/// Provides plain English text description of the event. 
		///</sumary>
		public override string Message
		{
			set { properties["Message"] = value;  }
			get {
				if (properties.Contains("Message"))
					return (string) properties["Message"];
				return (string) NullValues.GetDefault(typeof (string));
			}
		}

		///<sumary>
		/// Indicates whether the Request completed successfully. 
		///</sumary>
		public override RoutingPointStatus RoutingPointStatus
		{
			set { properties["RoutingPointStatus"] = value;  }
			get {
				// The enum getters cast the stored boxed enum back to its type. When the key is
				// missing, they cast the NullValues default instead.
				if (properties.Contains("RoutingPointStatus"))
					return (RoutingPointStatus) properties["RoutingPointStatus"];
				return (RoutingPointStatus) NullValues.GetDefault(typeof (RoutingPointStatus));
			}
		}

		///<sumary>
		/// Destination information errors. 
		///</sumary>
		public override ErrorCode ErrorCode
		{
			set { properties["ErrorCode"] = value;  }
			get {
				if (properties.Contains("ErrorCode"))
					return (ErrorCode) properties["ErrorCode"];
				// Same dictionary-only pattern as RoutingPointStatus, for ErrorCode.
				return (ErrorCode) NullValues.GetDefault(typeof (ErrorCode));
			}
		}

		///<sumary>
		/// Provides relevant information when a processing error occurs. 
		///</sumary>
		public override string ErrorMessage
		{
			set { properties["ErrorMessage"] = value;  }
			get {
				if (properties.Contains("ErrorMessage"))
					return (string) properties["ErrorMessage"];
				return (string) NullValues.GetDefault(typeof (string));
			}
		}

		///<sumary>
		/// Contains information echoed from the related EventRequest. 
		///</sumary>
		public override OperationContext Context
		{
			set { properties["Context"] = value;  }
			get {
				// Parses Context only when the parser has it and nothing is stored yet. A later
				// read then finds it in properties and skips parsing.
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
		/// Contains the contents of the DirectInfo KVList. Will be an empty Key Value List if Result not specified. 
		///</sumary>
		public override KeyValueCollection Result
		{
			set { properties["Result"] = value;  }
			get {
				// Same lazy pattern as Context. If the parser lacks Result or stores nothing, the
				// NullValues default for KeyValueCollection is returned.
				if (lazyParser.HasAttribute("Result") && !properties.Contains("Result"))
				{
					lazyParser.Parse("Result");				
				}
				if (properties.Contains("Result"))
					return (KeyValueCollection) properties["Result"];
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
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
		/// The getter uses the base Endpoint property, while the setter assigns the inherited
		/// end_point field directly.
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
			// Null signals that ReferenceId was never stored, as opposed to a stored 0.
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			// A null reference is a no-op; otherwise the object must be a boxed int, or the cast
			// throws.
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
				// Each of the twelve registered names is matched case-sensitively and cast to its
				// attribute type. A bad type throws before storing, and any other name is ignored.
				if (string.Compare(name, "ReferenceId") == 0)
					this.properties["ReferenceId"] = (int) value;
				else if (string.Compare(name, "ClientId") == 0)
					this.properties["ClientId"] = (int) value;
				else if (string.Compare(name, "TServer") == 0)
					this.properties["TServer"] = (string) value;
				else if (string.Compare(name, "RoutingPoint") == 0)
					this.properties["RoutingPoint"] = (string) value;
				else if (string.Compare(name, "Path") == 0)
					this.properties["Path"] = (string) value;
				else if (string.Compare(name, "Timestamp") == 0)
					this.properties["Timestamp"] = (string) value;
				else if (string.Compare(name, "Message") == 0)
					this.properties["Message"] = (string) value;
				else if (string.Compare(name, "RoutingPointStatus") == 0)
					this.properties["RoutingPointStatus"] = (RoutingPointStatus) value;
				else if (string.Compare(name, "ErrorCode") == 0)
					this.properties["ErrorCode"] = (ErrorCode) value;
				else if (string.Compare(name, "ErrorMessage") == 0)
					this.properties["ErrorMessage"] = (string) value;
				else if (string.Compare(name, "Context") == 0)
					this.properties["Context"] = (OperationContext) value;
				else if (string.Compare(name, "Result") == 0)
					this.properties["Result"] = (KeyValueCollection) value;
			}
			get
			{
				// Stored value first, then a parse if the parser has the name, then a second
				// dictionary read. This is how scalar attributes like TServer can be pulled in
				// from the parser.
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
			// Answers without parsing, so it can be true while the dictionary still lacks the
			// name.
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		#endregion
		
		#region IToStringSupport Members
		public override string ToString(bool hide, bool truncate)
		{
			// Delegates formatting, including the hide and truncate options, to ToStringHelper.
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#endregion

	}
	#endregion

}

#pragma warning restore 1591

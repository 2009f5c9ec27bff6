using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.XPath;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Connection.Xml;
using Torravan.Platform.Commons.Connection.Configuration;


namespace Torravan.Platform.WebMedia.Protocols.BasicChat.Events {
	/// <summary>
	///  The class is aimed to represent the data contained in the EventError message.
	/// </summary>
	/// <remarks>
	/// Do not use this constructor for sending the message. It is reserved for internal purpose only.
	/// </remarks>
	[Serializable]
	internal sealed class EventErrorData : EventError, IDataSupport, IEndpointSupport, 
		IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable {
		#region Overrides of EventError
		 
		/// <summary>
		/// Attribute metadata shared by every instance and filled once by the static constructor.
		/// Keys are the property names, the same keys used in the per-instance properties
		/// dictionary.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		///  The internal usage only. Not intended for direct usage.
		/// </summary>
		private readonly CodecLazyParser lazyParser;

		#region Implementation of IDataSupport
		public CodecLazyParser LazyParser { get { return lazyParser; } }
		#endregion

		#region Implementation of IEnumDescription
	/// <summary>
	/// Description of enumeration value 
	/// </summary>
	/// <param name="enumType">Type of the enumeration</param>
	/// <param name="val">Value from the enumeration</param>
	/// <returns>Description</returns>
		public string GetEnumDescription(System.Type enumType, int val)
        {
            return BasicChatEnumDescription.GetDescription(enumType, val);
        }
		#endregion

		#endregion

		/// <summary>
		///  The internal usage only. Not intended for direct usage.
		/// </summary>
		readonly IDictionary properties = 
			new System.Collections.Specialized.HybridDictionary();

		private ArrayList packagers ;

		/// <summary>
		/// Creates a new EventErrorData instance.
		/// </summary>
		public EventErrorData()
		{
			// The parser is bound to this instance. The indexer and Contains consult it for fields
			// that have not yet been copied into properties.
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Creates a new EventErrorData instance.
		/// </summary>
		public EventErrorData(string occurredAt, string errorId, Description description)
			: this()
		{
			// Values are stored under the same keys that attrsInfo uses, so the typed getters and
			// the codecs find them.
			properties["OccurredAt"] = occurredAt;
			properties["ErrorId"] = errorId;
			properties["Description"] = description;
		}
		
		
	/// <summary>
	/// Initializes static members of the <see cref="EventErrorData"/> class.
	/// </summary>
		static EventErrorData()
		{
			attrsInfo = new System.Collections.Hashtable();
			// Each entry maps a property name to its wire tag; for example, ReferenceId travels as
			// "refId". Description is registered with a shorter overload because it is a complex
			// type.
			attrsInfo["ReferenceId"] =  new AttributeInfo(typeof(Int32), "ReferenceId", "refId", false, false, true, false );
			attrsInfo["OccurredAt"] =  new AttributeInfo(typeof(string), "OccurredAt", "occurAt", false, false, true, false );
			attrsInfo["ErrorId"] =  new AttributeInfo(typeof(string), "ErrorId", "errId", false, false, true, false );
			attrsInfo["ServerVersion"] =  new AttributeInfo(typeof(string), "ServerVersion", "serverVersion", false, false, false, false );
			attrsInfo["Description"] =  new AttributeInfo(typeof(Description), "Description", "errDesc", false, true);
		}

		#region Impelementation of IReferenceable
	/// <summary>
	/// Identifier of the client request
	/// </summary>
	override public int ReferenceId
		{
			get
			{
				// A missing key yields the type default instead of throwing. An unset ReferenceId
				// therefore reads the same as one set to that default; RetrieveReference checks
				// the key to tell them apart.
				if (properties.Contains("ReferenceId"))
				{
					return (int)properties["ReferenceId"];
				}
				return (int)NullValues.GetDefault(typeof(Int32));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		#endregion impelemetnation of IreferenceSupport
		#region Overrides of EventError
		
	/// <summary>
	/// Date and time (UTC) when the error occurred, in IS08601 format.
	/// </summary>
	override public string OccurredAt
		{
			get
			{
				if (properties.Contains("OccurredAt"))
				{
					return (string)properties["OccurredAt"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["OccurredAt"] = value;
			}
		}
		
	/// <summary>
	/// Unique identifier of the error, intended for referencing in the documentation and support.
	/// </summary>
	override public string ErrorId
		{
			get
			{
				if (properties.Contains("ErrorId"))
				{
					return (string)properties["ErrorId"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ErrorId"] = value;
			}
		}

		
	/// <summary>
	/// Server version
	/// </summary>
	override protected string ServerVersion
		{
			get
			{
				if (properties.Contains("ServerVersion"))
				{
					return (string)properties["ServerVersion"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["ServerVersion"] = value;
			}
		}

		
	/// <summary>
	/// Description of the error intended for user. The description might not be easily understood from outside, because all variables are denoted with letters. UI tooling can help the end-user to substitute these denotations with something more clear, e.g. RGID -> Resource GROUP.
	/// </summary>
	override public Description Description
		{
			get
			{
				if (properties.Contains("Description"))
				{
					return (Description)properties["Description"];
				}
				return (Description)NullValues.GetDefault(typeof(Description));
			}
			set
			{
				properties["Description"] = value;
			}
		}
		#endregion
		#region Implementation of Dictionary
	/// <summary>
	/// Allows access to the underlying data using the IDictionary interface.
	/// </summary>
		public IDictionary Properties
		{
			get
			{
				return properties;
			}
		}
		
	
	/// <summary>
	/// Allows access to the underlying data using the attributes info.
	/// </summary>
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}
		#endregion Objects's Properties
		#region Implementation of IEndpointSupport
	/// <summary>
	/// Gets or sets a descriptor of the endpoint that was used to receive this message.
	/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			// Reads go through base.Endpoint, while the setter writes the protected end_point
			// field directly.
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
		}
		#endregion Object's Methods
		#region Implementation of IProtocolDescriptionSupport
	/// <summary>
	/// Sets the protocol description.
	/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}
		#endregion
		#region Implementation of IUpdatableProtocolId
	/// <summary>
	/// Sets the identifier of the protocol to which the message belongs, as assigned by the server.
	/// </summary>
	/// <param name="prot_id"> Protocol identifier as assigned by the server. </param>
		public void SetProtocolId(int prot_id)
		{
			protId = prot_id;
		}
		#endregion

		#region IMessge specializing
		/// <summary>
		/// Gets collection of the custom attribute packagers in an assembly with
		/// this specific message.
		/// </summary>
		/// <remarks>
		/// Any exception thrown by the packager will be returned to client in a place of the event as-is.
		/// </remarks>
		public IList CustomPackagers
		{
			get { return packagers;  }
		}
		#endregion Private Members
		#region Implementation of IReferenceable
		/// <summary>
		/// Returns the reference object that this message refers to
		/// </summary>
		public object RetrieveReference()
		{
			// Returns null rather than the Int32 default when no reference was assigned, so
			// callers can tell "unset" from a real value.
			if (!properties.Contains("ReferenceId"))
				return null;
			return ReferenceId;
		}

		/// <summary>
		/// Updates the reference object that this message refers to.
		/// </summary>
		/// <param name="reference">New reference</param>
		public void UpdateReference(object reference)
		{
			// A null reference leaves the current value in place. A boxed value that is not an
			// Int32 throws InvalidCastException on unboxing.
			if (reference == null)
				return;
			ReferenceId = (int)reference;
		}
		#endregion

		#region Indexer

		/// <summary>
		///  Allows client applications to set and get the protocol fields using the indexer notation.
		/// </summary>
		/// <param name="name">Field name</param>
		/// <returns></returns>
		/// <exception cref="KeyNotFoundException" >If there is no such field in the message. Use the countains() method to check out beforehand.</exception>
		override public object this[string name]
		{
			get
			{
				// Values already present, whether assigned or parsed earlier, win over the lazy
				// parser. The parser runs only on the first access to a field.
				if (properties.Contains( name ))
				{
					return properties[ name ];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				// On a HybridDictionary a missing key returns null here rather than throwing.
				return properties[ name ];
			}
			set
			{
				// The casts enforce the declared field type, so a value of another type throws
				// InvalidCastException. Names not matched by these branches are not stored.
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (Int32)value;
					return;
				}
				if (string.Compare(name, "OccurredAt") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "ErrorId") == 0)
				{
					properties[name] = (string)value;
					return;
				}
			}
		}

		/// <summary>
		/// Clients should call this method to be sure that the message attribute
		/// exists before retrieving a value.
		/// </summary>
		/// <returns>
		///   <b>True</b>, if the attribute is present in the message.
		///   <b>False</b> if the attribute is not present.
		/// </returns>
		public override bool Contains(string name)
		{
			// True also for fields the lazy parser knows about but has not materialized yet.
			return properties.Contains( name ) || lazyParser.HasAttribute(name);
		}
		#endregion
		#region ToString {{

		/// <summary>
		/// Converts the message to a string.
		/// </summary>
		/// <param name="hide">Excludes the security information, such as password, from the returned string.</param>
		/// <param name="truncate">Compactly converts the message to string, with a single space instead of tab symbol, space symbols, and the <CODE>newline</CODE> character.
		/// </param>
		/// <returns>The message in a single line of text.</returns>
		/// <remarks>The returned string also includes the message header information, message-specific attributes, one length information
		/// for each of all message type.
		/// </remarks>
		override public string ToString(Boolean hide, Boolean truncate) {
				
			return ToStringHelper.ToString(this, hide, truncate);
			
		}

		#endregion ToString }}
	}
}

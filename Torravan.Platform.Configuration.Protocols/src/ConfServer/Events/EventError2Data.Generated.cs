/*
 * Holds the attributes of an error event in a per-instance dictionary keyed by property name, and
 * exposes them through typed overrides, a string indexer and the reference, endpoint and protocol
 * hooks of its interfaces. Constructors and setters write straight into the dictionary. The
 * indexer and Contains also consult the lazy parser for values not yet stored. A static table maps
 * each name to its attribute metadata, and its keys are the same strings used everywhere else in
 * the class.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using System.Collections;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	[Serializable()]
	internal sealed class EventError2Data : EventError2, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		
		/// <summary>
		/// Filled once by the static constructor and shared by all instances; its keys must match
		/// the dictionary keys and the names the indexer setter accepts.
		/// </summary>
		private static readonly Hashtable attrsInfo = new Hashtable();
		
		private readonly CodecLazyParser lazyParser;
		private System.Collections.ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}

		private readonly IDictionary properties = new System.Collections.Specialized.HybridDictionary();
		public EventError2Data()
		{
			// The other constructors chain here, so every instance gets a parser; it receives this
			// instance after the properties dictionary already exists, since field initializers
			// run before the constructor body.
			lazyParser = new CodecLazyParser(this);
		}
		
		public EventError2Data(int  errorCode, int  unsolisitedEventNumber) : this()
		{
			properties["ErrorCode"] = errorCode;
			properties["UnsolisitedEventNumber"] = unsolisitedEventNumber;
		}
		
		static EventError2Data()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "IATRCFG_ERRORCODE", "0", false, false, true, false);
			attrsInfo["UnsolisitedEventNumber"] = new AttributeInfo(typeof(int), "IATRCFG_UNSOLEVENTNUM", "21", false, false, true, false);
		}
		
		public EventError2Data(int  errorCode) : this()
		{
			properties["ErrorCode"] = errorCode;
		}

		
		// Event attributes properties
		// Returns IATRCFG_REQUESTID
		public override int ReferenceId
		{
			get
			{
				// Reads only the dictionary, never the lazy parser; a missing key returns
				// NullValues' int default instead of throwing.
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("ReferenceId")))
				{
					return (int) properties["ReferenceId"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		
		// Event attributes properties
		// Returns IATRCFG_ERRORCODE
		public override int ErrorCode
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("ErrorCode")))
				{
					return (int) properties["ErrorCode"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ErrorCode"] = value;
			}
		}
		
		// Event attributes properties
		// Returns IATRCFG_UNSOLEVENTNUM
		public override int UnsolisitedEventNumber
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("UnsolisitedEventNumber")))
				{
					return (int) properties["UnsolisitedEventNumber"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["UnsolisitedEventNumber"] = value;
			}
		}

		public IDictionary Properties
		{
			get {
				return properties;
			}
		}
		
		public IDictionary AttrsInfo
		{
			get
			{
				return attrsInfo;
			}
		}

		/// <summary>
		/// The getter comes from the base class, while the setter writes the inherited end_point
		/// field directly.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get
			{
				return base.Endpoint;
			}
			set
			{
				end_point = value;
			}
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
			get
			{
				if (packagers == null)
				{
					packagers = new System.Collections.ArrayList();
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
			if (!Properties.Contains("ReferenceId"))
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

			// A non-null reference that is not a boxed int throws InvalidCastException.
			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			get
			{
				// Dictionary first; otherwise the parser is asked to parse the name, and the
				// dictionary is read again, giving null if the name is unknown or parsing stored
				// nothing.
				if (Properties.Contains(name))
				{
					return Properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return Properties[name];
			}
			set
			{
				// Only the three known names are stored, each cast to int; other names are
				// silently ignored, and a null or non-int value throws on the cast.
				if (0 == string.Compare(name, "ReferenceId"))
				{
					Properties[name] = (int)value ;
					return;
				}
				if (0 == string.Compare(name, "ErrorCode"))
				{
					Properties[name] = (int)value ;
					return;
				}
				if (0 == string.Compare(name, "UnsolisitedEventNumber"))
				{
					Properties[name] = (int)value ;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			return Properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

/*
 * Carries the attributes of an error event that has a text description, kept in a per-instance
 * dictionary keyed by property name. Typed properties and a string indexer read and write that
 * dictionary, and the indexer and Contains fall back to the lazy parser for values not yet stored.
 * A static table, built once, maps each name to its attribute metadata for whatever encodes or
 * prints the event.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using System.Collections;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	[Serializable()]
	internal sealed class EventErrorData : EventError, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		
		/// <summary>
		/// Static and shared; the static constructor adds four entries whose keys are the exact
		/// strings used by the dictionary and the indexer.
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
		public EventErrorData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Chains to the parameterless constructor first so the lazy parser exists; the shorter
		/// overload leaves ExternalAuthentication absent, so its getter then returns NullValues'
		/// int default.
		/// </summary>
		public EventErrorData(int  errorCode, string  description, int  externalAuthentication) : this()
		{
			properties["ErrorCode"] = errorCode;
			properties["Description"] = description;
			properties["ExternalAuthentication"] = externalAuthentication;
		}
		
		static EventErrorData()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ErrorCode"] = new AttributeInfo(typeof(int), "IATRCFG_ERRORCODE", "0", false, false, true, false);
			attrsInfo["Description"] = new AttributeInfo(typeof(string), "SATRCFG_DESCRIPTION", "45", false, false, true, false);
			attrsInfo["ExternalAuthentication"] = new AttributeInfo(typeof(int), "IATRCFG_EXTERNALAUTH", "36", false, false, true, false);
		}
		
		public EventErrorData(int  errorCode, string  description) : this()
		{
			properties["ErrorCode"] = errorCode;
			properties["Description"] = description;
		}

		
		// Event attributes properties
		// Returns IATRCFG_REQUESTID
		public override int ReferenceId
		{
			get
			{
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
		// Returns SATRCFG_DESCRIPTION
		public override string Description
		{
			get
			{
				// A missing key returns NullValues' default for string, not an empty string that
				// the code sets itself.
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("Description")))
				{
					return (string) properties["Description"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["Description"] = value;
			}
		}
		
		// Event attributes properties
		// Returns IATRCFG_EXTERNALAUTH
		public override int ExternalAuthentication
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("ExternalAuthentication")))
				{
					return (int) properties["ExternalAuthentication"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ExternalAuthentication"] = value;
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
				// The list is created on first access and reused afterwards, so callers can add
				// packagers to the returned instance.
				if (packagers == null)
				{
					packagers = new System.Collections.ArrayList();
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
			// Null means ReferenceId was never stored, so callers can tell a missing reference
			// from a stored zero.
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

			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			get
			{
				// On a miss, the parser may fill the dictionary, and the second lookup returns
				// null if it did not.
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
				// Names are compared case-sensitively through string.Compare; unmatched names are
				// dropped without error, and Description accepts null while the int attributes
				// throw on null.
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
				if (0 == string.Compare(name, "Description"))
				{
					Properties[name] = (string)value ;
					return;
				}
				if (0 == string.Compare(name, "ExternalAuthentication"))
				{
					Properties[name] = (int)value ;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Can be true before any value is parsed, because it also counts attributes the lazy
			// parser has not yet decoded.
			return Properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

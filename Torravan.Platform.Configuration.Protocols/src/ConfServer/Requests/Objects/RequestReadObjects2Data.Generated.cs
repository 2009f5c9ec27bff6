/*
 * Holds the attributes of a request to read configuration objects, an object type and an XPath
 * expression, in a per-instance dictionary keyed by property name. Typed properties and a string
 * indexer read and write that dictionary, and the indexer and Contains fall back to the lazy
 * parser for pending values. A static table maps each name to its attribute metadata.
 */
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using System;
using System.Collections;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Objects
{
	[Serializable()]
	internal sealed class RequestReadObjects2Data : RequestReadObjects2, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		
		/// <summary>
		/// Shared and filled once by the static constructor; its three keys are the only names the
		/// indexer setter stores.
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
		public RequestReadObjects2Data()
		{
			lazyParser = new CodecLazyParser(this);
		}
		
		/// <summary>
		/// Chains to the parameterless constructor so the lazy parser exists first; ReferenceId
		/// stays unset until assigned.
		/// </summary>
		public RequestReadObjects2Data(int  objectType, string  xPathExpression) : this()
		{
			properties["ObjectType"] = objectType;
			properties["XPathExpression"] = xPathExpression;
		}
		
		static RequestReadObjects2Data()
		{
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ObjectType"] = new AttributeInfo(typeof(int), "IATRCFG_OBJECTTYPE", "10", false, false, true, false);
			attrsInfo["XPathExpression"] = new AttributeInfo(typeof(string), "SATRCFG_XPATHEXPR", "49", false, false, true, false);
		}

		
		// Request attributes properties
		// Returns IATRCFG_REQUESTID
		public override int ReferenceId
		{
			get
			{
				// Reads only the dictionary; a missing key returns NullValues' int default.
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
		
		// Request attributes properties
		// Returns IATRCFG_OBJECTTYPE
		public override int ObjectType
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("ObjectType")))
				{
					return (int) properties["ObjectType"];
				}
				return (int)NullValues.GetDefault(typeof(int));
			}
			set
			{
				properties["ObjectType"] = value;
			}
		}
		
		// Request attributes properties
		// Returns SATRCFG_XPATHEXPR
		public override string XPathExpression
		{
			get
			{
				if(((properties as System.Collections.Specialized.HybridDictionary).Contains("XPathExpression")))
				{
					return (string) properties["XPathExpression"];
				}
				return (string)NullValues.GetDefault(typeof(string));
			}
			set
			{
				properties["XPathExpression"] = value;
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
				if (packagers == null)
				{
					packagers = new System.Collections.ArrayList();
				}
				return packagers;
			}
		}

		public object RetrieveReference()
		{
			// Null means ReferenceId was never stored, so a stored zero is still reported as a
			// value.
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
				if (Properties.Contains(name))
				{
					// When the dictionary lacks the name, the parser may fill it, and otherwise
					// the second lookup returns null.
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
				// Names are matched case-sensitively: ObjectType and ReferenceId throw on a null
				// or non-int value, XPathExpression accepts null, and any other name is silently
				// ignored.
				if (0 == string.Compare(name, "ReferenceId"))
				{
					Properties[name] = (int)value ;
					return;
				}
				if (0 == string.Compare(name, "ObjectType"))
				{
					Properties[name] = (int)value ;
					return;
				}
				if (0 == string.Compare(name, "XPathExpression"))
				{
					Properties[name] = (string)value ;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
			// Counts attributes still pending in the lazy parser as present.
			return Properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

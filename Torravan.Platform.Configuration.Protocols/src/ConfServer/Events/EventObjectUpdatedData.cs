/*
 * Holds the values of an object-updated event in a dictionary keyed by property name, with a
 * static table that ties each property to its wire attribute and type. The typed properties, the
 * string indexer and Contains all read that same dictionary, and a property that was never stored
 * reads as the type's NullValues default. ConfObject, an XML document, may still sit undecoded in
 * the lazy parser; it is decoded on its first read through the property or the indexer.
 * ReferenceId also serves as the reference exposed through RetrieveReference and UpdateReference.
 */
using System;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

using Torravan.Platform.Configuration.Protocols.Internal.Codecs;


namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	[Serializable]
	internal sealed class EventObjectUpdatedData: EventObjectUpdated, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor and shared by all instances; AttrsInfo exposes it
		/// through IDataSupport.
		/// </summary>
		static readonly Hashtable attrsInfo;

		public Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser LazyParser { get { return lazyParser; } }

		public String GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}

		Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser lazyParser;

		/// <summary>
		/// An absent key means the value was never set or is not yet decoded; getters then return
		/// the NullValues default.
		/// </summary>
		readonly IDictionary properties = new HybridDictionary();
		ArrayList packagers = null;

		public EventObjectUpdatedData()
		{
			// Every other constructor chains here, so lazyParser is set before any property is
			// read.
			lazyParser = new Torravan.Platform.Commons.Protocols.Internal.CodecLazyParser(this);
		}

		public EventObjectUpdatedData(int objectType, XDocument confObject, int unsolisitedEventNumber, int time, bool isHistoryLog) : this()
		{
			properties["ObjectType"] = objectType;
			properties["ConfObject"] = confObject;
			properties["UnsolisitedEventNumber"] = unsolisitedEventNumber;
			properties["Time"] = time;
			properties["IsHistoryLog"] = isHistoryLog;
		}

		static EventObjectUpdatedData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ObjectType"] = new AttributeInfo(typeof(int), "IATRCFG_OBJECTTYPE", "10", false, false, true, false);
			// Only ConfObject carries a codec, XDocumentCodecV7, which is also the one entry in
			// CustomPackagers.
			attrsInfo["ConfObject"] = new CodecAttributeInfo<XDocumentCodecV7>(typeof(XDocument), "SATRCFG_OBJECT", "9", false, false, true, false);
			attrsInfo["UnsolisitedEventNumber"] = new AttributeInfo(typeof(int), "IATRCFG_UNSOLEVENTNUM", "21", false, false, true, false);
			attrsInfo["Time"] = new AttributeInfo(typeof(int), "IATRCFG_TIMESTAMP", "26", false, false, true, false);
			attrsInfo["IsHistoryLog"] = new AttributeInfo(typeof(bool), "IATRCFG_HISTORYLOG", "52", false, false, true, false);
		}

		public EventObjectUpdatedData(int objectType) : this()
		{
			properties["ObjectType"] = objectType;
		}
		public override int ReferenceId
		{
			get { return (properties.Contains("ReferenceId") ? (int)properties["ReferenceId"] : (int)NullValues.GetDefault(typeof(int))); }
			set { properties["ReferenceId"] = value; }
		}
		public override int ObjectType
		{
			get { return (properties.Contains("ObjectType") ? (int)properties["ObjectType"] : (int)NullValues.GetDefault(typeof(int))); }
			set { properties["ObjectType"] = value; }
		}
		public override XDocument ConfObject
		{
			get
			{
				// Parses only when the raw attribute is present and no decoded value is stored
				// yet, so later reads skip parsing. The result is read back from properties, which
				// gives the default if parsing stored nothing.
				if (lazyParser.HasAttribute("ConfObject") && !properties.Contains("ConfObject"))
				{
					lazyParser.Parse("ConfObject");
				}
				return (properties.Contains("ConfObject") ? (XDocument)properties["ConfObject"] : (XDocument)NullValues.GetDefault(typeof(XDocument)));
			}
			set { properties["ConfObject"] = value; }
		}
		public override int UnsolisitedEventNumber
		{
			get { return (properties.Contains("UnsolisitedEventNumber") ? (int)properties["UnsolisitedEventNumber"] : (int)NullValues.GetDefault(typeof(int))); }
			set { properties["UnsolisitedEventNumber"] = value; }
		}
		public override int Time
		{
			get { return (properties.Contains("Time") ? (int)properties["Time"] : (int)NullValues.GetDefault(typeof(int))); }
			set { properties["Time"] = value; }
		}
		public override bool IsHistoryLog
		{
			get { return (properties.Contains("IsHistoryLog") ? (bool)properties["IsHistoryLog"] : (bool)NullValues.GetDefault(typeof(bool))); }
			set { properties["IsHistoryLog"] = value; }
		}

		#region IDataSupport Members

		public IDictionary Properties { get { return properties; } }

		public IDictionary AttrsInfo { get { return attrsInfo; } }

		#endregion

		#region IEndpointSupport Members

		Torravan.Platform.Commons.Protocols.Endpoint IEndpointSupport.Endpoint { get { return base.Endpoint; } set { base.end_point = value; } }

		#endregion

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			base.protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			base.protId = prot_id;
		}

		#region ICustomPackagingSupport Members

		/// <summary>
		/// Created on first access and reused afterwards; it holds a single XDocumentCodecV7.
		/// </summary>
		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
					packagers.Add(new XDocumentCodecV7());
				}
				return packagers;
			}
		}

		#endregion


		#region IReferenceable Members

		/// <summary>
		/// Returns null when ReferenceId was never stored, so an unset id can be told apart from a
		/// stored value equal to the default.
		/// </summary>
		public Object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}

		/// <summary>
		/// A null reference leaves ReferenceId unchanged; any value that is not a boxed int throws
		/// InvalidCastException when unboxed.
		/// </summary>
		public void UpdateReference(Object reference)
		{
			if (reference == null)
			{
				return;
			}
			ReferenceId = (int) reference;
		}

		#endregion

		/// <summary>
		/// Reading a name that is neither stored nor held by the parser yields null from the
		/// dictionary.
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			// Only the six known names are stored, each cast to its type; other names are ignored
			// without error. A value of the wrong type throws InvalidCastException, e.g. a boxed
			// long for Time. Null for an int or bool property throws NullReferenceException.
			set
			{
				if (string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
				}
				else
					if (string.Compare(name, "ObjectType") == 0)
					{
						properties[name] = (int)value;
					}
					else
						if (string.Compare(name, "ConfObject") == 0)
						{
							properties[name] = (XDocument)value;
						}
						else
							if (string.Compare(name, "UnsolisitedEventNumber") == 0)
							{
								properties[name] = (int)value;
							}
							else
								if (string.Compare(name, "Time") == 0)
								{
									properties[name] = (int)value;
								}
								else
									if (string.Compare(name, "IsHistoryLog") == 0)
									{
										properties[name] = (bool)value;
									}
			}
		}

		/// <summary>
		/// True for a value that is stored or still waiting in the parser, so it can be true while
		/// Properties lacks the key.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString((IMessage)this, hide, truncate);
		}
	}
}

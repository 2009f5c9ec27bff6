/*
 * Holds the data of an object-deleted event: ReferenceId, ObjectType, Dbid,
 * UnsolisitedEventNumber, Time and IsHistoryLog, each kept under its own name in a per-instance
 * dictionary. A static table maps each of these names to its type and IATRCFG_ identifier. The
 * constructors seed some or all values, and the typed properties read and write the same entries.
 * The indexer reads stored values first and asks the lazy parser only for missing ones. Writes
 * through the indexer accept only the six known names, each unboxed to its declared type.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	[Serializable]
	internal sealed class EventObjectDeletedData : EventObjectDeleted, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Constructors
		public EventObjectDeletedData()
		{
			lazyParser = new CodecLazyParser(this);
		}
		/// <summary>
		/// Stores every value except ReferenceId, which callers must set separately, for example
		/// through UpdateReference.
		/// </summary>
		public EventObjectDeletedData(int
		  objectType, int dbid, int unsolisitedEventNumber, int time, bool isHistoryLog)
			: this()
		{
			properties["ObjectType"] = objectType;
			properties["Dbid"] = dbid;
			properties["UnsolisitedEventNumber"] = unsolisitedEventNumber;
			properties["Time"] = time;
			properties["IsHistoryLog"] = isHistoryLog;
		}
		static EventObjectDeletedData()
		{
			// Six entries, one per stored name; IsHistoryLog is the only bool, all others are int.
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "IATRCFG_REQUESTID", "2", false, false, true, false);
			attrsInfo["ObjectType"] = new AttributeInfo(typeof(int), "IATRCFG_OBJECTTYPE", "10", false, false, true, false);
			attrsInfo["Dbid"] = new AttributeInfo(typeof(int), "IATRCFG_DBID", "12", false, false, true, false);
			attrsInfo["UnsolisitedEventNumber"] = new AttributeInfo(typeof(int), "IATRCFG_UNSOLEVENTNUM", "21", false, false, true, false);
			attrsInfo["Time"] = new AttributeInfo(typeof(int), "IATRCFG_TIMESTAMP", "26", false, false, true, false);
			attrsInfo["IsHistoryLog"] = new AttributeInfo(typeof(bool), "IATRCFG_HISTORYLOG", "52", false, false, true, false);
		}
		/// <summary>
		/// Seeds only ObjectType and Dbid. For example, new EventObjectDeletedData(5, 42) gives
		/// Dbid 42, while Time, not being stored, returns the NullValues int default.
		/// </summary>
		public EventObjectDeletedData(int
		  objectType, int dbid)
			: this()
		{
			properties["ObjectType"] = objectType;
			properties["Dbid"] = dbid;
		}
		#endregion
		#region Properties
		public override int ReferenceId
		{
			get
			{
				if (properties.Contains("ReferenceId"))
				{
						return (int)properties["ReferenceId"];
				}
				else				{					return (int)NullValues.GetDefault(typeof(int));				}
			}
			set
			{
				properties["ReferenceId"] = value;
			}
		}
		public override int ObjectType
		{
			get
			{
				if (properties.Contains("ObjectType"))
				{
						return (int)properties["ObjectType"];
				}
				else				{					return (int)NullValues.GetDefault(typeof(int));				}
			}
			set
			{
				properties["ObjectType"] = value;
			}
		}
		public override int Dbid
		{
			get
			{
				// The key check matters because HybridDictionary returns null for a missing key,
				// and unboxing that null to int would throw.
				if (properties.Contains("Dbid"))
				{
						return (int)properties["Dbid"];
				}
				else				{					return (int)NullValues.GetDefault(typeof(int));				}
			}
			set
			{
				properties["Dbid"] = value;
			}
		}
		public override int UnsolisitedEventNumber
		{
			get
			{
				if (properties.Contains("UnsolisitedEventNumber"))
				{
						return (int)properties["UnsolisitedEventNumber"];
				}
				else				{					return (int)NullValues.GetDefault(typeof(int));				}
			}
			set
			{
				properties["UnsolisitedEventNumber"] = value;
			}
		}
		public override int Time
		{
			get
			{
				if (properties.Contains("Time"))
				{
						return (int)properties["Time"];
				}
				else				{					return (int)NullValues.GetDefault(typeof(int));				}
			}
			set
			{
				properties["Time"] = value;
			}
		}
		public override bool IsHistoryLog
		{
			get
			{
				// The bool default comes from NullValues just as the int fields do, so an absent
				// IsHistoryLog reads the same as whatever that default is.
				if (properties.Contains("IsHistoryLog"))
				{
						return (bool)properties["IsHistoryLog"];
				}
				else				{					return (bool)NullValues.GetDefault(typeof(bool));				}
			}
			set
			{
				properties["IsHistoryLog"] = value;
			}
		}
		public IDictionary Properties
		{
			get
			{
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
		#endregion
		#region IEndpointSupport
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set	{ end_point = value; }
		}
		#endregion
		#region IProtocolDescriptionSupport
		/// <summary>
		/// Both are plain assignments to inherited fields with no checks, so a later call
		/// overwrites the earlier value.
		/// </summary>
		public void SetProtocolDescription(ProtocolDescription pd)	{ protocolDescr = pd; }
		public void SetProtocolId(int prot_id) { protId = prot_id; }
		#endregion
        public CodecLazyParser LazyParser
        {
            get
            {
                return lazyParser;
            }
        }

		#region Packaging
		#	region CustomPackagers
		private System.Collections.ArrayList packagers;
		public System.Collections.IList CustomPackagers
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
		#	endregion
		#endregion
		
		public string GetEnumDescription(Type enumType, int val)
		{
			return ConfServerEnumDescription.GetDescription(enumType, val);
		}
		#region IReferenceable
		public object RetrieveReference()
		{
			// The dictionary is checked directly because the ReferenceId getter would return a
			// default rather than signal absence.
			if(!properties.Contains("ReferenceId"))
			{
				return null;
			}
			return ReferenceId;
		}
		
		public void UpdateReference(object reference)
		{
			if(reference == null)
			{
				return;
			}
			ReferenceId = (int)reference;
		}
		#endregion
		
		#region IDataSupport
		public override object this[string name]
		{
			get
			{
				if(properties.Contains(name))
				{
					return properties[name];
				}
				// Parse is called only for names the parser reports. For any other unknown name
				// the getter returns null without error.
				if(lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			set
			{
				// Tested in order and the first match returns. Each cast must match the declared
				// type, so an int for Time works but a long throws.
				if(string.Compare(name, "ReferenceId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "ObjectType") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "Dbid") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "UnsolisitedEventNumber") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "Time") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if(string.Compare(name, "IsHistoryLog") == 0)
				{
					// Unboxing to bool means an int such as 1 throws rather than being read as
					// true.
					properties[name] = (bool)value;
					return;
				}
			}
		}
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}
		#endregion
		
		public override string ToString(bool hide, bool truncate){
			// Formatting is delegated together with the hide and truncate flags, so this class
			// decides nothing about the output itself.
			return ToStringHelper.ToString(this, hide, truncate);
		}
		#region Private members
		private readonly IDictionary properties = new HybridDictionary();
        private readonly CodecLazyParser lazyParser;
		private static readonly Hashtable attrsInfo;
		#endregion
	}
}

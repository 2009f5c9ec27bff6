/*
 * Holds a statistic's notification settings (mode, frequency and insensitivity) in a per-instance
 * dictionary keyed by property name. A static table gives each name's type, protocol attribute
 * name and key string. The typed getters and the indexer read that dictionary and return
 * NullValues defaults for absent keys. The indexer and Contains also consult a CodecLazyParser
 * bound to the instance.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Reporting.Protocols.StatServer
{
	[Serializable]
	internal sealed class NotificationData : Notification, IDataSupport
	{
		#region IDataSupport interface implementation
		/// <summary>
		/// Filled once by the static constructor and shared by every instance through AttrsInfo.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly IDictionary properties = new HybridDictionary();
		private readonly CodecLazyParser lazyParser;
		private ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get { return this.lazyParser; }
		}

		public string GetEnumDescription(System.Type enumType, int val)
		{
			return StatServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion


		public NotificationData():base ()
		{
			this.lazyParser = new CodecLazyParser(this);
			// Insensitivity is stored as 0 from the start, so Contains("Insensitivity") is true
			// and its getter returns 0 even when no value was given; Mode and Frequency stay
			// absent.
			this.properties["Insensitivity"] = 0;

		}
		/// <summary>
		/// Example: (mode, 10, 5) stores Mode and Frequency and replaces the initial Insensitivity
		/// of 0 with 5.
		/// </summary>
		public NotificationData(NotificationMode mode, int frequency, int insensitivity):this ()
		{
			this.properties["Mode"] = mode;
			this.properties["Frequency"] = frequency;
			this.properties["Insensitivity"] = insensitivity;
		}
		static NotificationData()
		{
			attrsInfo = new Hashtable();
			// Each entry pairs a property name with its CLR type, protocol attribute name and key
			// string; all three use the same flag values.
			attrsInfo["Mode"] = new AttributeInfo(typeof (NotificationMode), "NOTIFICATION_MODE", "13", false, false, true, false);
			attrsInfo["Frequency"] = new AttributeInfo(typeof (int), "TM_NOTIFICATION_FREQ", "15", false, false, true, false);
			attrsInfo["Insensitivity"] = new AttributeInfo(typeof (int), "INSENS_PERCENTAGE", "14", false, false, true, false);

		}
		public override NotificationMode Mode
		{
			get
			{
				if(this.properties.Contains("Mode"))
				{
					return (NotificationMode)this.properties["Mode"];
				}
				// Mode is read only from the dictionary; a missing key gives the NotificationMode
				// default rather than a lazy parse.
				return (NotificationMode)NullValues.GetDefault(typeof (NotificationMode));
			}
			set
			{
				this.properties["Mode"] = value;
			}
		}
		public override int Frequency
		{
			get
			{
				if(this.properties.Contains("Frequency"))
				{
					return (int)this.properties["Frequency"];
				}
				return (int)NullValues.GetDefault(typeof (int));
			}
			set
			{
				this.properties["Frequency"] = value;
			}
		}
		public override int Insensitivity
		{
			get
			{
				if(this.properties.Contains("Insensitivity"))
				{
					return (int)this.properties["Insensitivity"];
				}
				return (int)NullValues.GetDefault(typeof (int));
			}
			set
			{
				this.properties["Insensitivity"] = value;
			}
		}

		public IDictionary Properties
		{
			get { return this.properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		public IList CustomPackagers
		{
			get
			{
				if (this.packagers == null)
				{
					// Created on first access; later calls return the same list.
					this.packagers = new ArrayList();
				}
				return this.packagers;
			}
		}

		public override object this[string name]
		{
			get
			{
				// A stored value, including the initial Insensitivity, is returned without
				// parsing; an unknown name ends in a null lookup.
				if(this.properties.Contains(name))
				{
					return this.properties[name];
				}
				if(this.lazyParser.HasAttribute(name))
				{
					this.lazyParser.Parse(name);
				}
				return this.properties[name];
			}
			set
			{
				// Names are matched case-sensitively and unknown names are ignored; a value of the
				// wrong type throws at the cast, so setting "Frequency" to the string "10" fails.
				if(string.Compare(name, "Mode") == 0)
				{
					this.properties[name] = (NotificationMode)(value);
				}
				else 
				if(string.Compare(name, "Frequency") == 0)
				{
					this.properties[name] = (int)(value);
				}
				else 
				if(string.Compare(name, "Insensitivity") == 0)
				{
					this.properties[name] = (int)(value);
				}
			}
		}
		public override bool Contains(string name)
		{
			// True for attributes the parser knows even before they are parsed.
			return(this.properties.Contains(name) || this.lazyParser.HasAttribute(name));
		}
		public override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

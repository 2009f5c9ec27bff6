using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Reporting.Protocols.Internal;

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events
{
	/// <summary>Provides details of a particular statistical profile value for a specified time interval.</summary>
	/// <remarks>
	/// <para><p>This message is sent by Stat Server to provide details of a particular statistical profile value for a specified time interval.</p><p>Use this message to get information about a particular statistical volume for a specified time interval. Note that this message carries restricted information, i.e. excludes any Stat Server-generated traps. This ensures that the correct statistical volume and history are returned.</p><p>The message returns only one statistical value for a specified time interval. To get the complete history of a statistical value, Stat Server returns <see cref="EventInfo"/> for each time interval. We recommend that you set only one time interval in the <see cref="RequestOpenStatistic"/> message to get a complete statistical value history. If Stat Server receives a request for multiple time intervals, it will return <see cref="EventInfo"/> for the first time interval. The first time interval is the interval with the earliest start time.</p></para>
	/// <para><note><p>You can set fixed and floating time intervals in the <see cref="RequestOpenStatistic"/> message. Depending on the statistical value definition, Stat Server provides <see cref="EventStatisticOpened"/> only for one type of time restiction - fixed or floating.</p></note></para>
	/// <para><note><p>Note the following restrictions: <list class="bullet"><listItem><p>The length of intervals in requests must match the statistics definition. This restriction applies to both fixed and floating interval restrictions. If your request does not match the statistics definition, the returned event will be <see cref="ResponseReject"/>.</p></listItem><listItem><p>The behaviour of Stat Server to requests containing multiple and versatile time intervals is as follows: <list class="bullet"><listItem><p>Statistics requests with multiple fixed time intervals and rolling time restrictions are rejected.</p></listItem><listItem><p>Statistics requests with multiple floating time intervals are rejected.</p></listItem></list></p></listItem></list></p></note></para>
	/// <para><p><h4>Availability</h4>Stat Server</p></para>
	/// <para><p><h4>Functional Area</h4>Statistics Events and Messages</p></para>
	/// <para><p><h4>Classification</h4>Data</p></para>
	/// </remarks>
	[Serializable]
	internal sealed class EventStatisticProfileData : EventStatisticProfile, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		// Attribute info table
		private readonly static Hashtable attrsInfo;

		// Lazy parser
		private	readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Gives outside code the parser that decodes fields such as Profile on first read.
		/// </summary>
		public CodecLazyParser LazyParser 
		{ 
			get { return this.lazyParser;}
		}

		private ArrayList packagers;

		#region Enums values descriptions
		/// <summary>
		/// Provides descriptive value of enums
		/// </summary>
		/// <param name="enumType">
		/// Type of enum for which descriptive value will be returned
		/// </param>
		/// <param name="val">
		/// One of enumType values
		/// </param>
		/// <returns>Description of "val" value of "enumType" enum</returns>
		public string GetEnumDescription(Type enumType, int val)
		{
			return StatServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion


		// Properties table
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Every constructor chains here, so the lazy parser exists before the Profile getter or
		/// the indexer uses it.
		/// </summary>
		public EventStatisticProfileData()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Sets every field the indexer can set except ReferenceId, which comes through
		/// UpdateReference.
		/// </summary>
		public EventStatisticProfileData(int tag, int timestamp, int intervalLength, int intValue, string stringValue, KeyValueCollection profile)
			: this()
		{
			this.properties["Tag"] = tag;
			this.properties["Timestamp"] = timestamp;
			this.properties["IntervalLength"] = intervalLength;
			this.properties["IntValue"] = intValue;
			this.properties["StringValue"] = stringValue;
			this.properties["Profile"] = profile;
		}

		static EventStatisticProfileData()
		{
			attrsInfo = new Hashtable();
			// Keyed by property name, each entry pairs the .NET type with a wire name and a
			// numeric tag; this table, the indexer setter and the typed properties must list the
			// same fields.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
			attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);
			attrsInfo["Timestamp"] = new AttributeInfo(typeof(int), "TM_SERVER", "24", false, false, true, false);
			attrsInfo["IntervalLength"] = new AttributeInfo(typeof(int), "TM_LENGTH", "12", false, false, true, false);
			attrsInfo["IntValue"] = new AttributeInfo(typeof(int), "LONG_VALUE", "25", false, false, true, false);
			attrsInfo["StringValue"] = new AttributeInfo(typeof(string), "STRING_VALUE", "26", false, false, true, false);
			// VoidValueEx has the third flag false and no indexer branch, so it is set only
			// through its protected property.
			attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);
			// Profile is decoded with StatKeyValueCodec and is the one field here whose getter
			// parses on demand.
			attrsInfo["Profile"] = new CodecAttributeInfo<Reporting.Protocols.Internal.StatKeyValueCodec>(typeof(KeyValueCollection), "XAB_PROFILE", "37", false, false, true, false);
		}

		/// <summary>
		/// Tag and StringValue are left unset and read as their NullValues defaults.
		/// </summary>
		public EventStatisticProfileData(int timestamp, int intervalLength, int intValue, KeyValueCollection profile)
			: this()
		{
			this.properties["Timestamp"] = timestamp;
			this.properties["IntervalLength"] = intervalLength;
			this.properties["IntValue"] = intValue;
			this.properties["Profile"] = profile;
		}

		/// <summary>Identifies the Stat Server request associated with a message.</summary>
		/// <remarks>
		/// <dl>
		/// <dt>Type:</dt><dd>Integer</dd>
		/// <dt>Default Value:</dt><dd>0</dd>
		/// <dt>Valid Values:</dt><dd>Any integer from 0 through 4294967295</dd>
		/// </dl>
		/// </remarks>
		public sealed override int ReferenceId
		{
			get
			{
				if(this.properties.Contains("ReferenceId"))
					return (int) this.properties["ReferenceId"];
				// A missing key gives the NullValues default for int, so a stored 0 and an absent
				// field read the same.
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { this.properties["ReferenceId"] = value; }
		}

		/// <summary>Provides a client-defined identifier associated with a Stat Server request.</summary>
		/// <remarks>
		/// <dl>
		/// <dt>Type:</dt><dd>Integer</dd>
		/// <dt>Default Value:</dt><dd>0</dd>
		/// <dt>Valid Values:</dt><dd>Any integer from 0 through 4294967295</dd>
		/// </dl>
		/// </remarks>
		public sealed override int Tag
		{
			get
			{
				if(this.properties.Contains("Tag"))
					return (int) this.properties["Tag"];
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { this.properties["Tag"] = value; }
		}

		/// <summary>Identifies the time of statistics calculation on the server.</summary>
		/// <remarks>
		/// <dl>
		/// <dt>Type:</dt><dd>Integer</dd>
		/// <dt>Default Value:</dt><dd>0</dd>
		/// <dt>Valid Values:</dt><dd>Any integer from 0 through 4294967295</dd>
		/// </dl>
		/// </remarks>
		public sealed override int Timestamp
		{
			get
			{
				if(this.properties.Contains("Timestamp"))
					return (int) this.properties["Timestamp"];
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { this.properties["Timestamp"] = value; }
		}

		/// <summary>Identifies the size of the statistical time interval.</summary>
		/// <remarks>
		/// <dl>
		/// <dt>Type:</dt><dd>Integer</dd>
		/// <dt>Default Value:</dt><dd>0</dd>
		/// <dt>Valid Values:</dt><dd>Any integer from 0 through 4294967295</dd>
		/// </dl>
		/// </remarks>
		public sealed override int IntervalLength
		{
			get
			{
				if(this.properties.Contains("IntervalLength"))
					return (int) this.properties["IntervalLength"];
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { this.properties["IntervalLength"] = value; }
		}

		/// <summary>Specifies the statistical value.</summary>
		/// <remarks>
		/// <dl>
		/// <dt>Type:</dt><dd>Integer</dd>
		/// <dt>Default Value:</dt><dd>0</dd>
		/// <dt>Valid Values:</dt><dd>Any integer from 0 through 4294967295</dd>
		/// </dl>
		/// </remarks>
		public sealed override int IntValue
		{
			get
			{
				if(this.properties.Contains("IntValue"))
					return (int) this.properties["IntValue"];
				return (int) NullValues.GetDefault(typeof (int));
			}
			set { this.properties["IntValue"] = value; }
		}

		/// <summary>Specifies the statistical value returned in string form.</summary>
		/// <remarks>
		/// <dl>
		/// <dt>Type:</dt><dd>String</dd>
		/// <dt>Default Value:</dt><dd>empty string</dd>
		/// <dt>Valid Values:</dt><dd>Any string</dd>
		/// </dl>
		/// </remarks>
		public sealed override string StringValue
		{
			get
			{
				if(this.properties.Contains("StringValue"))
					return (string) this.properties["StringValue"];
				return (string) NullValues.GetDefault(typeof (string));
			}
			set { this.properties["StringValue"] = value; }
		}

		protected override byte[] VoidValueEx
		{
			get
			{
				if(this.properties.Contains("VoidValueEx"))
					return (byte[]) this.properties["VoidValueEx"];
				return (byte[]) NullValues.GetDefault(typeof (byte[]));
			}
			set { this.properties["VoidValueEx"] = value; }
		}

		/// <summary>Provides details of a particular statistical profile value for a specified time interval contained in a serialized <see cref="KeyValueCollection">Torravan.Platform.Commons.Collections.KeyValueCollection</see>.</summary>
		/// <remarks>
		/// <dl>
		/// <dt>Type:</dt><dd><see cref="KeyValueCollection">Torravan.Platform.Commons.Collections.KeyValueCollection</see></dd>
		/// <dt>Default Value:</dt><dd>null</dd>
		/// <dt>Valid Values:</dt><dd>Any <see cref="KeyValueCollection">Torravan.Platform.Commons.Collections.KeyValueCollection</see></dd>
		/// </dl>
		/// </remarks>
		public sealed override KeyValueCollection Profile
		{
			get
			{
				// Parses at most once: after the first read the key is stored, and a Profile
				// assigned beforehand is never replaced by wire data.
				if (this.lazyParser.HasAttribute("Profile") && !this.properties.Contains("Profile")) {
					this.lazyParser.Parse("Profile");
				}
				if(this.properties.Contains("Profile"))
					return (KeyValueCollection) this.properties["Profile"];
				// With no encoded Profile, or none produced by parsing, the NullValues default is
				// returned.
				return (KeyValueCollection) NullValues.GetDefault(typeof (KeyValueCollection));
			}
			set { this.properties["Profile"] = value; }
		}


		#region IDataSupport Members

		public IDictionary Properties
		{
			get { return this.properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}

		#endregion

		#region IEndpointSupport Members

		Endpoint IEndpointSupport.Endpoint
		{
			get {return this.Endpoint;}
			// The getter reads the inherited Endpoint property, but the setter writes the
			// end_point field directly.
			set {this.end_point = value;}
		}

		#endregion

		#region IProtocolDescriptionSupport Members


		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}


		#endregion

		#region IUpdatableProtocolId Members

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}

		#endregion

		#region IReferenceable Members

		public IList CustomPackagers
		{
			get
			{
				// Made on first use and then kept. Unlike EventInfoData no codec is added here,
				// although Profile's attribute entry is bound to StatKeyValueCodec.
				if (this.packagers == null)
				{
					this.packagers = new ArrayList();
				}
				return this.packagers;
			}
		}

		public object RetrieveReference()
		{
			// Returns null, not 0, when no reference was ever stored.
			if (!this.properties.Contains("ReferenceId"))
				return null;
			else 
				return this.ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference is ignored; anything else must be a boxed int, or the cast throws.
			if (reference == null) return;
			this.ReferenceId = (int) reference;
		}
		#endregion


		public sealed override object this[string name]
		{
			get
			{
				if (this.properties.Contains(name))
					return this.properties[name];
				else
					if (this.lazyParser.HasAttribute(name))
						this.lazyParser.Parse(name);
				// An unknown or unparsed name reads as null, with no NullValues default.
				return this.properties[name];
			}
			set
			{

				// Ordinal, case-sensitive matching; a wrongly typed value throws at the cast, and
				// names not listed, VoidValueEx among them, are ignored without error.
				if (string.Compare("ReferenceId", name) == 0)
				{
					this.properties[name] = (int) value;
					return;
				}
				if (string.Compare("Tag", name) == 0)
				{
					this.properties[name] = (int) value;
					return;
				}
				if (string.Compare("Timestamp", name) == 0)
				{
					this.properties[name] = (int) value;
					return;
				}
				if (string.Compare("IntervalLength", name) == 0)
				{
					this.properties[name] = (int) value;
					return;
				}
				if (string.Compare("IntValue", name) == 0)
				{
					this.properties[name] = (int) value;
					return;
				}
				if (string.Compare("StringValue", name) == 0)
				{
					this.properties[name] = (string) value;
					return;
				}
				if (string.Compare("Profile", name) == 0)
				{
					this.properties[name] = (KeyValueCollection) value;
					return;
				}
			}
		}
		public sealed override bool Contains(string name)
		{
			// Also true for Profile while it is still encoded and not yet parsed.
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		public sealed override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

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
	/// <summary>Provides details of a particular statistical value for a specified time interval.</summary>
	/// <remarks>
	/// <para><p>This message is sent by Stat Server to provide details of a particular statistical value for a specified time interval.</p><p>Use this message to get information about a particular statistical volume for a specified time interval. Note that this message carries restricted information, i.e. excludes any Stat Server-generated traps. This ensures that the correct statistical volume and history are returned.</p><p>The message returns only one statistical value for a specified time interval. To get the complete history of a statistical value, Stat Server returns <see cref="EventInfo"/> for each time interval. We recommend that you set only one time interval in the <see cref="RequestOpenStatistic"/> message to get a complete statistical value history. If Stat Server receives a request for multiple time intervals, it will return <see cref="EventInfo"/> for the first time interval. The first time interval is the interval with the earliest start time.</p></para>
	/// <para><note><p>You can set fixed and floating time intervals in the <see cref="RequestOpenStatistic"/> message. Depending on the statistical value definition, Stat Server provides <see cref="EventStatisticOpened"/> only for one type of time restiction - fixed or floating.</p></note></para>
	/// <para><note><p>Note the following restrictions: <list class="bullet"><listItem><p>The length of intervals in requests must match the statistics definition. This restriction applies to both fixed and floating interval restrictions. If your request does not match the statistics definition, the returned event will be <see cref="ResponseReject"/>.</p></listItem><listItem><p>The behaviour of Stat Server to requests containing multiple and versatile time intervals is as follows: <list class="bullet"><listItem><p>Statistics requests with multiple fixed time intervals and rolling time restrictions are rejected.</p></listItem><listItem><p>Statistics requests with multiple floating time intervals are rejected.</p></listItem></list></p></listItem></list></p></note></para>
	/// <para><p><h4>Availability</h4>Stat Server</p></para>
	/// <para><p><h4>Functional Area</h4>Statistics Events and Messages</p></para>
	/// <para><p><h4>Classification</h4>Data</p></para>
	/// </remarks>
	[Serializable]
	internal sealed class EventInfoData : EventInfo, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		// Attribute info table
		private readonly static Hashtable attrsInfo;

		// Lazy parser
		private	readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Gives outside code the parser that fills the property table on demand, so that code can
		/// see which attributes are still encoded.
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
			// Enum descriptions come from the shared Stat Server table, so this message has no
			// wording of its own for them.
			return StatServerEnumDescription.GetDescription(enumType, val);
		}
		#endregion


		// Properties table
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Every constructor chains here, so the lazy parser always exists before any property or
		/// the indexer reads from it.
		/// </summary>
		public EventInfoData()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Sets every public field except ReferenceId, which a request reference fills in later
		/// through UpdateReference.
		/// </summary>
		public EventInfoData(int tag, int timestamp, int intervalLength, int intValue, string stringValue, byte[] deltaValue, IStatisticStatus stateValue)
			: this()
		{
			this.properties["Tag"] = tag;
			this.properties["Timestamp"] = timestamp;
			this.properties["IntervalLength"] = intervalLength;
			this.properties["IntValue"] = intValue;
			this.properties["StringValue"] = stringValue;
			this.properties["DeltaValue"] = deltaValue;
			this.properties["StateValue"] = stateValue;
		}

		static EventInfoData()
		{
			attrsInfo = new Hashtable();
			// Keyed by property name, each entry pairs the .NET type with a wire name and a
			// numeric tag; the table is shared by all instances and must stay in step with the
			// indexer setter.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
			attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);
			attrsInfo["Timestamp"] = new AttributeInfo(typeof(int), "TM_SERVER", "24", false, false, true, false);
			attrsInfo["IntervalLength"] = new AttributeInfo(typeof(int), "TM_LENGTH", "12", false, false, true, false);
			attrsInfo["IntValue"] = new AttributeInfo(typeof(int), "LONG_VALUE", "25", false, false, true, false);
			attrsInfo["StringValue"] = new AttributeInfo(typeof(string), "STRING_VALUE", "26", false, false, true, false);
			// VoidValueEx is the only entry with the third flag false, and the indexer setter has
			// no branch for it, so it can only be set through its protected property.
			attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);
			attrsInfo["DeltaValue"] = new AttributeInfo(typeof(byte[]), "VOID_DELTA_VALUE", "41", false, false, true, false);
			// StateValue is the one entry bound to StatusCodec, which is why CustomPackagers
			// registers that codec and why its getter parses on demand.
			attrsInfo["StateValue"] = new CodecAttributeInfo<Reporting.Protocols.Internal.StatusCodec>(typeof(IStatisticStatus), "VOID_VALUE", "27", false, false, true, false);
		}

		/// <summary>
		/// Leaves Tag, StringValue, DeltaValue and StateValue unset, so their getters return the
		/// NullValues default until they are assigned.
		/// </summary>
		public EventInfoData(int timestamp, int intervalLength, int intValue)
			: this()
		{
			this.properties["Timestamp"] = timestamp;
			this.properties["IntervalLength"] = intervalLength;
			this.properties["IntValue"] = intValue;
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
				// An absent key returns the NullValues default for int rather than throwing; a
				// stored 0 and a missing field read the same here, and only Contains tells them
				// apart.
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

		/// <summary>Provides details of a particular statistical value in a serialized byte array.</summary>
		/// <remarks>
		/// <dl>
		/// <dt>Type:</dt><dd>Array of bytes</dd>
		/// <dt>Default Value:</dt><dd>null</dd>
		/// <dt>Valid Values:</dt><dd>Any byte array</dd>
		/// </dl>
		/// </remarks>
		public sealed override byte[] DeltaValue
		{
			get
			{
				if(this.properties.Contains("DeltaValue"))
					return (byte[]) this.properties["DeltaValue"];
				return (byte[]) NullValues.GetDefault(typeof (byte[]));
			}
			set { this.properties["DeltaValue"] = value; }
		}

		/// <summary>Details of a particular statistical status value.</summary>
		/// <remarks>
		/// <dl>
		/// <dt>Type:</dt><dd><see cref="IStatisticStatus">Torravan.Platform.Reporting.Protocols.StatServer.IStatisticStatus</see></dd>
		/// <dt>Default Value:</dt><dd>null</dd>
		/// <dt>Valid Values:</dt><dd>Any value of <see cref="IStatisticStatus">Torravan.Platform.Reporting.Protocols.StatServer.IStatisticStatus</see></dd>
		/// </dl>
		/// </remarks>
		public sealed override IStatisticStatus StateValue
		{
			get
			{
				// Parses only once: after the first read the key is in the table, so later reads
				// skip the parser, and a value assigned first is never overwritten by wire data.
				if (this.lazyParser.HasAttribute("StateValue") && !this.properties.Contains("StateValue")) {
					this.lazyParser.Parse("StateValue");
				}
				if(this.properties.Contains("StateValue"))
					return (IStatisticStatus) this.properties["StateValue"];
				// If the encoding has no StateValue, or parsing adds no entry, the NullValues
				// default is returned.
				return (IStatisticStatus) NullValues.GetDefault(typeof (IStatisticStatus));
			}
			set { this.properties["StateValue"] = value; }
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
				// Built on first use and then kept, so the codec list is made once per instance.
				if (this.packagers == null)
				{
					this.packagers = new ArrayList();
					// StateValue is encoded with StatusCodec, so that codec has to be in this
					// list.
					this.packagers.Add(new StatusCodec());
				}
				return this.packagers;
			}
		}

		public object RetrieveReference()
		{
			// Tells an absent reference apart from a stored 0: only a value that was really set is
			// returned, boxed.
			if (!this.properties.Contains("ReferenceId"))
				return null;
			else 
				return this.ReferenceId;
		}

		public void UpdateReference(object reference)
		{
			// A null reference leaves the stored ReferenceId as it is; any other value must be a
			// boxed int, or the cast throws.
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
				// An unknown name, or one the parser fills nothing for, reads as null from the
				// table; no NullValues default is applied here, unlike the typed getters.
				return this.properties[name];
			}
			set
			{

				// The comparison is ordinal and case-sensitive, and each cast throws for a value
				// of the wrong type before anything is stored.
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
				if (string.Compare("DeltaValue", name) == 0)
				{
					this.properties[name] = (byte[]) value;
					return;
				}
				// A name not matched above, VoidValueEx among them, falls through and is ignored
				// without any error.
				if (string.Compare("StateValue", name) == 0)
				{
					this.properties[name] = (IStatisticStatus) value;
					return;
				}
			}
		}
		public sealed override bool Contains(string name)
		{
			// True for fields still encoded and not yet parsed, so true here does not mean the key
			// is in Properties yet.
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		public sealed override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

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
	/// <summary>Notifies a client that Stat Server has closed an open statistical time interval subscription.</summary>
	/// <remarks>
	/// <para><p>This message tells the client that Stat Server has closed an open statistical time interval subscription.</p><p>Use this message to notify a client that statistical information collection for a time interval has ended for one of the following reasons: <list class="bullet"><listItem><p>Stat Server has collected all statistical information for a defined time interval.</p></listItem><listItem><p>The statistical value definition has changed and Stat Server can no longer provide accurate information about the statistical value in the open interval.</p></listItem><listItem><p>A client has canceled a statistical time interval subscription using <see cref="RequestCloseStatistic">Torravan.Platform.Reporting.Protocols.StatServer.Requests.RequestCloseStatistic</see>.</p></listItem></list></p><p>Once a client receives this message, information about a particular statistical value for a specified time interval is no longer maintained by and available from Stat Server.</p></para>
	/// <para><p><h4>Reaction to This Message</h4>Displays information in the applicable application window.</p></para>
	/// <para><p><h4>Availability</h4>Stat Server</p></para>
	/// <para><p><h4>Functional Area</h4>Statistics Events and Messages</p></para>
	/// <para><p><h4>Classification</h4>Data</p></para>
	/// </remarks>
	[Serializable]
	internal sealed class EventStatisticClosedData : EventStatisticClosed, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		// Attribute info table
		private readonly static Hashtable attrsInfo;

		// Lazy parser
		private	readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Gives outside code the parser behind the lazy indexer reads.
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
		/// Every constructor chains here, so the lazy parser exists before the indexer can use it.
		/// </summary>
		public EventStatisticClosedData()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Sets every field the indexer can set except ReferenceId, which comes through
		/// UpdateReference.
		/// </summary>
		public EventStatisticClosedData(int tag, int timestamp, int intervalLength, int intValue, string stringValue)
			: this()
		{
			this.properties["Tag"] = tag;
			this.properties["Timestamp"] = timestamp;
			this.properties["IntervalLength"] = intervalLength;
			this.properties["IntValue"] = intValue;
			this.properties["StringValue"] = stringValue;
		}

		static EventStatisticClosedData()
		{
			attrsInfo = new Hashtable();
			// Keyed by property name, each entry pairs the .NET type with a wire name and a
			// numeric tag; unlike the other events there is no codec-backed field, so nothing
			// needs a custom codec.
			attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "REQ_ID", "2", false, false, true, false);
			attrsInfo["Tag"] = new AttributeInfo(typeof(int), "USER_REQ_ID", "3", false, false, true, false);
			attrsInfo["Timestamp"] = new AttributeInfo(typeof(int), "TM_SERVER", "24", false, false, true, false);
			attrsInfo["IntervalLength"] = new AttributeInfo(typeof(int), "TM_LENGTH", "12", false, false, true, false);
			attrsInfo["IntValue"] = new AttributeInfo(typeof(int), "LONG_VALUE", "25", false, false, true, false);
			attrsInfo["StringValue"] = new AttributeInfo(typeof(string), "STRING_VALUE", "26", false, false, true, false);
			// VoidValueEx is the only entry with the third flag false and has no indexer branch,
			// so it is set only through its protected property.
			attrsInfo["VoidValueEx"] = new AttributeInfo(typeof(byte[]), "XAB_VOID_VALUE_EX", "65", false, false, false, false);
		}

		/// <summary>
		/// Tag and StringValue are left unset and read as their NullValues defaults.
		/// </summary>
		public EventStatisticClosedData(int timestamp, int intervalLength, int intValue)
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
				// A missing key gives the NullValues default for int, so a stored 0 and an absent
				// field read the same; RetrieveReference separates them.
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
				// Always empty, since no field here needs a custom codec; it is still made on
				// demand and kept, so callers never see null.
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
				// A name that is neither stored nor parsed reads as null, with no NullValues
				// default.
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
			}
		}
		public sealed override bool Contains(string name)
		{
			// Also true for fields still encoded and not yet parsed.
			return this.properties.Contains(name) || this.lazyParser.HasAttribute(name);
		}

		public sealed override string ToString(bool hide, bool truncate)
		{
			return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

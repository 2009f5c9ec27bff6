/*
 * Stores a stat server event's attribute values in a per-instance dictionary keyed by name, with a
 * static table of seven attribute descriptions. The typed property overrides use only that
 * dictionary. The string indexer and Contains also consult a CodecLazyParser created by the
 * parameterless constructor, and the indexer asks the parser to parse a name before it returns the
 * value. Further members set the endpoint, protocol description and protocol id on inherited
 * fields, and expose ReferenceId as a nullable object.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

#pragma warning disable 1591

namespace Torravan.Platform.Reporting.Protocols.StatServer.Events
{
	[Serializable]
	internal sealed class EventStatisticInvalidData : EventStatisticInvalid, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static and shared by every instance; its keys are the same strings used as keys in
		/// properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Created in the parameterless constructor, which the other constructors chain to, so it
		/// is never null.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		private ArrayList packagers;

	    #region Constructors

		static EventStatisticInvalidData()
		{
			attrsInfo = new Hashtable();
			attrsInfo[ "ReferenceId" ] = new AttributeInfo( typeof(int), "REQ_ID","2", false, false, true, false);		
			attrsInfo[ "Tag" ] = new AttributeInfo( typeof(int), "USER_REQ_ID","3", false, false, true, false);		
			attrsInfo[ "Timestamp" ] = new AttributeInfo( typeof(int), "TM_SERVER","24", false, false, true, false);		
			attrsInfo[ "IntervalLength" ] = new AttributeInfo( typeof(int), "TM_LENGTH","12", false, false, true, false);		
			attrsInfo[ "IntValue" ] = new AttributeInfo( typeof(int), "LONG_VALUE","25", false, false, true, false);		
			attrsInfo[ "StringValue" ] = new AttributeInfo( typeof(string), "STRING_VALUE","26", false, false, true, false);		
			attrsInfo[ "VoidValueEx" ] = new AttributeInfo( typeof(byte[]), "XAB_VOID_VALUE_EX","65", false, false, false, false);
		}

		public EventStatisticInvalidData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		public EventStatisticInvalidData(int tag, int timestamp, int intervalLength, int intValue, string stringValue) : this()
		{
			properties[ "Tag" ] = tag;
			properties[ "Timestamp" ] = timestamp;
			properties[ "IntervalLength" ] = intervalLength;
			properties[ "IntValue" ] = intValue;
			properties[ "StringValue" ] = stringValue;
		}

		/// <summary>
		/// Tag and StringValue stay unset, so their getters return the NullValues default.
		/// </summary>
		public EventStatisticInvalidData(int timestamp, int intervalLength, int intValue) : this()
		{
			properties[ "Timestamp" ] = timestamp;
			properties[ "IntervalLength" ] = intervalLength;
			properties[ "IntValue" ] = intValue;
		}
		#endregion
		#region Properties

		/// <summary>
		/// Typed getters never call lazyParser; an attribute the parser has not yet stored reads as
		/// the default here.
		/// </summary>
		public override int ReferenceId
		{
			get
			{
				if ( properties.Contains("ReferenceId") )
				{
					return (int)properties[ "ReferenceId" ];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "ReferenceId" ] = value;
			}
		}

		public override int Tag
		{
			get
			{
				if ( properties.Contains("Tag") )
				{
					return (int)properties[ "Tag" ];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "Tag" ] = value;
			}
		}

		public override int Timestamp
		{
			get
			{
				if ( properties.Contains("Timestamp") )
				{
					return (int)properties[ "Timestamp" ];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "Timestamp" ] = value;
			}
		}

		public override int IntervalLength
		{
			get
			{
				if ( properties.Contains("IntervalLength") )
				{
					return (int)properties[ "IntervalLength" ];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "IntervalLength" ] = value;
			}
		}

		public override int IntValue
		{
			get
			{
				if ( properties.Contains("IntValue") )
				{
					return (int)properties[ "IntValue" ];
				}
				else
				{
					return (int)NullValues.GetDefault(typeof(int));
				}
			}
			set
			{
				properties[ "IntValue" ] = value;
			}
		}

		public override string StringValue
		{
			get
			{
				if ( properties.Contains("StringValue") )
				{
					return (string)properties[ "StringValue" ];
				}
				else
				{
					return (string)NullValues.GetDefault(typeof(string));
				}
			}
			set
			{
				properties[ "StringValue" ] = value;
			}
		}

		/// <summary>
		/// The indexer setter has no branch for this attribute, so it is stored only through this
		/// setter or through Properties.
		/// </summary>
		protected override byte[] VoidValueEx
		{
			get
			{
				if ( properties.Contains("VoidValueEx") )
				{
					return (byte[])properties[ "VoidValueEx" ];
				}
				else
				{
					return (byte[])NullValues.GetDefault(typeof(byte[]));
				}
			}
			set
			{
				properties[ "VoidValueEx" ] = value;
			}
		}
		#endregion

		public string GetEnumDescription(Type enumType, int val)
		{
			return StatServerEnumDescription.GetDescription(enumType, val);
		}
		#region IMessage interface impl
		public IDictionary Properties
		{
			get { return properties; }
		}

		public IDictionary AttrsInfo
		{
			get { return attrsInfo; }
		}
		#endregion IMessage interface impl

		#region IEndpointSupport

		/// <summary>
		/// Reads through the base Endpoint property but writes the inherited end_point field.
		/// </summary>
		Endpoint IEndpointSupport.Endpoint
		{
			get { return base.Endpoint; }
			set { end_point = value; }
		}

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
			this.protId = prot_id;
		}
		#endregion

		#region ICustomizableProtocol Members

		/// <summary>
		/// Created on the first read and then reused, so callers add to this list rather than
		/// replace it.
		/// </summary>
		public IList CustomPackagers
		{
			get
			{
				if (packagers == null)
				{
					packagers = new ArrayList();
				}

				return packagers;
			}
		}

		#endregion

		/// <summary>
		/// Null means no ReferenceId is stored, which is different from a stored value equal to the
		/// default.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;

			return ReferenceId;
		}

		/// <summary>
		/// Null is ignored; a value that is not a boxed int throws InvalidCastException.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			// Returns a stored value at once; otherwise it asks the parser to parse the name and
			// reads properties again. If nothing was stored, the result is null, since
			// HybridDictionary returns null for a missing key.
			get
			{
				if (properties.Contains(name))
				{
					return properties[ name ];
				}
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}
				return properties[name];
			}
			// The casts throw InvalidCastException on a mismatched type and NullReferenceException
			// on null for an int attribute; names with no branch store nothing.
			set
			{
				if (String.Compare(name, "ReferenceId") == 0)
				{
					properties[ name ] = (int)value;
				}
				else
				if (String.Compare(name, "Tag") == 0)
				{
					properties[ name ] = (int)value;
				}
				else
				if (String.Compare(name, "Timestamp") == 0)
				{
					properties[ name ] = (int)value;
				}
				else
				if (String.Compare(name, "IntervalLength") == 0)
				{
					properties[ name ] = (int)value;
				}
				else
				if (String.Compare(name, "IntValue") == 0)
				{
					properties[ name ] = (int)value;
				}
				else
				if (String.Compare(name, "StringValue") == 0)
				{
					properties[ name ] = (string)value;
				}
			}
		}

		/// <summary>
		/// True as soon as the parser reports the attribute, even before it has been parsed.
		/// </summary>
		public override bool Contains(string name)
		{
			return properties.Contains(name) || lazyParser.HasAttribute(name);
		}

		public override string ToString(bool hide, bool truncate) 
		{ 
			return ToStringHelper.ToString(this, hide, truncate);
		} 
	}
 }

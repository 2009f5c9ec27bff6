/*
 * Stores a stat server event's attribute values in a per-instance dictionary keyed by attribute
 * name, with a static table giving each name's type, protocol name and code. The typed property
 * overrides read and write that dictionary directly. The string indexer and Contains also ask a
 * CodecLazyParser, created by the parameterless constructor, for attributes not yet stored.
 * Further members set the endpoint, protocol description and protocol id on inherited fields, and
 * expose ReferenceId as a nullable object. Every other constructor chains to the parameterless
 * one, so the parser exists before any value is stored.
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
	internal sealed class EventRegisteredData : EventRegistered, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Shared by every instance and filled once by the static constructor. Its keys must match
		/// the strings used as keys in properties, because both are looked up by the same attribute
		/// name.
		/// </summary>
		private static readonly Hashtable attrsInfo;

		/// <summary>
		/// Holds only the attributes that have been set or parsed; a missing key is what the typed
		/// getters treat as unset.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();

		/// <summary>
		/// Built with this object as owner; consulted by the indexer and Contains for attributes
		/// missing from properties.
		/// </summary>
		private readonly CodecLazyParser lazyParser;
		public CodecLazyParser LazyParser
		{
			get { return lazyParser; }
		}
		private ArrayList packagers;

	    #region Constructors

		static EventRegisteredData()
		{
			attrsInfo = new Hashtable();
			attrsInfo[ "ReferenceId" ] = new AttributeInfo( typeof(int), "REQ_ID","2", false, false, true, false);		
			attrsInfo[ "Tag" ] = new AttributeInfo( typeof(int), "USER_REQ_ID","3", false, false, true, false);		
			attrsInfo[ "Timestamp" ] = new AttributeInfo( typeof(int), "TM_SERVER","24", false, false, true, false);		
			attrsInfo[ "IntervalLength" ] = new AttributeInfo( typeof(int), "TM_LENGTH","12", false, false, true, false);		
			attrsInfo[ "IntValue" ] = new AttributeInfo( typeof(int), "LONG_VALUE","25", false, false, true, false);		
			attrsInfo[ "StringValue" ] = new AttributeInfo( typeof(string), "STRING_VALUE","26", false, false, true, false);		
			attrsInfo[ "VoidValueEx" ] = new AttributeInfo( typeof(byte[]), "XAB_VOID_VALUE_EX","65", false, false, false, false);		
			attrsInfo[ "ServerVersionInfo" ] = new AttributeInfo( typeof(byte[]), "SERVER_VERSION_INFO", "56", false, false, true, false);		
			attrsInfo[ "ServerCapabilities" ] = new AttributeInfo( typeof(byte[]), "XAB_SERVER_CAPABILITIES","75", false, false, false, false);		
			attrsInfo[ "ClusterInfo" ] = new AttributeInfo( typeof(byte[]), "XAB_CLUSTER_INFO","83", false, false, false, false);		
			attrsInfo[ "ClusterProfileStattypes" ] = new AttributeInfo( typeof(byte[]), "XAB_CLUSTER_PROFILE_STATTYPES","85", false, false, false, false);
		}

		public EventRegisteredData()
		{
			lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// ReferenceId is left unset here, so RetrieveReference returns null until it is assigned.
		/// </summary>
		public EventRegisteredData(int tag, int timestamp, int intervalLength, int intValue, string stringValue, byte[] serverVersionInfo) : this()
		{
			properties[ "Tag" ] = tag;
			properties[ "Timestamp" ] = timestamp;
			properties[ "IntervalLength" ] = intervalLength;
			properties[ "IntValue" ] = intValue;
			properties[ "StringValue" ] = stringValue;
			properties[ "ServerVersionInfo" ] = serverVersionInfo;
		}

		/// <summary>
		/// Leaves Tag, StringValue and ServerVersionInfo unset too, so their getters return the
		/// NullValues default.
		/// </summary>
		public EventRegisteredData(int timestamp, int intervalLength, int intValue) : this()
		{
			properties[ "Timestamp" ] = timestamp;
			properties[ "IntervalLength" ] = intervalLength;
			properties[ "IntValue" ] = intValue;
		}
		#endregion
		#region Properties

		/// <summary>
		/// The typed getters look only in properties and never call lazyParser, so an attribute the
		/// parser has not yet stored reads as the NullValues default here, while the indexer would
		/// first try to parse it.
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
		/// The string indexer setter has no branch for this attribute, nor for ServerCapabilities,
		/// ClusterInfo or ClusterProfileStattypes, so these four are stored only through their own
		/// setters or through Properties.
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

		public override byte[] ServerVersionInfo
		{
			get
			{
				if ( properties.Contains("ServerVersionInfo") )
				{
					return (byte[])properties[ "ServerVersionInfo" ];
				}
				else
				{
					return (byte[])NullValues.GetDefault(typeof(byte[]));
				}
			}
			set
			{
				properties[ "ServerVersionInfo" ] = value;
			}
		}

		protected override byte[] ServerCapabilities
		{
			get
			{
				if ( properties.Contains("ServerCapabilities") )
				{
					return (byte[])properties[ "ServerCapabilities" ];
				}
				else
				{
					return (byte[])NullValues.GetDefault(typeof(byte[]));
				}
			}
			set
			{
				properties[ "ServerCapabilities" ] = value;
			}
		}

		protected override byte[] ClusterInfo
		{
			get
			{
				if ( properties.Contains("ClusterInfo") )
				{
					return (byte[])properties[ "ClusterInfo" ];
				}
				else
				{
					return (byte[])NullValues.GetDefault(typeof(byte[]));
				}
			}
			set
			{
				properties[ "ClusterInfo" ] = value;
			}
		}

		protected override byte[] ClusterProfileStattypes
		{
			get
			{
				if ( properties.Contains("ClusterProfileStattypes") )
				{
					return (byte[])properties[ "ClusterProfileStattypes" ];
				}
				else
				{
					return (byte[])NullValues.GetDefault(typeof(byte[]));
				}
			}
			set
			{
				properties[ "ClusterProfileStattypes" ] = value;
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
		/// Reads through the base Endpoint property but writes the inherited end_point field
		/// directly.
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
		/// Created on the first read and the same list is returned afterwards, so callers add
		/// packagers to it rather than replace it.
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
		/// Null means no ReferenceId is stored, which keeps an unset reference apart from a stored
		/// value equal to the int default.
		/// </summary>
		public object RetrieveReference()
		{
			if (!properties.Contains("ReferenceId"))
				return null;

			return ReferenceId;
		}

		/// <summary>
		/// A null reference leaves ReferenceId as it is; any object that is not a boxed int throws
		/// InvalidCastException when unboxed.
		/// </summary>
		public void UpdateReference(object reference)
		{
			if (reference == null)
				return;

			ReferenceId = (int)reference;
		}

		public override object this[string name]
		{
			// Checks properties first, then asks lazyParser to parse the name, then reads
			// properties again. A value comes back only if parsing stored one there; otherwise the
			// result is null, because HybridDictionary returns null for a missing key. Example:
			// after the three-int constructor, with no parser data, this["Tag"] is null while Tag
			// returns the default.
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
			// Each value is cast to the attribute's type before it is stored, so a wrongly typed
			// value throws InvalidCastException, and null for an int attribute throws
			// NullReferenceException. Names with no branch store nothing.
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
				else
				if (String.Compare(name, "ServerVersionInfo") == 0)
				{
					properties[ name ] = (byte[])value;
				}
			}
		}

		/// <summary>
		/// Can be true before parsing has happened, because the parser's report alone is enough.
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

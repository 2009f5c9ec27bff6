/*
 * Holds a request that reserves an agent on a DN with a priority, keeping values in a per-instance
 * dictionary keyed by property name. ThisDN, Priority, AgentID, Place and Timeout read that
 * dictionary directly. Reasons and Extensions first let the lazy parser decode the attribute when
 * the parser has it and nothing is stored yet. The string indexer and the Properties dictionary
 * expose the same storage, and the static attrsInfo table lists the eight supported attributes,
 * with codec-backed entries for the two key-value collections.
 */
using System;
using System.Resources;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Special
{
	/// <summary>
	/// Reserves an agent.
    /// 
	/// </summary>
	[Serializable]
    sealed class RequestReserveAgentData : RequestReserveAgent, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor and shared by every instance; its keys are the
		/// property names used in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// A stored null still counts as present, which matters for Contains, RetrieveReference and
		/// the lazy getters.
		/// </summary>
		private readonly IDictionary properties = new HybridDictionary();
		private ArrayList packagers;

		public CodecLazyParser LazyParser
		{
			get { return this.lazyParser; }
		}

		public string GetEnumDescription(Type enumType, int val)
		{
		     return TServerEnumDescription.GetDescription(enumType, val);
		}

		public RequestReserveAgentData()
		{
			// The only place lazyParser is assigned; both other constructors chain here so it is
			// set before any property is read.
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all seven arguments even when null, so each of those names counts as present and
		/// Reasons and Extensions won't be parsed later. ReferenceID isn't set here.
		/// </summary>
		public RequestReserveAgentData(string thisDN, int priority, string agentID, string place, int timeout, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			properties["ThisDN"] = thisDN;
			properties["Priority"] = priority;
			properties["AgentID"] = agentID;
			properties["Place"] = place;
			properties["Timeout"] = timeout;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}


		static RequestReserveAgentData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["Priority"] = new AttributeInfo(typeof(Int32), "AttributePriority", "93", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(String), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo(typeof(String), "AttributePlace", "92", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof(Int32), "AttributeTimeout", "42", false, false, true, false);
			// The two key-value collections use a codec entry; the other six attributes use plain
			// AttributeInfo.
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}

		/// <summary>
		/// Sets only ThisDN and Priority; everything else reads as its NullValues default until set
		/// or parsed.
		/// </summary>
		public RequestReserveAgentData(string thisDN, int priority):this()
		{
			properties["ThisDN"] = thisDN;
			properties["Priority"] = priority;
		}


		/// <summary>
		/// Client request's reference ID
		/// 
		/// see also <seealso cref="Torravan.Platform.Commons.Protocols.IMessage.ReferenceId"/>
		/// </summary>
		public override int ReferenceID
		{
			get
			{
				// A missing key yields null from the dictionary, so presence is checked before
				// unboxing to Int32.
				if (properties.Contains("ReferenceID"))
				{
					return (Int32)properties["ReferenceID"];
				}
                return (Int32)NullValues.GetDefault(typeof(int));

			}
			set
			{
				properties["ReferenceID"] = value;
			}
		}

		/// <summary>
		/// Number on which to initiate the request
		/// </summary>
		public override string ThisDN
		{
			get
			{
				if (properties.Contains("ThisDN"))
				{
					return (String)properties["ThisDN"];
				}
                return (string)NullValues.GetDefault(typeof(string));

			}
			set
			{
				properties["ThisDN"] = value;
			}
		}

		/// <summary>
		/// priority of the reservation
		/// </summary>
		public override int Priority
		{
			get
			{
				if (properties.Contains("Priority"))
				{
					return (Int32)properties["Priority"];
				}
                return (Int32)NullValues.GetDefault(typeof(int));

			}
			set
			{
				properties["Priority"] = value;
			}
		}

		/// <summary>
		/// Any arbitrary string acceptable by the Routers used by an application
		/// </summary>
		public override string AgentID
		{
			get
			{
				if (properties.Contains("AgentID"))
				{
					return (String)properties["AgentID"];
				}
                return (string)NullValues.GetDefault(typeof(string));

			}
			set
			{
				properties["AgentID"] = value;
			}
		}

		/// <summary>
		/// place assigned to the agent at the time of the reservation
		/// </summary>
		public override string Place
		{
			get
			{
				if (properties.Contains("Place"))
				{
					return (String)properties["Place"];
				}
                return (string)NullValues.GetDefault(typeof(string));

			}
			set
			{
				properties["Place"] = value;
			}
		}

		/// <summary>
		/// how long to wait for notification that the request was successful (in seconds)
		/// </summary>
		public override int Timeout
		{
			get
			{
				if (properties.Contains("Timeout"))
				{
					return (Int32)properties["Timeout"];
				}
                return (Int32)NullValues.GetDefault(typeof(int));

			}
			set
			{
				properties["Timeout"] = value;
			}
		}

		/// <summary>
		/// optional parameters specified by reservation requestor
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				// Parses only on a read where the parser has Reasons and nothing is stored, so a
				// value set locally always wins over the parsed one.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}

				// Rechecked after parsing because Parse may store nothing; then the NullValues
				// default is returned.
				if (properties.Contains("Reasons"))
				{
					return (KeyValueCollection)properties["Reasons"];
				}
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));

			}
			set
			{
				properties["Reasons"] = value;
			}
		}

		/// <summary>
		/// optional parameters that describe the requestor or other directions for handling the request
		/// </summary>
		public override KeyValueCollection Extensions
		{
			get
			{
				if (lazyParser.HasAttribute("Extensions") && !properties.Contains("Extensions"))
				{
					lazyParser.Parse("Extensions");
				}

				if (properties.Contains("Extensions"))
				{
					return (KeyValueCollection)properties["Extensions"];
				}
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));

			}
			set
			{
				properties["Extensions"] = value;
			}
		}


		/// <summary>
		/// Provides access to a user-defined communication property.
		/// 
		/// see also <seealso cref="IMessage.GetProperty"/>
		/// </summary>
		public override object this[string name]
		{
			get
			{
				if (properties.Contains(name))
				{
					return properties[name];
				} 
				// Unlike the typed scalar getters, this path parses any name the parser holds,
				// including ThisDN or Timeout.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}

				// Null comes back both for unknown names and when parsing stored nothing.
				return properties[name];
			}
			set
			{
				// Names are matched exactly and case-sensitively and cast to their declared types;
				// unknown names are ignored without error and a mistyped value throws on the cast.
				if ( 0 == String.Compare(name, "ReferenceID" ))
				{
					properties[name] = (Int32)value;
					return;
				}
				if ( 0 == String.Compare(name, "ThisDN" ))
				{
					properties[name] = (String)value;
					return;
				}
				if ( 0 == String.Compare(name, "Priority" ))
				{
					properties[name] = (Int32)value;
					return;
				}
				if ( 0 == String.Compare(name, "AgentID" ))
				{
					properties[name] = (String)value;
					return;
				}
				if ( 0 == String.Compare(name, "Place" ))
				{
					properties[name] = (String)value;
					return;
				}
				if ( 0 == String.Compare(name, "Timeout" ))
				{
					properties[name] = (Int32)value;
					return;
				}
				if ( 0 == String.Compare(name, "Reasons" ))
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if ( 0 == String.Compare(name, "Extensions" ))
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}
		

		/// <summary>
		/// Provides access to the message properties.
		/// </summary>
		public IDictionary Properties
		{
			get
			{
				// Returns the live dictionary, so writes through it change this message and skip
				// the casts the indexer setter applies.
				return (this.properties);
			}
		}

		/// <summary>
		/// Provides access to the message properties.
		/// 
		/// see also <seealso cref="IMessage.GetProperty"/>
		/// </summary>
		public override bool Contains(string name)
		{
	    	// No parsing happens here; a name the parser holds is reported present before it is
	    	// decoded.
	    	return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}
				
		public override string ToString(bool hide, bool truncate)
		{
		    return ToStringHelper.ToString(this, hide, truncate);
		}

				
		/// <summary>
		/// Provides all supported attributes.
		/// </summary>
		public IDictionary AttrsInfo
		{
		    get
		    {
		    	return attrsInfo;
		    }
		}

		Endpoint IEndpointSupport.Endpoint { get { return this.Endpoint; } set { this.end_point = value; } }


		public void SetProtocolDescription(ProtocolDescription pd)
		{
			this.protocolDescr = pd;
		}

		public void SetProtocolId(int prot_id)
		{
		   this.protId = prot_id;
		}

		public IList CustomPackagers
		{
		    get
		    {
		        return packagers;
		    }
		}


        public object RetrieveReference()
		{
			// Returns null instead of the NullValues default when ReferenceID was never stored, so
			// an unset reference stays distinguishable.
			if (!properties.Contains("ReferenceID")) return null;
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
		    // A null reference is ignored and leaves ReferenceID unchanged; a non-int value fails
		    // the unboxing cast.
		    if (reference == null) return;

			ReferenceID = (int) reference;
		}

	}
}

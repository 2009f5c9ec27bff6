/*
 * Holds a request that reserves an agent and a place and asks for an access number, keeping every
 * value in a per-instance dictionary keyed by property name. Scalar properties such as Location,
 * ThisDN and Timeout read that dictionary directly. ConnID, UserData, Reasons and Extensions first
 * ask the lazy parser to decode the attribute when the parser has it but nothing is stored yet.
 * The string indexer reaches the same dictionary, so typed and by-name access see the same value.
 * The static attrsInfo table maps each property name to its attribute description, with
 * codec-backed entries for exactly the four lazily parsed properties.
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
	/// Reserves an agent with Place and the access number
    /// 
	/// </summary>
	[Serializable]
    sealed class RequestReserveAgentAndGetAccessNumberData : RequestReserveAgentAndGetAccessNumber, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Static, built once in the static constructor and shared by all instances of this class.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// A key counts as set even when its stored value is null, which the full constructor can
		/// produce.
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

		public RequestReserveAgentAndGetAccessNumberData()
		{
			// Assigned only here; every other constructor chains to this one so the parser is
			// never null when a getter or Contains uses it.
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Stores all twelve arguments, including null strings and collections, so each of those
		/// names counts as present afterwards and lazy parsing is skipped for them. ReferenceID is
		/// not among them, so RetrieveReference returns null until it is set.
		/// </summary>
		public RequestReserveAgentAndGetAccessNumberData(string location, string thisDN, string agentID, string place, string otherDN, int timeout, int priority, ConnectionId connID, XRouteType xRouteType, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions):this()
		{
			properties["Location"] = location;
			properties["ThisDN"] = thisDN;
			properties["AgentID"] = agentID;
			properties["Place"] = place;
			properties["OtherDN"] = otherDN;
			properties["Timeout"] = timeout;
			properties["Priority"] = priority;
			properties["ConnID"] = connID;
			properties["XRouteType"] = xRouteType;
			properties["UserData"] = userData;
			properties["Reasons"] = reasons;
			properties["Extensions"] = extensions;
		}


		static RequestReserveAgentAndGetAccessNumberData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["Location"] = new AttributeInfo(typeof(String), "AttributeLocation", "69", false, false, true, false);
			attrsInfo["ThisDN"] = new AttributeInfo(typeof(String), "AttributeThisDN", "20", false, false, true, false);
			attrsInfo["AgentID"] = new AttributeInfo(typeof(String), "AttributeAgentID", "14", false, false, true, false);
			attrsInfo["Place"] = new AttributeInfo(typeof(String), "AttributePlace", "92", false, false, true, false);
			attrsInfo["OtherDN"] = new AttributeInfo(typeof(String), "AttributeOtherDN", "24", false, false, true, false);
			attrsInfo["Timeout"] = new AttributeInfo(typeof(Int32), "AttributeTimeout", "42", false, false, true, false);
			attrsInfo["Priority"] = new AttributeInfo(typeof(Int32), "AttributePriority", "93", false, false, true, false);
			// Codec-backed entries carry a codec type for values that aren't plain strings, ints
			// or enums; these are the same four properties whose getters parse lazily.
			attrsInfo["ConnID"] = new CodecAttributeInfo<Torravan.Platform.Voice.Protocols.Internal.ConnectionIdCodec>(typeof(ConnectionId), "AttributeConnID", "9", false, false, true, false);
			attrsInfo["XRouteType"] = new AttributeInfo(typeof(XRouteType), "AttributeXRouteType", "89", false, false, true, false);
			attrsInfo["UserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeUserData", "51", false, false, true, false);
			attrsInfo["Reasons"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeReasons", "17", false, false, true, false);
			attrsInfo["Extensions"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "AttributeExtensions", "53", false, false, true, false);
		}

		/// <summary>
		/// Sets only Location; every other property reads as its NullValues default until it is set
		/// or parsed.
		/// </summary>
		public RequestReserveAgentAndGetAccessNumberData(string location):this()
		{
			properties["Location"] = location;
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
		/// Location where to where the call should be routed
		/// </summary>
		public override string Location
		{
			get
			{
				// Not lazily parsed: a Location known only to the parser isn't returned here,
				// though reading it through the indexer would parse it.
				if (properties.Contains("Location"))
				{
					return (String)properties["Location"];
				}
                return (string)NullValues.GetDefault(typeof(string));

			}
			set
			{
				properties["Location"] = value;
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
		/// Any arbitrary string acceptable by the Routers used by an aplication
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
		/// The number of the agent invoking the request
		/// </summary>
		public override string OtherDN
		{
			get
			{
				if (properties.Contains("OtherDN"))
				{
					return (String)properties["OtherDN"];
				}
                return (string)NullValues.GetDefault(typeof(string));

			}
			set
			{
				properties["OtherDN"] = value;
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
		/// ConnID generated by T-Server and used in failed requests
		/// </summary>
		public override ConnectionId ConnID
		{
			get
			{
				// Parses only when the parser has ConnID and nothing is stored yet, so a value
				// from the setter or a constructor is never replaced by parsing.
				if (lazyParser.HasAttribute("ConnID") && !properties.Contains("ConnID"))
				{
					lazyParser.Parse("ConnID");
				}

				// Checked again after parsing because Parse may not have stored a value; in that
				// case the NullValues default is returned.
				if (properties.Contains("ConnID"))
				{
					return (ConnectionId)properties["ConnID"];
				}
                return (ConnectionId)NullValues.GetDefault(typeof(ConnectionId));

			}
			set
			{
				properties["ConnID"] = value;
			}
		}

		/// <summary>
		/// Distribution algorithm for Routers to use for this request.
		/// </summary>
		public override XRouteType XRouteType
		{
			get
			{
				if (properties.Contains("XRouteType"))
				{
					return (XRouteType)properties["XRouteType"];
				}
                return (XRouteType)NullValues.GetDefault(typeof(XRouteType));

			}
			set
			{
				properties["XRouteType"] = value;
			}
		}

		/// <summary>
		/// application-specific user data
		/// </summary>
		public override KeyValueCollection UserData
		{
			get
			{
				// Same order as ConnID: parse on first read, then return the stored collection;
				// once the key is stored, later reads skip the parser.
				if (lazyParser.HasAttribute("UserData") && !properties.Contains("UserData"))
				{
					lazyParser.Parse("UserData");
				}

				if (properties.Contains("UserData"))
				{
					return (KeyValueCollection)properties["UserData"];
				}
                return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));

			}
			set
			{
				properties["UserData"] = value;
			}
		}

		/// <summary>
		/// optional parameters specified by requestor
		/// </summary>
		public override KeyValueCollection Reasons
		{
			get
			{
				// A Reasons value set through the setter or constructor, even null, stops the
				// parser from being asked.
				if (lazyParser.HasAttribute("Reasons") && !properties.Contains("Reasons"))
				{
					lazyParser.Parse("Reasons");
				}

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
				// Any stored name is returned at once, including the non-lazy scalars, without
				// asking the parser.
				if (properties.Contains(name))
				{
					return properties[name];
				} 
				// Unlike the typed scalar getters, this path parses any name the parser holds,
				// such as Location or Timeout.
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}

				// If Parse stored nothing, or the name is unknown, HybridDictionary yields null
				// instead of throwing.
				return properties[name];
			}
			set
			{
				// Each branch matches the exact, case-sensitive name and casts to the declared
				// type; unknown names fall through and are ignored, and a value of the wrong type
				// throws on the cast.
				if ( 0 == String.Compare(name, "ReferenceID" ))
				{
					properties[name] = (Int32)value;
					return;
				}
				if ( 0 == String.Compare(name, "Location" ))
				{
					properties[name] = (String)value;
					return;
				}
				if ( 0 == String.Compare(name, "ThisDN" ))
				{
					properties[name] = (String)value;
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
				if ( 0 == String.Compare(name, "OtherDN" ))
				{
					properties[name] = (String)value;
					return;
				}
				if ( 0 == String.Compare(name, "Timeout" ))
				{
					properties[name] = (Int32)value;
					return;
				}
				if ( 0 == String.Compare(name, "Priority" ))
				{
					properties[name] = (Int32)value;
					return;
				}
				if ( 0 == String.Compare(name, "ConnID" ))
				{
					properties[name] = (ConnectionId)value;
					return;
				}
				if ( 0 == String.Compare(name, "XRouteType" ))
				{
					properties[name] = (XRouteType)value;
					return;
				}
				if ( 0 == String.Compare(name, "UserData" ))
				{
					properties[name] = (KeyValueCollection)value;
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
				// Returns the live dictionary, not a copy, so writes through it change the message
				// and skip the type casts done by the indexer setter.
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
	    	// Reports presence without parsing; a name is present if stored or if the parser holds
	    	// it.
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

		/// <summary>
		/// The explicit IEndpointSupport getter reads the inherited Endpoint property, while the
		/// setter writes the inherited end_point field.
		/// </summary>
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
			// Returns null when ReferenceID was never stored, rather than the NullValues default
			// the typed getter would give.
			if (!properties.Contains("ReferenceID")) return null;
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
		    // Ignores null so an absent reference leaves ReferenceID as it was; a non-int value
		    // fails the unboxing cast.
		    if (reference == null) return;

			ReferenceID = (int) reference;
		}

	}
}

/*
 * Holds a request that cancels an earlier access-number request, keeping its values in a
 * per-instance dictionary keyed by property name. The typed properties ReferenceID and
 * XReferenceID and the string indexer all read and write that one dictionary. The static attrsInfo
 * table describes the attributes the message supports. The indexer getter falls back to the lazy
 * parser for names not yet stored, and the reference methods expose ReferenceID through
 * IReferenceable.
 */
using System;
using System.Resources;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Iscc
{
	/// <summary>
	/// Cancels a request requesting an access number across multiple sites
    /// by encapsulating the ReqGetAccessNumber event
    /// 
	/// </summary>
	[Serializable]
    sealed class RequestCancelReqGetAccessNumberData : RequestCancelReqGetAccessNumber, IDataSupport, IEndpointSupport, IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		/// <summary>
		/// Built once in the static constructor and shared by every instance; its keys match the
		/// names used in properties.
		/// </summary>
		private static readonly Hashtable attrsInfo;
		private readonly CodecLazyParser lazyParser;
		/// <summary>
		/// Holds only values that were set or parsed; a missing key is what makes the getters fall
		/// back to the NullValues default.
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

		public RequestCancelReqGetAccessNumberData()
		{
			this.lazyParser = new CodecLazyParser(this);
		}

		/// <summary>
		/// Chains to the parameterless constructor first so lazyParser is assigned before any
		/// member can call it.
		/// </summary>
		public RequestCancelReqGetAccessNumberData(int xReferenceID):this()
		{
			properties["XReferenceID"] = xReferenceID;
		}


		static RequestCancelReqGetAccessNumberData()
		{
			attrsInfo = new Hashtable();
			attrsInfo["ReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeReferenceID", "2", false, false, true, false);
			attrsInfo["XReferenceID"] = new AttributeInfo(typeof(Int32), "AttributeXReferenceID", "91", false, false, true, false);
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
				// Checks presence first because a missing key reads as null, and unboxing null to
				// Int32 would throw.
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
		/// ReferenceID of the request to cancel
		/// 
		/// see also <seealso cref="Torravan.Platform.Commons.Protocols.IMessage.ReferenceId"/>
		/// </summary>
		public override int XReferenceID
		{
			get
			{
				if (properties.Contains("XReferenceID"))
				{
					return (Int32)properties["XReferenceID"];
				}
                return (Int32)NullValues.GetDefault(typeof(int));

			}
			set
			{
				properties["XReferenceID"] = value;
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
				// A stored value is returned without consulting the parser, so a locally set value
				// hides any parsed one.
				if (properties.Contains(name))
				{
					return properties[name];
				} 
				if (lazyParser.HasAttribute(name))
				{
					lazyParser.Parse(name);
				}

				// Relies on Parse having stored the value; if nothing was stored, HybridDictionary
				// returns null for the missing key rather than throwing.
				return properties[name];
			}
			set
			{
				// Only the two known names are stored, each matched exactly and case-sensitively;
				// any other name is ignored without error, and a non-int value fails the cast.
				if ( 0 == String.Compare(name, "ReferenceID" ))
				{
					properties[name] = (Int32)value;
					return;
				}
				if ( 0 == String.Compare(name, "XReferenceID" ))
				{
					properties[name] = (Int32)value;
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
	    	// Counts a name as present when the parser holds it even if it hasn't been parsed yet;
	    	// nothing is parsed here.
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
			// Returns null rather than the default when no ReferenceID was stored, so callers can
			// tell an unset reference apart from a set one.
			if (!properties.Contains("ReferenceID")) return null;
			return ReferenceID;
		}

		public void UpdateReference(object reference)
		{
		    // A null reference leaves ReferenceID unchanged; a non-int value fails the unboxing
		    // cast.
		    if (reference == null) return;

			ReferenceID = (int) reference;
		}

	}
}

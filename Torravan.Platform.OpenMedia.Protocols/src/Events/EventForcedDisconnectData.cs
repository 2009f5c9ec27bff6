using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events
{
	/// <summary>
	/// The forced disconnect event is generated to inform the client application that the Interaction Server is disconnecting it. 
	/// The Interaction Server always provides a reason for such action in the Reason field.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1652:EnableXmlDocumentationOutput", Justification = "Reviewed.")]
    
    [Serializable]
    internal sealed class EventForcedDisconnectData : EventForcedDisconnect, IDataSupport, IEndpointSupport, 
                                                  IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Attributes section

	    /// <summary>
	    /// Shared by every instance, it maps each property name to its wire attribute info and is
	    /// filled once in the static constructor.
	    /// </summary>
	    private static readonly Hashtable attrsInfo;

        private readonly CodecLazyParser lazyParser;

        private ArrayList packagers;

        public CodecLazyParser LazyParser
        {
            get { return lazyParser; }
        }

        public string GetEnumDescription(Type enumType, int val)
        {
	        return InteractionServerEnumDescription.GetDescription(enumType, val);
        }

	    /// <summary>
	    /// Holds every field by property name; a key is absent until it is set or parsed, which is
	    /// how the getters tell "not sent" from a default value.
	    /// </summary>
	    private readonly IDictionary properties = new HybridDictionary();

        public EventForcedDisconnectData() 
        {
            lazyParser = new CodecLazyParser(this);
        }

		public EventForcedDisconnectData( 
			Int32 proxyClientId, 
			ReasonInfo reason, 
			KeyValueCollection extension) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["Reason"] = reason;
			properties["Extension"] = extension;
		}

	    static EventForcedDisconnectData()
	    {
	        attrsInfo = new Hashtable();
	        attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// Reason and Party carry an empty wire name and use a shorter constructor, so they are
			// not described by a numbered wire attribute like the other fields.
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
	    }

        public EventForcedDisconnectData(ReasonInfo reason) : this()
		{
			properties["Reason"] = reason;
		}

        public override int ReferenceId 
        {
            get
            {
                // ReferenceId, ProxyClientId and Reason are never parsed lazily here; when absent
                // the getter returns the type default from NullValues instead of throwing.
                if (properties.Contains("ReferenceId"))
                {
                    return (int)properties["ReferenceId"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["ReferenceId"] = value; }
        }

		/// <summary>
		/// An operator client application ID (AppID). This attribute is required only if the UniversalServerId attribute is included in the message.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Optional (conditional)
		/// </para>
		/// <para>
		/// Type:  Int32 (4 bytes)
		/// </para>
		/// </summary>
		#endregion
		public override Int32 ProxyClientId
        {
            get
            {
                if (properties.Contains("ProxyClientId"))
                {
                    return (int)properties["ProxyClientId"];
                }
                else
                {
                    return (int)NullValues.GetDefault(typeof(int));
                }
            }
            set { properties["ProxyClientId"] = value; }
        }
		/// <summary>
		/// Specifies the reason the client is being disconnected. For example, a dropped connection, expired client timeout, or agent logged on elsewhere. 
		/// Clients should use this information to determine what further actions, if any, are required on their part.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Required
		/// </para>
		/// <para>
		/// Type:  ReasonInfo (N/A)
		/// </para>
		/// </summary>
		#endregion
		public override ReasonInfo Reason
        {
            get
            {
                if (properties.Contains("Reason"))
                {
                    return (ReasonInfo)properties["Reason"];
                }
                else
                {
                    return (ReasonInfo)NullValues.GetDefault(typeof(ReasonInfo));
                }
            }
            set { properties["Reason"] = value; }
        }
		/// <summary>
		/// This attribute, if included, can be a vehicle for transferring client-application-proprietary information.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Recommended
		/// </para>
		/// <para>
		/// Type:  Collection
		/// </para>
		/// <para>
		/// Attribute of:  Any user-defined event request or notification
		/// </para>
		/// </summary>
		#endregion
		public override KeyValueCollection Extension
        {
            get
            {
                // Only collection-typed fields are parsed lazily; the parse runs only when the
                // attribute is on the wire and no value has been stored yet, so a value set
                // locally is never overwritten by the wire copy.
                if (lazyParser.HasAttribute("Extension") && !properties.Contains("Extension"))
                    lazyParser.Parse("Extension");

                if (properties.Contains("Extension"))
                {
                    return (KeyValueCollection)properties["Extension"];
                }
                else
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                }
            }
            set { properties["Extension"] = value; }
        }
	    #endregion

        #region IDataSupport and IEndpointSupport members

        public IDictionary Properties
        {
            get { return properties; }
        }

	    public IDictionary AttrsInfo 
	    {
            get
            {
	            return attrsInfo;
	        }
        }
        Endpoint IEndpointSupport.Endpoint
        { 
            get { return base.Endpoint; }
            set { end_point = value; }
        }

	    #endregion

		public void SetProtocolDescription(ProtocolDescription pd)
		{
			protocolDescr = pd;
		}

	    public void SetProtocolId(int prot_id)
	    {
	        protId = prot_id;
	    }

		public IList CustomPackagers
		{
			get { return packagers; }
		}

        #region IReferenceable Members

        /// <summary>
        /// Returns null rather than 0 when no ReferenceId was stored, so callers can tell "no
        /// reference" from a reference of 0.
        /// </summary>
        public object RetrieveReference()
        {
            if (!properties.Contains("ReferenceId"))
            {
                return null;            
            }
            else
            {
                return ReferenceId;                
            }
        }

        public void UpdateReference(object reference)
        {
            // A null reference leaves any stored ReferenceId unchanged.
            if (reference == null)
                return;

            ReferenceId = (int) reference;
        }

        #endregion

	    public override object this[string name]
	    {
	        get
	        {
				// A stored value wins over the wire, so a locally assigned value is returned
				// without parsing.
				if (properties.Contains(name))
				{
	                return properties[name];
	            }

	            if (lazyParser.HasAttribute(name))
	            {
	                lazyParser.Parse(name);
				}

	            // When the name is neither stored nor parseable, the dictionary lookup yields null
	            // instead of throwing.
	            return properties[name];
	        }
	        set
	        {
	            // Only the listed names are accepted; any other name, including Reason, is
	            // silently ignored, and a value of the wrong type makes the cast throw.
	            if (string.Compare(name, "ReferenceId") == 0)
	            {
	                properties[name] = (int)value;
	                return;
				}
				if (string.Compare(name, "ProxyClientId") == 0)
				{
					properties[name] = (int)value;
					return;
				}
				if (string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}

		public override bool Contains(string name)
		{
		    // True when the field is stored or is still waiting on the wire to be parsed, so it
		    // can be true before the value is read.
		    return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
		    return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

/*
 * Holds the data of a workflow-configuration event as a name-keyed property bag whose
 * collection-valued attributes can be decoded on demand. Values reach the bag through the
 * constructors, the typed property setters, the string indexer or a CodecLazyParser bound to this
 * instance. The static attrsInfo table describes each attribute for the codec. A typed getter
 * first asks the lazy parser to fill in a missing collection, then reads the bag, and falls back
 * to NullValues when the key is absent.
 */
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
	/// The workflow configuration event is generated to inform the client application about the state of configured queues and views. 
	/// This notification is sent in response to the WorkflowConfiguration request.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1652:EnableXmlDocumentationOutput", Justification = "Reviewed.")]
    
    [Serializable]
    internal sealed class EventWorkflowConfigurationData : EventWorkflowConfiguration, IDataSupport, IEndpointSupport, 
                                                  IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Attributes section

	    /// <summary>
	    /// Shared by every instance: maps each property name to its wire attribute name, attribute
	    /// id string and the type or codec used to decode it.
	    /// </summary>
	    private static readonly Hashtable attrsInfo;

        /// <summary>
        /// Bound to this instance at construction, so parsing an attribute writes its decoded value
        /// into this object's properties.
        /// </summary>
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
	    /// Single store for all attribute values. Presence of a key, not its value, decides whether
	    /// an attribute counts as set.
	    /// </summary>
	    private readonly IDictionary properties = new HybridDictionary();

        public EventWorkflowConfigurationData() 
        {
            lazyParser = new CodecLazyParser(this);
        }

		/// <summary>
		/// Stores all four values even when they are null, so Contains and the indexer report these
		/// keys as present after this constructor runs.
		/// </summary>
		public EventWorkflowConfigurationData( 
			Int32 proxyClientId, 
			KeyValueCollection queuesConfiguration, 
			KeyValueCollection viewsConfiguration, 
			KeyValueCollection extension) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["QueuesConfiguration"] = queuesConfiguration;
			properties["ViewsConfiguration"] = viewsConfiguration;
			properties["Extension"] = extension;
		}

	    static EventWorkflowConfigurationData()
	    {
	        attrsInfo = new Hashtable();
	        attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			// The three KeyValueCollection attributes are decoded through KeyValueCodec, which is
			// why only their getters consult the lazy parser.
			attrsInfo["QueuesConfiguration"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_queues_configuration", "111", false, false, true, false);
			attrsInfo["ViewsConfiguration"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_views_configuration", "112", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
	    }

        public override int ReferenceId 
        {
            get
            {
                if (properties.Contains("ReferenceId"))
                {
                    return (int)properties["ReferenceId"];
                }
                else
                {
                    // An absent ReferenceId yields the NullValues default for int rather than
                    // throwing; callers that need to tell unset from set should use
                    // RetrieveReference.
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
		/// This attribute conveys to the client the number of queues configured, the number of queues for monitoring, and other information about queue configuration.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Optional
		/// </para>
		/// <para>
		/// Type:  Collection
		/// </para>
		/// </summary>
		#endregion
		public override KeyValueCollection QueuesConfiguration
        {
            get
            {
                // Parses only when the raw attribute is still pending and nothing is stored yet,
                // so a value assigned through the setter is never overwritten by parsing.
                if (lazyParser.HasAttribute("QueuesConfiguration") && !properties.Contains("QueuesConfiguration"))
                    lazyParser.Parse("QueuesConfiguration");

                if (properties.Contains("QueuesConfiguration"))
                {
                    return (KeyValueCollection)properties["QueuesConfiguration"];
                }
                else
                {
                    // Reached when the attribute was neither set nor present in the parsed
                    // message.
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                }
            }
            set { properties["QueuesConfiguration"] = value; }
        }
		/// <summary>
		/// This attribute conveys to the client the number of predefined views, the number of views with predefined filters, and other information about view configuration.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Optional
		/// </para>
		/// <para>
		/// Type:  Collection
		/// </para>
		/// </summary>
		#endregion
		public override KeyValueCollection ViewsConfiguration
        {
            get
            {
                if (lazyParser.HasAttribute("ViewsConfiguration") && !properties.Contains("ViewsConfiguration"))
                    lazyParser.Parse("ViewsConfiguration");

                if (properties.Contains("ViewsConfiguration"))
                {
                    return (KeyValueCollection)properties["ViewsConfiguration"];
                }
                else
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                }
            }
            set { properties["ViewsConfiguration"] = value; }
        }
		/// <summary>
		/// This attribute, if included, can be a vehicle for transferring client-application-proprietary information.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Optional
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
            // Reads through the base property but writes the inherited end_point field directly.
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
        /// Returns null when no ReferenceId key is stored, so an unset reference is not confused
        /// with the default the ReferenceId getter would report.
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

            // The unboxing cast throws if the object is not a boxed int.
            ReferenceId = (int) reference;
        }

        #endregion

	    public override object this[string name]
	    {
	        get
	        {
				// A stored value wins over the lazy parser, including a stored null.
				if (properties.Contains(name))
				{
	                return properties[name];
	            }

	            if (lazyParser.HasAttribute(name))
	            {
	                // Parsing is expected to place the decoded value into properties, which the
	                // next line then reads.
	                lazyParser.Parse(name);
				}

	            // For a name that is neither stored nor parsable, HybridDictionary returns null
	            // instead of throwing, so unknown names read as null.
	            return properties[name];
	        }
	        set
	        {
	            // Names are matched with an ordinal-insensitive culture comparison only in the
	            // sense string.Compare uses; each branch casts the value to the attribute's
	            // declared type before storing it, so a mismatched type throws
	            // InvalidCastException, and a null value throws for the int attributes.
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
				if (string.Compare(name, "QueuesConfiguration") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (string.Compare(name, "ViewsConfiguration") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				// Any name not matched by these five checks is ignored and nothing is stored.
				if (string.Compare(name, "Extension") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
			}
		}

		/// <summary>
		/// True when the attribute is stored or still available to parse from the message, so it
		/// can report true before any value has been decoded. For example, a received message
		/// carrying QueuesConfiguration answers true here while properties is still empty.
		/// </summary>
		public override bool Contains(string name)
		{
		    return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
		    // Formatting is delegated; hide and truncate are passed through unchanged.
		    return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

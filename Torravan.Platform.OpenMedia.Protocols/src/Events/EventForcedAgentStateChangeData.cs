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
	/// Informs the client application that its agent has been forced NOT_READY by the Interaction Server.
	/// </summary>
	[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1652:EnableXmlDocumentationOutput", Justification = "Reviewed.")]
    
    [Serializable]
    internal sealed class EventForcedAgentStateChangeData : EventForcedAgentStateChange, IDataSupport, IEndpointSupport, 
                                                  IProtocolDescriptionSupport, IUpdatableProtocolId, IReferenceable
	{
		#region Attributes section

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

	    private readonly IDictionary properties = new HybridDictionary();

        public EventForcedAgentStateChangeData() 
        {
            lazyParser = new CodecLazyParser(this);
        }

		public EventForcedAgentStateChangeData( 
			Int32 proxyClientId, 
			KeyValueCollection mediaList, 
			Boolean donotDisturb, 
			AgentStateChangeOperation agentStateChangeOperation, 
			String mediaTypeName, 
			DateTime eventTime, 
			KeyValueCollection extension, 
			PartyInfo party, 
			ReasonInfo reason) : this()
		{
			properties["ProxyClientId"] = proxyClientId;
			properties["MediaList"] = mediaList;
			properties["DonotDisturb"] = donotDisturb;
			properties["AgentStateChangeOperation"] = agentStateChangeOperation;
			properties["MediaTypeName"] = mediaTypeName;
			properties["EventTime"] = eventTime;
			properties["Extension"] = extension;
			properties["Party"] = party;
			properties["Reason"] = reason;
		}

	    static EventForcedAgentStateChangeData()
	    {
	        attrsInfo = new Hashtable();
	        attrsInfo["ReferenceId"] = new AttributeInfo(typeof(int), "attr_ref_id", "2", false, false, true, false);
			attrsInfo["ProxyClientId"] = new AttributeInfo(typeof(int), "attr_prxy_client_id", "51", false, false, true, false);
			attrsInfo["MediaList"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_media_list", "40", false, false, true, false);
			attrsInfo["DonotDisturb"] = new AttributeInfo(typeof(bool), "attr_donot_disturb", "38", false, false, true, false);
			attrsInfo["AgentStateChangeOperation"] = new AttributeInfo(typeof(AgentStateChangeOperation), "attr_agent_state_change_operation", "110", false, false, true, false);
			attrsInfo["MediaTypeName"] = new AttributeInfo(typeof(string), "attr_media_type_name", "39", false, false, true, false);
			attrsInfo["EventTime"] = new AttributeInfo(typeof(DateTime), "attr_event_time", "9", false, false, true, false);
			attrsInfo["Extension"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_extension", "89", false, false, true, false);
			// Party and Reason have an empty wire name, unlike the numbered attributes above, and
			// are not lazily parsed.
			attrsInfo["Party"] = new AttributeInfo(typeof(PartyInfo), "Party", "", false, true);
			attrsInfo["Reason"] = new AttributeInfo(typeof(ReasonInfo), "Reason", "", false, true);
	    }

        public EventForcedAgentStateChangeData(PartyInfo party) : this()
		{
			properties["Party"] = party;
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
		/// The list includes any media channel previously assigned to the user and each channel's status is reset to NOT_READY. 
		/// Only media channels that were uniquely assigned to agent can be statused this way.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Recommended
		/// </para>
		/// <para>
		/// Type:  Collection
		/// </para>
		/// </summary>
		#endregion
		public override KeyValueCollection MediaList
        {
            get
            {
                // MediaList and Extension are parsed from the wire on first read unless a value
                // was already stored; the scalar fields below are read only from the dictionary.
                if (lazyParser.HasAttribute("MediaList") && !properties.Contains("MediaList"))
                    lazyParser.Parse("MediaList");

                if (properties.Contains("MediaList"))
                {
                    return (KeyValueCollection)properties["MediaList"];
                }
                else
                {
                    return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
                }
            }
            set { properties["MediaList"] = value; }
        }
		/// <summary>
		/// Indicates whether the Do-Not-Disturb mode is active while setting state to NOT_READY. This attribute is applicable to voice channel only.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Recommended
		/// </para>
		/// <para>
		/// Type:  Boolean (1 byte)
		/// </para>
		/// </summary>
		#endregion
		public override Boolean DonotDisturb
        {
            get
            {
                if (properties.Contains("DonotDisturb"))
                {
                    // When DonotDisturb is absent the type default is returned, so an unsent flag
                    // and an explicit false look the same to callers.
                    return (bool)properties["DonotDisturb"];
                }
                else
                {
                    return (bool)NullValues.GetDefault(typeof(bool));
                }
            }
            set { properties["DonotDisturb"] = value; }
        }
		/// <summary>
		/// Ascribes to a NOT_READY event generated by Interaction Server in response to a user request. The attribute values have the following meanings:
		/// 0 — the agent status has been changed.
		/// 1 — if the agent state change was prohibited by Interaction Server.
		/// 3 — if the agent state change was accepted, but pending server approval.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Optional (conditional)
		/// </para>
		/// <para>
		/// Type:  AgentStateChangeOperation (N/A)
		/// </para>
		/// </summary>
		#endregion
		public override AgentStateChangeOperation AgentStateChangeOperation
        {
            get
            {
                if (properties.Contains("AgentStateChangeOperation"))
                {
                    // When no operation was sent, the getter returns the enum's default from
                    // NullValues instead of throwing.
                    return (AgentStateChangeOperation)properties["AgentStateChangeOperation"];
                }
                else
                {
                    return (AgentStateChangeOperation)NullValues.GetDefault(typeof(AgentStateChangeOperation));
                }
            }
            set { properties["AgentStateChangeOperation"] = value; }
        }
		/// <summary>
		/// This name can be used by an agent changing state to NOT_READY to indicate the reason for making the change. The attribute is sent in the Extensions key attribute for backward compatibility.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Optional
		/// </para>
		/// <para>
		/// Type:  String (N/A)
		/// </para>
		/// </summary>
		#endregion
		public override String MediaTypeName
        {
            get
            {
                if (properties.Contains("MediaTypeName"))
                {
                    return (string)properties["MediaTypeName"];
                }
                else
                {
                    return (string)NullValues.GetDefault(typeof(string));
                }
            }
            set { properties["MediaTypeName"] = value; }
        }
		/// <summary>
		/// The date and time the event was received by or generated by Interaction Server. The time is represented as a token (number of seconds since 00:00:00 Coordinated Universal Time, January 1, 1970).
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Recommended
		/// </para>
		/// <para>
		/// Type:  Time (4 bytes)
		/// </para>
		/// </summary>
		#endregion
		public override DateTime EventTime
        {
            get
            {
                if (properties.Contains("EventTime"))
                {
                    // When EventTime is absent the getter returns the DateTime default from
                    // NullValues instead of throwing.
                    return (DateTime)properties["EventTime"];
                }
                else
                {
                    return (DateTime)NullValues.GetDefault(typeof(DateTime));
                }
            }
            set { properties["EventTime"] = value; }
        }
		/// <summary>
		/// Use this attribute to transfer client-application-proprietary information.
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
		/// <summary>
		/// The Party is used to refer to the agent ID of the logged-in agent upon whose phone the Clear Do-Not-Disturb operation has been requested. It should be provided by the client application and returned in the associated response from Interaction Server.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Required
		/// </para>
		/// <para>
		/// Type:  PartyInfo (N/A)
		/// </para>
		/// </summary>
		#endregion
		public override PartyInfo Party
        {
            get
            {
                if (properties.Contains("Party"))
                {
                    return (PartyInfo)properties["Party"];
                }
                else
                {
                    return (PartyInfo)NullValues.GetDefault(typeof(PartyInfo));
                }
            }
            set { properties["Party"] = value; }
        }
		/// <summary>
		/// This parameter can be used to indicate the reason for making the change. This attribute is applicable to voice channel only.
		/// </summary>
		#region Field docs

		/// <summary>
		/// <para>
		/// Usage:  Optional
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

        public object RetrieveReference()
        {
            // Returns null rather than 0 when no ReferenceId was stored, so "no reference" stays
            // distinct from a reference of 0.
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
            // A null reference keeps the current ReferenceId.
            if (reference == null)
                return;

            ReferenceId = (int) reference;
        }

        #endregion

	    public override object this[string name]
	    {
	        get
	        {
				// Stored values take priority; the lazy parser runs only for names not yet in the
				// dictionary.
				if (properties.Contains(name))
				{
	                return properties[name];
	            }

	            if (lazyParser.HasAttribute(name))
	            {
	                lazyParser.Parse(name);
				}

	            // Returns null for a name that is neither stored nor present on the wire.
	            return properties[name];
	        }
	        set
	        {
	            // Party and Reason are not handled here, so setting them by name is silently
	            // ignored; a mismatched value type makes the cast throw.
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
				if (string.Compare(name, "MediaList") == 0)
				{
					properties[name] = (KeyValueCollection)value;
					return;
				}
				if (string.Compare(name, "DonotDisturb") == 0)
				{
					properties[name] = (bool)value;
					return;
				}
				if (string.Compare(name, "AgentStateChangeOperation") == 0)
				{
					properties[name] = (AgentStateChangeOperation)value;
					return;
				}
				if (string.Compare(name, "MediaTypeName") == 0)
				{
					properties[name] = (string)value;
					return;
				}
				if (string.Compare(name, "EventTime") == 0)
				{
					properties[name] = (DateTime)value;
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
		    // Counts a field still unparsed on the wire as present.
		    return (properties.Contains(name) || lazyParser.HasAttribute(name));
		}

		public override string ToString(bool hide, bool truncate)
		{
		    return ToStringHelper.ToString(this, hide, truncate);
		}
	}
}

using System;

using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Interaction
{
    /// <summary>
    /// This class implements the ICampaign interface to manage properties for a Campaign Interaction Group.   
    /// </summary>
    public class Campaign : ICampaign, IShallowCopy<ICampaign>, IDeepCopy<ICampaign>
    {
        private IDevice m_Device;
        private string m_Name;
        private string m_Description;
        private CampaignMode? m_Mode;
        private string m_GroupName;
        private string m_DescriptionGroupName;
        /// <summary>
        /// ApplicationID is a plain int, so an unset value reads as 0 and cannot be told apart from
        /// an explicit 0.
        /// </summary>
        private int m_ApplicationID;
        private string m_CampaignEvent;
        private string m_CampaignAgentRequestType;
        /// <summary>
        /// LogoutTime, GroupDBID and SwitchDBID are nullable so that "not provided" stays distinct
        /// from 0. ToString shows null as "&lt;unknown&gt;".
        /// </summary>
        private int? m_LogoutTime;
        private int? m_GroupDBID;
        private int? m_SwitchDBID;
        /// <summary>
        /// State is not nullable, so an instance made with the default constructor reports
        /// default(CampaignState) until it is set. ToString prints it without an "unknown"
        /// fallback.
        /// </summary>
        private CampaignState m_State;
        #region CONSTRUCTOR
        /// <summary>
        /// Initializes a new instance of the <see cref="Campaign"/> class with all properties initialized to default values. 
        /// </summary>
        public Campaign()
        {
        }
        /// <summary>
        /// Copy constructor used by DeepCopy. It copies every property of the source one by one. A
        /// null argument fails on the first line with NullReferenceException.
        /// </summary>
        public Campaign(ICampaign aCampaign)
        {
            // Only the IDevice reference is copied, so the copy and the source share one device
            // object. Changing that device through either one is visible through both.
            device = aCampaign.device;
            ApplicationID = aCampaign.ApplicationID;
            // The argument must be a Campaign, because CampaignEvent is read through a cast to the
            // concrete class. Any other ICampaign implementation raises InvalidCastException here,
            // after device and ApplicationID are already assigned on the new instance.
            CampaignEvent = ((Campaign)aCampaign).CampaignEvent;
            Description = aCampaign.Description;
            DescriptionGroupName = aCampaign.DescriptionGroupName;
            GroupDBID = aCampaign.GroupDBID;
            GroupName = aCampaign.GroupName;
            LogoutTime = aCampaign.LogoutTime;
            Mode = aCampaign.Mode;
            Name = aCampaign.Name;
            SwitchDBID = aCampaign.SwitchDBID;
            State = aCampaign.State;
            CampaignAgentRequestType = aCampaign.CampaignAgentRequestType;
        }

        #endregion

        /// <summary>
        /// Returns a String that represents the current Object.
        /// </summary>
        public override string ToString()
        {

            // Builds one line for logging, with every field in a fixed order, so that log entries
            // stay comparable.
            String toString = "Campaign (";

            toString += "Name=" + (Name != null ? Name : "<emtpy>");
            // A null nullable prints "<unknown>", and a set value prints its own ToString. For
            // example, GroupDBID 12 appears as "GroupDBID=12".
            toString += ", Mode=" + (Mode != null && Mode.HasValue ? Mode.Value.ToString() : "<unknown>");
            toString += ", ApplicationID=" + ApplicationID;
            toString += ", CampaignEvent=" + (CampaignEvent != null ? CampaignEvent : "<unknown>");
            toString += ", Description=" + (Description != null ? Description : "<unknown>");
            toString += ", DescriptionGroupName=" + (DescriptionGroupName != null ? DescriptionGroupName : "<unknown>");
            toString += ", GroupDBID=" + (GroupDBID != null && GroupDBID.HasValue ? GroupDBID.Value.ToString() : "<unknown>");
            toString += ", GroupName=" + (GroupName != null ? GroupName : "<unknown>");
            toString += ", CampaignAgentRequestType=" + (CampaignAgentRequestType != null ? CampaignAgentRequestType : "<unknown>");
            toString += ", State=" + State;
            toString += ", SwitchDBID=" + (SwitchDBID != null && SwitchDBID.HasValue ? SwitchDBID.Value.ToString() : "<unknown>");
            toString += ", LogoutTime=" + (LogoutTime != null && LogoutTime.HasValue ? LogoutTime.Value.ToString() : "<unknown>");
            // Uses the device's own ToString, so the device's details are nested inside this text,
            // and a null device prints "<unknown>".
            toString += ", Device=" + (device != null ? device.ToString() : "<unknown>");
            toString += ")";

            return toString;
        }

        /// <summary>
        /// Returns a field-by-field clone. Later property sets on the clone do not affect this
        /// instance, but the device object is shared.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Name", Name);
            info.AddValue("State", State);
        }

        public ICampaign ShallowCopy()
        {
            // MemberwiseClone copies every field, including m_Device by reference. Campaign
            // implements ICampaign, so the "as" cast always yields a non-null result.
            return this.MemberwiseClone() as ICampaign;
        }
        public ICampaign DeepCopy()
        {
            // This is "deep" only in that the Campaign itself is new. Strings are immutable and
            // the nullable values are value types, so those are independent, but the device is
            // still shared. This is the same as ShallowCopy apart from the cast rule in the
            // constructor.
            return new Campaign(this);
        }

        /// <summary>
        /// Gets or sets the device for interaction server.
        /// </summary>
        /// <value>The device for interaction server.</value>
        public IDevice device { 
            get 
        {
            return m_Device;
        }
            set 
        {
            m_Device = value;
        }
            }
        /// <summary>
        /// Gets or sets the name of the campaign.
        /// </summary>
        /// <value>The name of the campaign.</value>
        public string Name
        {
           get 
        {
            return m_Name;
        }
            set 
        {
            m_Name = value;
        }
        }

        /// <summary>
        /// Gets or sets the Operational Parameter Value, a String describing the campaign. 
        /// </summary>
        /// <value>The description of the campaign.</value>
        public string Description
        {
            get
        {
            return m_Description;
        }
            set 
        {
            m_Description = value;
        }
        }

        /// <summary>
        /// Gets or sets the campaign mode.
        /// </summary>
        /// <value>The campaign mode.</value>
        public CampaignMode? Mode
        {
            get
        {
            return m_Mode;
        }
            set 
        {
            m_Mode = value;
        }
            }

        /// <summary>
        /// Gets or sets the group name.
        /// </summary>
        /// <value>The group name.</value>
        public string GroupName
        {
            get
        {
            return m_GroupName;
        }
            set 
        {
            m_GroupName = value;
        }
            }

        /// <summary>
        /// Gets or sets the Operational Parameter Value, a String describing the campaign group.
        /// </summary>
        /// <value>The campaign group description.</value>
        public string DescriptionGroupName
        {
            get 
        {
            return m_DescriptionGroupName;
        }
            set 
        {
            m_DescriptionGroupName = value;
        }
            }


        /// <summary>
        /// Gets or sets the application ID.
        /// </summary>
        /// <value>The application ID.</value>
        public int ApplicationID
        {
            get 
        {
            return m_ApplicationID;
        }
            set 
        {
            m_ApplicationID = value;
        }
        }

        /// <summary>
        /// Gets or sets the campaign event.
        /// </summary>
        /// <value>The campaign event.</value>
        public string CampaignEvent
        {
            get 
        {
            return m_CampaignEvent;
        }
            set 
        {
            m_CampaignEvent = value;
        }
        }

        public string CampaignAgentRequestType
        {
            get
            {
                return m_CampaignAgentRequestType;
            }

            set
            {
                m_CampaignAgentRequestType = value;
            }
        }

        /// <summary>
        /// Gets or sets the logout time.
        /// </summary>
        /// <value>The logout time.</value>
        public int? LogoutTime
        {
            get 
        {
            return m_LogoutTime;
        }
            set 
        {
            m_LogoutTime = value;
        }
        }

        /// <summary>
        /// Gets or sets the group DBID.
        /// </summary>
        /// <value>The group DBID.</value>
        public int? GroupDBID
        {
            get 
        {
            return m_GroupDBID;
        }
            set 
        {
            m_GroupDBID = value;
        }
        }

        /// <summary>
        /// Gets or sets the switch DBID.
        /// </summary>
        /// <value>The switch DBID.</value>
        public int? SwitchDBID
        {
            get 
        {
            return m_SwitchDBID;
        }
            set 
        {
            m_SwitchDBID = value;
        }
        }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public CampaignState State
        {
            get 
        {
            return m_State;
        }
            set 
        {
            m_State = value;
            }
        }
    }
}

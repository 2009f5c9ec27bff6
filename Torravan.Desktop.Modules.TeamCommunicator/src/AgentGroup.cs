/*
 * Represents an agent group in the team communicator. The constructor fills a formatted
 * configuration object resolved from the Unity container and resolves the presence service.
 * RefreshMediaList offers voice, IM and SMS, all addressed to the group name. The presence methods
 * keep StateAgentGroup in step with the status that service reports for the group's name and
 * tenant. RegisterPresence installs the callback that pushes later changes. UnregisterPresence
 * drops the subscription and the delegate, so a later RegisterPresence builds a fresh one.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Enterprise.Services.Model;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// An agent group entry offering voice, IM and SMS on the group name, whose state comes from
    /// the presence service (statistics) by group name and tenant.
    /// </summary>
    public class AgentGroup : ObjectTC, IAgentGroupTC
    {
        /// <summary>
        /// Used as DisplayObject. DisplayName reads its FormattedString, so the name and annex must
        /// be set on it.
        /// </summary>
        public IFormattedCfgAgentGroup cfgAgentGroup;

        private IPresenceServiceEx presenceService;

        /// <summary>
        /// Kept so repeated RegisterPresence calls pass the same callback instance.
        /// UnregisterPresence clears it.
        /// </summary>
        private AgentGroupPresenceMethodDelegate myDelegate = null;

        string name;
        AgentGroupStatus? stateAgentGroup;

        public AgentGroup(IUnityContainer container, string dbid, string levelType, string levelDbid, string category, ListCategory categories, string displayCategory,
                          string recentDateTime, string name, string tenantName, string tenantPassword, IAgent agent, string annexDisplayName)
            : base(dbid, agent)
        {
            cfgAgentGroup = container.Resolve<IFormattedCfgAgentGroup>();
            DisplayObject = cfgAgentGroup;
            cfgAgentGroup.Id = dbid;
            // A null argument leaves the base class value untouched. An empty displayCategory is
            // also skipped.
            if (category != null)
            {
                SetCategorySelection(category, false);
            }
            if (categories != null)
            {
                Categories = categories;
            }
            if (!string.IsNullOrEmpty(displayCategory))
            {
                DisplayCategory = displayCategory;
            }
            if (levelType != null)
            {
                LevelType = levelType;
            }
            if (levelDbid != null)
            {
                LevelDbid = levelDbid;
            }
            if (recentDateTime != null)
            {
                RecentDateTime = recentDateTime;
            }
            // One assignment feeds both the formatted object, so DisplayName shows the name, and
            // Name, which raises PropertyChanged.
            cfgAgentGroup.Name = Name = name;
            cfgAgentGroup.AnnexValue = annexDisplayName;
            TenantName = tenantName;
            TenantPwd = tenantPassword;
            // Resolved last. The presence methods below check it for null before use.
            presenceService = container.Resolve<IPresenceServiceEx>();
        }

        /// <summary>
        /// A group has no number of its own: its name is the address of every media.
        /// </summary>
        public override void RefreshMediaList()
        {
            // Clearing first keeps repeated refreshes from listing the same media twice.
            listMedias.Clear();
            AddMedia(eMedia.Voice, "PhoneNumber", Number);
            AddMedia(eMedia.IM, "IM", Number);
            AddMedia(eMedia.Sms, "Sms", Number);
            WhatIsDefaultMedia(null);
        }

        public void GetPresence()
        {
            // A one-off read without subscribing. A missing service or a null status from it gives
            // a null state.
            StateAgentGroup = presenceService == null ? null : StatusOf(presenceService.GetAgentGroupStatus(Name, TenantName, TenantPwd));
        }

        public void RegisterPresence()
        {
            if (presenceService != null)
            {
                if (myDelegate == null)
                {
                    // The lambda writes through the property, so each pushed status raises
                    // PropertyChanged for StateAgentGroup.
                    myDelegate = new AgentGroupPresenceMethodDelegate(status => StateAgentGroup = StatusOf(status));
                }
                // Subscribes and reads the current status in one call, so the state is filled at
                // once rather than on the first push.
                StateAgentGroup = StatusOf(presenceService.GetAndSubscribeAgentGroupStatus(Name, TenantName, TenantPwd, myDelegate));
            }
        }

        public void UnregisterPresence()
        {
            StateAgentGroup = null;
            if (presenceService != null)
            {
                // Unsubscribing takes the name and tenant only. The password is passed only when
                // reading or subscribing.
                presenceService.UnsubscribeAgentGroupStatus(Name, TenantName);
            }
            myDelegate = null;
        }

        private static AgentGroupStatus? StatusOf(IMonitorAgentGroupStatus status)
        {
            return status == null ? (AgentGroupStatus?)null : status.Status;
        }

        [ReadOnly(true)]
        public virtual string Name
        {
            get { return name; }
            // Setting Name after construction does not change cfgAgentGroup.Name, which is what
            // DisplayName formats.
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        [ReadOnly(true)]
        public virtual string Number
        {
            // Number is the group name itself: reading it gives Name, and setting it renames the
            // group and raises Name's change.
            get { return Name; }
            set { Name = value; }
        }

        [ReadOnly(true)]
        public override string DisplayName
        {
            // Formatted from the configuration object. The setter stores into the base, which this
            // getter never reads.
            get { return cfgAgentGroup.FormattedString; }
            set { base.DisplayName = value; }
        }

        /// <summary>
        /// The group's state from statistics; null while not known.
        /// </summary>
        [ReadOnly(true)]
        public AgentGroupStatus? StateAgentGroup
        {
            get { return stateAgentGroup; }
            set
            {
                stateAgentGroup = value;
                OnPropertyChanged("StateAgentGroup");
            }
        }

        [ReadOnly(true)]
        public string TenantName { get; set; }

        [ReadOnly(true)]
        public string TenantPwd { get; set; }
    }
}

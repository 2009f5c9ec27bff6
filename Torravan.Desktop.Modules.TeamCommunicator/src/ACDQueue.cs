/*
 * Wraps an ACD queue for the team communicator. The container constructors resolve a formatted
 * configuration object, copy id, number, alias, location and annex text into it, and mirror number
 * and name into properties that raise change notifications. RefreshMediaList offers voice, IM and
 * SMS, all aimed at the queue number. Presence uses a service keyed by "number@location":
 * GetPresence reads the current status, RegisterPresence reads it and then subscribes a cached
 * callback, and UnregisterPresence resets the state and unsubscribes. On every presence path a
 * not-ready status leaves the presence text empty.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;
using Microsoft.Practices.Unity;
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class ACDQueue : ObjectTC, IQueueTC
    {

        /// <summary>
        /// Resolved from the container and also used as the DisplayObject. DisplayName reads its
        /// FormattedString, so it has to be set before DisplayName is read.
        /// </summary>
        public IFormattedCfgACDQueue cfgAcdQueue;

        /// <summary>
        /// Set only by the tenant overload and the overload that chains to it. When it is null,
        /// GetPresence resets to not ready with empty text, RegisterPresence does nothing, and
        /// UnregisterPresence skips the unsubscribe.
        /// </summary>
        private IPresenceServiceEx presenceService;

        /// <summary>
        /// Created on the first RegisterPresence after construction or after an unregister, so
        /// repeated registrations hand the service the same delegate instance.
        /// </summary>
        private ObjStatPresenceMethodDelegate myDelegate = null;

        string name;
        string number;
        string tenantName;
        string tenantPwd;

        string presenceText;
        ObjectStatisticPresenceStatus presenceStatus;

        bool evaluatePresence;

        public ACDQueue(IFormattedCfgACDQueue cfgACDQueue)
        {
        }

        /// <summary>
        /// This overload carries level and recent-use data. It resolves no presence service and
        /// leaves the tenant fields and EvaluatePresence at their defaults, so presence calls on
        /// such an object take the no-service branches.
        /// </summary>
        public ACDQueue(IUnityContainer container, string dbid, string levelType, string levelDbid, string category,
                        string recentDateTime, string number, string name, string location, IAgent agent, string annexDisplayName)
            : base(dbid, agent)
        {
            cfgAcdQueue = container.Resolve<IFormattedCfgACDQueue>();
            DisplayObject = cfgAcdQueue;
            cfgAcdQueue.Id = dbid;
            // The chained assignment stores the number both in the configuration object and in
            // Number, which also raises a change notification.
            cfgAcdQueue.Number = Number = number;

            if (category != null)
            {
                SetCategorySelection(category, false);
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

            cfgAcdQueue.Alias = Name = name;
            // A null location keeps whatever Location the resolved object already holds instead of
            // clearing it.
            if (location != null)
            {
                cfgAcdQueue.Location = location;
            }
            cfgAcdQueue.AnnexValue = annexDisplayName;
            
        }

        public ACDQueue(IUnityContainer container, string dbid, string category, string number, string name,
                        string location, string tenantName, string tenantPassword, IAgent agent, string annexDisplayName)
            : base(dbid, agent)
        {
            cfgAcdQueue = container.Resolve<IFormattedCfgACDQueue>();

            DisplayObject = cfgAcdQueue;
            cfgAcdQueue.Id = dbid;
            cfgAcdQueue.Number = Number = number;

            if (category != null)
            {
                SetCategorySelection(category, false);
            }
            
            cfgAcdQueue.Alias = Name = name;
            if (location != null)
            {
                cfgAcdQueue.Location = location;
            }
            cfgAcdQueue.AnnexValue = annexDisplayName;
            TenantName = tenantName;
            TenantPwd = tenantPassword;
            // Copied once from the default presence options. The setter is private, so nothing
            // outside this class changes it afterwards.
            EvaluatePresence = PresenceOptions.Default.EvaluatePresence;           
            // The status stays not ready until GetPresence or the subscription callback reports
            // another one.
            PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
            presenceService = container.Resolve<IPresenceServiceEx>();
        }

        /// <summary>
        /// Runs the tenant overload first, then applies an explicit category list and display
        /// category. A null list or an empty display category keeps what the chained constructor
        /// set.
        /// </summary>
        public ACDQueue(IUnityContainer container, string dbid, string category, ListCategory categories, string displayCategory, string number, string name,
                                string location, string tenantName, string tenantPassword, IAgent agent, string annexDisplayName)
            : this(container, dbid, category, number, name, location, tenantName, tenantPassword, agent, annexDisplayName)
        {
            if (categories != null)
            {
                Categories = categories;
            }

            if (!string.IsNullOrEmpty(displayCategory))
            {
                DisplayCategory = displayCategory;
            }
        }

        public override void RefreshMediaList()
        {
            // Clearing first stops repeated refreshes from stacking duplicate entries.
            listMedias.Clear();
            AddMedia(eMedia.Voice, "PhoneNumber", Number);
            AddMedia(eMedia.IM, "IM", Number);
            AddMedia(eMedia.Sms, "Sms", Number);
            // Runs after all three entries are added, so the default is chosen from the full list.
            WhatIsDefaultMedia(null);
        }

        public void GetPresence()
        {
            if (presenceService != null)
            {
                // The service key joins number and location with "@". Number "7001" and location
                // "SwitchA" give "7001@SwitchA"; a null location gives "7001@".
                string DN = number;
                if (cfgAcdQueue != null)
                {
                    DN = DN + "@" + cfgAcdQueue.Location;
                }
                ObjectStatisticPresence objStatusPresence = presenceService.GetQueueStatus(DN, tenantName, tenantPwd);
                this.PresenceStatus = objStatusPresence.StatisticStatus;

                // A not-ready status maps to empty text, whatever formatted text the service
                // returned.
                if (presenceStatus == ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE)
                {
                    this.PresenceText = "";
                }
                else
                {
                    this.PresenceText = objStatusPresence.StatisticFormatedText;
                }
            }
            else
            {
                this.PresenceText = "";
                PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
            }
        }

        public void RegisterPresence()
        {
            if (presenceService != null)
            {
                // Reading the status before subscribing means the properties already hold the
                // current state when the first pushed update arrives.
                GetPresence();
                string DN = number;
                if (cfgAcdQueue != null)
                {
                    DN = DN + "@" + cfgAcdQueue.Location;
                }
                if (myDelegate == null)
                {
                    myDelegate = new ObjStatPresenceMethodDelegate(this.GetQueuePresenceInfo);
                }
                // UnregisterPresence passes the same "number@location" key to the service, so both
                // places must build it the same way.
                presenceService.SubscribeQueueStatus(DN, tenantName, tenantPwd, myDelegate);
            }
        }

        public void UnregisterPresence()
        {
            // Text and status are reset before the unsubscribe, so listeners see not ready with
            // empty text even when no service exists.
            this.PresenceText = "";
            string DN = number;
            if (cfgAcdQueue != null)
            {
                DN = DN + "@" + cfgAcdQueue.Location;
            }
            PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
            if (presenceService != null)
            {
                presenceService.UnsubscibeQueueStatus(DN);
            }
            // Dropping the delegate makes the next RegisterPresence build a new one.
            myDelegate = null;
            
        }

        /// <summary>
        /// Subscription callback. A null status counts as lost presence and resets both the status
        /// and the text.
        /// </summary>
        private void GetQueuePresenceInfo(ObjectStatisticPresence status)
        {

            if (status != null)
            {
                this.PresenceStatus = status.StatisticStatus;

                if (PresenceStatus == ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE)
                {
                    this.PresenceText = "";
                }
                else
                {
                    this.PresenceText = status.StatisticFormatedText;
                }
            }
            else
            {
                this.PresenceText = "";
                this.PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
            }
        }

        /// <summary>
        /// ReadOnlyAttribute only marks the property read-only for components that honor it, such
        /// as a property grid. Code can still assign it, and each setter in this class raises a
        /// change notification named after its property.
        /// </summary>
        [ReadOnly(true)]
        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        [ReadOnly(true)]
        public virtual string Number
        {
            get
            {
                return number;
            }
            set
            {
                number = value;
                OnPropertyChanged("Number");
            }
        }

        /// <summary>
        /// The getter returns the configuration object's formatted string while the setter writes
        /// to the base class, so an assigned value is not what this getter returns.
        /// </summary>
        [ReadOnly(true)]
        public override string DisplayName
        {
            get
            {
                return cfgAcdQueue.FormattedString; 
            }
            set
            {
                base.DisplayName = value;
            }
        }

        [ReadOnly(true)]
        public string TenantName
        {
            get
            {
                return tenantName;
            }
            set
            {
                tenantName = value;
                OnPropertyChanged("TenantName");
            }
        }

        [ReadOnly(true)]
        public string TenantPwd
        {
            get
            {
                return tenantPwd;
            }
            set
            {
                tenantPwd = value;
                OnPropertyChanged("TenantPwd");
            }
        }

        [ReadOnly(true)]
        public string PresenceText
        {
            get
            {
                return presenceText;
            }
            set
            {
                presenceText = value;
                OnPropertyChanged("PresenceText");
            }
        }

        [ReadOnly(true)]
        public ObjectStatisticPresenceStatus PresenceStatus
        {
            get
            {
                return presenceStatus;
            }
            set
            {
                presenceStatus = value;
                OnPropertyChanged("PresenceStatus");

            }
        }

        [ReadOnly(true)]
        public bool EvaluatePresence
        {
            get
            {
                return evaluatePresence;
            }
            private set
            {
                evaluatePresence = value;
                OnPropertyChanged("EvaluatePresence");
            }
        }

        /// <summary>
        /// Copies the current presence status and text onto another ACDQueue, then runs the base
        /// copy. A destination of any other type gets only the base copy.
        /// </summary>
        public override void Clone(ObjectTC destination)
        {
            if (destination is ACDQueue)
            {
                ACDQueue qTC = destination as ACDQueue;
                qTC.PresenceStatus = this.PresenceStatus;
                qTC.PresenceText = this.PresenceText;
            }
            base.Clone(destination);
        }
        public override void SynchronizedPrimaryMedia(MediaInfo mediaInfo)
        {
        }
    }
}

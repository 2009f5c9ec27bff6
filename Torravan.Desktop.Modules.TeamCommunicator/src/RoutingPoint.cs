/*
 * Wraps a routing point, reached like an ACD queue through its number. The constructors either
 * resolve a formatted configuration object from the Unity container or take one directly, copy
 * number, alias, location and annex text into it, and mirror number and name into properties that
 * raise change notifications. RefreshMediaList offers voice, IM and SMS aimed at the number.
 * Presence is keyed by "number@location": GetPresence reads the status, RegisterPresence reads it
 * and subscribes a cached callback, and UnregisterPresence resets to not ready with empty text and
 * unsubscribes with the same key.
 */
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class RoutingPoint : ObjectTC, IRoutingPointTC
    {
        /// <summary>
        /// Used as the DisplayObject. DisplayName reads its FormattedString, and the presence key
        /// takes its Location.
        /// </summary>
        public IFormattedCfgRoutingPoint cfgRoutingPoint;

        /// <summary>
        /// Resolved by both container overloads that build their own configuration object. The
        /// overload that takes an existing configuration object leaves it null, so presence calls
        /// there take the no-service branches.
        /// </summary>
        private IPresenceServiceEx presenceService;

        /// <summary>
        /// Kept between RegisterPresence calls so the service gets the same delegate each time.
        /// UnregisterPresence clears it.
        /// </summary>
        private ObjStatPresenceMethodDelegate myDelegate = null;

        string name;
        string number;

        string presenceText;
        ObjectStatisticPresenceStatus presenceStatus;

        string tenantName;
        string tenantPwd;

        bool evaluatePresence;

        /// <summary>
        /// Runs the tenant overload first, then applies an explicit category list and display
        /// category. A null list or an empty display category keeps what the chained constructor
        /// set.
        /// </summary>
        public RoutingPoint(IUnityContainer container, string dbid, string category, ListCategory categories, string displayCategory, string number, string name,
                                string location,
                                string tenantName, string tenantPassword, IAgent agent, string annexDisplayValue)
            : this(container, dbid, category, number, name, location, tenantName, tenantPassword, agent, annexDisplayValue)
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

        /// <summary>
        /// This overload carries level and recent-use data. It resolves the presence service but
        /// leaves TenantName, TenantPwd and EvaluatePresence at their defaults, so presence calls
        /// from this object pass null tenant values.
        /// </summary>
        public RoutingPoint(IUnityContainer container, string dbid, string levelType, string levelDbid, string category,
                        string recentDateTime, string number, string name, string location, IAgent agent, string annexDisplayValue)
            : base(dbid, agent)
        {
            cfgRoutingPoint = container.Resolve<IFormattedCfgRoutingPoint>();
            DisplayObject = cfgRoutingPoint;
            cfgRoutingPoint.Id = dbid;
            // The chained assignment stores the number both in the configuration object and in
            // Number, which also raises a change notification.
            cfgRoutingPoint.Number = Number = number;
            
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
            cfgRoutingPoint.Alias = Name = name;
            // A null location keeps whatever Location the resolved object already holds.
            if (location != null)
            {
                cfgRoutingPoint.Location = location;
            }
            cfgRoutingPoint.AnnexValue = annexDisplayValue;
            // A default media is chosen here at construction. RefreshMediaList makes the choice
            // again after rebuilding the list.
            WhatIsDefaultMedia(null); 
            presenceService = container.Resolve<IPresenceServiceEx>();
        }

        public RoutingPoint(IUnityContainer container, string dbid, string category, string number, string name,
                                string location,
                                string tenantName, string tenantPassword, IAgent agent, string annexDisplayValue)
            : base(dbid, agent)
        {
            cfgRoutingPoint = container.Resolve<IFormattedCfgRoutingPoint>();
            DisplayObject = cfgRoutingPoint;
            cfgRoutingPoint.Id = dbid;
            cfgRoutingPoint.Number = Number = number;
            if (category != null)
            {
                SetCategorySelection(category, false);
            }
            cfgRoutingPoint.Alias = Name = name;
            if (location != null)
            {
                cfgRoutingPoint.Location = location;
            }
            cfgRoutingPoint.AnnexValue = annexDisplayValue;
            TenantName = tenantName;
            TenantPwd = tenantPassword;
            // Read once from the default presence options. The private setter keeps it fixed
            // afterwards.
            EvaluatePresence = PresenceOptions.Default.EvaluatePresence;            
            // The status stays not ready until GetPresence or the subscription callback reports
            // another one.
            PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
            presenceService = container.Resolve<IPresenceServiceEx>();
        }

        public override void RefreshMediaList()
        {
            // Clearing first stops repeated refreshes from stacking duplicate entries.
            listMedias.Clear();
            AddMedia(eMedia.Voice, "PhoneNumber", Number);
            AddMedia(eMedia.IM, "IM", Number);
            AddMedia(eMedia.Sms, "Sms", Number);
            WhatIsDefaultMedia(null);
        }

        public void GetPresence()
        {
            if (presenceService != null)
            {

                // The key joins number and location with "@". Number "8100" and location "SwitchB"
                // give "8100@SwitchB"; a null location gives "8100@".
                string DN = number;
                if (cfgRoutingPoint != null)
                {
                    DN = DN + "@" + cfgRoutingPoint.Location;
                }
                ObjectStatisticPresence objStatusPresence = presenceService.GetRoutingPointStatus(DN, tenantName, tenantPwd);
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
                // The key is built here for the subscription. GetPresence builds the same string
                // on its own.
                string DN = number;
                if (cfgRoutingPoint != null)
                {
                    DN = DN + "@" + cfgRoutingPoint.Location;
                }
                // Reading the status before subscribing means the properties already hold the
                // current state when the first pushed update arrives.
                GetPresence();
                if (myDelegate == null)
                {
                    myDelegate = new ObjStatPresenceMethodDelegate(this.GetRPPresenceInfo);
                }
                // UnregisterPresence unsubscribes with this same key, so both places must build it
                // the same way.
                presenceService.SubscribeRoutingPointStatus(DN, tenantName, tenantPwd, myDelegate);
            }
        }

        public void UnregisterPresence()
        {
            string DN = number;
            if (cfgRoutingPoint != null)
            {
                DN = DN + "@" + cfgRoutingPoint.Location;
            }
            // Text and status are reset before the unsubscribe, so listeners see not ready even
            // without a service.
            this.PresenceText = "";
            PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
            if (presenceService != null)
            {
                presenceService.UnsubscribeRoutingPointStatus(DN);
            }
            // Dropping the delegate makes the next RegisterPresence build a new one.
            myDelegate = null;

        }

        /// <summary>
        /// Subscription callback. A null status counts as lost presence and resets both the status
        /// and the text.
        /// </summary>
        private void GetRPPresenceInfo(ObjectStatisticPresence status)
        {
            
            if (status != null)
            {
                this.PresenceStatus = status.StatisticStatus;

                if (presenceStatus == ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE)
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
                PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
            }
        }

        

        /// <summary>
        /// Wraps an existing configuration object. The base id comes from cfgRoutingPoint.Id, so a
        /// null object throws before the body runs. Number and Name are read from the object's
        /// Number and Alias.
        /// </summary>
        public RoutingPoint(IFormattedCfgRoutingPoint cfgRoutingPoint, string number,
                            string name, IAgent agent)
            : base(cfgRoutingPoint.Id, agent)
        {
            this.cfgRoutingPoint = cfgRoutingPoint;
            DisplayObject = cfgRoutingPoint;

            Number = cfgRoutingPoint.Number;
            Name = cfgRoutingPoint.Alias;
            WhatIsDefaultMedia(null); 
        }

        /// <summary>
        /// ReadOnlyAttribute affects only components that honor it. Each setter here raises a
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
                return cfgRoutingPoint.FormattedString; 
            }
            set
            {
                base.DisplayName = value;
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
        /// Copies the current presence status and text onto another RoutingPoint, then runs the
        /// base copy. A destination of any other type gets only the base copy.
        /// </summary>
        public override void Clone(ObjectTC destination)
        {
            if (destination is RoutingPoint)
            {
                RoutingPoint rpTC = destination as RoutingPoint;
                rpTC.PresenceStatus = this.PresenceStatus;
                rpTC.PresenceText = this.PresenceText;
            }
            base.Clone(destination);
        }

        public void SynchronizedPrimaryMedia(MediaInfo mediaInfo)
        {
             
        }
    }
}

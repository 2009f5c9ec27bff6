/*
 * Wraps an interaction queue, whose media come from a comma-separated list instead of a phone
 * number. The container constructor resolves a formatted configuration object, fills in id, name,
 * display name, media and annex text, and resolves a presence service. RefreshMediaList turns each
 * media token into one media entry. Presence is keyed by the queue name: GetPresence reads the
 * current status, RegisterPresence reads it and subscribes a cached callback, and
 * UnregisterPresence resets the state and unsubscribes by the same name. A not-ready status leaves
 * the presence text empty.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class InteractionQueue : ObjectTC, IInteractionQueueTC
    {
        /// <summary>
        /// Holds the media list, name and formatting for this queue. RefreshMediaList, DisplayName
        /// and the presence calls all read it.
        /// </summary>
        public IFormattedCfgInteractionQueue cfgInteractionQueue;

        private IPresenceServiceEx presenceService;

        /// <summary>
        /// Kept between calls so repeated RegisterPresence calls hand the service the same
        /// delegate. UnregisterPresence clears it.
        /// </summary>
        private ObjStatPresenceMethodDelegate myDelegate = null;

        string name;
        string tenantName;
        string tenantPwd;

        string presenceText;
        ObjectStatisticPresenceStatus presenceStatus;

        bool evaluatePresence;

        /// <summary>
        /// Uses an existing configuration object as the display object and copies its Name into the
        /// property. No presence service is resolved here, so the presence methods take their
        /// no-service branches.
        /// </summary>
        public InteractionQueue(IFormattedCfgInteractionQueue cfgInteractionQueue)
        {
            this.cfgInteractionQueue = cfgInteractionQueue;
            DisplayObject = cfgInteractionQueue;
            this.cfgInteractionQueue.Id = cfgInteractionQueue.Id;
            Name = cfgInteractionQueue.Name;
            this.cfgInteractionQueue.DisplayName = cfgInteractionQueue.DisplayName;
            this.cfgInteractionQueue.Media = cfgInteractionQueue.Media; ;
        }

        public InteractionQueue(IUnityContainer container, string dbid, string category, string name, string media,
                                    string tenantName, string tenantPassword, string displayName,
                                    IAgent agent, string annexDisplayName)
            : base(dbid, agent)
        {
            cfgInteractionQueue = container.Resolve<IFormattedCfgInteractionQueue>();
            DisplayObject = cfgInteractionQueue;
            cfgInteractionQueue.Id = dbid;
            // The name goes into both the configuration object and the Name property, and the
            // property raises a change notification.
            cfgInteractionQueue.Name = Name = name;
            cfgInteractionQueue.DisplayName = displayName;

            if (category != null)
            {
                SetCategorySelection(category, false);
            }

            // A null media list defaults to "email,chat", which RefreshMediaList turns into an
            // email entry and a chat entry.
            if (media != null)
            {
                cfgInteractionQueue.Media = media;
            }
            else
            {
                cfgInteractionQueue.Media = "email,chat";
            }
            cfgInteractionQueue.AnnexValue = annexDisplayName;
            TenantName = tenantName;
            TenantPwd = tenantPassword;
            // Read once from the default presence options. The private setter keeps it fixed for
            // the rest of the object's life.
            EvaluatePresence = PresenceOptions.Default.EvaluatePresence;
            PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
            presenceService = container.Resolve<IPresenceServiceEx>();
        }

        /// <summary>
        /// Runs the main overload first, then applies an explicit category list and display
        /// category. A null list or an empty display category keeps what the chained constructor
        /// set.
        /// </summary>
        public InteractionQueue(IUnityContainer container, string dbid, string category, ListCategory categories, string displayCategory, string name, string media,
                                    string tenantName, string tenantPassword, string displayName,
                                    IAgent agent, string annexDisplayName)
            : this(container, dbid, category, name, media, tenantName, tenantPassword, displayName, agent, annexDisplayName)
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
            string medias = cfgInteractionQueue.Media;
            // Split keeps every piece as written, without trimming. "email,chat" yields an email
            // entry and a chat entry, while "email, chat" yields an email entry and then a
            // workitem entry, because " chat" matches no case.
            string[] parsedMedia = medias.Split(new char[] { ',' });

            
            foreach (string strMedia in parsedMedia)
            {
                
                // Matching ignores case, so "EMAIL" and "email" both add the email entry.
                switch (strMedia.ToLowerInvariant())
                {
                    case "email":
                        AddMedia(eMedia.Email, "EmailQueue", "Place Email to :" + cfgInteractionQueue.Name);
                        break;
                    case "chat":
                        AddMedia(eMedia.Chat, "ChatQueue", "Place Chat to:" + cfgInteractionQueue.Name);
                        break;
                    case "voice":
                        AddMedia(eMedia.Voice, "VoiceQueue", "Place Interaction to:" + cfgInteractionQueue.Name);
                        break;
                    case "video":
                        AddMedia(eMedia.Video, "VideoQueue", "Place Interaction to:" + cfgInteractionQueue.Name);
                        break;
                    case "im":
                        AddMedia(eMedia.IM, "IMQueue", "Place Interaction to:" + cfgInteractionQueue.Name);
                        break;
                    case "sms":
                        AddMedia(eMedia.Sms, "SmsQueue", "Place Interaction to:" + cfgInteractionQueue.Name);
                        break;
                    // Any token not listed becomes a workitem entry for the queue name. This
                    // includes the empty token that "" or a trailing comma produces.
                    default:
                        AddMedia(eMedia.Workitem, "WorkitemQueue", "Place Workitem to:" + cfgInteractionQueue.Name);
                        break;
                }
            }
            // Chooses the default only after every token has been added.
            WhatIsDefaultMedia(null);
        }

        

        public void GetPresence()
        {
            if (presenceService != null && cfgInteractionQueue != null)
            {
                // Presence is looked up by queue name, not by "number@location" as for ACD queues
                // and routing points.
                ObjectStatisticPresence objStatusPresence = presenceService.GetInteractionQueueStatus(cfgInteractionQueue.Name, tenantName, tenantPwd);
                // A null reply leaves the previous status and text unchanged.
                if (objStatusPresence != null)
                {
                    PresenceStatus = objStatusPresence.StatisticStatus;

                    if (presenceStatus == ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE)
                    {
                        PresenceText = "";
                    }
                    else
                    {
                        PresenceText = objStatusPresence.StatisticFormatedText;
                    }
                }
            }
            else
            {
                this.PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
                this.PresenceText = "";
            }
        }

        /// <summary>
        /// Reads the current status first, then subscribes. Without a service or a configuration
        /// object it resets to not ready with empty text and subscribes nothing.
        /// </summary>
        public void RegisterPresence()
        {
            if (presenceService != null && cfgInteractionQueue != null)
            {
                GetPresence();
                if (myDelegate == null)
                {
                    myDelegate = new ObjStatPresenceMethodDelegate(this.GetInteractionQueuePresenceInfo);
                }
                presenceService.SubscribeInteractionQueueStatus(cfgInteractionQueue.Name, tenantName, tenantPwd, myDelegate);
            }
            else
            {
                this.PresenceText = "";
                PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
            }
        }

        public void UnregisterPresence()
        {
            // Text and status are reset before the unsubscribe, so listeners see not ready even
            // when nothing is unsubscribed.
            this.PresenceText = "";
            PresenceStatus = ObjectStatisticPresenceStatus.NOT_READY_PRESENCE_STATE;
            if (presenceService != null && cfgInteractionQueue != null)
            {
                presenceService.UnsubscibeInteractionQueueStatus(cfgInteractionQueue.Name);
            }
            // Dropping the delegate makes the next RegisterPresence build a new one.
            myDelegate = null;

        }

        /// <summary>
        /// Subscription callback. A null status clears only the text and leaves PresenceStatus at
        /// its last value.
        /// </summary>
        private void GetInteractionQueuePresenceInfo(ObjectStatisticPresence status)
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
            }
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

        /// <summary>
        /// The getter returns the configuration object's formatted string while the setter writes
        /// to the base class, so an assigned value is not what this getter returns.
        /// </summary>
        [ReadOnly(true)]
        public override string DisplayName
        {
            get
            {
                return cfgInteractionQueue.FormattedString;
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
        public override void SynchronizedPrimaryMedia(MediaInfo mediaInfo)
        {
        }
    }
}

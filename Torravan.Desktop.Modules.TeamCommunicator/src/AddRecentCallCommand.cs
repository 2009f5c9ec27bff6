/*
 * Records a call in the recent-contacts list held by the directory searcher. Execute queues one
 * action on the recent queue manager and then returns false. The action checks the recent-calls
 * permission, works out a media status, stamps recent-media fields on a contact and passes that
 * contact to UpdateContact. The contact comes from the RecentIndex parameter: a plain ObjectTC is
 * rebuilt as a CustomContact, a Contact is handed to Clone with a new Contact, any other ObjectTC
 * subtype is updated in place, and a string index is resolved through the view model. Without an
 * index, a case id may be recorded as a missed interaction instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Enterprise.Model.Protocol;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Holds the parameter key that Execute reads twice: the same RecentIndex entry is read first
    /// as an ObjectTC and, when that gives null, as a string index.
    /// </summary>
    public class TCCommandParameters
    {
        public const string RecentIndex = "RecentIndex";
    }

    /// <summary>
    /// Base for the team communicator commands, giving subclasses the container, the logger and the
    /// agent. The default Execute does nothing and returns false.
    /// </summary>
    public class TCCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected Platform.Commons.Logging.ILogger log = null;
        protected IAgent agent = null;

        public TCCommand(IUnityContainer container, IAgent agent)
        {
            this.container = container;
            log = container.Resolve<Platform.Commons.Logging.ILogger>();
            // The child logger is named TCCommand for every subclass, so log lines from different
            // commands differ only in their message text.
            log = log.CreateChildLogger("TCCommand");
            this.agent = agent;
        }

        private IRecentQueueManager recentQueueManager;

        /// <summary>
        /// Resolved from the container on first read and then cached, so a command instance keeps
        /// the manager it first received.
        /// </summary>
        public IRecentQueueManager RecentQueueManager
        {
            get
            {
                if (this.recentQueueManager == null)
                {
                    this.recentQueueManager = this.container.Resolve<IRecentQueueManager>();
                }
                return this.recentQueueManager;
            }
        }
        public virtual string Name { get; set; }
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater) { return false; }
    }

    [ElementOfCommand(parameters = "RecentIndex: Torravan.Desktop.Modules.TeamCommunicator.ObjectTC")]
    public class AddRecentCallCommand : TCCommand
    {
        public AddRecentCallCommand(IUnityContainer container, IAgent agent) : base(container, agent)
        {
        }

        /// <summary>
        /// Does its work inside a queued action, so the false return says nothing about whether a
        /// recent entry was written. The lambda captures the parameters dictionary itself, so it
        /// reads whatever the dictionary holds when the action runs.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
             this.RecentQueueManager.Queue(() =>
	        {
                try
                {
                log.Info("AddRecentCallCommand");

                // The option is read inside the queued action, so its value when the action runs
                // decides the outcome. When it is false nothing is recorded.
                Boolean allowRecent = TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"];
                if (!allowRecent)
                {
                    return;
                }

                ILuceneRecents contactLucene = container.Resolve<ILuceneRecents>();
                // The as-cast leaves this null when the resolved recents object is not a directory
                // searcher. Every UpdateContact below is then skipped, but the missed-interaction
                // path can still run.
                IUserDirectoriesSearcher userDirectoriesLucene = contactLucene as IUserDirectoriesSearcher;
                var objectTC = (parameters.TryGetValue(TCCommandParameters.RecentIndex)) as ObjectTC;

                string mediaStatus = (parameters.TryGetValue("RecentMediaStatus")) as string;
                string mediaType = (parameters.TryGetValue("RecentMediaType")) as string;
                
                KeyValueCollection data = (parameters.TryGetValue("UserData")) as KeyValueCollection;
                // A Consult call type overrides any status passed in, and an empty status then
                // falls back to outbound. Example: a null status with IW_CallType Consult gives
                // consult, and a null status with no call type gives outbound.
                if (data != null && data.ContainsKey("IW_CallType"))
                {
                    var callType = data.GetAsString("IW_CallType");
                    if ("Consult" == callType)
                    {
                        mediaStatus = "consult";
                    }
                }

                if (String.IsNullOrEmpty(mediaStatus))
                {
                    mediaStatus = "outbound";//needed if we ever want to resend a call
                }

                if (objectTC != null)
                    {
                        // The branch is chosen by the exact runtime type name, so a subclass of
                        // ObjectTC or Contact with any other name goes to the final branch and is
                        // updated in place.
                        Type type = objectTC.GetType();

                        if (type.Name == "ObjectTC")
                        {
                            string displayName = objectTC.DisplayName;
                            if (String.IsNullOrEmpty(displayName)) displayName = objectTC.Id;
                            // Passes the display name, or the Id when the name is empty, in three
                            // argument positions, and the logged-in agent's person DBID as text.
                            var custContact = new CustomContact(
                                displayName, "cfgPerson", agent.ConfPerson.DBID.ToString(), "",
                                "", "", displayName, displayName, objectTC.Agent);
                            custContact.WhatIsDefaultMedia(displayName);

                            if (userDirectoriesLucene != null)
                            {
                                // Local time written with the invariant culture, as month/day/year
                                // and 24-hour time whatever the user's culture is. Each branch
                                // stamps its record the same way.
                                custContact.RecentMediaStartDate =
                                    DateTime.Now.ToString(CultureInfo.InvariantCulture);
                                custContact.RecentMediaType = mediaType;
                                custContact.RecentMediaState = string.Empty;
                                // The direction is Outbound in every branch, whatever the media
                                // status is, and the state is always cleared to an empty string.
                                custContact.RecentMediaDirection = MediaDirectionType.Outbound.ToString();
                                custContact.RecentMediaStatus = mediaStatus;
                                userDirectoriesLucene.UpdateContact(custContact);
                            }
                        }

                        // An else-if: a plain ObjectTC is stored only as the custom contact above
                        // and does not fall into the final else below.
                        else if (type.Name == "Contact")
                        {
                            string displayName = objectTC.DisplayName;
                            if (String.IsNullOrEmpty(displayName)) displayName = objectTC.Id;
                            // objectTC.Clone is called with this new Contact, and only the new
                            // object is stamped and stored. The Contact passed in keeps its old
                            // recent fields.
                            var updatedObjectTC = new Contact(container, objectTC.Id,
                                                              objectTC.Agent,
                                                              objectTC.Categories, objectTC.DisplayCategory);
                            objectTC.Clone(updatedObjectTC);
                            updatedObjectTC.WhatIsDefaultMedia(displayName);

                            if (userDirectoriesLucene != null)
                            {
                                updatedObjectTC.RecentMediaStartDate =
                                    DateTime.Now.ToString(CultureInfo.InvariantCulture);
                                updatedObjectTC.RecentMediaType = mediaType;
                                updatedObjectTC.RecentMediaState = string.Empty;
                                updatedObjectTC.RecentMediaDirection = MediaDirectionType.Outbound.ToString();
                                updatedObjectTC.RecentMediaStatus = mediaStatus;

                                userDirectoriesLucene.UpdateContact(updatedObjectTC);
                            }
                        }
                        else if (userDirectoriesLucene != null)
                        {
                            objectTC.RecentMediaStartDate = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                            objectTC.RecentMediaType = mediaType;
                            objectTC.RecentMediaState = string.Empty;
                            objectTC.RecentMediaDirection = MediaDirectionType.Outbound.ToString();
                            objectTC.RecentMediaStatus = mediaStatus;

                            userDirectoriesLucene.UpdateContact(objectTC);
	                    }
                    }
                    else
                    {
                        // Reached when RecentIndex holds no ObjectTC. The same entry is then read
                        // as a string index into the view model's records.
                        var index = (parameters.TryGetValue(TCCommandParameters.RecentIndex)) as String;
                        // With an index but no searcher or view model, the else-if below is also
                        // false and nothing is recorded.
                        if ((userDirectoriesLucene != null) && (userDirectoriesLucene.TeamCommunicatorViewModel != null) && (index != null))
                        {
                            // A null record for this index ends the work without any log entry.
                            Contact ucsRecord = userDirectoriesLucene.TeamCommunicatorViewModel.getUCSRecord(index);

                            if (ucsRecord != null)
                            {
                                ucsRecord.RecentMediaStartDate = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                                ucsRecord.RecentMediaType = mediaType;
                                ucsRecord.RecentMediaState = string.Empty;
                                ucsRecord.RecentMediaDirection = MediaDirectionType.Outbound.ToString();
                                ucsRecord.RecentMediaStatus = mediaStatus;

                                userDirectoriesLucene.UpdateContact(ucsRecord);
                            }
                        } else if (index == null)
                        {
                            // Runs only when there is no index, and needs user data, a media type
                            // and a non-empty IW_CaseUid. The key joins status, type and case id
                            // with no separator, so status outbound, type T and case C1 give
                            // outboundTC1.
                            if (data != null && ! string.IsNullOrEmpty(mediaType) && data.ContainsKey("IW_CaseUid"))
                            {
                                var caseUid = data.GetAsString("IW_CaseUid");
                                if (! string.IsNullOrEmpty(caseUid))
                                {
                                    TeamCommunicatorLookup.AddMissedInteraction(string.Format("{0}{1}{2}", mediaStatus, mediaType, caseUid));
                                }
                            }
                        }
                    }
                } catch (Exception e)
                {
                    // Only the message is logged. The exception ends this queued action alone and
                    // never reaches the caller of Execute.
                    log.ErrorFormat("AddRecentCallCommand Exception {0}", e.Message);
                }
         });
            return false;
        }
    }
}

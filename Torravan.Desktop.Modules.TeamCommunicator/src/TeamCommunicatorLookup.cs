/*
 * Records the agent's recent calls and chats into a searchable recents directory by listening to
 * interaction events. Register resolves the recents store and subscribes to interaction events.
 * AddRecentCall then filters each interaction by media type, direction, internal flag and the
 * configured filter, picks the remote party and packs what it found into a dictionary. That
 * dictionary goes, directly or through the thread pool, to StoreContactOrAgent or
 * StoreCustomContact, which write the entry and remove stale custom contacts. All tracking state
 * is static and shared by every instance, and recentInteractions marks an interaction id "True"
 * once its entry is final so later events for it are skipped.
 */
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Globalization;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using System.Threading;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Instances only hold the injected services, while the recents store, the tracking
    /// dictionaries and the locks are static and shared by every instance and every thread-pool
    /// worker.
    /// </summary>
    public class TeamCommunicatorLookup : ITeamCommunicatorLookup
    {
        /// <summary>
        /// luceneRecents and recentDirectory are the same resolved object seen through two
        /// interfaces; recentDirectory is null if that object does not implement
        /// IUserDirectoriesSearcher, and AddRecentCall then does nothing.
        /// </summary>
        static ILuceneRecents luceneRecents = null;
        static IUserDirectoriesSearcher recentDirectory = null;
        /// <summary>
        /// Maps an enterprise interaction id, or that id plus "custom", to Boolean.TrueString once
        /// its recent entry is final, or to Boolean.FalseString when a missed-list match has made
        /// an outbound interaction eligible; a null lookup is treated as "not seen yet".
        /// </summary>
        static IDictionary<string, string> recentInteractions = null;
        /// <summary>
        /// Maps an interaction id key to the party name of a custom contact that was stored as
        /// missed, so a later store for the same interaction can remove that entry if the party
        /// name has changed.
        /// </summary>
        static IDictionary<string, string> recentCustomContactInteractions = null;
        static ILogger m_log = null;
        /// <summary>
        /// Guards recentInteractions and is always the innermost lock: it is taken inside
        /// missedSyncObject and inside syncObject, and no other lock is taken while it is held.
        /// </summary>
        static object recentSyncObject = new object();
        /// <summary>
        /// Guards recentCustomContactInteractions and stays held while RemovePreviousCustomContact
        /// searches and updates the recents index.
        /// </summary>
        static object recentCustomContactSyncObject = new object();
        /// <summary>
        /// Descriptions added by AddMissedInteraction, each compared against status + media type +
        /// case id, e.g. "outbound" + "voice" + the case id gives "outboundvoice" followed by the
        /// case id; a matching outbound interaction consumes one entry.
        /// </summary>
        static List<string> missedInteractions = new List<string>();
        static object missedSyncObject = new object();
        /// <summary>
        /// The container also travels in the store dictionary, because StoreContactOrAgent needs it
        /// to build Agent records on a worker thread.
        /// </summary>
        private IUnityContainer container;
        private IEventAggregator eventAggregator;
        private IInteractionManager interactionManager;
        private IAgent agent;

        public TeamCommunicatorLookup(IUnityContainer container, IEventAggregator eventAggregator, IInteractionManager interactionManager, IAgent agent)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.interactionManager = interactionManager;
            this.agent = agent;
        }

        /// <summary>
        /// Must run before any recent can be stored, since AddRecentCall returns at once while
        /// luceneRecents is null. The static fields are replaced on each call, so registering again
        /// starts with empty dictionaries and earlier "True" marks are forgotten.
        /// </summary>
        public void Register()
        {
            luceneRecents = container.Resolve<ILuceneRecents>();
            recentDirectory = luceneRecents as IUserDirectoriesSearcher;

            recentInteractions = new Dictionary<string, string>();
            recentCustomContactInteractions = new Dictionary<string, string>();

            // From here on every interaction event is routed through AddRecentCall with
            // asynchronous storage.
            interactionManager.InteractionEvent +=
                new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IInteraction>>(
                    interactionManager_InteractionEvent);
        }

        /// <summary>
        /// Nulling the static store makes any later AddRecentCall return at its null check.
        /// </summary>
        public void Unregister()
        {
            luceneRecents = null;
            recentDirectory = null;

            recentInteractions = null;
            recentCustomContactInteractions = null;

            // A fresh delegate still removes the earlier subscription, because delegates compare
            // equal by target and method.
            interactionManager.InteractionEvent -=
                new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<IInteraction>>(
                    interactionManager_InteractionEvent);
        }

        /// <summary>
        /// Always asks for asynchronous storage, so the index update runs on a thread-pool thread
        /// rather than the thread raising the event.
        /// </summary>
        private void interactionManager_InteractionEvent(object sender, Torravan.Desktop.Infrastructure.EventArgs<IInteraction> e)
        {
            IInteraction interaction = e.Value;

            AddRecentCall(interaction, true);
        }

        /// <summary>
        /// Decides whether an interaction becomes a recent entry and with which type, state,
        /// direction and status. Every rejection is a silent return. updateRecentItemAsync chooses
        /// between queueing the store on the thread pool and running it on the calling thread.
        /// </summary>
        public void AddRecentCall(IInteraction interaction, bool updateRecentItemAsync)
        {
            string strRecentMediaStartDate = String.Empty;
            string strRecentMediaType = String.Empty;
            string strRecentMediaState = String.Empty;
            string strRecentMediaDirection = String.Empty;
            string strRecentMediaStatus = String.Empty;

            // The whole feature is gated by the recent-calls task permission; without it nothing
            // is ever recorded.
            if (!TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"])
            {
                return;
            }

            // True before Register, after Unregister, or when the resolved store lacks the
            // searcher interface.
            if (luceneRecents == null || recentDirectory == null)
            {
                return;
            }

            // A current enterprise interaction and at least one party are needed, because both the
            // party choice and every stored field come from them.
            if (interaction != null && interaction.EntrepriseInteractionCurrent != null && interaction.InteractionParties != null && interaction.InteractionParties.Count > 0)
            {
                if (interaction.EntrepriseInteractionCurrent.IdType != null)
                {
                    // Voice and IM get fixed names; any other media falls back to its
                    // SubMediaType. If IdType is null the type stays empty and the check below
                    // returns.
                    if (interaction.EntrepriseInteractionCurrent.IdType.MediaType == Torravan.Enterprise.Model.Interaction.MediaContentType.Voice)
                    {
                        strRecentMediaType = "voice";
                    }
                    else if (interaction.EntrepriseInteractionCurrent.IdType.MediaType == Torravan.Enterprise.Model.Interaction.MediaContentType.MediaIM)
                    {
                        strRecentMediaType = "im";
                    }
                    else
                    {
                        strRecentMediaType = interaction.EntrepriseInteractionCurrent.IdType.SubMediaType;
                    }
                }

                if (String.IsNullOrEmpty(strRecentMediaType))
                {
                    return;
                }

                // strExists is read again in the outbound branch: null means no entry yet, and
                // "False" means a missed-list match was recorded earlier.
                string strExists = null;

                // An id already marked "True" is final, so repeated events for the same
                // interaction are ignored here before any further work.
                lock (recentSyncObject)
                {                    
                        strExists = recentInteractions.TryGetValue(interaction.EntrepriseInteractionCurrent.Id);

                        if (strExists != null && strExists == Boolean.TrueString)
                    {
                        return;
                    }
                }

                // With one party that party is used. With several, the party whose name equals the
                // customer's name is used, but only when this agent is not monitoring. A monitored
                // multi-party interaction, or one without a customer, leaves party null and is
                // skipped.
                IInteractionParty party = null;
                if (interaction.InteractionParties.Count == 1)
                {
                    party = interaction.InteractionParties[0];
                }
                else if (!interaction.IsMonitoredByMe && interaction.EntrepriseInteractionCurrent.Customer != null)
                {
                    foreach (IInteractionParty ip in interaction.InteractionParties)
                    {
                        if (ip.Name == interaction.EntrepriseInteractionCurrent.Customer.Name)
                        {
                            party = ip;
                            break;
                        }
                    }
                }
                if (party == null)
                {
                    return;
                }

                // Entries are lowercased so "External" matches the "external" checks below, and
                // null or empty entries are dropped. A null or empty option drops every external
                // inbound call and every non-consult internal inbound call.
                string[] strFilter = TeamCommunicatorOptions.Default.VoiceRecentFilter;
                List<string> Filter = new List<string>();
                if (strFilter != null)
                {
                    foreach (string f in strFilter)
                    {
                        if (!String.IsNullOrEmpty(f))
                        {
                            Filter.Add(f.ToLowerInvariant());
                        }
                    }
                }

                DateTime dtStart = interaction.StartDate;
                // The invariant culture gives the same date text whatever the UI culture is.
                strRecentMediaStartDate = dtStart.ToString(CultureInfo.InvariantCulture);
                bool storeRecent = false;
                if (interaction.EntrepriseInteractionCurrent.IdType != null)
                {
                    // Interactions without a direction are never recorded.
                    if (interaction.EntrepriseInteractionCurrent.IdType.Direction == Torravan.Enterprise.Model.Protocol.MediaDirectionType.MDTNone)
                    {
                        return;
                    }
                    strRecentMediaDirection = interaction.EntrepriseInteractionCurrent.IdType.Direction.ToString();
                    // Only voice is recorded for inbound interactions; inbound IM or other media
                    // return here.
                    if (interaction.EntrepriseInteractionCurrent.IdType.Direction == Torravan.Enterprise.Model.Protocol.MediaDirectionType.MDTInbound)
                    {
                        if (strRecentMediaType != "voice")
                        {
                            return;
                        }
                        // When Internal is null the inbound branch sets nothing, storeRecent stays
                        // false and the method returns.
                        if (interaction.EntrepriseInteractionCurrent.IdType.Internal != null)
                        {
                            if (interaction.EntrepriseInteractionCurrent.IdType.Internal == false && !Filter.Contains("external"))
                            {
                                return;
                            }
                            if (interaction.EntrepriseInteractionCurrent.IdType.Internal == true && interaction.EntrepriseInteractionCurrent.Profile != Torravan.Enterprise.Model.Interaction.ProfileType.Consult && !interaction.IsMarkedConsultation && !Filter.Contains("internal"))
                            {
                                return;
                            }
                            // && binds tighter than ||, so this reads: external, or internal and
                            // not a consultation, or the filter contains "consultation". For
                            // example, an internal inbound call with Profile Consult and filter
                            // {"external","internal"} passes both checks above but fails all three
                            // parts here, so it is not stored.
                            if (interaction.EntrepriseInteractionCurrent.IdType.Internal == false || interaction.EntrepriseInteractionCurrent.Profile != Torravan.Enterprise.Model.Interaction.ProfileType.Consult && !interaction.IsMarkedConsultation || Filter.Contains("consultation"))
                            {
                                if (interaction.EntrepriseInteractionCurrent.Profile == Torravan.Enterprise.Model.Interaction.ProfileType.Consult || interaction.IsMarkedConsultation)
                                {
                                    strRecentMediaStatus = "consult";
                                }
                                else if (interaction.EntrepriseInteractionCurrent.IdType.Internal == true)
                                {
                                    strRecentMediaStatus = "internal";
                                }
                                else
                                {
                                    strRecentMediaStatus = "inbound";
                                }
                                // ISTILlegal and ISTNever both count as missed. Missed entries are
                                // not marked final later, so a later event can overwrite them.
                                if (interaction.State == Torravan.Enterprise.Model.Interaction.InteractionStateType.ISTILlegal || interaction.State == Torravan.Enterprise.Model.Interaction.InteractionStateType.ISTNever)
                                {
                                    strRecentMediaState = "missed";
                                }
                                else
                                {
                                    strRecentMediaState = "processed";
                                }
                                storeRecent = true;
                            }
                        }
                    }
                    else if (interaction.EntrepriseInteractionCurrent.IdType.Internal != null)
                    {
                        if (interaction.EntrepriseInteractionCurrent.Profile == Torravan.Enterprise.Model.Interaction.ProfileType.Consult || interaction.IsMarkedConsultation)
                        {
                            strRecentMediaStatus = "consult";
                        }
                        else if (interaction.EntrepriseInteractionCurrent.IdType.Internal == true)
                        {
                            strRecentMediaStatus = "internal";
                        }
                        else
                        {
                            strRecentMediaStatus = "outbound";
                        }
                        // The missed list is consulted only when the id has no entry, so each
                        // outbound interaction can consume at most one missed description.
                        if (strExists == null)
                        {
                            lock (missedSyncObject)
                            {
                                // For an external outbound voice call the key is "outbound" +
                                // "voice" + CaseId. Removing it and recording "False" makes
                                // strExists non-null, which qualifies the interaction for storing
                                // below and on later events.
                                string missedto = String.Format("{0}{1}{2}", strRecentMediaStatus, strRecentMediaType, interaction.CaseId);
                                if (missedInteractions.Contains(missedto))
                                {
                                    missedInteractions.Remove(missedto);
                                    strExists = bool.FalseString;
                                    lock (recentSyncObject)
                                    {
                                        recentInteractions[interaction.EntrepriseInteractionCurrent.Id] = bool.FalseString;
                                    }
                                }
                            }
                        }
                        // Consultation conference, consult and transfer profiles are always
                        // stored. Otherwise storing needs strExists to be non-null, which here can
                        // only be "False" because "True" returned earlier.
                        if (interaction.EntrepriseInteractionCurrent.Profile == Torravan.Enterprise.Model.Interaction.ProfileType.ConsultationConference ||
                            interaction.EntrepriseInteractionCurrent.Profile == Torravan.Enterprise.Model.Interaction.ProfileType.ConsultationConsult ||
                            interaction.EntrepriseInteractionCurrent.Profile == Torravan.Enterprise.Model.Interaction.ProfileType.ConsultationTransfer ||
                            strExists != null)
                        {
                            storeRecent = true;
                        }
                        else if (interaction.State == Torravan.Enterprise.Model.Interaction.InteractionStateType.Ended)
                        {
                            lock (recentSyncObject)
                            {
                                recentInteractions[interaction.EntrepriseInteractionCurrent.Id] = bool.TrueString;
                            }
                        }
                    }
                }
                if (!storeRecent)
                {
                    return;
                }

                // The dictionary carries every value the store methods need, so a worker thread
                // reads nothing from the interaction itself.
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic["InteractionId"] = interaction.EntrepriseInteractionCurrent.Id;
                dic["Container"] = container;
                dic["Agent"] = agent;
                dic["InteractionPartyName"] = party.Name;
                // The count is stored as text because StoreCustomContact compares it with the
                // string "1".
                dic["InteractionPartyCount"] = interaction.InteractionParties.Count.ToString();
                dic["RecentMediaStartDate"] = strRecentMediaStartDate;
                dic["RecentMediaType"] = strRecentMediaType;
                dic["RecentMediaState"] = strRecentMediaState;
                dic["RecentMediaDirection"] = strRecentMediaDirection;
                dic["RecentMediaStatus"] = strRecentMediaStatus;

                // For a customer, the else-if branches below are not tried. A customer without a
                // string ContactId in its user data, or a directory without a view model,
                // therefore records nothing.
                if (party.InteractionPartyType == InteractionPartyType.Customer)
                {
                    string strContactId = party.UserData.TryGetValue("ContactId") as string;
                    if (recentDirectory.TeamCommunicatorViewModel != null && strContactId != null)
                    {
                        dic["ContactId"] = strContactId;
                        if (updateRecentItemAsync)
                        {
                            ThreadPool.QueueUserWorkItem(new WaitCallback(StoreContactOrAgent), dic);
                        }
                        else
                        {
                            StoreContactOrAgent(dic);
                        }
                        return;
                    }
                }
                else if (party.InteractionPartyType == InteractionPartyType.Agent && party.AssociatedAgent != null)
                {
                    dic["AssociatedAgent"] = party.AssociatedAgent;
                    if (updateRecentItemAsync)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(StoreContactOrAgent), dic);
                    }
                    else
                    {
                        StoreContactOrAgent(dic);
                    }
                    return;
                }
                else if (interaction.EntrepriseInteractionCurrent.IdType.Internal.Value && !String.IsNullOrEmpty(party.Name))
                {
                    // The party name fills the name, first-name and last-name slots, and the owner
                    // is this agent's configuration DBID. WhatIsDefaultMedia is then given the
                    // same name.
                    CustomContact cc = new CustomContact(party.Name, "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", party.Name, party.Name, interaction.Agent);
                    cc.WhatIsDefaultMedia(party.Name);
                    dic["CustomContact"] = cc;
                    // "True" keeps the plain interaction id as the tracking key in
                    // StoreCustomContact.
                    dic["IsAgent"] = Boolean.TrueString;
                    if (updateRecentItemAsync)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(StoreCustomContact), dic);
                    }
                    else
                    {
                        StoreCustomContact(dic);
                    }
                    return;
                }
                else if (interaction.EntrepriseInteractionCurrent.IdType.Direction == Torravan.Enterprise.Model.Protocol.MediaDirectionType.MDTInbound && !String.IsNullOrEmpty(party.Name))
                {
                    CustomContact cc = new CustomContact(party.Name, "cfgPerson", agent.ConfPerson.DBID.ToString(), "", "", "", party.Name, party.Name, interaction.Agent);
                    cc.WhatIsDefaultMedia(party.Name);
                    dic["CustomContact"] = cc;
                    dic["IsAgent"] = Boolean.FalseString;
                    if (updateRecentItemAsync)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(StoreCustomContact), dic);
                    }
                    else
                    {
                        StoreCustomContact(dic);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Resolved lazily from the global container and cached. It stays null while that container
        /// is null, which is why callers check it before logging.
        /// </summary>
        public static Torravan.Platform.Commons.Logging.ILogger Log
        {
            get
            {
                if (m_log == null && Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container != null)
                {
                    m_log = Torravan.Desktop.Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<Torravan.Platform.Commons.Logging.ILogger>().CreateChildLogger("TeamCommLookup");
                }
                return m_log;
            }
        }

        /// <summary>
        /// Writes a UCS contact or an agent record into the recents index, then removes custom
        /// contacts that stood in for the same party. The method runs under syncObject, so queued
        /// workers store one at a time.
        /// </summary>
        static void StoreContactOrAgent(object state)
        {
            try
            {
                // Any state that is not a string-keyed object dictionary is ignored.
                IDictionary<string, object> dic = state as IDictionary<string, object>;

                if (dic == null)
                {
                    return;
                }

                string strInteractionId = dic.TryGetValue("InteractionId") as string;

                if (String.IsNullOrEmpty(strInteractionId))
                {
                    return;
                }

                IUnityContainer container = dic.TryGetValue("Container") as IUnityContainer;
                IAgent agent = dic.TryGetValue("Agent") as IAgent;
                string strContactId = dic.TryGetValue("ContactId") as string;
                Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson associatedAgent = dic.TryGetValue("AssociatedAgent") as Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson;
                string strInteractionPartyName = dic.TryGetValue("InteractionPartyName") as string;
                string strRecentMediaStartDate = dic.TryGetValue("RecentMediaStartDate") as string;
                string strRecentMediaType = dic.TryGetValue("RecentMediaType") as string;
                string strRecentMediaState = dic.TryGetValue("RecentMediaState") as string;
                string strRecentMediaDirection = dic.TryGetValue("RecentMediaDirection") as string;
                string strRecentMediaStatus = dic.TryGetValue("RecentMediaStatus") as string;

                // The "True" check is repeated because another worker may have finalised the same
                // id between queueing and running.
                lock (syncObject)
                {
                    lock (recentSyncObject)
                    {
                        string strExists = recentInteractions.TryGetValue(strInteractionId);

                        if (strExists != null && strExists == Boolean.TrueString)
                        {
                            return;
                        }
                    }

                    if (!String.IsNullOrEmpty(strContactId))
                    {
                        // When the contact id resolves to no record, nothing is stored and the id
                        // stays unmarked, so a later event can try again.
                        Contact ct = recentDirectory.TeamCommunicatorViewModel.getUCSRecord(strContactId);
                        if (ct != null)
                        {
                            ct.RecentMediaStartDate = strRecentMediaStartDate;
                            ct.RecentMediaType = strRecentMediaType;
                            ct.RecentMediaState = strRecentMediaState;
                            ct.RecentMediaDirection = strRecentMediaDirection;
                            ct.RecentMediaStatus = strRecentMediaStatus;
                            recentDirectory.UpdateContact(ct);

                            // Custom-contact entries under the party name are removed first, then
                            // any other custom contact recorded as missed for this interaction.
                            RemoveCustomContact(strInteractionPartyName);
                            RemovePreviousCustomContact(strInteractionPartyName, strInteractionId);

                            // Only processed, or empty for non-inbound, entries become final;
                            // missed entries stay open for a later event to update.
                            if (String.IsNullOrEmpty(strRecentMediaState) || strRecentMediaState == "processed")
                            {
                                lock (recentSyncObject)
                                {
                                    recentInteractions[strInteractionId] = Boolean.TrueString;
                                }
                            }
                            // The record is released only after the index update and the final
                            // mark.
                            ct.Destroy();
                        }
                    }
                    else if (associatedAgent != null)
                    {
                        // Without a tenant both strings stay empty, and the Agent is built with
                        // them.
                        string tenant = String.Empty;
                        string tenantPass = String.Empty;
                        if (associatedAgent.Tenant != null)
                        {
                            tenant = associatedAgent.Tenant.Name;
                            tenantPass = associatedAgent.Tenant.Password;
                        }
                        // The configuration DBID, in invariant culture, is passed both as the id
                        // and as a further identifier argument, while the current agent is passed
                        // last.
                        Agent ag = new Agent(container,
                            associatedAgent.DBID.ToString(CultureInfo.InvariantCulture), "cfgPerson",
                            associatedAgent.DBID.ToString(CultureInfo.InvariantCulture), "", "",
                            associatedAgent.FirstName,
                            associatedAgent.LastName, associatedAgent.UserName, "", associatedAgent.EmailAddress,
                            associatedAgent.EmployeeID,
                            associatedAgent.ExternalID, tenant, tenantPass, agent);


                        ag.RecentMediaStartDate = strRecentMediaStartDate;
                        ag.RecentMediaType = strRecentMediaType;
                        ag.RecentMediaState = strRecentMediaState;
                        ag.RecentMediaDirection = strRecentMediaDirection;
                        ag.RecentMediaStatus = strRecentMediaStatus;
                        recentDirectory.UpdateContact(ag);

                        RemoveCustomContact(strInteractionPartyName);
                        RemovePreviousCustomContact(strInteractionPartyName, strInteractionId);

                        if (String.IsNullOrEmpty(strRecentMediaState) || strRecentMediaState == "processed")
                        {
                            lock (recentSyncObject)
                            {
                                recentInteractions[strInteractionId] = Boolean.TrueString;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (Log != null)
                {
                    Log.Error("Exception StoreContactOrAgent", ex);
                }
            }
        }

        /// <summary>
        /// Writes a custom contact into the recents index. It reuses the Id of a stored custom
        /// contact with the same party name, and records missed entries so a later store can
        /// replace them.
        /// </summary>
        static void StoreCustomContact(object state)
        {
            try
            {
                IDictionary<string, object> dic = state as IDictionary<string, object>;

                if (dic == null)
                {
                    return;
                }

                string strInteractionId = dic.TryGetValue("InteractionId") as string;

                if (String.IsNullOrEmpty(strInteractionId))
                {
                    return;
                }

                string strIsAgent = dic.TryGetValue("IsAgent") as string;
                // With "False", an id "X" becomes "Xcustom". That key is then used for the final
                // check, the final mark and the missed map.
                if (strIsAgent != null && strIsAgent == Boolean.FalseString)
                {
                    strInteractionId += "custom";
                }

                // If the stored value is not an ObjectTC, the method does nothing after unpacking.
                ObjectTC ot = dic.TryGetValue("CustomContact") as ObjectTC;
                string strInteractionPartyName = dic.TryGetValue("InteractionPartyName") as string;
                string strInteractionPartyCount = dic.TryGetValue("InteractionPartyCount") as string;
                string strRecentMediaStartDate = dic.TryGetValue("RecentMediaStartDate") as string;
                string strRecentMediaType = dic.TryGetValue("RecentMediaType") as string;
                string strRecentMediaState = dic.TryGetValue("RecentMediaState") as string;
                string strRecentMediaDirection = dic.TryGetValue("RecentMediaDirection") as string;
                string strRecentMediaStatus = dic.TryGetValue("RecentMediaStatus") as string;

                if (ot != null)
                {
                    lock (syncObject)
                    {
                        lock (recentSyncObject)
                        {
                        string strExists = recentInteractions.TryGetValue(strInteractionId);

                        if (strExists != null && strExists == Boolean.TrueString)
                        {
                            return;
                        }
                    }

                        if (!String.IsNullOrEmpty(strInteractionPartyName))
                    {
                            // Reusing the Id gives the new entry the same identity as the one
                            // already stored under this name, so the update is not keyed as a
                            // second entry.
                            ObjectTC storedCustomContact = GetStoredCustomContact(strInteractionPartyName);
                            if (storedCustomContact != null)
                        {
                                ot.Id = storedCustomContact.Id;
                        }
                    }
                        ot.RecentMediaStartDate = strRecentMediaStartDate;
                        ot.RecentMediaType = strRecentMediaType;
                        ot.RecentMediaState = strRecentMediaState;
                        ot.RecentMediaDirection = strRecentMediaDirection;
                        ot.RecentMediaStatus = strRecentMediaStatus;
                        recentDirectory.UpdateContact(ot);

                        // If a different name was recorded as missed for this key, that older
                        // custom contact is removed from the index.
                        RemovePreviousCustomContact(strInteractionPartyName, strInteractionId);

                        if (String.IsNullOrEmpty(strRecentMediaState) || strRecentMediaState == "processed")
                        {
                            // A processed entry becomes final only for inbound external parties or
                            // single-party interactions. Multi-party internal entries stay open,
                            // so a later event can replace them with a contact or agent.
                            if ((strIsAgent != null && strIsAgent == Boolean.FalseString) || (strInteractionPartyCount != null && strInteractionPartyCount == "1"))
                            {
                                lock (recentSyncObject)
                            {
                                recentInteractions[strInteractionId] = Boolean.TrueString;
                            }
                        }
                        }
                        else
                        {
                            // A missed entry remembers its party name under this key for
                            // RemovePreviousCustomContact. A second missed store for the same key
                            // overwrites the name.
                            lock (recentCustomContactSyncObject)
                            {
                                recentCustomContactInteractions[strInteractionId] = strInteractionPartyName;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (Log != null)
                {
                    Log.Error("Exception StoreCustomContact", ex);
                }
            }
        }

        /// <summary>
        /// Looks up and forgets the custom contact name recorded for this interaction key. The
        /// index entry is removed only when that name differs from the current party, so an entry
        /// that was just written under the same name survives.
        /// </summary>
        static void RemovePreviousCustomContact(string interactionPartyName, string interactionId)
        {
            string customContactName;

            lock (recentCustomContactSyncObject)
            {
                customContactName = recentCustomContactInteractions.TryGetValue(interactionId);
                if (customContactName != null)
                {
                    recentCustomContactInteractions.Remove(interactionId);
                    if (customContactName != interactionPartyName)
                {
                        RemoveCustomContact(customContactName);
                    }
                }
            }
        }

        /// <summary>
        /// An empty name does nothing. When a stored custom contact matches, it is removed by its
        /// Id; otherwise the name itself is passed as the identifier to remove.
        /// </summary>
        static void RemoveCustomContact(string interactionPartyName)
        {
            if (!String.IsNullOrEmpty(interactionPartyName))
            {
                ObjectTC storedCustomContact = GetStoredCustomContact(interactionPartyName);
                if (storedCustomContact != null)
                {
                    luceneRecents.RemoveCustomContact(storedCustomContact.Id);
                }
                else
                {
                    luceneRecents.RemoveCustomContact(interactionPartyName);
                }
            }
        }

        /// <summary>
        /// Searches the custom-contact criterion in historic mode with the given filter. A contact
        /// is returned only when exactly one result comes back, and zero or several results give
        /// null.
        /// </summary>
        static ObjectTC GetStoredCustomContact(string filter)
        {
            List<string> lstCriterias = new List<string>();
            lstCriterias.Add("CustomContact");
            int totalCount = 0;
            int msgCount = 0;
            System.Collections.ObjectModel.ObservableCollection<ObjectTC> lstResponse = null;
            lstResponse = recentDirectory.GetSearchResult(lstCriterias, filter, ModeTeamCommunicator.showHistoric, 1, out msgCount, out totalCount);

            ObjectTC storedCustomContact = null;

            if (lstResponse != null && lstResponse.Count == 1)
            {
                storedCustomContact = lstResponse[0];
            }

            // The result collection is emptied once the single match, if any, has been taken out.
            if (lstResponse != null)
                lstResponse.Clear();

            return storedCustomContact;
        }

        /// <summary>
        /// Stores a ready-made contact or agent under syncObject. It then removes the custom
        /// contact that matches its phone number or employee id, because custom contacts are filed
        /// under those values.
        /// </summary>
        static void StoreObjectTC(object state)
        {
            try
            {
                ObjectTC ot = state as ObjectTC;
                if (ot != null)
                {
                    lock (syncObject)
                    {
                        recentDirectory.UpdateContact(ot);

                        string strFilter = null;
                        // Other ObjectTC kinds leave the filter null, and no removal happens.
                        if (ot is Contact)
                        {
                            strFilter = (ot as Contact).PhoneNumber;
                        }
                        else if (ot is Agent)
                        {
                            strFilter = (ot as Agent).EmployeeId;
                        }

                        if (!String.IsNullOrEmpty(strFilter))
                        {
                            ObjectTC storedCustomContact = GetStoredCustomContact(strFilter);
                            if (storedCustomContact != null)
                            {
                                luceneRecents.RemoveCustomContact(storedCustomContact.Id);
                            }
                            else
                            {
                                luceneRecents.RemoveCustomContact(strFilter);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (Log != null)
                {
                    Log.Error("Exception StoreObjectTC", ex);
                }
            }
        }

        /// <summary>
        /// Duplicates are kept. AddRecentCall removes one matching occurrence per qualifying
        /// outbound interaction, so each added description can qualify one interaction.
        /// </summary>
        public static void AddMissedInteraction(string interactionDesc)
        {
            lock (missedSyncObject)
            {
                missedInteractions.Add(interactionDesc);
            }
        }

        /// <summary>
        /// Serializes the store methods across thread-pool workers, so index updates and the
        /// custom-contact cleanup that follows them never interleave.
        /// </summary>
        static object syncObject = new object();
    }
}

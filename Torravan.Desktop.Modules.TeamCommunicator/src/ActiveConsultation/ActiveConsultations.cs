/*
 * Finds the other parties the agent is consulting on the same case as a given interaction, using
 * the interaction manager's live interactions. GetListActiveConsultations scans interactions that
 * share the case ID but not the bundle. It turns each new party into an Agent when it has a
 * configuration person, or into an ActiveVoiceConsultation when it only has a name, registers
 * Agent presence, and stores the result in ListActiveConsultations. ReleaseActiveConsultObjectTC
 * undoes that presence registration and destroys entries. IsActiveConsultation(interaction) builds
 * a temporary list, restores the stored one and releases the temporary one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;

using Microsoft.Practices.Unity;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using System.Collections;
using System.Windows;
using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;

namespace Torravan.Desktop.Modules.TeamCommunicator.ActiveConsultation
{
    public class ActiveConsultations : IActiveConsultations, INotifyPropertyChanged
    {
        private readonly IAgent agent;
        private readonly ILogger log;
        private readonly IUnityContainer container;
        private readonly IInteractionManager interactionManager;
        /// <summary>
        /// Re-resolved from the container before each use, so it only holds the last resolved
        /// service.
        /// </summary>
        private IPresenceService presenceService;

        public ActiveConsultations(IUnityContainer container , IAgent agent, IInteractionManager interactionManager, ILogger log)
        {
            this.container = container;
            this.agent = agent;
            this.interactionManager = interactionManager;
            this.log = log;
            // Starting with an empty list lets IsActiveConsultation() and Release work before any
            // list has been built.
            ListActiveConsultations = new System.Collections.ObjectModel.ObservableCollection<ObjectTC>();
        }

        /// <summary>
        /// Any exception from Release is swallowed here, because an exception escaping a finalizer
        /// would end the process.
        /// </summary>
        ~ActiveConsultations()
        {
            try
            {
                Release();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Unregisters presence for and destroys every stored entry, then empties the same
        /// collection object rather than replacing it.
        /// </summary>
        public void Release()
        {
            ReleaseActiveConsultObjectTC(ListActiveConsultations);
            ListActiveConsultations.Clear();
        }

        /// <summary>
        /// Returns an empty list for anything that is not an Agent, and otherwise adds one entry
        /// per matching party. For example, an agent on two voice calls and one chat gets [Voice,
        /// Voice, IM], so duplicates are possible.
        /// </summary>
        public System.Collections.Generic.List<eMedia> WhatMediaIsBusy(ObjectTC oAgent)
        {
            System.Collections.Generic.List<eMedia> retour = new List<eMedia>();
            Agent oAgentWork = oAgent as Agent;
            if (oAgentWork == null)
                return retour;

            // The agent is matched by comparing strings: its LevelDbid against each party's
            // configuration person DBID.
            String DBIDAgent = oAgentWork.LevelDbid.ToString();

            System.Collections.Generic.IList<IInteraction> listInteraction = interactionManager.Interactions.ToList();
            foreach (IInteraction oInter in listInteraction)
            {
                // Idle interactions and interactions without a party list are skipped.
                if (oInter != null && oInter.InteractionParties != null && !oInter.IsIdle)
                {
                    System.Collections.Generic.IList<IInteractionParty> listParty = oInter.InteractionParties;

                    foreach (IInteractionParty oParty in listParty)
                    {
                        // Only parties tied to a configuration person with a non-empty user name
                        // are compared.
                        if (oParty.AssociatedAgent != null && !String.IsNullOrEmpty(oParty.AssociatedAgent.UserName))
                        {
                            if (oParty.AssociatedAgent.DBID.ToString() == DBIDAgent)
                            {
                                // Interaction types other than these two add nothing.
                                if (oInter.Type == "InteractionVoice")
                                    retour.Add(eMedia.Voice);

                                if (oInter.Type == "InteractionIM")
                                    retour.Add(eMedia.IM);
                            }
                        }
                    }
                }
            }

            return retour;
        }

        public bool IsActiveConsultation()
        {
            // Looks at the stored list only; nothing is rebuilt here.
            if (ListActiveConsultations.Count >= 1)
            {
                log.Debug("IsActiveConsultation - Return true");
                return true;
            }

            log.Debug("IsActiveConsultation - Return false");
            return false;
        }

        public ObservableCollection<ObjectTC> ListActiveConsultations { get; set; }
        /// <summary>
        /// A null interaction or an empty CaseId returns the stored list unchanged. When the
        /// manager has no interactions, a new empty list is returned and the stored list is not
        /// replaced. On any exception the method returns null and the stored list stays as it was.
        /// </summary>
        public ObservableCollection<ObjectTC> GetListActiveConsultations(IInteraction interaction)
        {
            log.Debug("GetListActiveConsultations");
            try
            {
                if (interaction == null || String.IsNullOrEmpty(interaction.CaseId))
                    return ListActiveConsultations;

                ObservableCollection<ObjectTC> retour = new ObservableCollection<ObjectTC>();
                // Party names that already produced an entry, so each name appears at most once
                // across all scanned interactions.
                List<String> AlreadyExist = new List<string>();

                if (interactionManager.Interactions == null || interactionManager.Interactions.Count == 0)
                    return retour;

                System.Collections.Generic.IList<IInteraction> listInteraction = interactionManager.Interactions.ToList();
                foreach (IInteraction oInter in listInteraction)
                {
                    if (oInter != null)
                    {
                        // An interaction is kept only when it is a different interaction on the
                        // same case in another bundle, is not idle, has at least one party and its
                        // call type is not Coaching.
                        if (oInter.InteractionId != interaction.InteractionId && oInter.InteractionParties != null && oInter.InteractionParties.Count > 0 && !oInter.IsIdle && oInter.CaseId == interaction.CaseId && oInter.BundleId != interaction.BundleId && !(oInter.GetIWCallType() == "Coaching"))
                        {
                            System.Collections.Generic.IList<IInteractionParty> listParty = oInter.InteractionParties;

                            foreach (IInteractionParty oParty in listParty)
                            {
                                if (oParty != null)
                                {
                                    CfgPerson oPerson = oParty.AssociatedAgent;
                                    bool toAdd = true;

                                    // Parties that are also on the given interaction itself are
                                    // skipped, tested with that party list's Contains.
                                    if (toAdd && interaction.InteractionParties != null && interaction.InteractionParties.Contains(oParty))
                                        toAdd = false;

                                    // The name is recorded before the media checks. A party with
                                    // no configuration person on an interaction that is neither
                                    // voice nor IM therefore yields no entry, and it still blocks
                                    // the same name from being added later from another
                                    // interaction.
                                    if (toAdd && !AlreadyExist.Contains(oParty.Name))
                                    {
                                        AlreadyExist.Add(oParty.Name);
                                        // A party without a configuration person becomes an
                                        // ActiveVoiceConsultation keyed and labelled by its name.
                                        // The IM branch below builds exactly the same object.
                                        if (oPerson == null && oInter.Type == "InteractionVoice")
                                        {
                                            ActiveVoiceConsultation oActive = new ActiveVoiceConsultation(oParty.Name, oParty.Name, agent);
                                            oActive.DisplayName = oParty.Name;
                                            oActive.WhatIsDefaultMedia(oParty.Name);
                                            oActive.Favorite = eFavoritePerson.NoFavorite;
                                            oActive.RefreshMediaList();
                                            retour.Add(oActive);
                                        }
                                        else if (oPerson == null && oInter.Type == "InteractionIM")
                                        {
                                            ActiveVoiceConsultation oActive = new ActiveVoiceConsultation(oParty.Name, oParty.Name, agent);
                                            oActive.DisplayName = oParty.Name;
                                            oActive.WhatIsDefaultMedia(oParty.Name);
                                            oActive.Favorite = eFavoritePerson.NoFavorite;
                                            oActive.RefreshMediaList();
                                            retour.Add(oActive);
                                        }
                                        else if (oPerson != null)
                                        {
                                            // The Agent is built from the configuration person's
                                            // fields, including its tenant's name and password, so
                                            // Tenant must be set. The consultation mode flag is
                                            // set before RefreshMediaList runs.
                                            Agent oAgent = new Agent(container, oPerson.DBID.ToString(), "cfgPerson", oPerson.DBID.ToString(), "", "", oPerson.FirstName, oPerson.LastName, oPerson.UserName, "", oPerson.EmailAddress,
                                                oPerson.EmployeeID, oPerson.ExternalID, oPerson.Tenant.Name, oPerson.Tenant.Password, agent);
                                            oAgent.ModeActivationConsultation = true;
                                            oAgent.RefreshMediaList();
                                            retour.Add(oAgent);

                                            // Presence is registered only when the service
                                            // resolves, is available and EvaluatePresence is on.
                                            // ReleaseActiveConsultObjectTC checks the same
                                            // conditions before unregistering.
                                            presenceService = container.Resolve<IPresenceService>();
                                            if (presenceService != null)
                                            {
                                                if (presenceService.IsAvailable && PresenceOptions.Default.EvaluatePresence)
                                                {
                                                    oAgent.RegisterPresence();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                AlreadyExist.Clear();
                AlreadyExist = null;
                // The new list replaces the stored one, so a later Release acts on these entries.
                ListActiveConsultations = retour;
                return retour;
            }
            catch (Exception exc)
            {
                log.ErrorFormat("Exception in GetListActiveConsultations. Exception is {0}", exc.ToString());
                return null;
            }


        }

        /// <summary>
        /// The interaction must be non-null, because its InteractionId is read for the log before
        /// anything else. The result is true when at least one consultation entry is found.
        /// </summary>
        public Boolean IsActiveConsultation(IInteraction interaction)
        {
            log.Debug("IsActiveConsultation for interaction " + interaction.InteractionId);
            Boolean retour = false;
            // The stored list is saved and put back around the build, so this check does not
            // replace ListActiveConsultations.
            ObservableCollection<ObjectTC> previous = ListActiveConsultations;
            ObservableCollection<ObjectTC> listActive = GetListActiveConsultations(interaction);
            ListActiveConsultations = previous;
            retour = (listActive != null && listActive.Count > 0);
            // Only a freshly built list is released and cleared. When GetListActiveConsultations
            // handed back the stored list itself, for example because CaseId was empty, that list
            // is left intact.
            if (listActive != null && listActive != previous)
            {
                ReleaseActiveConsultObjectTC(listActive);
                listActive.Clear();
            }
            return retour;
        }

        public void RefreshActiveConsultation()
        {
        }
        /// <summary>
        /// A null collection is ignored. Presence failures are written to the console and do not
        /// stop the entry from being destroyed, and every item gets Destroy. The collection itself
        /// is not cleared here, so callers clear it afterwards.
        /// </summary>
        public void ReleaseActiveConsultObjectTC(ObservableCollection<ObjectTC> activeConsults)
        {
            if (activeConsults != null)
            {
                foreach (ObjectTC oAC in activeConsults)
                {
                    Agent oAgent = oAC as Agent;
                    if(oAgent != null)
                    {
                        try
                        {
                            presenceService = container.Resolve<IPresenceService>();
                            if (presenceService != null)
                            {
                                if (presenceService.IsAvailable && PresenceOptions.Default.EvaluatePresence)
                                {
                                    oAgent.UnregisterPresence();
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            System.Console.WriteLine("ReleaseActiveConsultObjectTC Exection {0}", e);
                        }
                    }
                    oAC.Destroy();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

    }
}

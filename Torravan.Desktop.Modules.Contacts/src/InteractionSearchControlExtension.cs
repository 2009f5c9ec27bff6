/*
 * Offers a search-selection action to the team communicator when it is opened from a contact or
 * agent search field. When the action runs, it writes the chosen name and ids back into the search
 * model. The interaction-control members all return false, null or an empty string, so this
 * extension creates no controls, icons, labels or close commands. RequestActions copies the
 * caller's context dictionary and returns at most one RequestedAction, whose Action closure holds
 * that copy. When the action runs, AddSearchedContactAction or AddSearchedAgentAction moves itself
 * onto the WPF dispatcher thread and then fills the AdvancedSearchContact stored under the Model
 * key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Torravan.Desktop.Modules.Contacts
{
    class InteractionSearchControlExtension : InteractionControlExtension, IInteractionControlExtension
    {
        /// <summary>
        /// Sort position given to every action this class returns, through RequestedAction.Order.
        /// </summary>
        private const int OrderInteractionSearch = 60;
        private ILogger log;
        /// <summary>
        /// Matches the signature of AddSearchedAgentAction so that Dispatcher.BeginInvoke can call
        /// the method again on the UI thread with the same dictionary.
        /// </summary>
        private delegate void AddSearchedAgentActionDelegate(Dictionary<string, object> contextDictionary);
        /// <summary>
        /// Plays the same role for AddSearchedContactAction.
        /// </summary>
        private delegate void AddSearchedContactActionDelegate(Dictionary<string, object> contextDictionary);
        static ActionWithParam da;
        public InteractionSearchControlExtension(IUnityContainer container, ILogger log)
            : base(container)
        {
            // Log lines from this class go to a child logger under its own name.
            this.log = log.CreateChildLogger("InteractionSearchControlExtension");
        }
        /// <summary>
        /// The members from here to GetInteractionStateLabel are empty answers to the interface: no
        /// control is ever created or removed, and no icon or state label is supplied.
        /// </summary>
        public bool CanCreateInteractionControlNow(IInteraction interaction) { return false; }
        public bool CreateInteractionControl(IInteraction interaction, object context) { return false; }
        public void RemoveInteractionControl(IInteraction interaction, object context) { }
        public ImageSource GetInteractionMediaIcon(IInteraction interaction, InteractionMediaIconSource source) { return null; }
        public ImageSource GetInteractionSilentMonitoringMediaIcon(IInteraction interaction) { return null; }
        public Icon GetInteractionMediaDrawingIcon(IInteraction interaction) { return null; }
        public string GetInteractionStateLabel(IInteraction interaction, BundleParty bundleParty) { return ""; }

        /// <summary>
        /// Only the Favorites target with an ObjectFilter of exactly "Contact" or "Agent" produces
        /// an action. Every other target or filter value, and a context that is not a
        /// Dictionary&lt;string, object&gt;, yields an empty list, never null. Because the
        /// dictionary is copied, later changes to the caller's keys are not seen by the action. The
        /// values inside, such as the Model object, are still shared.
        /// </summary>
        public IList<RequestedAction> RequestActions(string capacity, ActionTarget target, object context)
        {
            // The copy is taken only when the context is a string-object dictionary; any other
            // context leaves it null, so the empty list is returned.
            Dictionary<string, object> contextDictionary = context is Dictionary<string, object> ? new Dictionary<string, object>((Dictionary<string, object>)context) : null;
            List<RequestedAction> result = new List<RequestedAction>();
            if (contextDictionary == null)
                return result;
            switch (target)
            {
                case ActionTarget.Favorites:
                    {
                        // A missing key gives "", and a value that is not a string gives null;
                        // both fail the next check and add nothing.
                        string filterName = contextDictionary.ContainsKey("ObjectFilter") ? contextDictionary["ObjectFilter"] as string : "";
                        if (!String.IsNullOrEmpty(filterName))
                        {
                            RequestedAction requestedAction = new RequestedAction();
                            // The comparison is exact and case-sensitive. Any other non-empty
                            // filter name leaves the switch through the else-break, so no action
                            // is added.
                            if (filterName == "Contact")
                            {
                                requestedAction.NameId = "Windows.EmailView.SelectSearchedContact";
                                requestedAction.ImageId = "Windows.EmailView.SelectSearchedContact";
                                requestedAction.TooltipId = "Windows.EmailView.SelectSearchedContact";
                                requestedAction.PossibleTarget = new[] { RoutingBasedTarget.Contact };
                                requestedAction.RoutingBaseAction = "SelectSearchedContact";
                                // The closure runs later, when the action is chosen, and it reads
                                // the copied dictionary, not the caller's.
                                requestedAction.Action = () => AddSearchedContactAction(contextDictionary);
                            }
                            else if (filterName == "Agent")
                            {
                                requestedAction.NameId = "Windows.EmailView.SelectSearchedAgent";
                                requestedAction.ImageId = "Windows.EmailView.SelectSearchedAgent";
                                requestedAction.TooltipId = "Windows.EmailView.SelectSearchedAgent";
                                requestedAction.PossibleTarget = new[] { RoutingBasedTarget.Agent };
                                requestedAction.Action = () => AddSearchedAgentAction(contextDictionary);
                                requestedAction.RoutingBaseAction = "SelectSearchedAgent";
                            }
                            else
                                break;

                            {
                                // This validation accepts every parameter, so the action is never
                                // blocked at that step.
                                requestedAction.Validation = new ActionWithParam((contextParameters) => { return true; });
                                // The action is reported as possible with or without an active
                                // media channel.
                                requestedAction.IsPossible = true;
                                requestedAction.IsPossibleWithoutMedia = true;
                                requestedAction.Order = OrderInteractionSearch;
                                requestedAction.Type = "search";

                                result.Add(requestedAction);
                            }
                        }
                        break;
                    }
            }
            return result;
        }
        public string BeforeCloseCommand
        {
            get
            {
                return "";
            }
        }

        public string CloseInteractionCommand
        {
            get
            {
                return "";
            }
        }

        public string PossibleToCloseInteractionCommand
        {
            get
            {
                return "";
            }
        }

        public void UpdateCaseViewContextBeforeCreateCaseView(object context, IInteraction interaction) { }

        public IList<string> SupportedMedia
        {
            get
            {
                // A single "*" entry, rather than a list of named media types.
                return new List<string> { "*" };
            }
        }

        #region AGENT
        /// <summary>
        /// Runs in two passes when called off the UI thread. The first pass queues itself on the
        /// dispatcher and returns at once. The second pass, on the UI thread, requires a non-empty
        /// AgentName string and a non-empty Dbids string array, then updates the model. Each
        /// missing piece is logged at debug level and the model is left unchanged.
        /// </summary>
        private void AddSearchedAgentAction(Dictionary<string, object> contextDictionary)
        {
            // Without a running WPF Application there is no dispatcher to marshal to, so nothing
            // happens.
            if (Application.Current == null) { return; }
            if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
            {
                // BeginInvoke is asynchronous: the caller returns before the model is updated.
                // Send is the highest dispatcher priority, so the queued call runs ahead of
                // pending layout and input work.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new AddSearchedAgentActionDelegate(AddSearchedAgentAction), contextDictionary);
                return;
            }
            log.Debug("AddSearchedAgentAction");
            if (contextDictionary != null)
            {
                if (contextDictionary.ContainsKey("AgentName"))
                {
                    string agentName = contextDictionary["AgentName"] as string;
                    if (!(string.IsNullOrEmpty(agentName)))
                    {
                        if (contextDictionary != null)
                        {
                            if (contextDictionary.ContainsKey("Dbids"))
                            {
                                string[] dbids = contextDictionary["Dbids"] as string[];
                                if (dbids.Length > 0)
                                {
                                    // A Model value that is not an AdvancedSearchContact leaves
                                    // everything unchanged.
                                    AdvancedSearchContact model = contextDictionary["Model"] as AdvancedSearchContact;
                                    if (model != null)
                                    {
                                        // Sets the flag, the visible name and the id array
                                        // together, so the model receives the selected agent's
                                        // name and its Dbids in one pass on the UI thread.
                                        model.BinaryValueTrigger = true;
                                        model.ValueField = agentName;
                                        model.BinarySearchValue = dbids;
                                    }
                                }
                                else
                                    log.Debug("AddSearchedAgentAction - Dbids is empty");
                            }
                            else
                                log.Debug("AddSearchedAgentAction - no Dbids key");
                        }
                    }
                    else
                        log.Debug("AddSearchedAgentAction - AgentName is empty");
                }
                else
                    log.Debug("AddSearchedAgentAction - no AgentName key");
            }
        }
        #endregion

        #region CONTACT
        /// <summary>
        /// Mirrors AddSearchedAgentAction, but reads the name from the ContactName key. It fills
        /// the same three model properties with the contact's name and ids.
        /// </summary>
        private void AddSearchedContactAction(Dictionary<string, object> contextDictionary)
        {
            // With no WPF Application there is nothing to update.
            if (Application.Current == null) { return; }
            if ((Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
            {
                // The method is queued at Send priority and called again on the UI thread, and the
                // current call returns without touching the model.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new AddSearchedContactActionDelegate(AddSearchedContactAction), contextDictionary);
                return;
            }
            log.Debug("AddSearchedContactAction");
            if (contextDictionary != null)
            {
                if (contextDictionary.ContainsKey("ContactName"))
                {
                    string contactName = contextDictionary["ContactName"] as string;
                    if (!(string.IsNullOrEmpty(contactName)))
                    {
                        if (contextDictionary != null)
                        {
                            if (contextDictionary.ContainsKey("Dbids"))
                            {
                                string[] dbids = contextDictionary["Dbids"] as string[];
                                if (dbids.Length > 0)
                                {
                                    // Only an AdvancedSearchContact under Model is updated; any
                                    // other value is silently ignored.
                                    AdvancedSearchContact model = contextDictionary["Model"] as AdvancedSearchContact;
                                    if (model != null)
                                    {
                                        model.BinaryValueTrigger = true;
                                        model.ValueField = contactName;
                                        model.BinarySearchValue = dbids;
                                    }
                                }
                                else
                                    log.Debug("AddSearchedContactAction - Dbids is empty");
                            }
                            else
                                log.Debug("AddSearchedContactAction - no Dbids key");
                        }
                    }
                    else
                        log.Debug("AddSearchedContactAction - ContactName is empty");
                }
                else
                    log.Debug("AddSearchedContactAction - no ContactName key");
            }
        }
        #endregion
    }
}

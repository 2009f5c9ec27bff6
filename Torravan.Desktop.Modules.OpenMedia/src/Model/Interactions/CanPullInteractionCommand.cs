/*
 * Decides whether the current agent may pull an open media interaction and publishes the answer
 * through the shared parameters dictionary. Execute takes its context from "CommandParameter", or,
 * when that is missing or empty, rebuilds one from a "result" string dictionary whose keys match
 * those produced by GetInteractionState in this document. CanPullInteraction first rejects
 * interactions whose "Status" data marks them closed. It then decides from the interaction state,
 * who owns the workbin or queue, and privilege options. Execute writes "result" and
 * "canPullForOtherAction" as bools, and "interactionIsDone" when a context was found.
 * DisplayWarningMessageIfPullInteractionNotPossibleCommand reads those values afterwards.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Microsoft.Practices.Unity;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Microsoft.Practices.Composite.Presentation.Events;
using Torravan.Desktop.Infrastructure.Commands;
using System.Windows.Threading;
using Tomers.WPF.Localization;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Dictionary<string, object>")]
    class CanPullInteractionCommand : InteractionOpenMediaCommand
    {
        public CanPullInteractionCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Returns false on every path; the outcome is passed on only through the entries written
        /// into parameters.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CanPullInteractionCommand");

            // este ctxt = interactionId + pwbId + agentId + agentGroupId + placeId + placeGroupId
            Dictionary<string, object> contextDictionary = parameters.TryGetValue("CommandParameter") as Dictionary<string, object>;

            // Used only in a debug message inside CanPullInteraction; it has no effect on the
            // decision.
            string chainOfCommandName = parameters.TryGetValue("ChainOfCommandName") as string;

            IDictionary<string, string> resultDictionary;

            // Fallback path: without a context, the state dictionary left under "result" by an
            // earlier step is converted into the context shape that CanPullInteraction expects.
            if (contextDictionary == null || contextDictionary.Count == 0)
            {
                // The type test makes the cast below succeed; a "result" already holding a bool,
                // as written by this command, is not reused here.
                if (parameters.ContainsKey("result") && (parameters.TryGetValue("result") is IDictionary<string, string>))
                {
                    // cas du CanPull appelé depuis GetInteractionCan pas depuis un EsdcOpenMedia.StartInteraction (on a pas de context, mais on a un result = etat de l'ixn en cours de lecture
                    resultDictionary = (IDictionary<string, string>)parameters.TryGetValue("result");
                    if (resultDictionary != null)
                    {
                        // Keys are renamed on the way: "state" becomes "interactionState" and
                        // "type" becomes "sourceType". Keys that are missing stay absent, and
                        // CanPullInteraction reads them as null. A dictionary holding only "state"
                        // = "cached" therefore still yields a pullable result.
                        contextDictionary = new Dictionary<string, object>();
                        if (resultDictionary.ContainsKey("state"))
                        {
                            contextDictionary.Add("interactionState", resultDictionary["state"]);
                        }
                        if (resultDictionary.ContainsKey("queue"))
                        {
                            contextDictionary.Add("queue", resultDictionary["queue"]);
                        }
                        if (resultDictionary.ContainsKey("type"))
                        {
                            contextDictionary.Add("sourceType", resultDictionary["type"]);
                        }
                        if (resultDictionary.ContainsKey("agentId"))
                        {
                            contextDictionary.Add("agentId", resultDictionary["agentId"]);
                        }
                        if (resultDictionary.ContainsKey("agentGroupId"))
                        {
                            contextDictionary.Add("agentGroupId", resultDictionary["agentGroupId"]);
                        }
                        if (resultDictionary.ContainsKey("placeGroupId"))
                        {
                            contextDictionary.Add("placeGroupId", resultDictionary["placeGroupId"]);
                        }
                        if (resultDictionary.ContainsKey("placeId"))
                        {
                            contextDictionary.Add("placeId", resultDictionary["placeId"]);
                        }
                    }
                }
            }

            // Compared later with WorkbinsAlertSection.WorkbinsView to tell whether the action
            // started from the Workbins view.
            string actionOrigin = parameters.TryGetValue("WarningMessageTarget") as string;

            bool canPullForOtherAction = false;
            bool interactionIsDone = false;
            bool canPullInteractionResult = false;

            // Reached with a null or empty context only when neither a usable CommandParameter nor
            // a "result" dictionary was supplied, so the outputs keep their false defaults.
            if (contextDictionary == null || contextDictionary.Count == 0)
            {
                // this can happen if InteractionEmailPullFromWorkbinById was called directly (auth section for example)... but in that case WorkbinViews already have check it !
                // WorkbinViews.xaml displays Pull controls when canPullInteraction = interactionState exists (and equals queued) for the interaction...
                log.Debug("[.OpenMedia.] CanPullInteractionCommand no context information in command parameter... the interaction was not found !");
            }
            else
            {
                canPullInteractionResult = CanPullInteraction(contextDictionary, actionOrigin, chainOfCommandName,
                                                          out canPullForOtherAction, out interactionIsDone);
                // Written only when a context exists; on the empty-context path any earlier
                // "interactionIsDone" entry is left untouched.
                parameters["interactionIsDone"] = interactionIsDone;

                log.InfoFormat("canPullInteractionCommand: returning {0}", canPullInteractionResult );
            }

            // Always written, so consumers never see a stale value from an earlier step.
            parameters["canPullForOtherAction"] = canPullForOtherAction;
            // Replaces the state dictionary that may have been stored under the same key with a
            // bool. Any later step in the chain must therefore read "result" as a bool.
            parameters["result"] = canPullInteractionResult;

            return false;
        }

        /// <summary>
        /// The return value is the pull decision for the current action, and canPullForOtherAction
        /// is a separate flag used by history actions. Both can differ, for example when
        /// ContactHistoryActionsEnabledByPullPrivileges is off. States other than "queued",
        /// "routing" and "cached", such as "handling" or "unknown", fall through and return false.
        /// </summary>
        private bool CanPullInteraction(Dictionary<string, object> contextDictionary, string actionOrigin, string chainOfCommandName, 
                                        out bool canPullForOtherAction, out bool interactionIsDone)
        {
            // A missing option or a non-bool value gives false through the nullable cast and ??.
            bool canPullForOtherActionPrivilege = OpenMediaOptions.Default.Task["InteractionWorkspace.Workbins.canUse"] as bool? ?? false;

            bool canPull = false;
            canPullForOtherAction = false;
            interactionIsDone = false;
            // Each value is read with as string, so a value of any other type is treated as absent
            // (null).
            string state = contextDictionary.TryGetValue("interactionState") as string;
            string interactionQueue = contextDictionary.TryGetValue("queue") as string;
            string sourceType = contextDictionary.TryGetValue("sourceType") as string;
            string interactionAgentId = contextDictionary.TryGetValue("agentId") as string;
            string interactionAgentGroupId = contextDictionary.TryGetValue("agentGroupId") as string;
            string interactionPlaceId = contextDictionary.TryGetValue("placeId") as string;
            string interactionPlaceGroupId = contextDictionary.TryGetValue("placeGroupId") as string;
            // Only a context passed directly as CommandParameter can carry this; the context
            // rebuilt in Execute never contains an "interaction" entry.
            IWInteraction interaction = contextDictionary.TryGetValue("interaction") as IWInteraction;

            // c'est le cas des notifications de colis, on recupere les infos de interaction
            if (interaction != null)
            {
                string status = "";
                // Takes the first data entry whose Name equals "Status" with a case-sensitive
                // comparison; if there is none, status stays empty and the check below rejects the
                // interaction.
                foreach (IDataInteraction data in interaction.ListDataInteraction)
                {
                    if (String.Compare("Status", data.Name) == 0)
                    {
                        status=data.Value;
                        break;
                    }
                }

                // A missing status returns false with interactionIsDone still false, so callers
                // cannot tell it apart from a plain refusal.
                if (string.IsNullOrEmpty(status))
                {
                    log.ErrorFormat("CanPullInteraction: status is null or empty. Returning false.");
                    return false;
                }

                try
                {
                    // Convert.ToInt32 throws for non-numeric or out-of-range text, which lands in
                    // the catch below. A status of "3" marks the interaction as done. Any other
                    // integer, such as "1", continues to the state checks.
                    int istatus = Convert.ToInt32(status);
                    if (istatus == 3) // InteractionStatus.Closed
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug("canPullInteraction: interaction is stopped. Cannot pull this interaction anymore.");
                        }
                        interactionIsDone = true;
                        return false;
                    }
                }
                catch (Exception)
                {
                    log.ErrorFormat("CanPullInteraction: not a valid int [{0}]. Returning false.", status);
                    return false;
                }
            }

            // No state means nothing is known about the interaction, so both outputs stay false.
            if (state == null)
            {
                return canPull;
            }
            // State strings are compared exactly and case-sensitively with the values
            // GetInteractionState produces.
            if (state.Equals("queued"))
            {
                //2014.08.05 [GADP-37] : impossible to pull an interaction from the consultation view
                // Do not check canPull at all if located in Workbins workspace
                // disabled if soft pull from another agent is disabled
                if (!string.IsNullOrEmpty(actionOrigin) && (actionOrigin == WorkbinsAlertSection.WorkbinsView))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("canPullInteraction: action from Workbins... returns IWWorkbinsTasks.WorkbinsCanUseTask = " + canPullForOtherActionPrivilege + " !");
                    }
                    //JCR 391 : disable contact history if available workbins
                    canPullForOtherAction = canPullForOtherActionPrivilege;
                    return canPullForOtherActionPrivilege;
                }
                else
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("canPullInteraction: action NOT from Workbins (from " + actionOrigin + ", cmd = " + chainOfCommandName + ")... check privilege...");
                    }
                }

                // Only "workbin" selects the workbin branches; any other sourceType value is
                // handled as a queue.
                if (sourceType.Equals("workbin"))
                {
                    // Resolved here but used only in the group-workbin branch below.
                    IWorkbinsCollection wbsCol = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                    // With no group ids, the workbin belongs to one agent (agentId) or one place
                    // (placeId). If neither id is set, or Agent is null, no branch returns, and
                    // the method ends with canPull still false.
                    if (string.IsNullOrEmpty(interactionAgentGroupId) && string.IsNullOrEmpty(interactionPlaceGroupId))
                    {
                        if (!string.IsNullOrEmpty(interactionAgentId))
                        {
                            //personal workbin, check whether this workbin pull is performed in my own workbin.
                            if (Agent != null)
                            {
                                // The employee id is converted to text and compared exactly with
                                // the stored agent id; a match means the interaction is in the
                                // agent's own workbin.
                                if (!Agent.ConfPerson.EmployeeID.ToString().Equals(interactionAgentId))
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("canPullInteraction: interaction is in another personal workbin. Checking privilege [ContactsCanPullFromOtherPersonalWorkbins:{0}]",
                                                        ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromOtherPersonalWorkbins"]);
                                    }
                                    //2014.08.29 GADP-78 Impossible to pull an interaction from a personal workbin in Workspace when history loaded from CC logs
                                    if (ContactsOptions.Default.ContactHistoryActionsEnabledByPullPrivileges)
                                    {
                                        canPullForOtherAction = ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromOtherPersonalWorkbins"] as bool? ?? false;
                                    }
                                    else
                                    {
                                        canPullForOtherAction = true;
                                    }

                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("canPullInteraction: interaction is in another personal workbin. ContactHistoryActionsEnabledByPullPrivileges = {0} >> canPullForOtherAction = {1}", ContactsOptions.Default.ContactHistoryActionsEnabledByPullPrivileges, canPullForOtherAction);
                                    }
                                    return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromOtherPersonalWorkbins"] as bool? ?? false; ;
                                }
                                else
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("canPullInteraction: interaction is in the personal workbin, returns true ( = canPullForOtherAction)");
                                    }
                                    //JCR 391 : disable contact history if available personal workbin
                                    canPullForOtherAction = true;
                                    // Pulling from one's own personal workbin needs no privilege,
                                    // so both outputs are true.
                                    return true;
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(interactionPlaceId))
                        {
                            // workbin assigned to a given device
                            if (Agent != null)
                            {
                                // Same ownership test as for personal workbins, but against the
                                // technical name of the agent's place.
                                if (!Agent.Place.TechnicalPlaceName.ToString().Equals(interactionPlaceId))
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("canPullInteraction: interaction is in a workbin assigned to another place. Checking privilege [ContactsCanPullFromOtherPersonalWorkbins:{0}]",
                                                        ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromOtherPersonalWorkbins"]);
                                    }
                                    //2014.08.29 GADP-78 Impossible to pull an interaction from a personal workbin in Workspace when history loaded from CC logs
                                    if (ContactsOptions.Default.ContactHistoryActionsEnabledByPullPrivileges)
                                    {
                                        canPullForOtherAction = ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromOtherPersonalWorkbins"] as bool? ?? false;
                                    }
                                    else
                                    {
                                        canPullForOtherAction = true;
                                    }
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("canPullInteraction: interaction is in a workbin assigned to another place. ContactHistoryActionsEnabledByPullPrivileges = {0} >> canPullForOtherAction = {1}", ContactsOptions.Default.ContactHistoryActionsEnabledByPullPrivileges, canPullForOtherAction);
                                    }
                                    return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromOtherPersonalWorkbins"] as bool? ?? false; ;
                                }
                                else
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("canPullInteraction: interaction is in a workbin assigned to current place, returns true ( = canPullForOtherAction)");
                                    }
                                    //JCR 391 : disable contact history if available workbins
                                    canPullForOtherAction = true;
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Group workbins are looked up by script name, which is the value carried
                        // as "queue". Access is granted when the workbin's bin keys contain the
                        // interaction's agent group id or place group id.
                        if (wbsCol != null)
                        {
                            IWorkbinObject workbinObj = wbsCol.GetIWWorkbinByScriptName(interactionQueue);
                            if (workbinObj != null && workbinObj.bin != null && workbinObj.bin.Keys != null)
                            {
                                if ((!string.IsNullOrEmpty(interactionAgentGroupId) && workbinObj.bin.Keys.Contains(interactionAgentGroupId)) ||
                                    (!string.IsNullOrEmpty(interactionPlaceGroupId) && workbinObj.bin.Keys.Contains(interactionPlaceGroupId)))
                                {
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("canPullInteraction: " + interactionQueue + " workbin found on config side - agent has access to this workbin, returns true ( = canPullForOtherAction)");
                                    }
                                    //JCR 391 : disable contact history if workbins in someone else's agent group workbin
                                    canPullForOtherAction = true;
                                    return true;
                                }
                            }
                        }

                        // Also reached when the workbin is found but none of its keys matches
                        // either group id; in both cases the shared-workbin privilege decides.
                        log.Debug("CanPullInteraction : " + interactionQueue + " workbin not found on config side - agent has no access to this workbin.");

                        //Else it can pull from queue... only if allowed by privilege
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("canPullInteraction: interaction is in a shared workbin. Checking privilege [ContactsCanPullFromSharedWorkbins:{0}]",
                                            ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromSharedWorkbins"]);
                        }
                        //2014.08.29 GADP-78 Impossible to pull an interaction from a personal workbin in Workspace when history loaded from CC logs
                        if (ContactsOptions.Default.ContactHistoryActionsEnabledByPullPrivileges)
                        {
                            canPullForOtherAction = ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromSharedWorkbins"] as bool? ?? false;
                        }
                        else
                        {
                            canPullForOtherAction = true;
                        }
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("canPullInteraction: interaction is in a shared workbin. ContactHistoryActionsEnabledByPullPrivileges = {0} >> canPullForOtherAction = {1}", ContactsOptions.Default.ContactHistoryActionsEnabledByPullPrivileges, canPullForOtherAction);
                        }
                        return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromSharedWorkbins"] as bool? ?? false; ;
                    }
                }
                else // PULL QUEUE CASE !
                {
                    // IS TPULL QUEUE CASE !
                    // Is the agent allowed to pull from queue ? => that will clearly be tested on Interaction Server side upon pull request
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("canPullInteraction: interaction is in a queue. Checking privilege [ContactsCanPullFromQueueTask:{0}]",
                                        ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromQueue"]);
                    }
                    //2014.08.29 GADP-78 Impossible to pull an interaction from a personal workbin in Workspace when history loaded from CC logs
                    if (ContactsOptions.Default.ContactHistoryActionsEnabledByPullPrivileges)
                    {
                        canPullForOtherAction = ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromQueue"] as bool? ?? false;
                    }
                    else
                    {
                        canPullForOtherAction = true;
                    }

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("canPullInteraction: interaction is in a queue. ContactHistoryActionsEnabledByPullPrivileges = {0} >> canPullForOtherAction = {1}", ContactsOptions.Default.ContactHistoryActionsEnabledByPullPrivileges, canPullForOtherAction);
                    }
                    return ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canPullFromQueue"] as bool? ?? false; ;
                }
            }
            else if (state.Equals("routing"))
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("canPullInteraction: interaction being routed. Returning true");
                }
                canPullForOtherAction = true;
                canPull = true;
            }
            else if (state.Equals("cached"))
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("canPullInteraction: interaction in cache. Returning true");
                }
                canPullForOtherAction = true;
                canPull = true;
            }
            // Reached for routing and cached (true), for unlisted states (false), and for workbin
            // branches that returned nothing (false).
            return canPull;
        }
    }
}

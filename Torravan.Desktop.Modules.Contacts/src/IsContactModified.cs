/*
 * Checks whether the contact view tied to a case has unsaved changes, and may ask to save them, by
 * searching every interactions window's case views for a contact information view whose context id
 * equals the case id. Status goes into the caller's parameter dictionary under Result as one of
 * ContactNotModified, ContactNotSaved, ContactSaved, ContactSavingError, ContactRegionNotFound,
 * ContactUpToDate or CaseIdNotFound. Execute runs the check on the UI dispatcher when called from
 * another thread. Either way it returns true only when saving failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.ContactInformation;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Contacts
{
    [ElementOfCommand(parameters =
          @"CaseId: System.String")] 
    internal class IsContactModified : ContactCommand
    {
        private delegate bool CheckContactDelegate(IDictionary<string, object> parameters);

        private readonly IViewManager viewManager;
        private readonly IEventAggregator aggregator;

        public IsContactModified(IUnityContainer container, IViewManager viewManager, IAgent agent, IEventAggregator aggregator)
            : base(container, agent)
        {
            this.viewManager = viewManager;
            this.aggregator = aggregator;
        }

        /// <summary>
        /// Returns false early when there are no parameters or no WPF application.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            try
            {
                log.Info("IsContactModified");

                if (parameters == null)
                {
                    return false;
                }

                if (Application.Current == null)
                {
                    return false;
                }
                if ((Application.Current.Dispatcher != null)
                    && !Application.Current.Dispatcher.CheckAccess())
                {

                    // Invoke at Send priority runs the check synchronously on the UI thread; its
                    // return value is discarded, so the outcome is read back from the Result
                    // entry.
                    Application.Current.Dispatcher.Invoke((CheckContactDelegate)CheckContact, System.Windows.Threading.DispatcherPriority.Send, parameters);
                    var value = false;
                    var resultText = "" as object;
                    if (parameters.TryGetValue("Result", out resultText))
                    {
                        var result = resultText as string;
                        if (!string.IsNullOrEmpty(result))
                        {
                            // Only a ContactSavingError result yields true, matching the negated
                            // return on the UI-thread path.
                            value = (string.Compare(result, "ContactSavingError") == 0);
                        }
                    }
                    return value;
                }
                else
                {
                    // CheckContact returns false only on a saving error, so this is true only in
                    // that case.
                    return !CheckContact(parameters);
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("IsContactModified Exception {0}", ex.Message);
                // Records the exception text and a CaseIdNotFound result before returning false.
                parameters.Add("Exception", ex.ToString());
                parameters.Add("Result", "CaseIdNotFound");
            }
            return false;
        }

        /// <summary>
        /// Returns false only when saving fails; every other outcome, including no case id, returns
        /// true with a status written under Result.
        /// </summary>
        private bool CheckContact(IDictionary<string, object> parameters)
        {
            var caseId = "";
            // The case id comes from CaseId, is replaced by the CommandParameter interaction's
            // CaseId, and then by a bundle's CaseId, so a bundle takes precedence.
            var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            var bundle = parameters.TryGetValue("CommandParameter") as IInteractionsBundle;
            caseId = parameters.TryGetValue("CaseId") as string;

            if (interaction != null)
                caseId = interaction.CaseId;

            if (bundle != null)
                caseId = bundle.CaseId;

            if (!string.IsNullOrEmpty(caseId))
            {
                var views = viewManager.GetAllShellViews("IInteractionsWindow");
                foreach (KeyValuePair<string, IView> item in views)
                {
                    var win = item.Value as IInteractionsWindow;
                    var caseViews = viewManager.GetAllViewsInRegion(win, "CasesRegion");
                    foreach(var caseView in caseViews)
                    {
                        var contactViews = viewManager.GetAllViewsInRegion(caseView, "CaseContactRegion");
                        foreach (var contactViewType in contactViews)
                        {
                            // Interfaces are matched by simple name only, so the as cast below
                            // decides whether the view is usable; a failed cast lands in the
                            // ContactRegionNotFound branch.
                            var baseTypes = ((IView)contactViewType).GetType().GetInterfaces().Select(t => t.Name.ToString()).ToArray();
                            foreach (var typeName in baseTypes)
                            {
                                if (typeName == "IContactInformationView")
                                {
                                    var itemContactview = contactViewType as IContactInformationView;
                                    // The view's context is turned into a context id and compared
                                    // with the case id as an exact string.
                                    if (itemContactview != null && General.GestDictionnary.GetContextId(itemContactview.Context) == caseId.ToString())
                                    {
                                        // Only a savable view not already asked runs the save
                                        // test; it maps the returned status to Result and ends the
                                        // entire search.
                                        if (itemContactview.IsPossibleToSave && !itemContactview.IsAlreadyAskSaving)
                                        {

                                            var ret = itemContactview.TestIfContactNoSaving(true);
                                            switch (ret)
                                            {
                                                case ContactSavedStatus.ContactNotModified:
                                                    parameters["Result"] = "ContactNotModified";
                                                    break;
                                                case ContactSavedStatus.ContactNotSaved:
                                                    parameters["Result"] = "ContactNotSaved";
                                                    break;
                                                case ContactSavedStatus.ContactSaved:
                                                    parameters["Result"] = "ContactSaved";
                                                    break;
                                                case ContactSavedStatus.ContactSavingError:
                                                    parameters["Result"] = "ContactSavingError";
                                                    break;
                                            }
                                            return (ret != ContactSavedStatus.ContactSavingError);

                                        }
                                        else
                                        {
                                            if (log.IsDebugEnabled)
                                            {
                                                log.DebugFormat("CheckContact returns ContactNoModified  CaseId:{0}", caseId);
                                            }
                                            parameters["Result"] = "ContactNotModified";
                                        }
                                        // These breaks leave only the interface-name loop, so the
                                        // scan goes on through the remaining views, cases and
                                        // windows, and a later view can overwrite Result. For
                                        // example, a view of another case writes
                                        // ContactRegionNotFound, and a later matching view that
                                        // cannot be saved replaces it with ContactNotModified.
                                        break;
                                    }
                                    else
                                    {
                                        if (log.IsDebugEnabled)
                                        {
                                            log.DebugFormat("CheckContact returns ContactRegionNotFound  CaseId:{0}", caseId);
                                        }
                                        parameters["Result"] = "ContactRegionNotFound";
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                // Result is still unset only when no contact information view was found at all.
                if (!parameters.ContainsKey("Result"))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("CheckContact returns ContactUpToDate  CaseId:{0}", caseId);
                    }
                    parameters["Result"] = "ContactUpToDate";
                }
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("CheckContact returns CaseIdNotFound");
                }
                // Add throws when Result is already present, unlike the indexer assignments above.
                parameters.Add("Result", "CaseIdNotFound");
            }
            return true;
        }
    }
}

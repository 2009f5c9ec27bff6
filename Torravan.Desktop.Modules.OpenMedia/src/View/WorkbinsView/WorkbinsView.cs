/*
 * Part of a WPF view class that lists workbin contents or interaction-filter results in a grid and
 * fills the detail panels for the selected interaction. Filter results come from a server
 * snapshot: TakeSnapshot stores the snapshot and its count on the filter object, and
 * LoadInteractionsFilterContent later fetches a range of that snapshot into the model list,
 * diverting items past the page size into a separate list. Place logon, logoff and out-of-service
 * events drive InitializeWorkbin and ReleaseWorkbin, which share lockWorkbin and the
 * alreadyInitialized flag so each runs only when the other has run before. Actions are bracketed
 * by ActionStarted and ActionCompleted: the first saves the selection, the second reads a results
 * context by id, publishes a success or failure alert, and then either refreshes the list or shows
 * the failed items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.ContactNotepad;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Services.Multimedia;
using System.Windows;
using IDevice = Torravan.Enterprise.Model.Device.IDevice;
using KeyValueCollectionHelper = Torravan.Enterprise.Commons.Collections.KeyValueCollectionHelper;
using System.Windows.Markup;
using Torravan.Enterprise.Model.Channel;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
    /// <summary>
    /// Interaction logic for WorkbinsView.xaml
    /// </summary>
    public partial class WorkbinsView : IWorkbinsView
    {
        /// <summary>
        /// Requests a fresh server snapshot for the given filter and records the outcome on the
        /// filter object, which must be an InteractionsFilterExplorerObject because of the casts.
        /// Returns false when the server reports an error other than no-items-found, or when it
        /// answers without a body; returns true after a no-items answer (count set to 0) and after
        /// a body is stored.
        /// </summary>
        private bool TakeSnapshot(IInteractionsFilterExplorerObject interactionsFilterExplorerObject, string orderByValue)
        {
            // Closes any earlier alert first, so a successful snapshot does not leave a stale
            // error on screen.
            HideErrorMessage();

            // Construct the query with filter's condition value
            string condition = interactionsFilterExplorerObject.ConfigurationObject.Condition;

            // If a basic search has been requested, the result also depends on the last basic search text
            if (!string.IsNullOrWhiteSpace(interactionsFilterExplorerObject.LastBasicSearch))
            {
                // The basic search query is wrapped in parentheses and joined with "and", so the
                // snapshot holds only items that match both. For example, condition C with search
                // S becomes "C and (S)".
                condition += string.Format(" and ({0})", CreateBasicSearchquery());
            }

            var currentDictionary = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);
            var serviceProvider = container.Resolve<IEnterpriseServiceProvider>();
            // The queue service is resolved by its registered name from the enterprise service
            // provider, which itself comes from the container.
            var interactionQueueService = serviceProvider.Resolve<IInteractionQueueService>("interactionQueueService");

            ((InteractionsFilterExplorerObject)interactionsFilterExplorerObject).NbInteractions = -1;

            // Stamps the time of this request in dateLastSnapshotRequest before the server call is
            // made.
            dateLastSnapshotRequest = DateTime.Now.ToLocalTime();

            // Take snapshot
            var snapshotEnvelope = interactionQueueService.TakeSnapshot(agentMultimedia.Channel, agentMultimedia.DevicePlace, condition, false, "", orderByValue);

            // A positive header state signals a server-side failure. A missing header, or a state
            // of zero or less, falls through to the body check below.
            if (snapshotEnvelope.Header != null && snapshotEnvelope.Header.State > 0)
            {
                // A "NoItemsFound" error is not a real error: the number of interactions must be set to zero
                if (snapshotEnvelope.Header.State == 60)
                {
                    // Error: NoItemsFound
                    ((InteractionsFilterExplorerObject) interactionsFilterExplorerObject).NbInteractions = 0;
                }
                else
                {
                    // Uses the generic message when the server sent no text, otherwise passes the
                    // server's message as the alert parameter. The alert stays open until closed.
                    if (string.IsNullOrEmpty(snapshotEnvelope.Header.Message))
                        DisplayErrorMessage("InteractionManagement.TakeSnapshotError.Unknown Reason", "Text", new object[] { }, false);
                    else
                        DisplayErrorMessage("InteractionManagement.TakeSnapshotError.IxnServerReason", "Text", new object[] { snapshotEnvelope.Header.Message }, false);

                    // On this path NbInteractions keeps the -1 set before the request, and no
                    // snapshot is stored.
                    return false;
                }
            }
            else
            {
                // The server reported no error but sent no snapshot, which is also treated as a
                // failure.
                if (snapshotEnvelope.Body == null)
                {
                    if ((snapshotEnvelope.Header == null) || string.IsNullOrEmpty(snapshotEnvelope.Header.Message))
                        DisplayErrorMessage("InteractionManagement.TakeSnapshotError.NoSnapshotBody", "Text", new object[] { }, false);
                    else
                        DisplayErrorMessage("InteractionManagement.TakeSnapshotError.IxnServerReason", "Text", new object[] { snapshotEnvelope.Header.Message }, false);

                    return false;
                }
                else
                {
                    ((InteractionsFilterExplorerObject) interactionsFilterExplorerObject).InteractionsSnapshot = snapshotEnvelope.Body;
                    ((InteractionsFilterExplorerObject) interactionsFilterExplorerObject).NbInteractions = snapshotEnvelope.Body.NumberOfInteraction;
                }
            }

            // Reached after a no-items-found answer, with the count at 0, or after the body and
            // its interaction count have been stored.
            return true;
        }



        /// <summary>
        /// Matches the signature of LoadInteractionsFilterContent so the call and its arguments can
        /// be queued on the dispatcher.
        /// </summary>
        private delegate void LoadInteractionsFilterContentDelegate(
            int snapshotId,
            int startElementIndex,
            int nbElements);

        /// <summary>
        /// Fetches nbElements interactions starting at startElementIndex from the snapshot held by
        /// Model.CurrentInteractionsFilter, so TakeSnapshot must have stored a snapshot with an id
        /// first. Results are appended to the model list; errors raise an alert and leave the
        /// existing list as it is.
        /// </summary>
        private void LoadInteractionsFilterContent(int snapshotId, int startElementIndex, int nbElements)
        {

            // When called off the UI thread, the method re-posts itself at Send priority and
            // returns at once, so the caller does not wait for the load. With no application or
            // dispatcher it runs on the calling thread.
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Send,
                    new LoadInteractionsFilterContentDelegate(LoadInteractionsFilterContent),
                    snapshotId,
                    startElementIndex,
                    nbElements);
                // Returning here stops the off-thread call from also touching UI elements
                // directly.
                return;
            }

            // Closes any previous alert so only errors from this fetch remain visible.
            HideErrorMessage();
            // Get Dictionnary used to get message
            var currentLanguageDictionnary = Tomers.WPF.Localization.LanguageDictionary.GetDictionary(Tomers.WPF.Localization.LanguageContext.Instance.Culture);

            // Change cursor to "wait" mode
            Cursor = Cursors.Wait;

            // Retrieve all interactions  for the current snapshot

            var serviceProvider = container.Resolve<IEnterpriseServiceProvider>();
            // Uses the same named queue service as TakeSnapshot.
            var interactionQueueService = serviceProvider.Resolve<IInteractionQueueService>("interactionQueueService");
            // SnapshotId is nullable, and .Value is read without a check.
            var detailInteractionsEnvelope = interactionQueueService.GetSnapshotInteractions(agentMultimedia.Channel, agentMultimedia.DevicePlace, Model.CurrentInteractionsFilter.InteractionsSnapshot.SnapshotId.Value, startElementIndex, nbElements);

            // Same state convention as TakeSnapshot. A no-items-found answer here shows nothing
            // and adds nothing.
            if (detailInteractionsEnvelope.Header != null && detailInteractionsEnvelope.Header.State > 0)
            {
                // A "NoItemsFound" error is not a real error: no message is displayed
                if (detailInteractionsEnvelope.Header.State != 60)
                {
                    // Alert without the server's text when none was given, otherwise with it as
                    // the parameter.
                    if (string.IsNullOrEmpty(detailInteractionsEnvelope.Header.Message))
                        DisplayErrorMessage("InteractionManagement.GetSnapshotError.Unknown Reason", "Text", new object[] { }, false);
                    else
                        DisplayErrorMessage("InteractionManagement.GetSnapshotError.IxnServerReason", "Text", new object[] { detailInteractionsEnvelope.Header.Message }, false);
                }
            }
            else
            {
                // A success state with no body is reported as a missing snapshot body.
                if (detailInteractionsEnvelope.Body == null)
                {
                    // Shows the server's message when there is a header carrying one; otherwise
                    // shows the generic no-body alert.
                    if ((detailInteractionsEnvelope.Header == null) || string.IsNullOrEmpty(detailInteractionsEnvelope.Header.Message))
                        DisplayErrorMessage("InteractionManagement.GetSnapshotError.NoSnapshotBody", "Text", new object[] { }, false);
                    else
                        DisplayErrorMessage("InteractionManagement.GetSnapshotError.IxnServerReason", "Text", new object[] { detailInteractionsEnvelope.Header.Message }, false);
                }
                else
                {
                    // A null or empty interaction dictionary adds nothing to any list.
                    if (detailInteractionsEnvelope.Body.Interactions != null && detailInteractionsEnvelope.Body.Interactions.Count > 0)
                    {
                        // Fill the list of interactions inside the grid view with infos for each interaction type
                        foreach (string interactionId in detailInteractionsEnvelope.Body.Interactions.Keys)
                        {
                            // Every value in the dictionary is cast to IOpenMediaInteraction, so
                            // any other type would throw here.
                            var openMediaInteraction = (IOpenMediaInteraction)detailInteractionsEnvelope.Body.Interactions[interactionId];
                            // Create adapter for openMediaInteraction in order to share the code with Workbins feature
                            WorkbinInteraction workbinOMInteraction = new WorkbinInteraction(interactionId, openMediaInteraction);

                            // Items fill the displayed list up to PageMaxSize, and the rest are
                            // kept aside. For example, with PageMaxSize 50, 48 items shown and 5
                            // returned, 2 are added to the list and 3 go to
                            // notDisplayedOpenMediaInteractions, in key enumeration order.
                            if (Model.ListInteraction.Count < Model.PageMaxSize)
                            {
                                // Displayed items are added both to the bound list and to
                                // cacheWorkbinInteractionsInFilter, which holds the same items.
                                Model.ListInteraction.Add(workbinOMInteraction);
                                cacheWorkbinInteractionsInFilter.Add(workbinOMInteraction);
                            }
                            else
                            {
                                // Items beyond the page size are held here rather than shown.
                                notDisplayedOpenMediaInteractions.Add(workbinOMInteraction);
                            }

                        }
                    }
                }
            }

            // Restores the normal cursor on every path that does not throw, including the error
            // paths above.
            Cursor = Cursors.Arrow;
        }



        /// <summary>
        /// Syncs the mask button and the detail area with the contents of the bottom history
        /// region. An empty region hides and disables the button; a non-empty one shows and enables
        /// it. The region hide or show method is called only when the button's Tag is not already
        /// set to that state.
        /// </summary>
        private void IsEmptyRegionDetailView()
        {
            // A null result is treated like an empty array.
            var views = viewManager.GetAllViewsInRegion(this, "WorkbinsTabBottomHistoryMultiRegion");
            if (views == null || views.Length == 0)
            {
                // No detail views exist, so the button that toggles them is hidden and disabled.
                ButtonMaskRow2.Visibility = Visibility.Hidden;
                ButtonMaskRow2.IsEnabled = false;
                // Hides the region only if the Tag does not already read "Hide".
                if(ButtonMaskRow2.Tag != "Hide")
                    HiddenRegionDetailView();
            }
            else
            {
                // Detail views are present, so the toggle button becomes usable.
                ButtonMaskRow2.Visibility = Visibility.Visible;
                ButtonMaskRow2.IsEnabled = true;
                // Shows the region only if the Tag does not already read "Visible".
                if(ButtonMaskRow2.Tag != "Visible")
                    ShowingRegionDetailView(); 
            }
        }


        /// <summary>
        /// Losing the place, whether out of service or logged off, tears down workbin handling the
        /// same way.
        /// </summary>
        private void WorkbinsView_PlaceOutOfService(object sender, EventArgs<IDevice> e)
        {
            // Safe to call repeatedly, because ReleaseWorkbin returns early when nothing is
            // initialized.
            ReleaseWorkbin();
        }

        /// <summary>
        /// Logging off releases the workbins exactly as going out of service does.
        /// </summary>
        private void WorkbinsView_PlaceLoggedOff(object sender, EventArgs<IDevice> e)
        {
            // Release is skipped when the view was not initialized.
            ReleaseWorkbin();
        }

        /// <summary>
        /// Logging the place on enables workbin handling again. Repeated logon events do nothing
        /// while the view is already initialized.
        /// </summary>
        private void WorkbinsView_PlaceLoggedOn(object sender, EventArgs<IDevice> e)
        {
            // The alreadyInitialized flag inside makes a second call a no-op.
            InitializeWorkbin();
        }

        


        /// <summary>
        /// Enables the action area and subscribes WorkbinUpdateContentHandler to each valid
        /// workbin. It runs under lockWorkbin and does nothing when already initialized, which
        /// pairs it with ReleaseWorkbin.
        /// </summary>
        private void InitializeWorkbin()
        {
            // The same lock as ReleaseWorkbin, so a logon and a logoff handled on different
            // threads cannot interleave their subscribe and unsubscribe steps.
            lock (lockWorkbin)
            {
                if (alreadyInitialized)
                {
                    return;
                }
                // init screen
                ActionArea.IsEnabled = true;
                // The workbins collection is resolved by its registered name on each call.
                var wbCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                // Only workbins listed as valid at this moment are subscribed.
                var wbsNames = wbCollection.GetValidWorkbinsNames();
                foreach (string wbName in wbsNames)
                {
                    // Names that do not resolve to a workbin are skipped.
                    IWorkbinObject myBaseWorkbin = wbCollection.GetIWWorkbin(wbName);
                    if (myBaseWorkbin != null)
                    {
                        // Removing before adding means a workbin never ends up with the handler
                        // attached twice, even if it stayed subscribed from an earlier cycle.
                        myBaseWorkbin.SelectedWorkbinUpdated -= WorkbinUpdateContentHandler;
                        myBaseWorkbin.SelectedWorkbinUpdated += WorkbinUpdateContentHandler;
                    }
                }

                // Set inside the lock, so a later call returns early until ReleaseWorkbin clears
                // the flag.
                alreadyInitialized = true;
            }
        }






        /// <summary>
        /// Reverses InitializeWorkbin under the same lock. It clears the snapshot info text,
        /// disables the action area, detaches the update handler from each workbin currently listed
        /// as valid, and empties the displayed list.
        /// </summary>
        private void ReleaseWorkbin()
        {
            lock (lockWorkbin)
            {
                // Nothing to release when not initialized, which makes logoff and out-of-service
                // events harmless when repeated.
                if (alreadyInitialized == false)
                {
                    return;
                }
                // Clears the snapshot information text shown for the last result.
                InfoSnapshot.Text = "";
                // Disables the action area so no command can run while the place is unavailable.
                ActionArea.IsEnabled = false;
                var wbCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");
                var wbNames = wbCollection.GetValidWorkbinsNames();
                foreach (string workbinName in wbNames)
                {
                    IWorkbinObject bwb = wbCollection.GetIWWorkbin(workbinName);
                    if (bwb != null)
                    {
                        // Detaching stops workbin updates from refilling the list after logoff.
                        bwb.SelectedWorkbinUpdated -= WorkbinUpdateContentHandler;
                    }
                }

                // The list may be null, so it is cleared only when it exists; it is not replaced.
                if (Model.ListInteraction != null)
                {
                    Model.ListInteraction.Clear();
                }

                // Cleared last, so the next logon runs InitializeWorkbin in full.
                alreadyInitialized = false;
            }
        }












        /// <summary>
        /// Saves the column layout after the user reorders columns. Only Move actions are handled;
        /// the tagged columns are read in their new order with widths rounded to whole numbers, and
        /// the layout is saved for the current workbin or, when no workbin is selected, for the
        /// current filter.
        /// </summary>
        private void Columns_CollectionChanged(global::System.Object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                GridView currentListGridView = GridViewWorkbins.View as GridView;
                if (currentListGridView != null)
                {
                    List<columnInfo> visibles = new List<columnInfo>();
                    for (int i = 0; i < currentListGridView.Columns.Count; i++)
                    {
                        GridViewColumn oneCol = currentListGridView.Columns[i];
                        GridViewColumnHeader oneheader = oneCol.Header as GridViewColumnHeader;
                        // Columns whose header is not a GridViewColumnHeader, or has no Tag, are
                        // left out of the saved layout.
                        if (oneheader != null && oneheader.Tag != null)
                        {
                            // Width is rounded to an integer and written in invariant culture. For
                            // example, an ActualWidth of 120.6 becomes "121" under any UI culture.
                            visibles.Add(new columnInfo(oneheader.Tag.ToString(), Convert.ToInt32(oneheader.ActualWidth).ToString(CultureInfo.InvariantCulture)));
                        }

                    }
                    // find workbin associate to this result
                    if (wb_collection != null)
                    {

                        // A selected workbin takes precedence. The filter layout is saved only
                        // when no workbin is current, and both cases need wb_collection to be set.
                        if (Model.CurrentWorkbinObject != null)
                        {
                            var workbin = Model.CurrentWorkbinObject;
                            if ((workbin != null) && (workbin.cfg != null))
                            {
                                // Logs the display name and the name of the workbin whose columns
                                // are being saved.
                                log.DebugFormat("Customizing conumns for {0} (  {1} ) ", workbin.cfg.GetDisplayName(), workbin.cfg.GetName());

                                if (WorkbinsOptions.Default != null)
                                {

                                    // The layout is keyed by the workbin's media map and
                                    // configuration name.
                                    WorkbinsOptions.Default.SetDisplayedColumns(workbin.cfg.getMedias(), workbin.cfg.getCfgName(), visibles);
                                }
                            }
                        }
                        else
                        {
                            if (Model.CurrentInteractionsFilter != null)
                            {
                                // Filter layouts are stored through a separate options object,
                                // keyed by the filter.
                                InteractionManagementOptions.Default.SetCurrentlyDisplayedColumns(visibles, Model.CurrentInteractionsFilter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the column layout after a header resize, using the same collection and save logic
        /// as Columns_CollectionChanged.
        /// </summary>
        private void GridViewColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Skipped while loadingColumns is set, so widths applied during column loading are not
            // written back as user choices.
            if (loadingColumns) return;
            GridView currentListGridView = GridViewWorkbins.View as GridView;
            if (currentListGridView != null)
            {
                List<columnInfo> visibles = new List<columnInfo>();
                for (int i = 0; i < currentListGridView.Columns.Count; i++)
                {
                    GridViewColumn oneCol = currentListGridView.Columns[i];
                    GridViewColumnHeader oneheader = oneCol.Header as GridViewColumnHeader;
                    if ((visibles != null) && (oneheader != null) && (oneheader.Tag != null))
                    {
                        // Each tagged header contributes its Tag and its width rounded to a whole
                        // number.
                        visibles.Add(new columnInfo(oneheader.Tag.ToString(),
                            Convert.ToInt32(oneheader.ActualWidth).ToString(CultureInfo.InvariantCulture)));
                    }

                }
                // find workbin associate to this result
                if (wb_collection != null)
                {
                    // Workbin layout when a workbin is current, otherwise filter layout, as in the
                    // reorder handler.
                    if (Model.CurrentWorkbinObject != null)
                    {
                        var workbin = Model.CurrentWorkbinObject;
                        if ((workbin != null) && (workbin.cfg != null))
                        {
                            if (WorkbinsOptions.Default != null)
                            {
                                // Saved under the same workbin key as in the reorder handler.
                                WorkbinsOptions.Default.SetDisplayedColumns(workbin.cfg.getMedias(), workbin.cfg.getCfgName(), visibles);
                            }
                        }
                    }
                    else
                    {
                        if (Model.CurrentInteractionsFilter != null)
                        {
                            // With no workbin selected, the widths are saved for the current
                            // filter.
                            InteractionManagementOptions.Default.SetCurrentlyDisplayedColumns(visibles, Model.CurrentInteractionsFilter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the list of columns that can be shown for the current workbin or filter.
        /// InitContextMenu is called on both grids once for each possible column missing from the
        /// configured list. When neither a workbin nor a filter is current, nothing is set up.
        /// </summary>
        private void IsCreateContextMenu()
        {
            var allColumnsDefinedInConfiguration = new List<string>();
            var allColumnsPossibleForWorkbinOrFilter = new List<string>();

            // The workbin branch runs whenever a workbin is current; the filter branch runs only
            // without one.
            if (Model.CurrentWorkbinObject != null)
            {
                IWorkbinObject mybwb = Model.CurrentWorkbinObject;
                if (mybwb == null)
                    mybwb = Model.CurrentWorkbinObject;
                if (mybwb == null)
                    mybwb = wb_collection.GetIWWorkbinByDisplayName(WorkbinsOptions.Default.WorkbinSelected);

                if (mybwb != null)
                {
                    // Possible columns are merged across the workbin's media types, keeping
                    // first-seen order and dropping duplicates. For example, email giving A,B and
                    // chat giving B,C yields A,B,C.
                    foreach (string mediaType in mybwb.cfg.getMedias().Keys)
                    {
                        var columnUseInWorkbinCurrent = new List<string>(WorkbinsOptions.Default.GetWorkbinsDisplayedColumnsPossible(mediaType, mybwb.cfg.getCfgName()));
                        foreach (string column in columnUseInWorkbinCurrent)
                        {
                            if (!allColumnsPossibleForWorkbinOrFilter.Contains(column))
                                allColumnsPossibleForWorkbinOrFilter.Add(column);
                        }
                    }
                }

                // In this branch the configured list is left empty, so every possible column leads
                // to an InitContextMenu call on both grids.
                for (int index = 0; index < allColumnsPossibleForWorkbinOrFilter.Count; index++)
                {
                    if (!allColumnsDefinedInConfiguration.Contains(allColumnsPossibleForWorkbinOrFilter[index]))
                    {
                        // Create context menus
                        InitContextMenu(GridViewWorkbins);
                        // The action-results grid receives the same context menu setup as the main
                        // grid.
                        InitContextMenu(GridViewInteractionsActionResults);
                    }
                }
            }

            // Other columns
            else if (Model.CurrentInteractionsFilter != null && Model.CurrentWorkbinObject == null)
            {
                // Mandatory filter columns go into the configured list, so they never cause a
                // context menu setup.
                foreach (string columnNameMandatory in InteractionManagementOptions.Default.InteractionsFilterColumnsMandatory)
                {
                    allColumnsDefinedInConfiguration.Add(columnNameMandatory);
                }
                foreach (var column in InteractionManagementOptions.Default.InteractionsFilterPossibleDisplayedColumns)
                {
                    // Empty column names and duplicates are skipped.
                    if (!string.IsNullOrEmpty(column) && !allColumnsPossibleForWorkbinOrFilter.Contains(column))
                    {
                        allColumnsPossibleForWorkbinOrFilter.Add(column);
                    }
                }

                // Each possible filter column that is not mandatory leads to one call on both
                // grids.
                for (int index = 0; index < allColumnsPossibleForWorkbinOrFilter.Count; index++)
                {
                    if (!allColumnsDefinedInConfiguration.Contains(allColumnsPossibleForWorkbinOrFilter[index]))
                    {
                        // Create context menus
                        InitContextMenu(GridViewWorkbins);
                        // The results grid is given the same menu setup as the main grid.
                        InitContextMenu(GridViewInteractionsActionResults);
                    }
                }
            }

        }

        /// <summary>
        /// Fills the static case data panel from the interaction's raw attached data, overlaid with
        /// its non-empty system properties. Passing null clears the panel. In workbin mode it also
        /// records the current selection as the last selected interaction.
        /// </summary>
        private void LoadSelectedInteractionCaseView(WorkbinInteraction workbinInteraction)
        {
            // rawContent may be null if there is an error or pendingProcessing
            KeyValueCollection rawContent = null;
            // A null interaction leaves rawContent null, which clears the case data below.
            if (workbinInteraction != null)
            {
                rawContent = workbinInteraction.RawContent;
            }

            // Save last selected interaction
            if (Model.CurrentWorkbinObject != null)
            {
                // A single selection takes precedence over a multi-selection.
                if (selectedWorkbinInteraction != null)
                {
                    lastSelectedWorkbinInteraction = selectedWorkbinInteraction;
                }
                else if (selectedWbInteractionsList != null && selectedWbInteractionsList.Count > 0)
                {
                    // With several items selected, the last one in the list is remembered.
                    lastSelectedWorkbinInteraction = selectedWbInteractionsList[selectedWbInteractionsList.Count - 1];
                }
            }

            // Load case data view for attachedData
            var staticCaseDataView = GetPanel("Torravan.Desktop.Modules.Windows.Views.Common.StaticCaseData.IStaticCaseDataView", false) as IStaticCaseDataView;

            // The case data panel may not exist, and then nothing is loaded.
            if (staticCaseDataView != null)
            {
                // The business attribute name comes from the current filter and is set even when
                // the panel is being cleared.
                string BAttrName = GetCurrentInteractionsFilter();
                staticCaseDataView.Model.OverrideBusinessAttributeName = BAttrName;
                if (rawContent != null)
                {
                    // SERVPM-1600 convert attachedData into (String,string) for keys and values
                    var tempUserDataV3Keyvalue = KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(rawContent);
                    // System properties overwrite attached data under the same key, but only when
                    // their value is non-empty. For example, key X with attached "a" and system
                    // "b" shows "b"; with system "" it keeps "a".
                    if(workbinInteraction.SystemProperties != null)
                    {
                        // The collection's SyncRoot is locked while its keys are enumerated, which
                        // guards against code that modifies it under the same lock.
                        lock ((workbinInteraction.SystemProperties as ICollection).SyncRoot)
                        {
                        foreach (string s in workbinInteraction.SystemProperties.Keys)
                        {
                            var thevalue = workbinInteraction.SystemProperties[s];

                            if (!string.IsNullOrEmpty(thevalue))
                            {
                                tempUserDataV3Keyvalue[s] = thevalue;
                            }
                        }
                    }
                    }

                    // The merged collection replaces the panel's user data as a whole.
                    staticCaseDataView.Model.UserData = tempUserDataV3Keyvalue;
                }
                else
                {
                    // Clearing happens both for a null interaction and for one without raw
                    // content.
                    staticCaseDataView.Model.UserData = null;
                }
            }


        }

        /// <summary>
        /// Lets LoadInteractionDetail queue itself on the dispatcher along with its argument.
        /// </summary>
        private delegate void LoadInteractionDetailDelegate(IIWInteractionContent interactionContent);

        /// <summary>
        /// Shows an interaction's content in the contact detail and notepad panels, and clears both
        /// when given null. It does nothing when there is no application, and re-posts itself to
        /// the UI thread when called from another thread.
        /// </summary>
        private void LoadInteractionDetail(IIWInteractionContent interactionContent)
        {

            if (Application.Current == null)
            {
                return;
            }

            // Re-posting returns at once, so callers on other threads do not wait for the panels
            // to update.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Send,
                    new LoadInteractionDetailDelegate(LoadInteractionDetail),
                    interactionContent);
                return;
            }

            // Load case data view
            var contactDetailView = GetPanel("Torravan.Desktop.Modules.Contacts.ContactDetail.IContactDetailView", false) as IContactDetailView;

            if (contactDetailView != null)
            {
                // Turns off the panel's error message before its document is rebuilt.
                contactDetailView.Model.ShowErrorMessage = false;
                if (interactionContent != null)
                {
                    contactDetailView.CreateDetailDocument(interactionContent);
                }
                else
                {
                    contactDetailView.CreateDetailDocument(null);
                }
            }

            // Load notepad
            var notepadView = GetPanel("Torravan.Desktop.Modules.Windows.Interactions.INotepadView", false) as INotepadView;

            if (notepadView != null)
            {
                // The notepad shows the interaction's comment and is linked to the interaction's
                // InteractionUCSId only when the comment is non-empty. Otherwise the text is
                // emptied and the id is left as it was.
                if (interactionContent != null && interactionContent.InteractionAttributes != null && !string.IsNullOrEmpty(interactionContent.InteractionAttributes.TheComment))
                {
                    notepadView.Model.Text = interactionContent.InteractionAttributes.TheComment;
                    var view = notepadView.Model as IContactNotepadViewModel;
                    if (view != null)
                    {
                        // The id is set only when the notepad's model is a contact notepad view
                        // model.
                        view.InteractionUCSId = interactionContent.InteractionAttributes.Id;
                    }
                }
                else
                {
                    notepadView.Model.Text = "";
                }
            }

            // Resets the cursor, which LoadInteractionsFilterContent and ActionStarted set to a
            // wait state on other elements.
            Cursor = Cursors.Arrow;

        }

        /// <summary>
        /// Rebuilds the set of enabled toolbar actions from the MediaType and InteractionType keys
        /// of the raw data. Null data or an empty media type leaves the set empty, and the refresh
        /// still runs so every button turns off.
        /// </summary>
        private void IsPossibleToActionButtons(KeyValueCollection rawContent)
        {
            // Cleared first, so buttons from the previous selection never stay enabled.
            this.Model.IsPossibleListButton.Clear();

            if (rawContent != null) // rawContent may be null if there is an error or pendingProcessing
            {
                string mediaType = rawContent.GetAsString("MediaType");
                string interactionType = rawContent.GetAsString("InteractionType");

                if (!string.IsNullOrEmpty(mediaType))
                {
                    switch (mediaType)
                    {
                        //OM-506 - Display all the email actions buttons in the Toolbar
                        //OM-515 - Enhance the workbins functions for email comparing to the eResource
                        case "email":
                            // Email buttons depend on direction: Inbound gives Open, MarkDone,
                            // Reply and ReplyAll; Outbound gives Open and Delete; any other type
                            // gives Open and MarkDone.
                            if (interactionType == "Inbound")
                            {
                                this.Model.IsPossibleListButton.Add("Open", true);
                                this.Model.IsPossibleListButton.Add("MarkDone", true);
                                this.Model.IsPossibleListButton.Add("Reply", true);
                                this.Model.IsPossibleListButton.Add("ReplyAll", true);
                            }
                            else if (interactionType == "Outbound")
                            {
                                this.Model.IsPossibleListButton.Add("Open", true);
                                this.Model.IsPossibleListButton.Add("Delete", true);
                            }
                            else
                            {
                                this.Model.IsPossibleListButton.Add("Open", true);
                                this.Model.IsPossibleListButton.Add("MarkDone", true);
                            }
                            break;
                        // Every non-email media type gets only Open and MarkDone.
                        default:   
                            this.Model.IsPossibleListButton.Add("Open", true);
                            this.Model.IsPossibleListButton.Add("MarkDone", true);
                            break;
                    }
                }
            }
            // Runs on every path, including the null case, so the bound buttons reflect the new
            // set.
            Model.RefreshIsPossibleListButton();
        }

        /// <summary>
        /// Resets the toolbar, the case data panel and the contact detail and notepad panels, in
        /// that order, as if nothing were selected.
        /// </summary>
        public void ClearInfoDetail()
        {
            // Disable action tool bar
            this.IsPossibleToActionButtons(null);

            // Clear staticCaseDataView
            this.LoadSelectedInteractionCaseView(null);

            // Clear contact detail
            this.LoadInteractionDetail(null);
        }

        /// <summary>
        /// When the last alert is dismissed while the failed-results list is shown, the main list
        /// is reloaded and the results view is left. A workbin without notifications enabled is
        /// reloaded by repeating the basic search; anything else reloads the current interaction
        /// list.
        /// </summary>
        private void LastAlertErrorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasLastAlert")
            {
                // Acts only on the alert closing while results are shown, so opening an alert does
                // not trigger a reload.
                if (!Model.LastAlertErrorViewModel.HasLastAlert && Model.ActionResultsListShown)
                {
                    // Refreh list
                    if (IsWorkbin() && !WorkbinsOptions.Default.IsNotifyEnabled(Model.CurrentWorkbinObject.cfg.ConfigurationOption))
                    {
                        // Workbins without update notifications do not refresh themselves, so the
                        // current search is run again.
                        RefreshCurrentBasicSearch();
                    }
                    else
                    {
                        // Otherwise the current interaction list is refreshed.
                        RefreshCurrentInteractionList();
                    }
                    // Switches the grid back from the results columns once the reload has been
                    // started.
                    HideActionResults();
                }
            }
        }

        /// <summary>
        /// Always closes the current alert. If the failed-results list is shown, it also clears
        /// that selection, restores the normal interaction columns and marks the list as hidden.
        /// </summary>
        public void HideActionResults()
        {
            Model.LastAlertErrorViewModel.CloseLastAlertMessage();
            if (Model.ActionResultsListShown)
            {
                GridViewInteractionsActionResults.UnselectAll();
                ShowInteractionsListColumns();
                Model.ActionResultsListShown = false;
            }
        }

        /// <summary>
        /// The list is rebuilt only when the filter refresh reports success, so a failed refresh
        /// leaves the old rows in place.
        /// </summary>
        private void RefreshCurrentInteractionList()
        {
            if (RefreshInteractionsFilter(Model.CurrentInteractionsFilter))
                InitInteractionsFilterList();
        }



        /// <summary>
        /// Copies the current selection into InteractionsListForActionResults, reusing the existing
        /// collection when there is one. A multi-selection of two or more items wins over the
        /// single selection; with neither, the collection ends up empty.
        /// </summary>
        private void SaveInteractionsListForActionResults()
        {
            if (Model.InteractionsListForActionResults != null)
            {
                Model.InteractionsListForActionResults.Clear();
            }
            else
            {
                // The collection is created only on first use; later calls empty the same
                // instance.
                Model.InteractionsListForActionResults = new ObservableCollection<IItemWorkbins>();
            }

            // With exactly one item in the multi-selection list, the single selected interaction
            // is used instead.
            if (selectedWbInteractionsList != null && selectedWbInteractionsList.Count > 1)
            {
                foreach (var wbInteraction in selectedWbInteractionsList)
                {
                    Model.InteractionsListForActionResults.Add(wbInteraction);
                }
            }
            else if (selectedWorkbinInteraction != null)
            {
                Model.InteractionsListForActionResults.Add(selectedWorkbinInteraction);
            }
        }

        /// <summary>
        /// Call before running an action on the selection, then call ActionCompleted once the
        /// action is done. Marks an action as in progress, starts the profiler, sets a wait cursor,
        /// closes earlier results and saves the current selection.
        /// </summary>
        public void ActionStarted()
        {
            Model.NoActionInProgress = false;

            // Display a wait cursor and a profiler
            WBProfiler.startProfile("TC Action", log);

            // The wait cursor is set on the tab grid and cleared again by ActionCompleted.
            MyGridTabDirectory.Cursor = Cursors.Wait;

            // Earlier results are closed before the selection is saved, so the saved list holds
            // only the interactions of this action.
            HideActionResults();
            SaveInteractionsListForActionResults();
        }

        /// <summary>
        /// Finishes what ActionStarted began. It clears the cursor and stops the profiler, then
        /// looks up the results context by id. If found, it shows the alert and result list, then
        /// clears and removes the context. NoActionInProgress is reset whether or not the context
        /// is found.
        /// </summary>
        public void ActionCompleted(string multipleInteractionsCommandContextId, bool autoRefresh)
        {
            MyGridTabDirectory.Cursor = null;
            WBProfiler.StopProfile("TC Action", log);
            var contextManager = container.Resolve<IContextManager>();

            // The context is looked up by its id and its type name, and any other object type
            // gives null.
            var multipleInteractionsContext = contextManager.GetContext(multipleInteractionsCommandContextId, "MultipleInteractionsCommandContext") as MultipleInteractionsCommandContext;
            if (multipleInteractionsContext != null)
            {
                log.Debug("[.MultiSelect.] DisplayMultiSelectionActionResults... MultipleInteractionsCommandContext found !");
                ShowActionResultMessage(multipleInteractionsContext);
                DisplayActionResultsInAnOtherInteractionListInCaseOfFailure(multipleInteractionsContext, autoRefresh);
                // Resets the row's minimum height, since error display can expand it.
                GridRowPageInfo.MinHeight = 0; // reset previous height if it was expanded by error display
                // Flipped rather than set, so every completion changes the value.
                ForceRefreshGUI = !ForceRefreshGUI; // OM-1074 & OM-1096
                // Cleared before removal, so the context is shown at most once.
                multipleInteractionsContext.Clear(contextManager);
                contextManager.RemoveContext(multipleInteractionsCommandContextId, "MultipleInteractionsCommandContext");
            }
            else
            {
                log.Debug("[.MultiSelect.] DisplayMultiSelectionActionResults... no MultipleInteractionsCommandContext found in ContaxtManager with this Id");
            }

            Model.NoActionInProgress = true;
        }

        /// <summary>
        /// Publishes the outcome alert and returns the failure count. The message id combines a
        /// prefix, the single or multiple form and the outcome. For example, 3 contexts and 0
        /// failures give "InteractionManagement.MultipleInteractionsAction.Success", which closes
        /// by itself; 1 context and 1 failure give
        /// "InteractionManagement.SingleInteractionsAction.Failure", which stays open.
        /// </summary>
        private int ShowActionResultMessage(MultipleInteractionsCommandContext multipleInteractionsContext)
        {
            log.Debug("[.MultiSelect.] ShowAlertMessage...");

            string actionDisplayName = multipleInteractionsContext.GetActionDisplayName();
            int actionsCount = multipleInteractionsContext.GetContextsCount();
            string messageId = "InteractionManagement";

            // "Multiple" applies only when more than one context was run; one context or none
            // gives "Single".
            if (actionsCount > 1)
            {
                messageId += ".MultipleInteractionsAction";
            }
            else
            {
                messageId += ".SingleInteractionsAction";
            }

            int nbFailureResults = multipleInteractionsContext.GetFailureResultsCount();
            if (nbFailureResults == 0)
            {
                // Open success message
                messageId = messageId + ".Success";
                // The success alert receives only the action name and closes by itself.
                aggregator.GetEvent<AlertEvent>().Publish(new AlertInformation("WorkbinsView") { Id = messageId, Target = "Text", Parameters = new object[] { actionDisplayName }, ClosedAutomatically = true });
            }
            else
            {
                // Open error message
                messageId = messageId + ".Failure";
                // The failure alert also receives the failure count and stays open until the user
                // closes it. Closing it triggers the reload in
                // LastAlertErrorViewModel_PropertyChanged.
                aggregator.GetEvent<AlertEvent>().Publish(new AlertError("WorkbinsView") { Id = messageId, Target = "Text", Parameters = new object[] { actionDisplayName, nbFailureResults }, ClosedAutomatically = false });
            }
            return nbFailureResults;
        }

        /// <summary>
        /// On full success, it hides the results list and then either reloads the list
        /// (autoRefresh) or restores the selection. On any failure, it clears the main selection,
        /// switches to the results columns and colors each result by outcome.
        /// </summary>
        private void DisplayActionResultsInAnOtherInteractionListInCaseOfFailure(
            MultipleInteractionsCommandContext multipleInteractionsContext, bool autoRefresh)
        {
            int nbFailureResults = multipleInteractionsContext.GetFailureResultsCount();

            if (nbFailureResults == 0)
            {
                // With no failures, there are no results to show.
                Model.ActionResultsListShown = false;

                if (autoRefresh)
                {
                    // Same choice as the alert-closed handler: a workbin without notifications
                    // repeats the basic search, anything else refreshes the interaction list.
                    if (IsWorkbin() && !WorkbinsOptions.Default.IsNotifyEnabled(Model.CurrentWorkbinObject.cfg.ConfigurationOption))
                    {
                        RefreshCurrentBasicSearch();
                    }
                    else
                    {
                        RefreshCurrentInteractionList();
                    }
                }
                else
                {
                    // Without auto-refresh, a workbin re-selects the interactions that were acted
                    // on, while a filter only clears the detail panels.
                    if (Model.CurrentWorkbinObject != null)
                    {
                        TimerReSelectInteractionsInCurrentInteractionsList(multipleInteractionsContext);
                    }
                    else
                    {
                        ShowDetailSelectedInteraction(null);
                    }
                }
                return;
            }

            // Clears the main grid selection before switching to the results view.
            GridViewWorkbins.UnselectAll(); // OM-1075

            // Switches the grid to the results columns and colors them before the flag is set.
            ShowResultsListColumns();
            UpdateActionResultsBackgroundInInteractionsActionResultsList(multipleInteractionsContext);

            // Marks the results list as shown, which HideActionResults and the alert-closed
            // handler check.
            Model.ActionResultsListShown = true;
        }

        /// <summary>
        /// Every error alert from this view goes through the event aggregator with "WorkbinsView"
        /// as its source. The caller decides whether it closes by itself.
        /// </summary>
        private void DisplayErrorMessage(string messageId, string target, object[] parameters, bool closeAutomatically)
        {
            log.Debug("DisplayErrorMessage...");
            // Display an error message in an alert
            aggregator.GetEvent<AlertEvent>().Publish(new AlertError("WorkbinsView") { Id = messageId, Target = target, Parameters = parameters, ClosedAutomatically = closeAutomatically });
        }

        /// <summary>
        /// Closes only the last alert held by the view model.
        /// </summary>
        private void HideErrorMessage()
        {
            this.Model.LastAlertErrorViewModel.CloseLastAlertMessage();
        }

        private delegate void RefreshCurrentInteractionListDelegate();

        /// <summary>
        /// Lets SelectLastSelectedInteractionInWorkbin queue itself on the dispatcher.
        /// </summary>
        private delegate void SelectLastSelectedInteractionInWorkbinDelegate();

        /// <summary>
        /// Reselects the interaction remembered by LoadSelectedInteractionCaseView, on the UI
        /// thread. It acts only in workbin mode and only when an interaction has been remembered.
        /// </summary>
        public void SelectLastSelectedInteractionInWorkbin()
        {
            // Called from another thread, it re-posts itself at Send priority and returns at once.
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Send,
                    new SelectLastSelectedInteractionInWorkbinDelegate(SelectLastSelectedInteractionInWorkbin));
                return;
            }

            // Without a current workbin, or with nothing remembered, the call does nothing.
            if (lastSelectedWorkbinInteraction != null && Model != null &&
                this.Model.CurrentWorkbinObject != null)
            {
                // The remembered interaction is passed to TimerShowSelectedInteraction to be shown
                // again.
                TimerShowSelectedInteraction(lastSelectedWorkbinInteraction);
            }
        }
    }
}

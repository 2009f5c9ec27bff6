/*
 * Handles selection, detail display and actions for the workbin interaction list. Selection
 * changes store either one interaction or a list of them and, when the detail area is visible, arm
 * a shared one-shot 500 ms timer. The timer's callback moves to the UI thread, picks the single
 * selection or the last listed one, requests its content from UCS and fills the contact detail and
 * notepad panels through OnInteractionContentReceived. Action buttons carry RequestedAction tags
 * that a click runs directly or sends to the team communicator chain, and a double-click runs the
 * default one. Workbin content updates rebuild the list, restore the selection by Id and reapply
 * the sort, while UCS connection events refresh the current selection. Destroy detaches handlers,
 * stops both timers and releases the model, regions and columns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Tomers.WPF.Localization;

using Torravan.Enterprise.Services.Multimedia;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Contacts.Protocols.ContactServer.Events;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;

using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.WBInteraction;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
    /// <summary>
    /// Interaction logic for WorkbinsView.xaml
    /// </summary>
    public partial class WorkbinsView : UserControl,
        IWorkbinsView, 
        IView,
        IMin, 
        INotifyPropertyChanged
    {
        #region Show Detail Interaction
        // Manage show detail
        private void TimerShowSelectedInteraction(WorkbinInteraction interaction)
        {
            // Tag must be non-null here, since ToString is called on it directly. When it reads
            // "Visible" the detail load is deferred to the shared timer; otherwise only the
            // printing content of the interaction is checked.
            if (this.ButtonMaskRow2.Tag.ToString() == "Visible")
            {
                if (showInteractionDetailTimer == null)
                {
                    showInteractionDetailTimer = new Timer(ShowDetailSelectedInteraction);
                }
                // Change(500, 0) makes the timer fire once, 500 ms from now, and restarts the
                // countdown if a call was already pending. Selection changes at 0, 200 and 400 ms
                // therefore give a single callback at about 900 ms, which reads whichever
                // selection was stored last.
                showInteractionDetailTimer.Change(500, 0);
            }
            else
            {
                // The helper is resolved on each call, and a null interaction skips the check.
                IUCSContentHelper ucsContentHelper = container.Resolve<IUCSContentHelper>();
                if (interaction != null)
                {
                    ucsContentHelper.CheckAndUpdateIfNeededPrintingUIContent(interaction.Id);
                }
            }

            // ShowDetailSelectedInteraction reads this field when the timer fires, and there it
            // takes precedence over the multi-selection list.
            selectedWorkbinInteraction = interaction;
            RefreshSingleSelection();
        }

        private void TimerShowSelectedInteractionsList(List<WorkbinInteraction> wbInteractionsList)
        {
            // This is the same one-shot timer as for a single selection, so single and multiple
            // selection changes share one pending detail load.
            if (this.ButtonMaskRow2.Tag.ToString() == "Visible")
            {
                if (showInteractionDetailTimer == null)
                {
                    showInteractionDetailTimer = new Timer(ShowDetailSelectedInteraction);
                }
                showInteractionDetailTimer.Change(500, 0);
            }

            // The previous list object is emptied in place before the reference is replaced, so
            // any other holder of that list sees it empty. Passing null clears the old list and
            // leaves the field null.
            if (selectedWbInteractionsList != null)
            {
                selectedWbInteractionsList.Clear();
            }

            selectedWbInteractionsList = wbInteractionsList;
            RefreshMultiSelection();
        }

        private void CleanUpActionButtons()
        {
            // Each button's Click handler is detached before the panel is emptied, so the removed
            // buttons no longer hold a delegate to this view. Children that are not buttons are
            // removed without that step.
            foreach (var item in ActionButtons.Children)
            {
                var btn = item as Button;
                if (btn != null)
                    btn.Click -= this.buttonAction_Click;
            }
            ActionButtons.Children.Clear();
        }
        
        private void buttonAction_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn != null)
            {
                // Each action button carries its RequestedAction in Tag, and a button without one
                // does nothing on click.
                var requestedAction = btn.Tag as RequestedAction;
                if (requestedAction != null)
                {
                    // if no routing base action is specified, execute the action. 
                    if (String.IsNullOrEmpty(requestedAction.RoutingBaseAction))
                    { 
                        // Manage "Single Action"
                        requestedAction.Action();
                    }
                    else
                    {
                        // Manage "Team Communicator" action like others
                        OpenTeamCommunicator(btn, requestedAction);
                    }
                }
            }
        }


        // Open TeamCommunicator to manage Requested action
        private void OpenTeamCommunicator(Button button, RequestedAction requestedAction)
        {            
            // A new dictionary is built so that the added keys never alter
            // requestedAction.Parameters. Because Add throws on a duplicate key, the action's own
            // parameters must not use Button, ActionTarget, Model, Parent, parentWindow, workbinId
            // or workbinParam.
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            if (requestedAction.Parameters != null)
            {
                foreach(string key in requestedAction.Parameters.Keys)
                {
                    parameters.Add(key, requestedAction.Parameters[key]);
                }
            }
            parameters.Add("Button", button);
            // Only the "MoveToQueue" routing action limits the target to queues. Every other
            // non-empty routing action allows transfer to a queue or an agent.
            if (requestedAction.RoutingBaseAction == "MoveToQueue") // Other not supported by TC
            {
                parameters.Add("ActionTarget", ActionTarget.TransferToQueueOnly);
            }
            else
            {
                parameters.Add("ActionTarget", ActionTarget.TransferToQueueAndAgent);
            }
            parameters.Add("Model", this.Model);
            parameters.Add("Parent", this);
            parameters.Add("parentWindow", this);

            //Workbins
            if (this.Model.CurrentWorkbinObject != null)
            {
                // workbinId carries the script name of the current workbin, not its display name.
                // Both workbin keys are added only when the model has a value for them.
                parameters.Add("workbinId", this.Model.CurrentWorkbinObject.cfg.getScriptName());
            }
            if (this.Model.CurrentWorkbinParameter != null)
            {
                parameters.Add("workbinParam", this.Model.CurrentWorkbinParameter);
            }
            //Workbins

           IChainOfCommand chainOfCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("TeamCommunicatorOpenInteraction");
            
            // If no chain named "TeamCommunicatorOpenInteraction" is registered, the click has no
            // effect.
            if (chainOfCommand != null)
            {
                chainOfCommand.Execute(parameters);
            }
        }

        #region Timer callback (to avoid infinite loop)
        // Delegate use to manage show details
        public delegate void ShowDetailSelectedInteractionDelegate(object state);

        // This method is called by the timer delegate.
        private void ShowDetailSelectedInteraction(Object state)
        {
            // The timer callback runs on a thread-pool thread, so the method re-posts itself with
            // its state to the UI dispatcher and returns; the second pass has access and
            // continues. Without an application or dispatcher it continues on the current thread.
            if (Application.Current != null && Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ShowDetailSelectedInteractionDelegate(ShowDetailSelectedInteraction), state);
                return;
            }
            

            // The single selection wins. Otherwise the last element of the multi-selection list is
            // shown, e.g. for a list of three interactions the one at index 2.
            WorkbinInteraction interaction = null;
            if (selectedWorkbinInteraction != null)
            {
                interaction = selectedWorkbinInteraction;
            } else if(selectedWbInteractionsList != null && selectedWbInteractionsList.Count > 0)
            {
                interaction = selectedWbInteractionsList[selectedWbInteractionsList.Count - 1];
            }

            // With nothing selected, the detail area is cleared, the list of possible buttons is
            // emptied and no UCS request is made.
            if (interaction == null)
            {
                ClearInfoDetail();
                Model.IsPossibleListButton.Clear();
                return;
            }
      
            // Both panels are looked up by interface full name among the tabs of the history tab
            // control. Either may be absent, and content is requested only if at least one is
            // present.
            IContactDetailView contactDetailView = GetPanel(typeof(IContactDetailView).FullName, false) as IContactDetailView;
            INotepadView notepadView = GetPanel(typeof(INotepadView).FullName, false) as INotepadView;
            if (contactDetailView != null || notepadView != null)
            {
                // We must to check... to avoid crash because the request fail after UCS be come available again
                if (checkUCSConnection())
                {
                    if (contactDetailView != null)
                    {
                        contactDetailView.Model.ShowErrorMessage = false;
                    }

                    Cursor = Cursors.AppStarting;
                    // Content is requested through UCSInteraction, starting from the row's raw
                    // content. The result arrives in OnInteractionContentReceived, which then
                    // detaches itself, and the AppStarting cursor marks the pending request.
                    UCSInteraction ucsInteraction = new UCSInteraction(interaction.Id, container, log);
                    // Populate the UCSInteraction with the content of the IRow
                    ucsInteraction.RawContent = interaction.content;
                    ucsInteraction.EventNotifyPropChanged += OnInteractionContentReceived;
                    ucsInteraction.Get();
                }
                else
                {
                    // When UCS is unreachable, the contact detail shows the localized
                    // out-of-service message and the notepad is emptied, so neither keeps the
                    // previous interaction's data.
                    if(contactDetailView != null)
                    {
                        contactDetailView.Model.SetErrorMessage("Contacts.UCS.OutOfService", "Text", null);
                        contactDetailView.Model.ShowErrorMessage = true;
                    }
                    
                    if(notepadView != null)
                    {
                        notepadView.Model.Text = "";
                    }
                }
            }
            // These two steps run for every non-null interaction, whether or not a panel exists or
            // UCS is reachable. The buttons are judged from the raw content alone.
            IsPossibleToActionButtons(interaction.RawContent);
            LoadSelectedInteractionCaseView(interaction);
        }

        private object GetPanel(String interfaceNamePanel, bool ActivedPanel)
        {
            // Returns the first tab item that passes TestIfGoodPanel, or null for an empty name or
            // when nothing matches. The second argument is passed through unchanged.
            if (!String.IsNullOrEmpty(interfaceNamePanel))
            {
                foreach (var item in tabControlContactHistoryMultiViews.Items)
                {
                    if (TestIfGoodPanel(tabControlContactHistoryMultiViews, item as UserControl, interfaceNamePanel, ActivedPanel))
                    {
                        return item;
                    }
                }
            }

            return null;
        }
        
        private bool TestIfGoodPanel(TabControl tabControl, UserControl userControl, String interfaceNamePanel, bool ActivedPanel)
        {
            // The match holds when the control's runtime type implements any interface whose full
            // name equals interfaceNamePanel, e.g. typeof(IContactDetailView).FullName as passed
            // by ShowDetailSelectedInteraction. GetInterfaces also returns inherited interfaces,
            // so those match too.
            Type[] interfaces = userControl.GetType().GetInterfaces();
            foreach (Type myInterface in interfaces)
            {
                if (myInterface.FullName == interfaceNamePanel)
                {
                    return true;

                }
            }
            return false;
        }
        #endregion

        #endregion

        #region ListView Workbins
        private void GridViewWorkbins_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var grid = sender as ListView;
            if (grid != null)
            {
                // An empty selection resets both the single and the multiple selection. When the
                // detail area is visible, both calls rearm the same timer, whose callback then
                // finds nothing selected and clears the detail.
                if (grid.SelectedItems == null || grid.SelectedItems.Count == 0)
                {
                    TimerShowSelectedInteraction(null);
                    TimerShowSelectedInteractionsList(null);
                    return;
                }

                // We have one current selection. 
                if (grid.SelectedItems != null && grid.SelectedItems.Count == 1)
                {
                    // With exactly one selected item, the list reference is dropped without being
                    // cleared, so the callback uses the single selection. An item that is not a
                    // WorkbinInteraction leaves the single selection unchanged.
                    selectedWbInteractionsList = null;
                    WorkbinInteraction interaction = grid.SelectedItem as WorkbinInteraction;
                    if (interaction != null)
                    {
                        selectedWorkbinInteraction = interaction;
                        TimerShowSelectedInteraction(selectedWorkbinInteraction);
                    }
                }
                else if(grid.SelectedItems != null && grid.SelectedItems.Count > 1)
                {
                    // With several selected items, the single selection is reset and a fresh list
                    // is built from the WorkbinInteraction items in the order SelectedItems yields
                    // them, so the last of them becomes the detail shown.
                    selectedWorkbinInteraction = null;
                    List<WorkbinInteraction> wbInteractionsList = new List<WorkbinInteraction>();
                    foreach (var nextselected in grid.SelectedItems)
                    {
                        WorkbinInteraction interaction = nextselected as WorkbinInteraction;
                        if (interaction != null)
                        {
                            wbInteractionsList.Add(interaction);
                        }
                    }
                    TimerShowSelectedInteractionsList(wbInteractionsList);
                }
            }
        }
    
        private void OnInteractionDoubleClick(object sender, System.EventArgs e)
        {
            // A double-click is ignored while an action is in progress.
            if (!Model.NoActionInProgress)
            {
                return;
            }
            
            ListViewItem listViewItem = sender as ListViewItem;
            if (listViewItem != null )
            {
                WorkbinInteraction interaction = listViewItem.Content as WorkbinInteraction;
                // An email needs a UCS connection, and without one the double-click does nothing.
                // Other media types skip this check.
                if (interaction != null && interaction.MediaType == "email" && !checkUCSConnection() )
                {
                    return;
                }
                // Only the first button whose RequestedAction is marked IsDefault runs, searched
                // in the panel's child order. If no button is default, nothing happens.
                foreach (var item in ActionButtons.Children)
                {
                    var btn = item as Button;
                    if (btn != null && btn.Tag != null)
                    {
                        var requestedAction = btn.Tag as RequestedAction;
                        if (requestedAction != null)
                        {
                            if( requestedAction.IsDefault)
                            {
                                requestedAction.Action();
                                return;
                            }
                        }
                    }
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Process InteractionContentReceived event.
        /// </summary>
        private void OnInteractionContentReceived(object sender, EventArgs e)
        {
            UCSInteraction ucsinteraction = sender as UCSInteraction;
            if (ucsinteraction != null)
            {
                // The handler detaches itself right after reading the content, so each
                // UCSInteraction delivers its result here once. The content is stored in
                // selectedInteractionContent even when it is null.
                IIWInteractionContent iWInteractionContent = ucsinteraction.GetInteractionContent();
                selectedInteractionContent = iWInteractionContent;
                ucsinteraction.EventNotifyPropChanged -= OnInteractionContentReceived;
                // The contact is refreshed only when content arrived and UCS is still connected.
                // Otherwise the detail is loaded with null.
                if ( iWInteractionContent != null && checkUCSConnection() )
                {
                    log.Debug("OnInteractionContentReceived... now call GetContactAttributesSynchronous... ");
                    bool result = true;
                    IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();
                    iwContact = container.Resolve<IIWContact>();

                    if (iWInteractionContent.InteractionAttributes != null)
                    {
                        // The contact Id comes from the interaction attributes. Without
                        // attributes, the resolved contact keeps whatever Id it already has.
                        iwContact.Id = iWInteractionContent.InteractionAttributes.ContactId;
                    }

                    // set the contact in the contactHandlingResponse request
                    contactHandlingResponse.contact = iwContact;
                    // ask for first, last and email attribute, in case they are updated
                    String[] attributeNamesToLoadArray = { "LastName", "FirstName", "EmailAddress" };
                    // A failure to resolve IContactHandling is swallowed. The result then stays
                    // true, and the contact is attached without a fresh attribute load.
                    IContactHandling contactHandling = null;
                    try
                    {
                        contactHandling = container.Resolve<IContactHandling>();
                    }
                    catch { }

                    if (contactHandling != null)
                    {
                        // Loads last name, first name and email address synchronously before the
                        // detail is shown. A false result drops the contact, so the detail is
                        // loaded without one.
                        result = ((IContactRequests)contactHandling).GetContactAttributesSynchronous(attributeNamesToLoadArray, contactHandlingResponse);
                    }
                    if (!result)
                    {
                        log.Debug("[.defaultContactDisplayName.] interactionContentHandlingResponse_PropertyChanged... iwContact = null because GetContactAttributesSynchronous returns false");
                        iwContact = null;
                    }
                    else
                    {
                        log.Debug("[.defaultContactDisplayName.] interactionContentHandlingResponse_PropertyChanged... iwContact updated after GetContactAttributesSynchronous");
                    }
                    iWInteractionContent.IWContact = iwContact;
                    LoadInteractionDetail(iWInteractionContent);
                }
                else
                { 
                    LoadInteractionDetail(null);
                }

                // When content is present, its text and structured text are logged, separated by a
                // line break.
                if (iWInteractionContent != null)
                {
                    if (log.IsInfoEnabled)
                    {
                        if (iWInteractionContent.InteractionContent != null)
                        {
                            string content = string.Format("{0}\r\n{1}", iWInteractionContent.InteractionContent.Text, iWInteractionContent.InteractionContent.StructuredText);
                            log.Debug("Show Interaction selected " + content);
                        }
                        else
                        {
                            log.Debug("Show Interaction selected, No Content Available");
                        }
                    }
                }
            }
            else
            {
                LoadInteractionDetail(null);
            }
        }

        private IItemWorkbins GetItemById(string id, IEnumerable<IItemWorkbins> list)
        {
            // Returns the first item whose Id equals id. A null or empty sequence, or no match,
            // yields null.
            if (list != null && list.Count() > 0)
            {
                foreach (var itemWorbin in list)
                {
                    if (itemWorbin.Id == id)
                    {
                        return itemWorbin;
                    }
                }
            }

            return null;
        }

        private int GetItemIndexById(string id, ObservableCollection<IItemWorkbins> list)
        {
            // Returns the position of the first item with the given Id, found through IndexOf, or
            // -1 when there is none. For items with Ids "a", "b" and "c" and id "b", it returns 1.
            if (list != null && list.Count() > 0)
            {
                foreach (var itemWorbin in list)
                {
                    if (itemWorbin.Id == id)
                    {
                        return list.IndexOf(itemWorbin);
                    }
                }
            }

            return -1;
        }
        
        private void WorkbinUpdateContentHandler(object sender, EventArgs e)
        {
            // The whole refresh runs on the UI dispatcher at Background priority, after pending
            // input and rendering work. A sender that is not a WorkbinObject is ignored.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(() =>
            {
            WorkbinObject wb = sender as WorkbinObject;
            // According eisMode, show root or child
            if (wb != null)
            {
                var container = this.container.Resolve<IWorkbinsCollection>("WorkbinsCollection");


                IItemWorkbins[] itemWorkbin;
                // Without a selected parameter, the workbin's plain content is read; otherwise the
                // content for that parameter is read.
                if (string.IsNullOrEmpty(wb.SelectedParam))
                {
                    itemWorkbin = wb.GetContent(); // From IWbWorkbin dll 
                }
                else
                {
                    itemWorkbin = wb.GetContent(wb.SelectedParam); // From IWbWorkbin dll 
                }

                // Manage DisplayId
                var theDynamicContent = this.Model as WorkbinsViewModel;
                // The formatter builds the header from the workbin's name and display name, plus
                // an annex value taken from the current workbin object's user properties. The
                // formatter is released once its string has been read.
                IFormattedCfgInteractionWorkbin formattedFormat = this.container.Resolve<IFormattedCfgInteractionWorkbin>();
                formattedFormat.Name = wb.cfg.GetName();
                formattedFormat.DisplayName = wb.cfg.GetDisplayName();
                formattedFormat.AnnexValue = formattedFormat.GetAnnexValue(this.Model.CurrentWorkbinObject.cfg.GetUserProperties());
                string headerText = formattedFormat.FormattedString;
                formattedFormat.Release();

                // When a parameter display value is set, the header is wrapped in the localized
                // team workbin format, together with that value.
                if (string.IsNullOrEmpty(this.Model.CurrentWorkbinParameterDisplay))
                {
                    theDynamicContent.Header = headerText;
                }
                else
                {
                    theDynamicContent.Header = LanguageDictionary.Current.TranslateFormat("Workbins.WorkbinsView.MyTeamWorkbinTabHeaderFormat", "Text", this.Model.CurrentWorkbinParameterDisplay, headerText);
                }

                theDynamicContent.HeaderId = wb.cfg.IsDisplayIdInDico();
                // Security if CA changes the content of the workbin, and current Selected 
                // item has been removed, next selection could crash.
                //-----------------------------------------------------------------
                string oldSelectedItemId = null;
                // The selected item's Id is captured before the list is replaced, so the selection
                // can follow the same item into the new list by position.
                if (GridViewWorkbins.SelectedItem != null)
                {
                    oldSelectedItemId = (GridViewWorkbins.SelectedItem as IItemWorkbins).Id;
                }

                // When the list being replaced holds one item and no action is running, that item
                // is selected before the swap.
                if (Model.ListInteraction.Count == 1)
                {
                    if (Model.NoActionInProgress)
                    {
                        GridViewWorkbins.SelectedIndex = 0;
                    }
                }

                var oldListInteraction = Model.ListInteraction;
                // The new collection is built from the fetched array. The old one is cleared only
                // after the model points to the new collection and the page and columns are
                // refreshed, so the model never holds the emptied list.
                var List = new ObservableCollection<IItemWorkbins>(itemWorkbin);
                int oldSelectedItemIndexInNewList = -1;
                if (oldSelectedItemId != null)
                {
                    oldSelectedItemIndexInNewList = GetItemIndexById(oldSelectedItemId, List);
                }

                this.Model.UpdateListCustomColumn(wb);
                this.Model.ListInteraction = List;
                UpdatePage();
                // Columns are reloaded once after a change of workbin, and the flag is reset
                // before they load.
                if (isDueToChangedWorkbin)
                {
                    isDueToChangedWorkbin = false;
                    ShowInteractionsListColumns();
                }
                oldListInteraction.Clear();
                oldListInteraction = null;
                
                // The selection follows the old item's Id: if the item was at index 4 and is now
                // at index 2, index 2 is selected. Without a match, a list of exactly one item
                // gets that item selected. Both steps are skipped while an action is in progress.
                if (oldSelectedItemIndexInNewList != -1)
                {
                    if (Model.NoActionInProgress)
                    {
                        GridViewWorkbins.SelectedIndex = oldSelectedItemIndexInNewList;
                        
                    }
                }
                else
                {
                    if (Model.ListInteraction.Count == 1)
                    {
                        {
                            if (Model.NoActionInProgress)
                            {
                                GridViewWorkbins.SelectedIndex = 0;
                            }
                        }
                    }
                }

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("SetSorting '{0}' by '{1}'",
                            wb.cfg.GetName(),
                            wb.binContext[wb.SelectedParam].CurrentSort.PropertyName);
                    }

                    // After each refresh, the sort stored in the workbin's context for the
                    // selected parameter is reapplied to the list.
                    SetSorting(GridViewWorkbins, wb.binContext[wb.SelectedParam].CurrentSort);

            }
            }));
        }

        private void ShowPage(int pageNumber, int pageSize)
        {
            IItemWorkbins[] itemWorkbin;
            // Fetches one page by number and size, passing the current parameter or null, and
            // replaces the model list with it. The old collection is not cleared here.
            if (String.IsNullOrEmpty(Model.CurrentWorkbinParameter))
            {
                itemWorkbin = Model.CurrentWorkbinObject.GetContent(pageNumber, pageSize, null); // From IWbWorkbin dll 
            }
            else
            {
                itemWorkbin = Model.CurrentWorkbinObject.GetContent(pageNumber, pageSize, Model.CurrentWorkbinParameter); // From IWbWorkbin dll 
            }

            Model.ListInteraction = new ObservableCollection<IItemWorkbins>(itemWorkbin);
        }

        public void Destroy()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Destroy");
            }

            //Workbins
            ReleaseWorkbin();
            // The three place handlers are detached from the IAgentMultimedia resolved from the
            // container.
            container.Resolve<IAgentMultimedia>().PlaceLoggedOn -= WorkbinsView_PlaceLoggedOn;
            container.Resolve<IAgentMultimedia>().PlaceLoggedOff -= WorkbinsView_PlaceLoggedOff;
            container.Resolve<IAgentMultimedia>().PlaceOutOfService -= WorkbinsView_PlaceOutOfService;

            //Unregister callback and dissociate
            Model.PropertyChanged -= Model_PropertyChanged;

            // Release the Model and so all subModel
            ILastAlertErrorView LastAlertErrorView = viewManager.GetViewInRegion(this, "WorkbinsViewErrorRegion", "WorkbinsViewErrorView") as ILastAlertErrorView;
            // The error view model's handler is detached only when an error view exists in the
            // region. The region is then emptied in any case.
            if (LastAlertErrorView != null)
            {
                Model.LastAlertErrorViewModel.PropertyChanged -= LastAlertErrorViewModel_PropertyChanged;
            }
            viewManager.RemoveAllViewsInRegion(this, "WorkbinsViewErrorRegion");

            // The history region is emptied only when the flag records that this view created it.
            if (instantiatViewWorkbinsTabBottomHistoryMultiRegion)
            {
                viewManager.RemoveAllViewsInRegion(this, "WorkbinsTabBottomHistoryMultiRegion");
            }

            CleanUpActionButtons();
            if (selectedWbInteractionsList != null)
            {
                selectedWbInteractionsList.Clear();
            }
            if (Model.InteractionsListForActionResults != null)
            {
                Model.InteractionsListForActionResults.Clear();
            }

            // Change(-1, -1) disables both due time and period before disposal, so no new callback
            // is scheduled. The field is set to null, so a later selection would create a new
            // timer.
            if (showInteractionDetailTimer != null)
            {
                // Dispose the timer if necessary
                showInteractionDetailTimer.Change(-1, -1);
                showInteractionDetailTimer.Dispose();
                showInteractionDetailTimer = null;
            }

            if (reSelectInteractionsTimer != null)
            {
                // Dispose the timer if necessary
                reSelectInteractionsTimer.Change(-1, -1);
                reSelectInteractionsTimer.Dispose();
                reSelectInteractionsTimer = null;
            }

            // The language handler, the model, the column headers and the aggregator subscription
            // are released last. The interaction grid also loses its column collection handler
            // before its columns are cleared.
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;

            Model.Release();
            
            GridView gridView = GridViewWorkbins.View as GridView;
            gridView.Columns.CollectionChanged -= Columns_CollectionChanged;
            ClearColumns(gridView);
            
            gridView = GridViewInteractionsActionResults.View as GridView;
            ClearColumns(gridView);
            
            aggregator.GetEvent<GenericViewEvent>().Unsubscribe(subscriptionTokenActionEventHandler);
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of culture or dictionary rebuilds the interaction list columns, and other
            // properties are ignored.
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                ShowInteractionsListColumns();
            }
        }

        public IWorkbinsViewModel Model
        {
            // Model is the DataContext. The getter returns null when the DataContext is not an
            // IWorkbinsViewModel, and the setter replaces the DataContext.
            get { return this.DataContext as IWorkbinsViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Returns names of workbins that are not virtual neither for supervision
        /// </summary>
        /// <returns>names of workbins</returns>
        public string[] GetListOfNames()
        {
            // Without a workbin collection, the shared emptyCollection is returned instead of
            // null.
            if( this.wb_collection != null )
            {
                // call API on workbin collection
                return this.wb_collection.GetValidWorkbinsNames();                
            }
            
            return  emptyCollection;
        }

        /// <summary>
        /// Returns display name for given coded name
        /// </summary>
        /// <param name="theName">coded name</param>
        /// <returns>display name</returns>
        public string GetDisplayName( string theName )
        {
            // Without a workbin collection, "Unknown" is returned. With one, the name must resolve
            // to a workbin, since the result of GetIWWorkbin is dereferenced directly.
            if( this.wb_collection != null )
            {
                // call API on workbin collection
                return this.wb_collection.GetIWWorkbin(theName).cfg.GetDisplayName();
            }
            
            return "Unknown";
        }

        /// <summary>
        /// Returns name of script for given coded name
        /// </summary>
        /// <param name="Name">coded name</param>
        /// <returns>script name</returns>            
        public string GetScriptName(String Name)
        {
            // Follows the same rule as GetDisplayName, but returns the script name from the
            // workbin configuration.
            if (this.wb_collection != null)
            {
                // call API on workbin collection
                return this.wb_collection.GetIWWorkbin(Name).cfg.getScriptName();
            }

            return "Unknown";
        }
        
        public void GetContent(string Name)
        {
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Raises PropertyChanged only when a handler is attached.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion


        #region Manage Event to Manager Interaction
        public void ActionEventHandler(object eventObject)
        {
            // Without an application nothing is handled. Calls from other threads are marshalled
            // with a synchronous Invoke at Send priority, so the caller waits until the UI thread
            // has processed the event.
            if (Application.Current == null)
            {
                return;
            }
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action<object>(ActionEventHandler),
                                                           eventObject);
                return;
            }
            GenericEvent myGenericEvent = eventObject as GenericEvent;
            // Only ContactHandling events are processed, and among their actions only
            // "UCSConnection" with exactly one boolean parameter.
            if (myGenericEvent != null && myGenericEvent.SourceId == "ContactHandling")
            {
                foreach (var action in myGenericEvent.Action)
                {
                    GenericAction myGenericAction = action as GenericAction;
                    if (myGenericAction != null)
                    {
                        String actionName = myGenericAction.Action as String;
                        Object[] parameters = myGenericAction.Parameters;

                        if (actionName != null)
                        {
                            switch (actionName)
                            {
                                case "UCSConnection":
                                    if (parameters != null && parameters.Length == 1 && parameters[0] is bool)
                                    {
                                        bool connectionStatus = false;
                                        if ((bool)parameters[0])
                                        {
                                            connectionStatus = true;
                                        }
                                        //If there is a change of status for UCS-SOLR
                                        //Update the Interaction Detail
                                        if (ucsConnectionOpened != connectionStatus)
                                        {
                                            // The selection is refreshed only on a real change:
                                            // going from connected to disconnected refreshes once,
                                            // while a repeated false status does nothing. A
                                            // non-empty multi-selection list is refreshed as such,
                                            // otherwise the single selection is.
                                            ucsConnectionOpened = connectionStatus;
                                            log.Debug("[.Workbin.UcsCnx.] WorkbinsView::ActionEventHandler... ucsConnectionOpened = " + ucsConnectionOpened + "... RefreshSingleSelection");
                                            if (selectedWbInteractionsList != null && selectedWbInteractionsList.Count > 0)
                                            {
                                                RefreshMultiSelection();
                                            }
                                            else
                                            {
                                                RefreshSingleSelection();
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }
        #endregion Manage Event to Manager Interaction


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Flipping the flag on each load makes its value differ from the previous one every
            // time.
            IsEmptyRegionDetailView();
            ForceRefreshGUI = !ForceRefreshGUI;
        }

        private void ListViewMessage_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var listViewItem = sender as ListViewItem;
        }

        #region DataGridSorter
        private void ClearColumns(GridView gridView)
        {
            // Each header that is a GridViewColumnHeader loses its SizeChanged handler before the
            // columns are removed. Other header types are skipped.
            for (int ii = 0; ii < gridView.Columns.Count; ++ii)
            {
                var column = gridView.Columns[ii];
                var columnHeader = column.Header as GridViewColumnHeader;
                if (columnHeader != null)
                {
                    columnHeader.SizeChanged -= GridViewColumnHeader_SizeChanged;
                }
            }
            
            // An exception from clearing the columns is logged at debug level and not rethrown, so
            // Destroy continues past it.
            try
            {
                gridView.Columns.Clear();
            }
            catch (Exception ex)
            {
                log.Debug("ClearColumns Exception", ex);
            }
        }

        private void printArray(string header, List<columnInfo> matter)
        {
            // Writes the header and each column's name and size, but only when debug logging is
            // on.
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("XXXXXXX:{0}", header);
                foreach (columnInfo info in matter)
                {
                    log.DebugFormat("\t{0}[{1}]", info.HeaderName, info.HeaderSize);
                }
            }
        }

        #endregion DataGridSorter
        
        private void InitContextMenu(ListView listView)
        {
            // A context menu is created only when the list has none. It starts closed, and
            // StaysOpen false lets it close when the user clicks elsewhere.
            if (listView.ContextMenu == null)
            {
                listView.ContextMenu = new ContextMenu();
                listView.ContextMenu.IsOpen = false;
                listView.ContextMenu.StaysOpen = false;
            }
        }

        // Manage show interactions in results
        private void ShowResultsListColumns()
        {
            // Loads the columns of the action results grid.
            LoadColumns(GridViewInteractionsActionResults);
        }

        // Manage show interactions in interaction list
        private void ShowInteractionsListColumns()
        {
            // Loads the columns of the workbin interaction grid. It is called after a workbin
            // change and after a language change.
            LoadColumns(GridViewWorkbins);
        }
    }
}

/*
 * Drives the interaction action buttons and the search controls of the contact history view. When
 * an interaction is selected, RefreshInteractionActionButtons builds a context dictionary and may
 * ask a command chain for the interaction's live state off the UI thread. Back on the UI thread it
 * passes the context to CreateButtonsForActionFromContactHistory, which collects actions from the
 * resolved IInteractionControlExtension instances, filters, de-duplicates and sorts them, and
 * builds one button per action whose Tag carries the action to run on click. Each asynchronous
 * step rechecks that the selection still matches the interaction it started for and drops its work
 * otherwise. StartSearch picks a basic, quick or advanced search from the advanced panel's
 * visibility, the list mode and the time period, and buttonShowAdvancedSearch_Click switches
 * between the basic text box and the advanced panel.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Torravan.Desktop.Infrastructure;
    using Torravan.Desktop.Infrastructure.Commands;
    using Torravan.Desktop.Modules.Contacts.GraphicContact;
    using Torravan.Desktop.Modules.Contacts.IWInteraction;
    using Torravan.Desktop.Modules.Contacts.Requests;
    using Torravan.Desktop.Modules.Core.Model.Interactions;
    using Torravan.Desktop.Modules.Core.Utils;
    using Torravan.Desktop.Modules.Windows.Common.DimSize;
    using Torravan.Desktop.Modules.Windows.Event;
    using Torravan.Desktop.Modules.Windows.Interactions;
    using Torravan.Desktop.WPFCommon.Controls;
    using Microsoft.Practices.Unity;
    using Torravan.Enterprise.Model.ServiceModel;
    using Torravan.Platform.Commons.Logging;
    using Tomers.WPF.Localization;
    using Frame = System.Windows.Controls.Frame;
    using UserControl = System.Windows.Controls.UserControl;

	/// <summary>
	/// Interaction logic for ContactHistoryView.xaml
	/// </summary>
	public partial class ContactHistoryView : UserControl, IMyContactHistoryView, IView, ISubRoom, IMin, INotifyPropertyChanged, ISortableItem
	{
		#region Public Action methods

		/// <summary>
		/// Clears the current buttons first so a stale set never shows while the new one is
		/// computed; with no selection the panel simply stays empty.
		/// </summary>
		private void RefreshInteractionActionButtons()
		{
            CleanUpActionButtons();
			if (this.selectedInteraction != null)
			{
			    if (log.IsDebugEnabled)
			    {
			        log.DebugFormat("RefreshInteractionActionButtons {0}", this.selectedInteraction.Id);
			    }
                // The resolved extensions are only tested for null here;
                // CreateButtonsForActionFromContactHistory resolves them again when it builds the
                // buttons.
                var listInteractionControlExtension = container.ResolveAll<IInteractionControlExtension>();
                if (listInteractionControlExtension != null)
				{
                    string parentInteractionId = GetParentInteractionId(selectedInteraction);

					// Starts from a copy of the view's Context, so the Add calls below never
					// change Context itself. Context must be an IDictionary<string, object>,
					// otherwise the as-cast yields null and the constructor throws; a key already
					// in Context, such as interactionId, makes the initializer's Add throw as
					// well.
					Dictionary<string, object> contextDictionary = new Dictionary<string, object>(Context as IDictionary<string, object>)
					{
						{"interaction", this.selectedInteraction},
						{"interactionId", this.selectedInteraction.Id},
                        {"mediaType", GetMediaTypeIdOfInteraction(this.selectedInteraction)},
                        {"Type", GetTypeIdOfInteraction(this.selectedInteraction)},
                        {"ParentInteractionId", parentInteractionId}
					};
					// Captured by the asynchronous delegate below and compared with the selection
					// at each later step, so a result that arrives after the user picked another
					// row is discarded.
					string actionInteractionId = this.selectedInteraction.Id;
								
					var serviceProvider = container.Resolve<IEnterpriseServiceProvider>();
					var service = serviceProvider.Resolve<Torravan.Enterprise.Services.IOpenMediaService>("openmediaService");
				    // The state query runs only if every check below passes: not voice, a
				    // non-empty Status item, Status parsing as an int, and that int not being 3.
				    // For example Status "2" on a non-voice interaction leaves this true, while
				    // Status "3", "abc" or a voice interaction set it false.
				    bool canRequestInteractionState = true;
					string mediaTypeId = contextDictionary.TryGetValue("mediaType") as string;
					if(mediaTypeId == "voice")
					{
						canRequestInteractionState = false;
					}
                    string strStatus = "";
                    // Takes the first data item whose name is exactly Status, compared
                    // case-sensitively; later items with the same name are ignored.
                    foreach (IDataInteraction DataInteractionTmp in this.selectedInteraction.ListDataInteraction)
					{
                        if (string.Compare("Status", DataInteractionTmp.Name) == 0)
						{
							strStatus = DataInteractionTmp.Value;
							break;
						}
					}
                        
					if(string.IsNullOrEmpty(strStatus))
					{
						log.ErrorFormat("refreshInteractionActionButtons: status is null or empty. Not querying IxnState from IxnServer.");
						canRequestInteractionState = false;
					}
					log.Debug("[.deleteDoneFromHisto.] refreshInteractionActionButtons... status = " + strStatus);
					try
					{
						// Convert.ToInt32 throws on non-numeric text, and the catch then turns off
						// the state query; for an empty Status it throws too, so that case logs
						// both errors.
						int iStatus = Convert.ToInt32(strStatus);
                        if(iStatus == 3)
						{
							canRequestInteractionState = false;
						}
					}
					catch (Exception )
					{
						log.ErrorFormat("refreshInteractionActionButtons: not a valid int [{0}]. Not querying IxnState from IxnServer.", strStatus);
						canRequestInteractionState = false;
					}
					log.Debug("[.deleteDoneFromHisto.] refreshInteractionActionButtons... canRequestInteractionState = " + canRequestInteractionState);
					
					// Optional key: added only when the model returns a non-empty display name.
					string defaultContactDisplayName = Model.GetInteractionEmailContactInformation();
					if(!string.IsNullOrEmpty(defaultContactDisplayName))
					{
						contextDictionary.Add("DefaultContactDisplayName", defaultContactDisplayName);
						log.Debug("[.defaultContactDisplayName.] refreshInteractionActionButtons... add DefaultContactDisplayName = " + defaultContactDisplayName);
					}
					// With neither a displayed contact nor a current contact on the model, the
					// model itself is handed to the extensions so they can resolve the display
					// name themselves.
					if(this.Model.DisplayedContactOfInteraction == null && this.Model.GetIWContactCurrent () == null )
					{
						log.Debug("[.defaultContactDisplayName.] refreshInteractionActionButtons... add IContactHistoryViewModel to contextDictionary to get DefaultContactDisplayName again...");
						contextDictionary.Add("IContactHistoryViewModel", this.Model);
					}
					
					string alertSection = GetAlertSection();
					contextDictionary.Add("AlertSection", alertSection);
						
					// The delegate reads selectedInteraction through Dispatcher.Invoke, so it is
					// written to run off the UI thread; every later change to contextDictionary
					// and to the buttons is posted back with BeginInvoke.
					asyncDelegatePublisher.Handle(
					    () =>
					    {
					        IDictionary<string, string> ixnStateInfo = null;
					        if (canRequestInteractionState)
					        {
					            string currentSelectionId = null;
					            // Invoke blocks until the UI thread has read the selection, so the
					            // comparison below sees its current value.
					            Application.Current.Dispatcher.Invoke(new Action(() =>
					                {
					                    if (selectedInteraction != null)
					                    {
					                        currentSelectionId = selectedInteraction.Id;
					                    }
					                }));

					            // First cancellation point: if the selection moved, or was cleared
					            // and gave null, before this delegate ran, no state query is made
					            // and no buttons are built.
					            if (currentSelectionId != actionInteractionId)
					            {
					                if (log.IsDebugEnabled)
					                {
					                    log.DebugFormat("Cancel action for '{0}', Current is '{1}'", actionInteractionId,
					                        currentSelectionId);
					                }
					                return;
					            }
                                log.Debug("[.deleteDoneFromHisto.] refreshInteractionActionButtons... canRequestInteractionState = true... calls InteractionOpenMediaGetInteractionStateById");
                                var ixnStatePropertiesDictionary = new Dictionary<string, string>();
					            // The command chain uses this dictionary for both input and
					            // output: CommandParameter goes in, and the result and
					            // EsdkOpenMediaInteraction keys are read back from it after
					            // Execute returns.
					            IDictionary<string, object> parameters = new Dictionary<string, object>();
					            var commandManager = container.Resolve<ICommandManager>();
					            IChainOfCommand chainOfCommand =
					                commandManager.GetChainOfCommandByName("InteractionOpenMediaGetInteractionStateById");
					            if (chainOfCommand != null)
					            {
					                parameters.Add("CommandParameter", actionInteractionId);
					                // Execute runs synchronously on this worker thread, so the
					                // dictionary is complete before the UI callback below reads
					                // it.
					                chainOfCommand.Execute(parameters);

					                // Back on the UI thread the selection is checked a second
					                // time, because it may have changed while the command ran.
					                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)
					                    (() =>
					                    {
                                            // Any exception while merging the state or building
                                            // the buttons is logged by the catch below and not
                                            // passed on to the dispatcher.
                                            try
                                            {
                                                if (selectedInteraction == null || selectedInteraction.Id != actionInteractionId)
                                                {
                                                    if (log.IsDebugEnabled)
                                                    {
                                                        log.DebugFormat("Cancel action for '{0}'", actionInteractionId);
                                                    }
                                                    return;
                                                }
                                                // Each known key of the result is copied into the
                                                // context only when present, so extensions must
                                                // treat interactionState, queue, sourceType,
                                                // agentId, agentGroupId, placeGroupId, placeId and
                                                // UnknownInteractionIdentifierSpecified as optional;
                                                // the result's type key is renamed sourceType. If
                                                // Context already held one of these keys, Add throws
                                                // and the catch logs it, so no buttons are built for
                                                // this selection.
                                                if (parameters.ContainsKey("result"))
                                                {
                                                    ixnStateInfo = parameters["result"] as IDictionary<string, string>;
                                                    if(ixnStateInfo != null)
                                                    {
                                                        if (ixnStateInfo.ContainsKey("state"))
                                                        {
                                                            contextDictionary.Add("interactionState", ixnStateInfo["state"]);
                                                            log.Debug("[.deleteDoneFromHisto.] refreshInteractionActionButtons... ixnStateInfo[state] from InteractionOpenMediaGetInteractionStateById = " + ixnStateInfo["state"]);
														}

														if (ixnStateInfo.ContainsKey("queue"))
														{
															contextDictionary.Add("queue", ixnStateInfo["queue"]);
														}

														if (ixnStateInfo.ContainsKey("type"))
														{
															contextDictionary.Add("sourceType", ixnStateInfo["type"]);
														}

														if (ixnStateInfo.ContainsKey("agentId"))
														{
															contextDictionary.Add("agentId", ixnStateInfo["agentId"]);
														}

														if (ixnStateInfo.ContainsKey("agentGroupId"))
														{
															contextDictionary.Add("agentGroupId", ixnStateInfo["agentGroupId"]);
														}

														if (ixnStateInfo.ContainsKey("placeGroupId"))
														{
															contextDictionary.Add("placeGroupId", ixnStateInfo["placeGroupId"]);
														}

														if (ixnStateInfo.ContainsKey("placeId"))
														{
															contextDictionary.Add("placeId", ixnStateInfo["placeId"]);
														}

														if (ixnStateInfo.ContainsKey("UnknownInteractionIdentifierSpecified"))
														{
															contextDictionary.Add("UnknownInteractionIdentifierSpecified", ixnStateInfo["UnknownInteractionIdentifierSpecified"]);
														}
                                                    }
                                                    
                                                }
                                                
                                                // The openmedia object produced by the command is
                                                // exposed to extensions as interactionEsdk only when
                                                // the key exists and the value has the expected
                                                // interface.
                                                if(parameters.ContainsKey("EsdkOpenMediaInteraction"))
                                                {
													log.Debug("[.override.] refreshInteractionActionButtons... parameters of InteractionOpenMediaGetInteractionStateById contains EsdkOpenMediaInteraction key...");
                                                    Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction esdkOpenMediaInteraction = (parameters.TryGetValue("EsdkOpenMediaInteraction")) as Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction;
                                                    if(esdkOpenMediaInteraction != null)
                                                    {
														log.Debug("[.override.] refreshInteractionActionButtons... esdkOpenMediaInteraction != null add it to ...contextDictionary");
                                                    	contextDictionary.Add("interactionEsdk", esdkOpenMediaInteraction);
                                                    }
                                                    else
                                                    {
														log.Debug("[.override.] refreshInteractionActionButtons... esdkOpenMediaInteraction == NULL !");
													}
                                                    
                                                }
                                                else
                                                {
                                                    log.Debug("[.override.] refreshInteractionActionButtons... parameters of InteractionOpenMediaGetInteractionStateById DOES NOT contain EsdkOpenMediaInteraction key !!");
                                                }
                                                                              
                                                CreateButtonsForActionFromContactHistory(contextDictionary);
                                            }
                                            catch (Exception ex)
                                            {
                                                log.Error("InteractionOpenMediaGetInteractionStateById  Exception", ex);
                                            }
					                    }));
					                // Returning here skips the fallback below, so buttons are
					                // built once, from the state-enriched context.
					                return;
					            }
					        }

					        // if (!canRequestInteractionState) , or couldn't find InteractionOpenMediaGetInteractionStateById command
					        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)
					            (() =>
					            {
					                // Fallback path: the same selection check as the state path,
					                // then buttons are built from a context that has none of the
					                // state keys such as interactionState or queue.
					                if (selectedInteraction == null || selectedInteraction.Id != actionInteractionId)
					                {
					                    if (log.IsDebugEnabled)
					                    {
					                        log.DebugFormat("Cancel action for '{0}'", actionInteractionId);
					                    }
					                    return;
					                }
					                CreateButtonsForActionFromContactHistory(contextDictionary);
					            })
					            );
					    }
					    );
				}
			}
		}

	    /// <summary>
	    /// Builds the final action list in four passes: collect from every extension, drop actions
	    /// whose IsPossible is false, let actions carrying an Override parameter remove other
	    /// actions with the same NameId, then remove the remaining NameId duplicates. Each pass
	    /// loops over a copy of the list so that Remove inside the loop does not break the
	    /// enumeration.
	    /// </summary>
	    private void CreateButtonsForActionFromContactHistory(Dictionary<string, object> contextDictionary)
	    {
	        List<RequestedAction> availableActions = new List<RequestedAction>();
	        var listInteractionControlExtension = container.ResolveAll<IInteractionControlExtension>();
	        if (listInteractionControlExtension != null)
	        {
	            foreach (IInteractionControlExtension interactionControlExtension in listInteractionControlExtension)
	            {
	                // Every extension is asked with the wildcard "*" and the contact-history
	                // target; a null list means it offers nothing.
	                IList<RequestedAction> listActions = interactionControlExtension.RequestActions("*", ActionTarget.InteractionActionFromContactHistory , contextDictionary);
	                if (listActions != null)
	                {
	                    availableActions.AddRange(listActions);
	                }
	            }

	            foreach (RequestedAction requestActions in new List<RequestedAction>(availableActions))
	            {
	                if (!requestActions.IsPossible)
	                {
	                    availableActions.Remove(requestActions);
	                }
	            }

	            foreach (RequestedAction requestActions in new List<RequestedAction>(availableActions))
	            {
	                // Example: if action X carries Override and action Y shares its NameId reply,
	                // Y is removed and X remains, whichever comes first in the list.
	                if (requestActions.Parameters != null && requestActions.Parameters.ContainsKey("Override"))
	                {
	                    foreach (
	                        RequestedAction otherRequestActions in
	                            new List<RequestedAction>(availableActions))
	                    {
	                        if ((otherRequestActions != requestActions) &&
	                            (otherRequestActions.NameId == requestActions.NameId))
	                        {
	                            if (log.IsDebugEnabled)
	                            {
	                                log.DebugFormat("{0} is overridden Action {1}",
	                                    ActionTarget.InteractionActionFromContactHistory .ToString(),
	                                    otherRequestActions.NameId);
	                            }
	                            availableActions.Remove(otherRequestActions);
	                        }
	                    }
	                }
	            }

	            log.ErrorFormat("CreateButtonsForActionFromContactHistory 2 {0}",availableActions.Count);
	            // Of several actions sharing a NameId, the last in list order survives: for [A1,
	            // A2, B] with A1 and A2 both named reply, A1 finds A2 and removes itself, then
	            // A2's fresh inner copy no longer holds A1, leaving [A2, B].
	            foreach (RequestedAction requestActions1 in new List<RequestedAction>(availableActions))
	            {
	                foreach (RequestedAction requestActions2 in new List<RequestedAction>(availableActions))
	                {
	                    if (requestActions2 != requestActions1)
	                    {
	                        if (requestActions2.NameId == requestActions1.NameId)
	                        {
	                            if (log.IsDebugEnabled)
	                            {
	                                log.DebugFormat("{0} removes duplicate Action {1}",
	                                                ActionTarget.InteractionActionFromContactHistory.ToString(),
	                                                requestActions2.NameId);
	                            }
	                            availableActions.Remove(requestActions1);
                                // Once the outer entry is removed there is nothing more to compare
                                // it with, so the inner loop stops.
                                break;
	                        }
	                    }
	                }
	            }

	            // Uses RequestedAction's own comparison, since List.Sort is given no comparer;
	            // that decides the left-to-right order of the buttons.
	            availableActions.Sort();

	            // CleanUp existing buttons 
                CleanUpActionButtons();

	            // Clearing again just before adding means that when two refreshes finish back to
	            // back, the second set replaces the first instead of being appended to it.
	            foreach (RequestedAction requestAction in availableActions)
	            {
	                var button = new Button();
	                button.TabIndex = 13;
	                button.Margin = new Thickness(0, 0, 2, 0);
                    button.SetValue(DockPanel.DockProperty, Dock.Left);
	                button.SetResourceReference(StyleProperty, "vistaSplitButtonStyle");
	                button.SnapsToDevicePixels = true;
	                // Each button keeps a Click handler and its action in Tag;
	                // CleanUpActionButtons detaches the handler before the buttons are discarded.
	                button.Click += buttonAction_Click;
	                button.Tag = requestAction;
	                button.Name = GenerateButtonNameFromNameId(requestAction.NameId);

	                button.ToolTip = LanguageDictionary.Current.Translate(requestAction.TooltipId, "ToolTip", requestAction.TooltipId, typeof(string));
	                var magicImage = new MagicImageUidByImageUrl();
	                magicImage.SetValue(AutomationProperties.NameProperty, requestAction.ImageId);
	                // An image that cannot be set costs the button only its icon: the warning is
	                // logged and the button is still added, with no content.
	                try
	                {
	                    magicImage.Source = requestAction.ImageId;
	                    magicImage.Height = 16;
	                    magicImage.Width = 16;
	                    magicImage.Focusable = false;
	                    magicImage.Stretch = System.Windows.Media.Stretch.UniformToFill;
	                    RenderOptions.SetBitmapScalingMode(magicImage, BitmapScalingMode.NearestNeighbor);
                        button.Content = magicImage;
	                }
	                catch(Exception ex)
	                {
	                    log.Warn("CreateButtonsForActionFromContactHistory, it is not possible to create image of '"+button.Name +"' , Exception", ex);
	                }

	                // A failed Add is logged and the loop goes on with the next action.
	                try
	                {
	                    dockPanelInteractionActions.Children.Add(button);
	                }
	                catch(Exception ex)
	                {
	                    log.Warn("CreateButtonsForActionFromContactHistory, is is not possible add button '" + button.Name + "' , Exception", ex);
	                }
	            }
	        }
	    }

        /// <summary>
        /// Returns the value of the first data item named exactly ParentId, or an empty string when
        /// no such item exists, so the context always gets a ParentInteractionId entry.
        /// </summary>
        private string GetParentInteractionId(IIWInteraction iiwInteraction)
        {
            string parentInteractionId = "";

            foreach (IDataInteraction dataInteraction in iiwInteraction.ListDataInteraction)
            {
                if ("ParentId" == dataInteraction.Name)
                {
                    parentInteractionId = dataInteraction.Value;
                    break;

                }
            }

            return parentInteractionId;
        }

	    /// <summary>
	    /// Detaches buttonAction_Click from every button before clearing, so removed buttons keep
	    /// no handler pointing back to this view; children that are not buttons are removed too.
	    /// </summary>
	    private void CleanUpActionButtons()
	    {
            foreach (object child in dockPanelInteractionActions.Children)
            {
                var buttonTmp = child as Button;
                if (buttonTmp != null)
                {
                    buttonTmp.Click -= buttonAction_Click;
                }
            }
	        dockPanelInteractionActions.Children.Clear();
	    }

	    /// <summary>
	    /// Runs the RequestedAction stored in the button's Tag by
	    /// CreateButtonsForActionFromContactHistory; a sender without such a Tag does nothing.
	    /// </summary>
	    void buttonAction_Click(object sender, RoutedEventArgs e)
		{
			Button button = sender as Button;
			if (button != null)
			{
			    var requestedAction = button.Tag as RequestedAction;
			    if (requestedAction != null)
			    {
					requestedAction.Action();
			    }
			}
		}
		
		#endregion
		
		/// <summary>
		/// Callable from any thread: off the UI thread it posts itself again at Send priority and
		/// returns, so the rest always runs on the dispatcher thread.
		/// </summary>
		private void ShowDetailSelectedInteraction(object state)
		{
            if ((Application.Current.Dispatcher != null) && !(Application.Current.Dispatcher.CheckAccess()))
			{
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ShowDetailSelectedInteractionDelegate(ShowDetailSelectedInteraction), state);
				return;
			}
		    // The model is updated before the null check, so clearing the selection also clears
		    // what the model shows.
		    Model.ShowIIWInteractionInformation = selectedInteraction;
			if (selectedInteraction == null)
			{
				ClearInfoDetail();
				return;
			}
            if (selectedInteraction == null)
            {
                ClearInfoDetail();
                return;
            }
			
			// Content is requested from the model only when the interaction manager does not
			// already hold this interaction; a known interaction needs nothing more here.
			IInteraction interaction = interactionManager.GetInteractionById(selectedInteraction.Id);
			if (interaction == null )
			{
                if (selectedInteraction.Id == null)
                {
                    ClearInfoDetail();
                    return;
                }
                // Download it from UCS 
                    Model.GetInteractionContent(selectedInteraction.Id);
                }
		}
				
		#region Private methods

		/// <summary>
		/// Returns the first tab item whose runtime type implements an interface whose full name
		/// equals interfaceNamePanel, or null for a null name or no match. Every tab item must be a
		/// UserControl, since the foreach casts each one.
		/// </summary>
		private object GetPanel(string interfaceNamePanel, bool ActivedPanel)
		{
			if(interfaceNamePanel != null)
			{
	            foreach (UserControl userControl in tabControlContactHistoryMultiViews.Items)
	            {
	                if (TestIfGoodPanel(tabControlContactHistoryMultiViews, userControl, interfaceNamePanel, ActivedPanel))
	                {
	                    return userControl;
	                }
				}
            }
            return null;
        }

        /// <summary>
        /// Compares Type.FullName, so the name must include the namespace, in the form
        /// Namespace.IPanelName; a bare interface name never matches.
        /// </summary>
        private bool TestIfGoodPanel(TabControl tabControl, UserControl userControl, string interfaceNamePanel, bool ActivedPanel)
        {
            Type[] listInterfaces = userControl.GetType().GetInterfaces();
			foreach(Type interfaceTmp in listInterfaces)
			{
				if(interfaceTmp.FullName == interfaceNamePanel)
				{
					return true;
				}
			}
			return false;
        }
		
	
	
		/// <summary>
		/// Any selection count other than one passes null to TimerShowSelectedInteraction; with
		/// exactly one row, its first column is read as the interaction id.
		/// </summary>
		private void GridViewContact_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Search the selected InteractionId of the Grid GridViewContact
			// and find the corresponding GraphicInteraction
		    if(GridViewContact.SelectedItems.Count != 1)
		    {
                TimerShowSelectedInteraction(null);
		    }
		    else if (GridViewContact.SelectedItems.Count == 1)
		    {
                DataRowView item = GridViewContact.SelectedItem as DataRowView;
                if (item != null)
				{
					object[] convert = item.Row.ItemArray;
					// A non-string value in the first column leaves the model's selected id
					// unchanged and starts no detail display.
					object objectId = convert.GetValue(0);
					if(objectId is string)
					{
						Model.SelectedInteractionId = (string) objectId;
						// HasTab maps the id to its graphic interaction; only an entry that has a
						// WInteraction starts the timed detail display.
						IGraphicInteraction graphicInteraction = HasTab[(string)objectId] as IGraphicInteraction;
						if(graphicInteraction != null && graphicInteraction.WInteraction != null)
						{
                            IIWInteraction iiwInteraction = graphicInteraction.WInteraction;
							TimerShowSelectedInteraction(iiwInteraction);
						}
					}
				}
			}
			// Runs for every selection change, including multiple and empty selections.
			EnabledButtonOpenMarkDonePrint();
		}
		
		private void ToggleButtonShowOrHideInformation_Click(object sender, RoutedEventArgs e)
		{
		}
		
		private void ValueBasicSearch_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{

		}

		private void SearchAdvancedToList_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonSearch_Click(object sender, RoutedEventArgs e)
		{
			StartSearch();
		}

		
		/// <summary>
		/// Acts only when the state changes. Turning sorting off clears the current sort; turning
		/// it on applies the default sort only when no column was sorted before, so an earlier
		/// column choice is kept.
		/// </summary>
		private void EnableColumnSorting(bool sortingEnabled)
		{
			if (this.bEnableColumnSorting != sortingEnabled)
			{
				this.bEnableColumnSorting = sortingEnabled;
				if(sortingEnabled == false)
				{
					ClearSort();
				}
				else 
				{
					if (this.lastColumnSorted == null)
					{
						this.DefaultSort();
					}
				}
			}
		}

		/// <summary>
		/// Does nothing without a UCS connection, without permission for contact actions, or in
		/// contact scope with an empty context value. Otherwise it picks a branch from the advanced
		/// panel's visibility and ModeTreeView, and each branch sets IsTotalCountAvailable and
		/// column sorting before starting its search.
		/// </summary>
		private void StartSearch()
		{
            if (!UCSConnectionOn)
			{
				return;
			}
            if (!AllowCommandActionToContact)
			{
				return;
			}

            if ((Model.GetHistoryContext().type == HistoryContextType.ContactScope) && String.IsNullOrEmpty(Model.GetHistoryContext().value))
            {
                return;
            }
			
			// Grid view with the advanced panel: outside the archive period a quick advanced
			// search runs with a total count and no column sorting; in the archive period a full
			// advanced search runs with sorting and no total count.
			if (DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Visible && ModeTreeView == ModeListView.GridView)
			{				
				if (Model.PeriodTimeSearch != eTimePeriod.Archive)
				{
					this.IsTotalCountAvailable = true;
					EnableColumnSorting(false);
					CallGoAdvancedQuickSearch(ListConditionToSearch, 1);
				}
				else 
				{
				    if (Model.GetHistoryContext().type == HistoryContextType.ContactScope)
				    {
				        this.IsTotalCountAvailable = false;
				        EnableColumnSorting(true);
				        CallGoAdvancedSearch(ListConditionToSearch);
				    }
				    else
				    {
				        this.IsTotalCountAvailable = false;
				        EnableColumnSorting(true);
				        CallGoAdvancedSearch(ListConditionToSearch);
				    }
				}
			}
			else if (DockPanelAdvancedSearchContactDirectory.Visibility != Visibility.Visible && ModeTreeView == ModeListView.GridView)
			{					
				// Empty text always uses the basic search, whatever the period.
				if (string.IsNullOrEmpty(ValueBasicSearch.Text))
				{
					this.IsTotalCountAvailable = false;
					EnableColumnSorting(true);
					CallGoBasicSearch(ValueBasicSearch.Text);
				}
				else if (Model.PeriodTimeSearch != eTimePeriod.Archive)
				{
					this.IsTotalCountAvailable = true;
					EnableColumnSorting(false);
					CallGoQuickSearch(ValueBasicSearch.Text);
				}
				else
				{
				    // Archive period in contact scope adds a leading wildcard, so "smith" becomes
				    // "*smith" while "*smith" stays as it is. Outside contact scope the model
				    // releases the previous results and runs the basic search straight into
				    // ObservableCollectionContactDirectory.
				    if (Model.GetHistoryContext().type == HistoryContextType.ContactScope)
				    {
				        this.IsTotalCountAvailable = false;
				        EnableColumnSorting(true);
				        string textToSearch = ValueBasicSearch.Text;
				        if (!string.IsNullOrEmpty(textToSearch) && !textToSearch.StartsWith("*"))
				        {
				            textToSearch = "*" + textToSearch;
				        }
				        CallGoBasicSearch(textToSearch);
				    }
				    else
				    {
				        Model.SearchRelease(ObservableCollectionContactDirectory);
				        Model.SearchBasic(ModeTreeView, 1, ValueBasicSearch.Text, this.ColumnSorted, this.SortDirectionAscending,
				                          ObservableCollectionContactDirectory, Model.InteractionItemsConstruction);
				    }
				}				
			}
			else if (DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Visible && ModeTreeView == ModeListView.TreeView)
			{				
				this.IsTotalCountAvailable = false;	
				EnableColumnSorting(false);
				// Tree view with the advanced panel reads the slider instead of
				// Model.PeriodTimeSearch: slider value 1 gives the full advanced search, any other
				// value the quick one.
				if ((int)SliderPeriod.Value != 1)
				{
					CallGoAdvancedQuickSearch(ListConditionToSearch, 1);
				}
				else 
				{
					CallGoAdvancedSearch(ListConditionToSearch);
				}
			}
			else if (string.IsNullOrEmpty(ValueBasicSearch.Text) || (int)SliderPeriod.Value == 1)
			{
				
				// Reached with the advanced panel hidden outside grid view, or visible in a mode
				// that is neither grid nor tree; empty text or slider value 1 gives a basic
				// search.
				this.IsTotalCountAvailable = false;
				EnableColumnSorting(false);
				CallGoBasicSearch(ValueBasicSearch.Text);
			}
			else 
			{
			    // A total count is offered only when the list is not in tree view.
			    this.IsTotalCountAvailable = ModeTreeView != ModeListView.TreeView;
			    EnableColumnSorting(false);
				CallGoQuickSearch(ValueBasicSearch.Text);
			}
		}

		/// <summary>
		/// Clears only the input that is shown: every advanced condition value, or the basic text
		/// box, never both.
		/// </summary>
		private void buttonClear_Click(object sender, RoutedEventArgs e)
		{
			if (DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Visible)
			{
				foreach (IAdvancedSearchContact TodoItem in ListViewConditionToSearch.DataContext as ObservableCollection<IAdvancedSearchContact>)
				{
					TodoItem.ValueField = "";
				}
			}
			else 
			{
				ValueBasicSearch.Text = "";
			}
		}

		private void buttonShowAdvancedSearch_Click(object sender, RoutedEventArgs e)
		{
            // Toggles advanced search mode, then brings the period, the slider and the basic text
            // box into line with the new mode.
            ModeAdvancedSearchActived = !ModeAdvancedSearchActived;
			// The slider value is cast straight to eTimePeriod, so slider positions and enum
			// values must line up.
			Model.PeriodTimeSearch = (eTimePeriod)(int)SliderPeriod.Value;

			if(ModeAdvancedSearchActived)
			{
				// Entering advanced mode keeps slider values 1 and 2 and maps any other value to
				// eTimePeriod.All; for example a slider at 3 searches All.
				if ((int)SliderPeriod.Value != 1 && (int)SliderPeriod.Value != 2)
				{
					Model.PeriodTimeSearch = eTimePeriod.All;
				}

				// In the archive period the slider stays visible but locked; in any other period
				// it is hidden while the advanced panel is open.
				if (Model.PeriodTimeSearch == eTimePeriod.Archive)
				{
					SliderControl.IsEnabled = false;
					SliderControl.Visibility = Visibility.Visible;
				}
				else
				{
					SliderControl.Visibility = Visibility.Collapsed;
				}
			}
            else
            {
                // Leaving advanced mode always brings the slider back, visible and enabled.
                SliderControl.Visibility = Visibility.Visible;
                SliderControl.IsEnabled = true;
            }
			
			// The mode before the toggle decides the direction. A visible panel is
			// collapsed and a hidden one is shown.
			if (!ModeAdvancedSearchActived)
			{
				// Saved text is restored once and then emptied, and only when the model can search
				// the archive; otherwise the text box's opacity and enabled state are not touched
				// here.
				if(((ContactHistoryViewModel)Model).CanSearchArchive)
				{
					if (!string.IsNullOrEmpty(savedBasicSearchText))
					{
						ValueBasicSearch.Text = savedBasicSearchText;
						savedBasicSearchText = "";
					}
					ValueBasicSearch.Opacity = 1;
					ValueBasicSearch.IsEnabled = true;
				}
				DockPanelAdvancedSearchContactDirectory.Visibility = Visibility.Collapsed;
				buttonShowAdvancedSearch.ToolTip = LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.ButtonShowAdvancedSearch", "ToolTip");
				buttonShowAdvancedSearch.SetValue(AutomationProperties.NameProperty, LanguageDictionary.Current.Translate<string>("Contacts.ContactDirectoryView.ButtonShowAdvancedSearch", "Name"));
			}
			else
			{
				ValueBasicSearch.Opacity = 0.3;
				// should be opacity 0 but this define the size of the ValueBasicSearch too!
				DockPanelAdvancedSearchContactDirectory.Visibility = Visibility.Visible;
				ValueBasicSearch.IsEnabled = false;
				buttonShowAdvancedSearch.ToolTip = LanguageDictionary.Current.Translate<string>("Contacts.ContactHistoryView.ButtonHideAdvancedSearch", "ToolTip");
				buttonShowAdvancedSearch.SetValue(AutomationProperties.NameProperty, LanguageDictionary.Current.Translate<string>("Contacts.ContactDirectoryView.ButtonHideAdvancedSearch", "Name"));
			}
			// The panel and slider visibility may have changed, so the view's minimum size is
			// recomputed last.
			UpdateMinSizeView();
		}

		#endregion
	}
}

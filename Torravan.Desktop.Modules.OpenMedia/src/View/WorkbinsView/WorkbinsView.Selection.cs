/*
 * Builds the action-button strip for the workbin view's current selection, rebuilds the
 * column-chooser context menu of the interactions list, keeps the splitter heights within their
 * minimums and gathers the editable case data for one or several interactions.
 * RefreshSingleSelection and RefreshMultiSelection first empty the button panel, then pass a list
 * of requested actions to RefreshActionButtons, which creates one button per action in
 * ActionButtons. The context menu and menuItem_Click share the displayed-column settings, read
 * from the current workbin's options or, when there is none, from the current interactions filter.
 * The case-data builders fill configuration CaseData objects in place on first use and hand out
 * clones afterwards, tracked by IsAlreadyUsed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.OpenMedia.Model.InteractionManagement;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView
{
	public partial class WorkbinsView : UserControl, IWorkbinsView
    {

		#region Private methods

		/// <summary>
		/// Builds a contact display name from iwContact's data fields, matching the names
		/// "FirstName", "LastName" and "EmailAddress" case-insensitively. Both names give "First
		/// Last", and a single name is used alone. With no name, the email address is returned
		/// instead. For example, FirstName "A", LastName "B" gives "A B"; an empty FirstName with
		/// LastName "B" gives "B". Returns an empty string when iwContact or its list is null or no
		/// field matches.
		/// </summary>
		public string GetInteractionEmailContactInformation()
		{
			string firstName = "";
			string lastName = "";
			string contactName = "";
			string emailAddress = "";

			ObservableCollection<IDataContact> listDataContact = null;

			if (iwContact != null)
			{
				log.Debug(
					"[.defaultContactDisplayName.] GetInteractionEmailContactInformation... listDataContact from iwContact... ");

				listDataContact = iwContact.ListDataContact;
			}
			else
			{
				log.Debug(
					"[.defaultContactDisplayName.] GetInteractionEmailContactInformation... iwContact is NULL!! ");
			}
			if (listDataContact != null)
			{
				// Every field is checked against all three names, so when a name appears more than
				// once the last matching entry wins.
				foreach (IDataContact dataContact in listDataContact)
				{
					if (string.Compare(dataContact.Name, "LastName", true) == 0)
					{
						lastName = dataContact.PrimaryValue;
					}
					if (string.Compare(dataContact.Name, "FirstName", true) == 0)
					{
						firstName = dataContact.PrimaryValue;
					}
					if (string.Compare(dataContact.Name, "EmailAddress", true) == 0)
					{
						emailAddress = dataContact.PrimaryValue;
					}
				}
			}
			else
			{
				log.Debug(
					"[.defaultContactDisplayName.] GetInteractionEmailContactInformation... listDataContact is NULL !! ");
			}

			if (!string.IsNullOrEmpty(firstName))
			{
				contactName = firstName;
				if (!string.IsNullOrEmpty(lastName))
				{
					contactName = contactName + " " + lastName;
				}
			}
			else if (!string.IsNullOrEmpty(lastName))
			{
				contactName = lastName;
			}

			// The email address is only a fallback and is never combined with a name.
			if (string.IsNullOrEmpty(contactName) && !string.IsNullOrEmpty(emailAddress))
			{
				contactName = emailAddress;
			}

			return contactName;

		}

        /// <summary>
        /// Returns the field that RefreshSingleSelection resets to null, so the result is null
        /// after every single-selection refresh until it is set again.
        /// </summary>
        public IIWInteractionContent GetInteractionContentCurrent()
        {
            return selectedInteractionContent;
        }
		
		
		#region Sort/display action buttons in interaction window

		/// <summary>
		/// Generates a button name from the action name ID.
		/// </summary>
		/// <param name="nameId">The name ID.</param>
		/// <returns>The button name</returns>
		private string GenerateButtonNameFromNameId(string nameId)
		{
			// Null, empty or whitespace ids yield "unknown". Otherwise the last dot-separated
			// segment is used, e.g. "a.b.Close" gives "Close". Split on a non-empty string returns
			// at least one element, so an id without dots is returned whole.
			if (string.IsNullOrWhiteSpace(nameId))
			{
				return "unknown";
			}
			
			var nameParts = nameId.Split('.');
			if (nameParts.Length > 0)
			{
				return nameParts[nameParts.Length - 1];
			}

			return "unknown";
		}

		
		/// <summary>
		/// Refreshes the action buttons.
		/// </summary>
		/// <param name="requestedActionList">The requested action list.</param>
		private void RefreshActionButtons(List<RequestedAction> requestedActionList)
		{
			// A null list adds nothing. This method never removes buttons, so callers empty the
			// panel with CleanUpActionButtons first.
			if(requestedActionList == null)
			{
                return;
			}

		    // Sorts the caller's list in place with RequestedAction's own ordering. The buttons
		    // are added in that order.
		    requestedActionList.Sort();

			// The pre-increment below makes the first button's TabIndex 31, then 32, and so on.
			int tabIndex = 30;

			foreach (RequestedAction action in requestedActionList)
			{
				// Tag keeps the RequestedAction so the shared click handler can tell which action
				// was pressed. The TooltipId is passed both as the translation key and as the
				// third Translate argument.
				var targetButton = new Button
				{
					Margin = new Thickness(0, 2, 2, 2),
					// Set Properties for button display
					Tag = action,
					Name = GenerateButtonNameFromNameId(action.NameId),
					TabIndex = ++tabIndex,
					SnapsToDevicePixels = true,
					ToolTip = LanguageDictionary.Current.Translate(action.TooltipId, "ToolTip", action.TooltipId, typeof(string))
				};

				targetButton.SetValue(DockPanel.DockProperty, Dock.Left);

				targetButton.SetResourceReference(FrameworkElement.StyleProperty, "vistaSplitButtonStyle");
				targetButton.Click += buttonAction_Click;

				// Set Content for button
                var multiSelectionBinding = new Binding
                {
                    Path = new PropertyPath("NoActionInProgress"),
                };
                // The binding has no Source, so it resolves NoActionInProgress against the
                // button's inherited DataContext and disables every action button while an action
                // runs.
                targetButton.SetBinding(UIElement.IsEnabledProperty, multiSelectionBinding);

				MagicImageUidByImageUrl targetImage = new MagicImageUidByImageUrl();
				targetImage.SetValue(System.Windows.Automation.AutomationProperties.NameProperty, "ImageButtonOpen");
				// Any exception while setting the image source or size is swallowed. The button is
				// still added, possibly showing no image.
				try
				{
					targetImage.Source = action.ImageId;
					targetImage.Height = 16;
					targetImage.Width = 16;
					targetImage.Stretch = Stretch.UniformToFill;
					RenderOptions.SetBitmapScalingMode(targetImage, BitmapScalingMode.NearestNeighbor);
				}
				catch
				{
				}

                var enableBinding = new Binding()
                {
                    Path = new PropertyPath("NoActionInProgress"),
                    Converter = new EnabledToImageConverter()
                };
                // The image opacity is bound to the same NoActionInProgress value, through
                // EnabledToImageConverter, so disabled buttons also look dimmed.
                targetImage.SetBinding(UIElement.OpacityProperty, enableBinding);

				if (!string.IsNullOrEmpty(action.RoutingBaseAction))
				{
					// If we have the RoutingBaseAction property then the Action is completed by a list of Action/AttributeValue
					// so we add a little direction indicator in the button next to the button to show this.

					var buttonPanel = new StackPanel {Orientation = Orientation.Horizontal};

					// The geometry joins (0,0), (3,3) and (6,0) into a small downward-pointing
					// triangle, drawn with the "IconsColor" resource.
					var targetPath = new Path
					{
						VerticalAlignment = VerticalAlignment.Center,
						Margin = new Thickness(3),
						Data = Geometry.Parse("M0,0L3,3 6,0z")
					};
					targetPath.SetResourceReference(Shape.FillProperty, "IconsColor");

					// Size the small arrow as the same size as the image.
					var route = new RelativeSizeUsingFontSizeRatioOptionConverter();
					// The converter is called with base sizes 8 and 4 and no culture or parameter.
					// Its results are cast straight to double, so it must return boxed doubles.
					var routeWidth = route.Convert(8d, null, null, null);
					var routeHeight = route.Convert(4d, null, null, null);
					targetPath.Width = (double) routeWidth;
					targetPath.Height = (double) routeHeight;
					targetPath.Stretch = Stretch.Uniform;

					buttonPanel.Children.Add(targetImage);
					buttonPanel.Children.Add(targetPath);

					targetButton.Content = buttonPanel;
				}
				else
				{
					// No added direction indicators needed.
					targetButton.Content = targetImage;
				}

				// Buttons are appended after any children already in the panel.
				ActionButtons.Children.Add(targetButton);
			}
		}
		#endregion

		#region Refreshes

		/// <summary>
		/// Refreshes the button panel for a single selection.
		/// </summary>
		private void RefreshSingleSelection()
		{
			// Clean up Interaction Contents Panel
			iwContact = null;
			// Both fields are reset before the early-exit check, so they are null even when no
			// buttons are built.
			selectedInteractionContent = null;

			// Clean up Action Panel
			CleanUpActionButtons();

			// Exit in case model was not yet initialised.
			if (selectedWorkbinInteraction == null || Model.ActionResultsListShown)
			{
                // Leaves the panel empty when nothing is selected or while the action results list
                // is shown.
                return;
			}


			var requestedActions = GetRequestedInteractionActionFromWorkbin(selectedWorkbinInteraction);
			if (requestedActions != null && requestedActions.Count > 0)
				RefreshActionButtons(requestedActions);
		}

		/// <summary>
		/// Refreshes the button panel for a multiple selection.
		/// </summary>
		private void RefreshMultiSelection()
		{
			// Clean up Action Panel
			CleanUpActionButtons();

			// Only selections of two or more interactions are handled here; a single selection
			// goes through RefreshSingleSelection.
			if (selectedWbInteractionsList == null || selectedWbInteractionsList.Count <= 1 || Model.ActionResultsListShown)
                return;

			// Groups the selection by a "MediaType-Type" key and keeps the first interaction of
			// each group as its representative. For example, three emails of one type and one chat
			// give two keys and two action lists below.
			var mediaTypeDictionary = new Dictionary<string, WorkbinInteraction>();
			string dictionaryKey;

			// Extract uniq media
			foreach (WorkbinInteraction workbinInteraction in selectedWbInteractionsList)
			{
				dictionaryKey = workbinInteraction.MediaType + "-" + workbinInteraction.Type;
				if (!mediaTypeDictionary.ContainsKey(dictionaryKey))
				{
					mediaTypeDictionary.Add(dictionaryKey, workbinInteraction);
				}
			}

			// None selected, exit
			if (mediaTypeDictionary.Count == 0)
				return;

			WorkbinInteraction wbItx;
			List<List<RequestedAction>> lstActionMedias = new List<List<RequestedAction>>();
			foreach (var mKey in mediaTypeDictionary.Keys)
			{
				wbItx = mediaTypeDictionary.TryGetValue(mKey);
				if (wbItx != null)
				{
					lstActionMedias.Add(GetRequestedInteractionActionFromWorkbin(wbItx));
				}
			}

			// Extract Action that is same according to Basic Name
			List<RequestedAction> inCommonActions = null;
			// With a single media/type group, its full action list is used unchanged.
			if (lstActionMedias.Count == 1)
			{
				inCommonActions = lstActionMedias[0];
			}
			else
			{
				// Keeps an action from the first list only if every other list holds an action
				// with the same non-empty BasicName. Actions with an empty BasicName are dropped
				// when there are two or more lists. For example, [Done, Move] and [Done, Reply]
				// give [Done], and the kept objects come from the first list.
				foreach (RequestedAction requestedActionMain in lstActionMedias[0])
				{
					var isActionAdded = true;
					for (var mt = 1; mt < lstActionMedias.Count; mt++)
					{
						var isSameActionFound = false;
						if (!String.IsNullOrEmpty(requestedActionMain.BasicName))
						{
							foreach (var requestedActionToCompare in lstActionMedias[mt])
							{
								if (!String.IsNullOrEmpty(requestedActionToCompare.BasicName))
								{
									if (requestedActionMain.BasicName == requestedActionToCompare.BasicName)
									{
										isSameActionFound = true;
										break;
									}
								}
							}
						}
						if (!isSameActionFound)
						{
							isActionAdded = false;
							break;
						}
					}
					if (isActionAdded)
					{
						if (inCommonActions == null)
						{
							inCommonActions = new List<RequestedAction>();
						}
						inCommonActions.Add(requestedActionMain);
					}
				}
			}

			// Manage multiselection action
			if (inCommonActions != null && inCommonActions.Count > 0)
			{
				// If no action is common to all groups, the panel stays empty.
				RefreshActionButtons(inCommonActions);
			}

		}

		/// <summary>
		/// Adjust splitter between Searching zone & Content zone to fit minimun size defined at Configuration level
		/// </summary>
		private void changeMinHeight()
		{
			// When row 2 is hidden, as marked by its "Hide" tag, only row 1's minimum counts.
			// Otherwise both row minimums are added. Tag must be non-null here.
			if (this.ButtonMaskRow2.Tag.ToString() == "Hide")
			{
				this.MinHeight = this.MinSize.Height = this.RowDefinition1.MinHeight;
			}
			else
			{
				this.MinHeight = this.MinSize.Height = this.RowDefinition1.MinHeight + this.RowDefinition2.MinHeight;
			}

			// If the remembered panel-2 height is below its minimum, it is raised to MinPanel2,
			// and panel 1 is unlocked and relocked at that height.
			if (this.oldColHeight2 < this.MinPanel2)
			{
				this.UnlockHeightPanel1();
				this.oldColHeight2 = this.MinPanel2;
				this.LockHeightPanel1(this.oldColHeight2);
			}

			this.MinPanel1 = this.RowDefinition1.MinHeight;

		}
  
		#endregion

		#region UI Events

        private void GridViewWorkbins_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The menu is rebuilt on every opening so it reflects the current workbin or filter.
            ListView list = sender as ListView;

            List<String> mandatoryCols = new List<String>();
            List<String> actualCols = new List<String>();

            String[] possibleColsTable = null;
			if (list == null)
				return;

			// A current workbin takes precedence over the interactions filter. With neither,
			// possibleColsTable stays null, so the menu is emptied and nothing is added.
			if (this.Model.CurrentWorkbinObject != null)
			{
				var currentWorkbin = this.Model.CurrentWorkbinObject;
				if (currentWorkbin != null)
				{
					List<columnInfo> actualColsInfos = WorkbinsOptions.Default.GetDisplayedColumns(
						currentWorkbin.cfg.getMedias(), currentWorkbin.cfg.getCfgName());
					possibleColsTable =
						WorkbinsOptions.Default.GetPossibleForMedia(currentWorkbin.cfg.getMedias(),
							currentWorkbin.cfg.getCfgName());
					foreach (string mandatoryCol in WorkbinsOptions.Default.WorkbinsDisplayedColumnsMandatory)
						mandatoryCols.Add(mandatoryCol);
					foreach (columnInfo actualColInfo in actualColsInfos)
						actualCols.Add(actualColInfo.HeaderName);
				}
			}
			else if (this.Model.CurrentInteractionsFilter != null)
			{
				List<columnInfo> actualColsInfos =
					InteractionManagementOptions.Default.GetCurrentlyDisplayedColumns(this.Model.CurrentInteractionsFilter);
				possibleColsTable =
					InteractionManagementOptions.Default.GetPossibleDisplayedColumns(this.Model.CurrentInteractionsFilter);
				foreach (
					string mandatoryCol in InteractionManagementOptions.Default.InteractionsFilterColumnsMandatory)
					mandatoryCols.Add(mandatoryCol);
				foreach (columnInfo actualColInfo in actualColsInfos)
					actualCols.Add(actualColInfo.HeaderName);
			}


			ContextMenu menu = list.ContextMenu;
			if (menu != null)
			{
				// Unhooks menuItem_Click from the old items before clearing them, so rebuilt items
				// are not left subscribed. Every item this method adds is an IWMenuItem.
				for (int i = 0; i < menu.Items.Count; i++)
				{
					IWMenuItem cometdMenu = menu.Items[i] as IWMenuItem;
					cometdMenu.Click -= menuItem_Click;
				}
				menu.Items.Clear();
			}

			if (possibleColsTable != null)
				for (int i = 0; i < possibleColsTable.Length; i++)
				{
					// Mandatory columns get no menu entry, so they cannot be hidden.
					if (!mandatoryCols.Contains(possibleColsTable[i]))
					{
						IWMenuItem item = new IWMenuItem();
						item.Header =
							LanguageDictionary.Current.Translate<string>(
								"Workbins.WorkbinsContentView.Header" + possibleColsTable[i], "Header");
						// Without a translation for "Workbins.WorkbinsContentView.Header" plus the
						// column name, the custom attribute's display name is used as the header.
						if (item.Header == null)
						{
							item.Header = WorkbinsOptions.Default.customAttributes.GetDisplayName(possibleColsTable[i]);
						}
						item.IsCheckable = true;
						// The Tag holds the raw column name that menuItem_Click adds or removes.
						// The check mark shows whether the column is displayed now.
						item.Tag = possibleColsTable[i].ToString();
						if (actualCols.Contains(possibleColsTable[i].ToString()))
							item.IsChecked = true;
						else
							item.IsChecked = false;
						item.Click += menuItem_Click;
						// If the list has no menu yet, one is created and opened directly, and it
						// closes on the next click elsewhere.
						if (list.ContextMenu == null)
						{
							list.ContextMenu = new ContextMenu();
							list.ContextMenu.IsOpen = true;
							list.ContextMenu.StaysOpen = false;
						}
						list.ContextMenu.Items.Add(item);
					}
				}
        }

        /// <summary>
        /// Toggles one column. A checkable WPF MenuItem flips IsChecked before raising Click, so a
        /// checked item adds the column with width "100" and an unchecked one removes it. The list
        /// is then saved back to the workbin options or the filter options, and the list columns
        /// are redrawn.
        /// </summary>
        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            IWMenuItem sendingMenuItem = sender as IWMenuItem;

            List<columnInfo> actualCols = null;

			IWorkbinObject currentWb = null;
			if (this.Model.CurrentWorkbinObject != null)
			{
				currentWb = this.Model.CurrentWorkbinObject;
				if (currentWb == null)
					return;
				// Custom columns are updated before the displayed columns are read, so that the
				// read reflects them.
				this.Model.UpdateListCustomColumn(currentWb);
				actualCols = WorkbinsOptions.Default.GetDisplayedColumns(currentWb.cfg.getMedias(),
					currentWb.cfg.getCfgName());
			}
			else if (this.Model.CurrentInteractionsFilter != null)
			{
				actualCols =
					InteractionManagementOptions.Default.GetCurrentlyDisplayedColumns(this.Model.CurrentInteractionsFilter);
			}

			if (sendingMenuItem != null)
			{
				if (actualCols != null)
				{
					if (sendingMenuItem.IsChecked == true)
						actualCols.Add(new columnInfo(sendingMenuItem.Tag.ToString(), "100"));
					else
					{
						foreach (columnInfo actualCol in actualCols)
						{
							if (actualCol.HeaderName == sendingMenuItem.Tag.ToString())
							{
								actualCols.Remove(actualCol);
								// Stops right after Remove, because the list is being enumerated
								// and only the first matching header is removed.
								break;
							}
						}
					}

					if (this.Model.CurrentWorkbinObject != null && currentWb != null)
					{
						WorkbinsOptions.Default.SetDisplayedColumns(currentWb.cfg.getMedias(),
							currentWb.cfg.getCfgName(),
							actualCols);
					}
					else if (this.Model.CurrentInteractionsFilter != null)
					{
						InteractionManagementOptions.Default.SetCurrentlyDisplayedColumns(
							actualCols,
							this.Model.CurrentInteractionsFilter);
					}

				}
				ShowInteractionsListColumns();
			}
			else
				log.DebugFormat("MenuItem Sender is NULL ... ");
        }
        private void MyWorkbinsView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // MoveSplitterGrid works as a one-shot flag: the first size change after it is set
            // records row 2's height and locks panel 1 to it.
            if (MoveSplitterGrid)
            {
                MoveSplitterGrid = false;
                this.oldColHeight2 = this.RowDefinition2.ActualHeight;
                this.LockHeightPanel1(oldColHeight2);
            }
			// The search area's maximum height is recalculated on every size change.
			this.SearchMaxHeight = this.calculatedSearchMaxHeight();
        }
				
		#endregion
        
        /// <summary>
        /// Get Information from attached data of a set of interactions for a particular Business Attribute referenced by a Key
        /// This will extract attached Data from Interaction related to the Business Context like mail.
        /// </summary>
        /// <param name="workbinInteractions">Interaction from which attached Interaction data should be considered</param>
        /// <returns>Container in which Key/Value pair is extracted according to Configuration</returns>
        private IList<CaseData> GetEditableUserDataInformation(List<WorkbinInteraction> workbinInteractions)
        {
            if (log.IsDebugEnabled)
                log.Debug("GetEditableUserDataInformation Multiple");

			// First intersects the editable case-data configuration of the distinct business
			// attributes in the selection, then fills each remaining entry with a value shared by
			// all interactions. The result is sorted by CaseData's own ordering.
			var usercaseDataList = new SortableObservableCollection<CaseData>();

			IList<CaseData> commonCaseDataList = new List<CaseData>();
			IList<String> usedBusinessAttributes = new List<String>();

			bool isFirstBusinessAttribute = true;
			// Create container which suit to all interactions
			foreach (WorkbinInteraction caseContext in workbinInteractions)
			{
				var businessAttributeName = GetBusinessAttributeName(caseContext);
				if (log.IsDebugEnabled)
					log.DebugFormat("Retrieve Business Attribute Name:'{0}' for {1}", businessAttributeName, caseContext.Id);
				// Each business attribute name is processed once, so several interactions with the
				// same attribute narrow the list only once.
				if (!usedBusinessAttributes.Contains(businessAttributeName))
				{
					usedBusinessAttributes.Add(businessAttributeName);
					var attributeCasedataConfiguration = GetCaseDataBusinessAttribute(caseContext);
					if (attributeCasedataConfiguration.Count > 0)
					{
						if (isFirstBusinessAttribute)
						{
							foreach (var caseData in attributeCasedataConfiguration)
								if (!caseData.ReadOnly)
									commonCaseDataList.Add(caseData);
						}
						else
						{
							// Extract business attribute matching common Usercase Data from business Attribute configured
							List<CaseData> cloned_commonCaseDataList = commonCaseDataList.ToList();
							// Iterates a copy because items are removed from commonCaseDataList
							// inside the loop.
							foreach (CaseData caseDataMedia in cloned_commonCaseDataList)
							{
								var caseDataHasBeenFound = false;
								foreach (CaseData caseDataConfigured in attributeCasedataConfiguration)
								{
									// An item survives only if this attribute has a non-read-only
									// entry with the same Key and both entries have an
									// AdvancedConfig with equal "display-type" values. Items
									// lacking AdvancedConfig or "display-type" drop out.
									if (!caseDataConfigured.ReadOnly && caseDataMedia.Key == caseDataConfigured.Key)
									{
										if (caseDataMedia.AdvancedConfig != null && caseDataConfigured.AdvancedConfig != null)
										{
											if (caseDataMedia.AdvancedConfig.ContainsKey("display-type") &&
												caseDataConfigured.AdvancedConfig.ContainsKey("display-type"))
											{
												var displayTypeCaseMedia =
													caseDataMedia.AdvancedConfig["display-type"] as string;
												var displayTypeCaseConfigured =
													caseDataConfigured.AdvancedConfig["display-type"] as string;
												if (displayTypeCaseMedia == displayTypeCaseConfigured)
												{
													caseDataHasBeenFound = true;
													break;
												}
											}
										}
									}
								}
								if (!caseDataHasBeenFound)
								{
									commonCaseDataList.Remove(caseDataMedia);
								}
							}
							cloned_commonCaseDataList.Clear();
						}
					}
					else
					{
						// An attribute with no case-data configuration empties the common list.
						commonCaseDataList.Clear();
					}
				}
				// Set after the first interaction whatever happened, so if the first attribute
				// contributed nothing, later attributes intersect an empty list and the result
				// stays empty.
				isFirstBusinessAttribute = false;
			}

			// Add common user case data
			foreach (CaseData caseDataSearched in commonCaseDataList)
			{
				object sameValue = null;
				bool allCasesAreEqual = true;
				foreach (WorkbinInteraction caseContext in workbinInteractions)
				{
					// A value is kept only when every interaction has the key. System case data is
					// compared through caseDataHelper, and other values by ToString. For example,
					// "Priority" 5 and 5 gives 5; 5 and 7, or a missing key in one interaction,
					// gives null.
					if (caseContext.RawContent != null && caseContext.RawContent.ContainsKey(caseDataSearched.Key))
					{
						var valueObtained = caseContext.RawContent[caseDataSearched.Key];
						if (sameValue != null)
						{
							if (valueObtained == null)
							{
								allCasesAreEqual = false;
								break;
							}
							if (caseDataHelper.IsCaseDataSystem(caseDataSearched))
							{
								if (!caseDataHelper.AreSystemCaseDataValuesEqual(caseDataSearched, sameValue, valueObtained))
								{
									allCasesAreEqual = false;
									break;
								}
							}
							else if (sameValue.ToString() != valueObtained.ToString())
							{
								allCasesAreEqual = false;
								break;
							}
						}
						else
						{
							sameValue = valueObtained;
						}
					}
					else
					{
						allCasesAreEqual = false;
						break;
					}
				}

				if (!allCasesAreEqual)
				{
					sameValue = null;
				}

				// Configuration CaseData objects are shared. The first use marks the object and
				// fills it in place, and later uses get a clone, so an instance already returned
				// is not overwritten. A null clone is skipped.
				if (caseDataSearched.IsAlreadyUsed)
				{
					// Clone case data
					CaseData clonedCase = caseDataHelper.CloneConfigurationCaseData(caseDataSearched);
					if (clonedCase != null)
					{
						if (caseDataHelper.IsCaseDataSystem(clonedCase))
						{
							caseDataHelper.SetSystemCaseDataValue(clonedCase, sameValue);
						}
						else
						{
							clonedCase.DataValue = sameValue;
						}
						usercaseDataList.Add(clonedCase);
					}
				}
				else
				{
					caseDataSearched.IsAlreadyUsed = true;

					if (caseDataHelper.IsCaseDataSystem(caseDataSearched))
					{
						caseDataHelper.SetSystemCaseDataValue(caseDataSearched, sameValue);
					}
					else
					{
						caseDataSearched.DataValue = sameValue;
					}
					usercaseDataList.Add(caseDataSearched);
				}
			}
			usercaseDataList.Sort();
			// Clears only the working list. The entries have already been copied into the returned
			// collection.
			commonCaseDataList.Clear();

            return usercaseDataList;
        }
        /// <summary>
        /// Get Information from attached data of a Interaction of a particular Business Attribute referenced by a Key
        /// This will extract attached Data from Interaction related to the Business Context like mail.
        /// </summary>
        /// <param name="workbinInteraction">Interaction from which attached Interaction data should be considered</param>
        /// <returns>Container in which Key/Value pair is extracted according to Configuration</returns>
        private IList<CaseData> GetEditableUserDataInformation(WorkbinInteraction workbinInteraction)
        {
            if (log.IsDebugEnabled)
				log.Debug("GetEditableUserDataInformation");

			// Uses the interaction's business-attribute configuration, keeps only non-read-only
			// entries and takes each value from RawContent by Key.
			List<CaseData> casedataList = GetCaseDataBusinessAttribute(workbinInteraction);

			var usercaseDataList = new SortableObservableCollection<CaseData>();

			foreach (CaseData caseData in casedataList)
			{
				if (!caseData.ReadOnly)
				{
					object caseValue = null;
					if (workbinInteraction.RawContent != null && workbinInteraction.RawContent.ContainsKey(caseData.Key))
					{
						caseValue = workbinInteraction.RawContent[caseData.Key];
					}
					else
					{
						// Value is not existing, check if enum is defined to take this value
						if (caseData.AdvancedConfig != null && caseData.AdvancedConfig.ContainsKey("display-type"))
						{
							var displayType = caseData.AdvancedConfig["display-type"] as string;
							if (displayType == "enum")
							{
								// A missing key leaves the value null, except for "enum" display
								// types, which get an empty string instead.
								caseValue = "";
							}
						}
					}

					// Same rule as the multi-interaction case: first use fills the shared
					// configuration object, and later uses fill a clone, skipped if cloning
					// returns null.
					if (caseData.IsAlreadyUsed)
					{
						// Clone case data
						CaseData clonedCase = caseDataHelper.CloneConfigurationCaseData(caseData);
						if (clonedCase != null)
						{
							if (caseDataHelper.IsCaseDataSystem(clonedCase))
							{
								caseDataHelper.SetSystemCaseDataValue(clonedCase, caseValue);
							}
							else
							{
								clonedCase.DataValue = caseValue;
							}
							usercaseDataList.Add(clonedCase);
						}
					}
					else
					{
						caseData.IsAlreadyUsed = true;

						if (caseDataHelper.IsCaseDataSystem(caseData))
						{
							caseDataHelper.SetSystemCaseDataValue(caseData, caseValue);
						}
						else
						{
							caseData.DataValue = caseValue;
						}
						usercaseDataList.Add(caseData);
					}
				}
			}
			usercaseDataList.Sort();
			// Clears the list returned by GetCaseDataBusinessAttribute after its entries have been
			// copied into the result.
			casedataList.Clear();

            return usercaseDataList;
        }

        #endregion Private methods
    }


}

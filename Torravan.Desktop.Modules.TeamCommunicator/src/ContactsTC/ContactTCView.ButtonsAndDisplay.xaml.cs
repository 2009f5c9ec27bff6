/*
 * Keeps the contact view's header buttons, keyboard navigation and result lists in step with the
 * current mode and search text. The three mode buttons set ShowMode, lock
 * OnceActiveConsultationAllow and call LaunchSearch. UpdateButtonRadio and UpdateButtonByGroup
 * then reflect ShowMode and Grouping back into the toggles. DynamicsSwitchSource chooses which of
 * the active consultations panel, the not-found list and the found list are visible, from
 * SearchFilter and whether contacts matched. ListByGroup rebuilds sorting and grouping of the
 * found view from the same ShowMode and Grouping. Culture or dictionary changes re-run InitLabel
 * and InitCombo so labels and the grouping tooltip follow the language.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Torravan.Desktop.Modules.Contacts.General;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.Commands;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.WPFCommon;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Media.Effects;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    /// <summary>
    /// Interaction logic for ContactTCView.xaml
    /// </summary>
    public partial class ContactTCView : UserControl, INotifyPropertyChanged
    {
        #region Handle And Action

        #region Handle
        /// <summary>
        /// Walks up from a clicked hyperlink to the contact row it sits in and starts an action for
        /// that contact on the hyperlink's media. The hyperlink must sit in a TextBlock whose
        /// parent is a StackPanel; any other layout returns without doing anything.
        /// </summary>
        private void StartHyperLink(Hyperlink hyperlink)
        {
            var textBlock = hyperlink.Parent as TextBlock;
            if (textBlock == null)
            {
                return;
            }
            var textBlockParent = textBlock.Parent as StackPanel;
            if (textBlockParent == null)
            {
                return;
            }
            UIElement activeItemContainerOri = textBlockParent as UIElement;

            // The hyperlink's DataContext must be a MediaInfo. It supplies both the first argument
            // of the action and the media whose string form names it.
            var me = hyperlink.DataContext as MediaInfo;

            if (me != null && activeItemContainerOri != null)
            {
                // The climb starts from the StackPanel's visual parent, so the StackPanel itself
                // is never tested as a row.
                UIElement activeItemContainer = VisualTreeHelper.GetParent(activeItemContainerOri) as UIElement;

                ListBox listBox = null;
                ListBoxItem listBoxItem = null;
                // The loop ends when the climb runs out of UIElement parents, or after the first
                // row that belongs to a list box other than "ListMedia" has been examined.
                while (activeItemContainer != null)
                {
                    listBoxItem = activeItemContainer as ListBoxItem;
                    if (listBoxItem != null)
                    {
                        listBox = ItemsControl.ItemsControlFromItemContainer(listBoxItem) as ListBox;
                        // Rows of "ListMedia" and containers that no ListBox owns are passed over,
                        // and the climb continues to the next outer row. For a media link nested
                        // inside a contact row, this skips the inner media row and reaches the
                        // contact row.
                        if (listBox == null || listBox.Name == "ListMedia")
                        {
                            activeItemContainer = VisualTreeHelper.GetParent(activeItemContainer) as UIElement;
                            continue;
                        }

                        // If the outer row's data is not an ObjectTC, the walk stops with no
                        // action started.
                        ObjectTC ima = listBoxItem.DataContext as ObjectTC;
                        if (ima == null)
                        {
                            break;
                        }

                        ActionToPerson(new StructActionContact(me, ima, me.Media.ToString()));

                        break;

                    }
                    else
                    {
                        activeItemContainer = VisualTreeHelper.GetParent(activeItemContainer) as UIElement;
                    }
                }
            }
        }
        /// <summary>
        /// Hands the current search text to the contact directory view, clears it here, moves focus
        /// out of this view, then raises the main or gadget window and asks its directory to focus
        /// quick search. Nothing happens while NBContactExternalFoundMatching is negative.
        /// </summary>
        private void HandleRequestShowContactDirectoryView(object sender, RoutedEventArgs e)
        {
            if (NBContactExternalFoundMatching >= 0)
            {
                // The filter is copied before ClearSearchFilter so the text can still be passed to
                // OpenContactDirectoryView.
                string savedFilter = SearchFilter;

                ClearSearchFilter();

                if (teamCommunicatorViewModel != null)
                {
                    teamCommunicatorViewModel.OpenContactDirectoryView(savedFilter);
                }
                // When this view is hosted in a SearchTextBox, focus goes back to that box and it
                // is marked inactive. The early return means no window is activated and no event
                // is published.
                SearchTextBox parent = FindParent<SearchTextBox>(this);
                if (parent != null)
                {
                    parent.Focus();
                    Keyboard.Focus(parent);
                    parent.Actived = false;
                    return;
                }
                else if (tcPopupInteractionView != null)
                {
                    // In the interaction popup, the control stored under "Button" in ContextI is
                    // the starting point of Tab order. Focus is pushed Next from it repeatedly
                    // until keyboard focus is no longer inside this view.
                    Control ctrl = ContextI.TryGetValue<string, object>("Button") as Control;
                    if (ctrl != null)
                    {
                        while (this.IsKeyboardFocusWithin)
                        {
                            ctrl.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }

                // Both windows come from the container. The toolbar's ApplicationCore flags decide
                // which one is targeted.
                IToolbarWindow toolbarWindow = ContainerAccessPoint.Container.Resolve<IToolbarWindow>();
                IGadgetWindow gadget = ContainerAccessPoint.Container.Resolve<IGadgetWindow>();
                IApplicationCore applicationCore = toolbarWindow.Model.ApplicationCore;
                // ShowMain is checked before ShowGadget. When neither is set, no window is
                // activated and no event is published.
                if (applicationCore.ShowMain)
                {
                    (toolbarWindow as ToolbarWindow)?.Activate();

                    string id = GestDictionnary.GetContextId(Context);
                    // The single parameter of the "GenericCommand" action is this dictionary,
                    // whose "PutFocusTo" entry is "FocusToQuickSearch".
                    Dictionary<string, object> paramPutFocusTo = new Dictionary<string, object>() { { "PutFocusTo", "FocusToQuickSearch" } };
                    // The event targets "ContactDirectory" with context "ContactMain". The gadget
                    // branch differs only in activating the gadget window and using context
                    // "GadgetContactMain".
                    eventAggregator.GetEvent<GenericViewEvent>().Publish(
                        new GenericEvent()
                        {
                            SourceId = "TeamCommunicator",
                            Target = "ContactDirectory",
                            Context = "ContactMain",
                            TargetId = null,
                            Action = new GenericAction[]
									{
										new GenericAction()
											{
												Action = "GenericCommand", Parameters = new object[] {paramPutFocusTo}

											},
									}
                        });
                }
                else if (applicationCore.ShowGadget)
                {
                    (gadget as GadgetWindow)?.Activate();

                    string id = GestDictionnary.GetContextId(Context);
                    Dictionary<string, object> paramPutFocusTo = new Dictionary<string, object>() { { "PutFocusTo", "FocusToQuickSearch" } };
                    eventAggregator.GetEvent<GenericViewEvent>().Publish(
                        new GenericEvent()
                        {
                            SourceId = "TeamCommunicator",
                            Target = "ContactDirectory",
                            Context = "GadgetContactMain",
                            TargetId = null,
                            Action = new GenericAction[]
                                    {
                                        new GenericAction()
                                            {
                                                Action = "GenericCommand", Parameters = new object[] {paramPutFocusTo}

                                            },
                                    }
                        });

                }
            }
        }

        /// <summary>
        /// Custom arrow and Tab navigation between the search box, the not-found list, the found
        /// list and the header buttons. Branches are tested in order and the first match wins. Each
        /// matching branch sets Handled, so WPF's own navigation does not also move focus.
        /// </summary>
        private void MyContactTC_KeyDown(object sender, KeyEventArgs e)
        {
            KeyConverter kc = new KeyConverter();
            string list = kc.ConvertToString(e.Key);

            if (e.Key == Key.Up && lstPersonsNotFound.IsKeyboardFocusWithin && lstPersonsNotFound.Visibility == Visibility.Visible && lstPersonsNotFound.Items.Count == 1)
            {
                // Up from the not-found list, while it holds exactly one entry, returns focus to
                // the search box.
                searchTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                e.Handled = true;
            }
            else if (e.Key == Key.Up && lstPersonsFound.IsKeyboardFocusWithin && lstPersonsNotFound.Visibility == Visibility.Collapsed && lstPersonsFound.Items.Count != 0 && lstPersonsFound.Items.CurrentPosition == 0 && lstPersonsNotFound.Visibility != Visibility.Visible)
            {
                // Up on the first row of the found list (CurrentPosition 0) returns to the search
                // box when the not-found list is collapsed.
                searchTextBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
                e.Handled = true;
            }
            else if (e.Key == Key.Up && lstPersonsFound.IsKeyboardFocusWithin && lstPersonsNotFound.Visibility == Visibility.Visible && lstPersonsFound.Items.Count != 0 && lstPersonsFound.Items.CurrentPosition == 0)
            {
                // When the not-found list is visible above the found list, Up from the found
                // list's first row moves into the not-found list instead of the search box.
                SetFocusToFirstListViewItem(lstPersonsNotFound);
                e.Handled = true;
            }
            else if (e.Key == Key.Down && lstPersonsNotFound.IsKeyboardFocusWithin && lstPersonsNotFound.Visibility == Visibility.Visible && lstPersonsNotFound.Items.Count == 1)
            {
                // Down from the single not-found entry enters the found list at its first row.
                SetFocusToFirstListViewItem(lstPersonsFound);
                e.Handled = true;
            }
            else if (e.Key == Key.Down && (buttonSearchInAllContact.IsKeyboardFocusWithin || buttonSearchInFavoriteContact.IsKeyboardFocusWithin || buttonShowInteractionRecent.IsKeyboardFocusWithin || (ShowMode != ModeTeamCommunicator.showHistoric && buttonByGroups.IsKeyboardFocusWithin) || (ShowMode == ModeTeamCommunicator.showHistoric && FilterComboBox.IsKeyboardFocusWithin)) && lstPersonsNotFound.Visibility == System.Windows.Visibility.Collapsed && lstPersonsFound.Visibility == System.Windows.Visibility.Visible && lstPersonsFound.Items.Count != 0)
            {
                // Down from any mode button, or from the grouping toggle (the filter combo in
                // historic mode), enters the found list. This applies only when the found list is
                // the visible one and has rows.
                SetFocusToFirstListViewItem(lstPersonsFound);
                e.Handled = true;
            }
            else if (e.Key == Key.Down && (buttonSearchInAllContact.IsKeyboardFocusWithin || buttonSearchInFavoriteContact.IsKeyboardFocusWithin || buttonShowInteractionRecent.IsKeyboardFocusWithin || (ShowMode != ModeTeamCommunicator.showHistoric && buttonByGroups.IsKeyboardFocusWithin) || (ShowMode == ModeTeamCommunicator.showHistoric && FilterComboBox.IsKeyboardFocusWithin)) && lstPersonsNotFound.Visibility == Visibility.Visible && lstPersonsNotFound.Items.Count == 1)
            {
                // The same Down keys prefer a visible single-entry not-found list over the found
                // list.
                SetFocusToFirstListViewItem(lstPersonsNotFound);
                e.Handled = true;
            }
            else if (e.Key == Key.Tab && ((ShowMode != ModeTeamCommunicator.showHistoric && buttonByGroups.IsKeyboardFocusWithin) || (ShowMode == ModeTeamCommunicator.showHistoric && FilterComboBox.IsKeyboardFocusWithin)) && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                // Unmodified Tab from the last header control leaves the view. In the popup, the
                // filter is cleared and focus is pushed past this view from the "Button" control.
                // Elsewhere, the search box decides where focus goes next.
                e.Handled = true;
                if (tcPopupInteractionView != null)
                {
                    ClearSearchFilter();
                    Control ctrl = ContextI.TryGetValue<string, object>("Button") as Control;
                    if (ctrl != null)
                    {
                        while (this.IsKeyboardFocusWithin)
                        {
                            ctrl.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                }
                else
                {
                    searchTextBox.ExitNextFocus();
                }
            }
            else if (e.Key == Key.Tab && e.KeyboardDevice.Modifiers == ModifierKeys.Shift)
            {
                // Every Shift+Tab is handled here. It moves focus back from the focused Control,
                // or from this view when the focused element is not a Control.
                e.Handled = true;
                Control ctrl = e.KeyboardDevice.FocusedElement as Control;
                if (ctrl != null)
                {
                    ctrl.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
                else
                {
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                }
            }
        }
        /// <summary>
        /// Sets buttonByGroups' tooltip from the current culture's dictionary, chosen by ShowMode
        /// and the checked state. Each Translate call gets a key, the "ToolTip" property and
        /// fallback text. The result is cast with as string, so any non-string result leaves the
        /// tooltip null.
        /// </summary>
        private void RefreshTooltip(bool @checked)
        {
            LanguageDictionary dic = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            if (@checked)
            {
                // Checked state picks one of three keys by mode: historic, favorites, and every
                // other mode through default.
                switch (ShowMode)
                {
                    case ModeTeamCommunicator.showHistoric:
                        buttonByGroups.ToolTip = dic.Translate("TeamCommunicator.TeamCommunicatorView.ButtonSortingByDate", "ToolTip", "Sorting by date", typeof(string)) as string;
                        break;
                    case ModeTeamCommunicator.showFavorites:
                        buttonByGroups.ToolTip = dic.Translate("TeamCommunicator.TeamCommunicatorView.ButtonSortingByType", "ToolTip", "Sorting by type", typeof(string)) as string;
                        break;
                    default:
                        buttonByGroups.ToolTip = dic.Translate("TeamCommunicator.TeamCommunicatorView.ButtonHideType", "ToolTip", "Hide types", typeof(string)) as string;
                        break;
                }
            }
            else
            {
                // Unchecked state uses a second set of three keys with the same mode split.
                switch (ShowMode)
                {
                    case ModeTeamCommunicator.showHistoric:
                        buttonByGroups.ToolTip = dic.Translate("TeamCommunicator.TeamCommunicatorView.ButtonSortingByGroups", "ToolTip", "Sorting by type", typeof(string)) as string;
                        break;
                    case ModeTeamCommunicator.showFavorites:
                        buttonByGroups.ToolTip = dic.Translate("TeamCommunicator.TeamCommunicatorView.ButtonSortingByCategories", "ToolTip", "Sorting by categories", typeof(string)) as string;
                        break;
                    default:
                        buttonByGroups.ToolTip = dic.Translate("TeamCommunicator.TeamCommunicatorView.ButtonShowType", "ToolTip", "Show types", typeof(string)) as string;
                        break;
                }
            }
        }
        #endregion

        #region Action
        /// <summary>
        /// Copies the toggle into Grouping, treating a null IsChecked as false. It then refreshes
        /// the tooltip and returns keyboard focus to the search box so typing can continue.
        /// </summary>
        private void buttonByGroups_Click(object sender, RoutedEventArgs e)
        {
            if (buttonByGroups.IsChecked == true)
            {
                Grouping = true;
            }
            else
            {
                Grouping = false;
            }

            // For the tooltip, a null IsChecked is read as checked.
            RefreshTooltip(buttonByGroups.IsChecked.GetValueOrDefault(true));

            if (searchTextBox != null)
            {
                Keyboard.Focus(searchTextBox);
                searchTextBox.Focus();
            }
        }
        /// <summary>
        /// Runs only under the visual impairment accessibility profile. It picks the list item
        /// container style whose automation name matches the current grouping: category groups for
        /// favorites, type groups for other grouped modes, no group otherwise. The style is then
        /// applied to the three lists.
        /// </summary>
        private void UpdateListViewContainerStyleForAutomationPropertiesName()
        {
            if (WindowsOptions.Default.AccessibilityVisualImpairmentProfile)
            {
                Style result = this.Resources["ListBoxItemAutomationPropertiesNameWithoutGroupStyle"] as Style;
                // Grouping is ignored in historic and default modes, the same modes where
                // ListByGroup adds no groups.
                if (Grouping && ShowMode != ModeTeamCommunicator.showHistoric && ShowMode != ModeTeamCommunicator.defaultMode)
                {
                    if (ShowMode == ModeTeamCommunicator.showFavorites)
                    {
                        result = this.Resources["ListBoxItemAutomationPropertiesNameWithCategoryGroupStyle"] as Style;
                    }
                    else
                    {
                        result = this.Resources["ListBoxItemAutomationPropertiesNameWithTypeGroupStyle"] as Style;
                    }
                }
                else
                {
                    result = this.Resources["ListBoxItemAutomationPropertiesNameWithoutGroupStyle"] as Style;
                }

                // The reference comparison skips reassigning ItemContainerStyle when the chosen
                // style is already in use. A null entry for any of the three lists is skipped.
                if (result != listViewContainerStyle)
                {
                    listViewContainerStyle = result;
                    if (lstActiveConsultations != null)
                    {
                        lstActiveConsultations.ItemContainerStyle = listViewContainerStyle;
                    }
                    if (lstPersonsNotFound != null)
                    {
                        lstPersonsNotFound.ItemContainerStyle = listViewContainerStyle;
                    }
                    if (lstPersonsFound != null)
                    {
                        lstPersonsFound.ItemContainerStyle = listViewContainerStyle;
                    }
                }
            }
        }
        /// <summary>
        /// Hides the grouping toggle in historic and default modes. In any other mode it shows the
        /// toggle, sets its checked state from Grouping and refreshes the tooltip to match.
        /// </summary>
        private void UpdateButtonByGroup()
        {
            if (ShowMode == ModeTeamCommunicator.showHistoric || ShowMode == ModeTeamCommunicator.defaultMode)
            {
                buttonByGroups.Visibility = Visibility.Collapsed;
            }
            else
            {
                buttonByGroups.Visibility = Visibility.Visible;

                if (Grouping)
                {
                    buttonByGroups.IsChecked = true;
                }
                else
                {
                    buttonByGroups.IsChecked = false;
                }

                RefreshTooltip(buttonByGroups.IsChecked.GetValueOrDefault(true));
            }
        }

        /// <summary>
        /// Every key press previewed on the split button first calls
        /// PreCreateSplitButtonContextMenu with that button as sender.
        /// </summary>
        private void splitButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            PreCreateSplitButtonContextMenu(sender);
        }
        #endregion

        #region Button

        private void buttonSearchInAllContact_Click(object sender, RoutedEventArgs e)
        {
            // forcing is true whenever OnceActiveConsultationAllow is anything other than Locked,
            // and the state is then locked. Example: the active consultations panel is shown
            // (state Actived) while ShowMode is already default. Clicking All still runs a search;
            // a second click in the same mode only refocuses the search box. Once locked,
            // DynamicsSwitchSource no longer shows the consultations panel.
            bool forcing = (OnceActiveConsultationAllow == stateActiveConsultation.ActiveConsultationLocked ? false : true);
            OnceActiveConsultationAllow = stateActiveConsultation.ActiveConsultationLocked;
            buttonSearchInAllContact.IsChecked = true;

            if (ShowMode != ModeTeamCommunicator.defaultMode || forcing)
            {
                // The view model's InitialShowMode is kept equal to the mode the user picked.
                if (teamCommunicatorViewModel.InitialShowMode != ModeTeamCommunicator.defaultMode)
                {
                    teamCommunicatorViewModel.InitialShowMode = ModeTeamCommunicator.defaultMode;
                }
                ShowMode = ModeTeamCommunicator.defaultMode;

                // The text passed to LaunchSearch names what triggered the search.
                LaunchSearch("Search All Click");
            }

            if (searchTextBox != null)
            {
                Keyboard.Focus(searchTextBox);
                searchTextBox.Focus();
            }
        }
        /// <summary>
        /// Same lock-then-compare pattern as the All button, switching to historic mode.
        /// </summary>
        private void buttonShowInteractionRecent_Click(object sender, RoutedEventArgs e)
        {
            bool forcing = (OnceActiveConsultationAllow == stateActiveConsultation.ActiveConsultationLocked ? false : true);
            OnceActiveConsultationAllow = stateActiveConsultation.ActiveConsultationLocked;
            buttonShowInteractionRecent.IsChecked = true;

            if (ShowMode != ModeTeamCommunicator.showHistoric || forcing)
            {
                if (teamCommunicatorViewModel.InitialShowMode != ModeTeamCommunicator.showHistoric)
                {
                    teamCommunicatorViewModel.InitialShowMode = ModeTeamCommunicator.showHistoric;
                }

                ShowMode = ModeTeamCommunicator.showHistoric;

                LaunchSearch("Search Recent Click");
            }

            if (searchTextBox != null)
            {
                Keyboard.Focus(searchTextBox);
                searchTextBox.Focus();
            }
        }
        /// <summary>
        /// Same lock-then-compare pattern as the All button, switching to favorites mode.
        /// </summary>
        private void buttonSearchInFavoriteContact_Click(object sender, RoutedEventArgs e)
        {
            bool forcing = (OnceActiveConsultationAllow == stateActiveConsultation.ActiveConsultationLocked ? false : true);
            OnceActiveConsultationAllow = stateActiveConsultation.ActiveConsultationLocked;
            buttonSearchInFavoriteContact.IsChecked = true;

            if (ShowMode != ModeTeamCommunicator.showFavorites || forcing)
            {
                if (teamCommunicatorViewModel.InitialShowMode != ModeTeamCommunicator.showFavorites)
                {
                    teamCommunicatorViewModel.InitialShowMode = ModeTeamCommunicator.showFavorites;
                }
                ShowMode = ModeTeamCommunicator.showFavorites;

                LaunchSearch("Search Favorit Click");
            }

            if (searchTextBox != null)
            {
                Keyboard.Focus(searchTextBox);
                searchTextBox.Focus();
            }
        }

        /// <summary>
        /// Reflects ShowMode into the three mode toggles, checking at most one of them. With an
        /// empty filter, active consultations and an unlocked state, the consultations panel stands
        /// in for a mode, so none is checked.
        /// </summary>
        private void UpdateButtonRadio()
        {
            bool radioWithActiveConsult = false;

            if (string.IsNullOrEmpty(SearchFilter) && this.IsActiveConsultation() && OnceActiveConsultationAllow != stateActiveConsultation.ActiveConsultationLocked)
            {
                radioWithActiveConsult = true;
            }
            else
            {
                radioWithActiveConsult = false;
            }

            // A mode's button is checked only if its entry in TeamCommunicatorOptions.Default.Task
            // is true. If the current mode's permission is false, all three toggles end up
            // unchecked.
            if (radioWithActiveConsult == false && ShowMode == ModeTeamCommunicator.showFavorites && TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewFavorites"] == true)
            {
                buttonSearchInFavoriteContact.IsChecked = true;
                buttonShowInteractionRecent.IsChecked = false;
                buttonSearchInAllContact.IsChecked = false;
            }
            else if (radioWithActiveConsult == false && ShowMode == ModeTeamCommunicator.showHistoric && TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewRecentCalls"] == true)
            {
                buttonSearchInFavoriteContact.IsChecked = false;
                buttonShowInteractionRecent.IsChecked = true;
                buttonSearchInAllContact.IsChecked = false;
            }
            else if (radioWithActiveConsult == false && ShowMode == ModeTeamCommunicator.defaultMode && TeamCommunicatorOptions.Default.Task["InteractionWorkspace.TeamCommunicator.canViewAll"] == true)
            {
                buttonSearchInFavoriteContact.IsChecked = false;
                buttonShowInteractionRecent.IsChecked = false;
                buttonSearchInAllContact.IsChecked = true;
            }
            else
            {
                buttonSearchInFavoriteContact.IsChecked = false;
                buttonShowInteractionRecent.IsChecked = false;
                buttonSearchInAllContact.IsChecked = false;
            }
        }

        #endregion
        #endregion

        #region Feed
        /// <summary>
        /// Reacts only to "Culture" or "Dictionary" changes, rebuilding translated labels and combo
        /// entries.
        /// </summary>
        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                InitLabel();
                InitCombo();
            }
        }
        #endregion

        #region Init
        /// <summary>Helper method used to load and translate all the designer's label</summary>
        protected void InitLabel()
        {
            // Fills the menu item label properties from the current culture's dictionary, using
            // the given English text as fallback. It ends by refreshing the grouping tooltip,
            // which is also translated.
            LanguageDictionary dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            LabelMenuItemCall = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemPhoneCall", "String", "Call", typeof(string)) as string;
            LabelMenuItemAddNewCallback = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemAddNewCallback", "String", "Add New Callback", typeof(string)) as string;
            LabelMenuItemSendInstantMessage = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemSendInstantMessage", "String", "Send an Instant Message", typeof(string)) as string;
            LabelMenuItemStartChatCall = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemStartChatCall", "String", "Start a Chat Call", typeof(string)) as string;
            LabelMenuItemStartVideoCall = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemStartVideoCall", "String", "Start a Video Call", typeof(string)) as string;
            LabelMenuItemNewEmail = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemNewEmail", "String", "Create a new E-mail", typeof(string)) as string;
            LabelMenuItemRemoveFromFavorites = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemRemoveFromFavorites", "String", "Remove from Favorites", typeof(string)) as string;
            LabelMenuItemAddToFavorites = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemAddToFavorites", "String", "Add to Favorites", typeof(string)) as string;
            LabelMenuItemModifyFavorites = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemModifyFavorite", "String", "Modify favorite", typeof(string)) as string;
            LabelMenuItemSingleStepTransfer = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemSingleStepTransfer", "String", "Single Step Transfer", typeof(string)) as string;
            LabelMenuItemTwoStepTransfer = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemTwoStepTransfer", "String", "Two Step Transfer", typeof(string)) as string;
            LabelMenuItemConference = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemConference", "String", "Conference", typeof(string)) as string;
            LabelMenuItemSingleStepConference = dico.Translate("TeamCommunicator.TeamCommunicatorView.MenuItemSingleStepConference", "String", "Single step conference", typeof(string)) as string;
            RefreshTooltip(buttonByGroups.IsChecked.GetValueOrDefault(true));
        }
        #endregion

        #region Other
        public void ClearCache()
        {
        }

        /// <summary>
        /// True only when the found list has zero items.
        /// </summary>
        public bool IsLstPersonsFoundEmpty()
        {
            if (lstPersonsFound.Items.Count == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Decided from visibility alone: a collapsed or hidden not-found list counts as empty
        /// whatever items it holds.
        /// </summary>
        public bool IslstPersonsNotFoundEmpty()
        {
            if (lstPersonsNotFound.Visibility != System.Windows.Visibility.Visible)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The not-found list is preferred over the found list. When both count as empty, focus
        /// does not move.
        /// </summary>
        public void SetFocusToFirstListViewItemOfNotEmptyListView()
        {
            if (IslstPersonsNotFoundEmpty() == false)
            {
                SetFocusToFirstListViewItem(lstPersonsNotFound);
            }
            else if (IsLstPersonsFoundEmpty() == false)
            {
                SetFocusToFirstListViewItem(lstPersonsFound);
            }
        }

        /// <summary>
        /// Makes the first item current and then moves focus Next from the ListView itself,
        /// returning true. Returns false for a null or empty list, or when the first item is not an
        /// ObjectTC. The Up handlers in MyContactTC_KeyDown read CurrentPosition 0 as being on the
        /// top row.
        /// </summary>
        public bool SetFocusToFirstListViewItem(ListView lstView)
        {
            if (lstView != null && lstView.Items != null && lstView.Items.Count != 0)
            {
                ObjectTC firstItem = lstView.Items.GetItemAt(0) as ObjectTC;
                if (firstItem != null)
                {
                    lstView.Items.MoveCurrentTo(firstItem);
                    lstView.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True only when an agent exists and has both "im" and "voice" capacity. No other media is
        /// considered.
        /// </summary>
        public bool AtLeastTwoMediaActif()
        {
            if (agent != null)
            {
                if (agent.HasMediaCapacity("im") && agent.HasMediaCapacity("voice"))
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Requires all of the following: the model interaction flag, a popup view with an
        /// ActiveConsultations value, and a non-empty ActiveConsultationsCollection.
        /// </summary>
        public bool IsActiveConsultation()
        {
            if (this.bModelInteraction == true && this.tcPopupInteractionView != null && this.tcPopupInteractionView.ActiveConsultations != null && ActiveConsultationsCollection != null && ActiveConsultationsCollection.Count > 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Display

        /// <summary>
        /// Chooses which of the active consultations panel, the not-found list and the found list
        /// are visible. ShowPersonExisting says whether contacts matched. Afterwards, if neither
        /// list is visible and isSearchFilterAvailable is false, the search popup is closed.
        /// </summary>
        protected void DynamicsSwitchSource(bool ShowPersonExisting)
        {
            if (String.IsNullOrEmpty(this.SearchFilter))
            {
                // With an empty filter and matching contacts, only the found list is shown.
                if (ShowPersonExisting)
                {
                    if (ActiveConsultations != null)
                        ActiveConsultations.Visibility = Visibility.Collapsed;
                    if (lstPersonsNotFound != null)
                    {
                        lstPersonsNotFound.Visibility = Visibility.Collapsed;
                        lstPersonsFound.Visibility = Visibility.Visible;
                    }

                }
                else
                {
                    // With an empty filter and no matches, the consultations panel appears only
                    // while not locked. Showing it sets the state to Actived, which makes the next
                    // mode button click force a search.
                    if (IsActiveConsultation() == true && OnceActiveConsultationAllow != stateActiveConsultation.ActiveConsultationLocked)
                    {
                        if (ActiveConsultations != null)
                        {
                            ActiveConsultations.Visibility = Visibility.Visible;
                            OnceActiveConsultationAllow = stateActiveConsultation.ActiveConsultationActived;
                        }
                    }
                    else
                    {
                        //mise a jour container parent
                        if (ActiveConsultations != null)
                            ActiveConsultations.Visibility = Visibility.Collapsed;
                    }

                    if (lstPersonsNotFound != null)
                    {
                        lstPersonsFound.Visibility = Visibility.Collapsed;
                        lstPersonsNotFound.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                //update ActiveConsultations           
                ActiveConsultations.Visibility = Visibility.Collapsed;

                // With a filter, the not-found list follows the text's format alone. Example: a
                // filter that passes the email or phone check shows it even if no contact matched,
                // while plain name text hides it.
                if (MediaInfo.IsStringValidEmailAddress(this.SearchFilter) || MediaInfo.IsStringValidPhoneNumberTeamCommunicator(this.SearchFilter))
                {
                    //mise a jour results matching
                    if (lstPersonsNotFound != null)
                    {
                        lstPersonsNotFound.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    //mise a jour results matching off
                    if (lstPersonsNotFound != null)
                    {
                        lstPersonsNotFound.Visibility = Visibility.Collapsed;
                    }
                }

                // The found list's visibility follows ShowPersonExisting, independently of the
                // not-found list.
                if (ShowPersonExisting)
                {
                    //mis a jour resultat contact matching existing
                    if (lstPersonsNotFound != null)
                    {
                        lstPersonsFound.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    //mise a jour resultat recherche contact matching    existing off
                    if (lstPersonsNotFound != null)
                    {
                        lstPersonsFound.Visibility = Visibility.Collapsed;
                    }
                }
            }

            // This check runs after either branch, so an empty filter with no matches and no
            // consultations panel also reaches the popup close.
            if (lstPersonsFound.Visibility != System.Windows.Visibility.Visible &&
                lstPersonsNotFound.Visibility != System.Windows.Visibility.Visible)
            {
                if (isSearchFilterAvailable == false)
                {
                    searchTextBox.ClosePopup();
                }
            }
        }

        /// <summary>
        /// Rebuilds sorting and grouping of the found view from ShowMode and Grouping. Historic and
        /// default modes are left unsorted and ungrouped. Favorites with grouping groups by
        /// DisplayCategory under CategoriesCustomSorter. Other grouped modes group and sort by
        /// TypeTC, then DisplayName. Without grouping, rows sort by DisplayName, then
        /// DisplayObject.
        /// </summary>
        private void ListByGroup()
        {
            filterIndex.Clear();

            // Everything is cleared first so descriptions from an earlier mode do not pile up on
            // later calls.
            listingDataViewFound.SortDescriptions.Clear();
            listingDataViewFound.GroupDescriptions.Clear();
            // CustomSort exists only on ListCollectionView, so the view's type is checked before
            // it is reset.
            if (listingDataViewFound.View as ListCollectionView != null)
            {
                ((ListCollectionView)listingDataViewFound.View).CustomSort = null;
            }

            switch (ShowMode)
            {
                case ModeTeamCommunicator.showHistoric:
                case ModeTeamCommunicator.defaultMode:
                    break;
                default:
                    SortDescription sd = new SortDescription("DisplayObject", ListSortDirection.Ascending);

                    // DeferRefresh collects all description changes and refreshes the view once
                    // when the using block ends, rather than after each addition.
                    using (listingDataViewFound.DeferRefresh())
                    {
                        if (Grouping)
                        {
                            // OrdinalIgnoreCase puts names that differ only in letter case into
                            // the same group.
                            PropertyGroupDescription groupDescription = new PropertyGroupDescription() { StringComparison = StringComparison.OrdinalIgnoreCase };

                            if (ShowMode == ModeTeamCommunicator.showFavorites)
                            {
                                groupDescription.PropertyName = "DisplayCategory";
                                if (listingDataViewFound.View as ListCollectionView != null)
                                {
                                    ((ListCollectionView)listingDataViewFound.View).CustomSort = new CategoriesCustomSorter();
                                }
                                listingDataViewFound.GroupDescriptions.Add(groupDescription);
                            }
                            else
                            {
                                groupDescription.PropertyName = "TypeTC";
                                listingDataViewFound.GroupDescriptions.Add(groupDescription);

                                // Sorting by TypeTC first keeps each type's rows together in group
                                // order. DisplayName then orders rows within a group.
                                listingDataViewFound.SortDescriptions.Add(new SortDescription("TypeTC", ListSortDirection.Ascending));
                                listingDataViewFound.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
                            }
                        }
                        else
                        {
                            // DisplayName is the primary key. The DisplayObject description added
                            // after it only orders rows whose names are equal.
                            listingDataViewFound.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
                            filterIndex.Clear();

                            listingDataViewFound.SortDescriptions.Add(sd);
                        }
                    }
                    break;
            }
        }

        #endregion
    }
}

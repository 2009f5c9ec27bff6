/*
 * Keeps the contact history view in step with its model and its layout. When the displayed contact
 * changes, each interaction's sender label is rebuilt from that contact's attributes. Advanced
 * search gets criteria and saved-query context menus, with team communicator lookups while typing.
 * The heights of the advanced search and list areas are recomputed whenever the panels resize.
 * Around interaction actions the view sets a wait cursor and publishes a failure alert. The shared
 * state is the `Model`, the Unity `container` and the event `aggregator`; the visual tree helpers
 * at the end support the date picker handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Torravan.Desktop.Modules.Contacts.ContactDirectory;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Threading;
using Tomers.WPF.Localization;
using System.Xml.Schema;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using System.ComponentModel;
using Torravan.Platform.Commons.Collections;
using System.Windows.Threading;
using System.ComponentModel.DataAnnotations;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    /// <summary>
    /// Interaction logic for ContactHistoryView
    /// </summary>
    public partial class ContactHistoryView : UserControl, IMyContactHistoryView
    {
        #region New Member

        /// <summary>
        /// Sets `Inx_from` only for items whose `InxFromType` is `Contact`; other items keep their
        /// current value. The name is tried first, then a phone number or email address chosen by
        /// media type, then a localized "unknown" text. For example, FirstName "Ann" with an empty
        /// LastName gives "Ann", and both filled give "Ann Lee".
        /// </summary>
        private void RefreshTreeViewInformation(IInteractionItemViewModel iInteractionItem)
        {
            if (iInteractionItem.InxFromType == InxFromType.Contact)
            {
                string FirstName = "";
                string LastName = "";
                string Inx_from = "";
                string Emailaddress = "";
                string PhoneNumber = "";
                // With no displayed contact all four values stay empty, so the result falls
                // through to the localized unknown text.
                if (Model.DisplayedContactOfInteraction != null)
                {
                    // Names are matched case-insensitively, and a later attribute with the same
                    // name overwrites an earlier one.
                    foreach (Torravan.Desktop.Modules.Contacts.IWContact.IDataContact dataContact in Model.DisplayedContactOfInteraction.ListDataContact)
                    {
                        if (String.Compare(dataContact.Name, "LastName", true) == 0)
                        {
                            LastName = dataContact.PrimaryValue;
                        }

                        if (String.Compare(dataContact.Name, "FirstName", true) == 0)
                        {
                            FirstName = dataContact.PrimaryValue;
                        }

                        if (String.Compare(dataContact.Name, "EmailAddress", true) == 0)
                        {
                            Emailaddress = dataContact.PrimaryValue;
                        }

                        if (String.Compare(dataContact.Name, "PhoneNumber", true) == 0)
                        {
                            PhoneNumber = dataContact.PrimaryValue;
                        }
                    }
                }

                //Ok, Let's construct Inx_from

                if (String.IsNullOrEmpty(Inx_from))
                {
                    // `Inx_from` is always empty here, since it starts empty and nothing above
                    // assigns it, so this block always runs.
                    if (!String.IsNullOrEmpty(FirstName))
                    {
                        Inx_from = FirstName;
                        if (!String.IsNullOrEmpty(LastName))
                            Inx_from += " " + LastName;
                    }
                    else
                        if (!String.IsNullOrEmpty(LastName))
                            Inx_from = LastName;
                }
                if (String.IsNullOrEmpty(Inx_from))
                {
                    // Media types are compared exactly and case-sensitively, so for example
                    // "Voice" would not select the phone number.
                    if (iInteractionItem.MediaType == "voice" || iInteractionItem.MediaType == "sms" || iInteractionItem.MediaType == "mms")
                    {
                        if (!String.IsNullOrEmpty(PhoneNumber))
                            Inx_from = PhoneNumber;
                    }
                    if (iInteractionItem.MediaType == "email")
                    {
                        if (!String.IsNullOrEmpty(Emailaddress))
                            Inx_from = Emailaddress;
                    }
                    if (String.IsNullOrEmpty(Inx_from))
                    {
                        // Reached when no usable name exists and the media type is not one of
                        // those above, or when the matching phone or email value is empty.
                        Inx_from = Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat("Contacts.ContactHistoryView.From.Unknown", "Text");
                    }
                }
                iInteractionItem.Inx_from = Inx_from;
            }
        }

        /// <summary>
        /// Handles changes to the displayed contact by refreshing the sender label of every listed
        /// interaction and of their direct children.
        /// </summary>
        void contactHistoryViewModel_DisplayedContactOfInteractionChanged(object sender, EventArgs e)
        {
            if (Application.Current.Dispatcher != null)
            {
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    // Re-enters this handler synchronously on the UI thread at `Send` priority.
                    // The `return` keeps the off-thread call from also running the refresh.
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new EventHandler(contactHistoryViewModel_DisplayedContactOfInteractionChanged), sender, e);
                    return;
                }
            }
           // populate Tree structure
           

            IList<IInteractionItemViewModel> copiedList = Model.InteractionItems.ToList();

            // Iterates a snapshot taken with `ToList`, so changes to `Model.InteractionItems`
            // during the refresh do not break the enumeration.
            foreach (IInteractionItemViewModel iInteractionItem in  copiedList)
            {
                RefreshTreeViewInformation(iInteractionItem);
                // Only one level of children is refreshed; grandchildren keep their existing
                // labels.
                if (iInteractionItem.Children != null)
                {
                    foreach (IInteractionItemViewModel child in iInteractionItem.Children)
                    {
                        RefreshTreeViewInformation(child);                
                    }
                }
            }
        }

        /// <summary>
        /// Returns the text after the last dot, so "a.b.c" gives "c" and "abc" gives "abc". `Split`
        /// always yields at least one element, so null or whitespace input is the only path to
        /// "unknown". A trailing dot, as in "a.", gives an empty string.
        /// </summary>
        private string GenerateButtonNameFromNameId(string nameId)
        {
            if (String.IsNullOrWhiteSpace(nameId))
                return "unknown";
            string[] parts = nameId.Split('.');
            if (parts.Length > 0)
                return parts[parts.Length - 1];
            return "unknown";
        }

        private void SplitButtonMoreCriteriaGroupAction_Click(object sender, RoutedEventArgs e)
        {
        }
        
        /// <summary>
        /// Rebuilds the group's criteria menu every time it opens, with one item per attribute
        /// field of the bound `AdvancedSearchContactGroup`. Clearing the menu first keeps items
        /// from piling up on repeated opens.
        /// </summary>
        private void SplitButtonMoreCriteriaGroupAction_ButtonDown(object sender, RoutedEventArgs e)
        {
            ContextMenu contextMenu = sender as ContextMenu;
            if (contextMenu != null)
            {
                AdvancedSearchContactGroup advSearchContactGroup = contextMenu.DataContext as AdvancedSearchContactGroup;
                if (advSearchContactGroup == null ) return;
                contextMenu.Items.Clear();
                IContactAttributeField atgroup = advSearchContactGroup.Group;

                // The fields come from the attribute groups looked up by the group's `FieldName`,
                // which requires the model's attributes object to be an
                // `InteractionContactAttributes`.
                IContactAttributeField[] fields = ((InteractionContactAttributes)Model.GetInteractionContactAttributes()).AttributeGroups.GetGroupAttributeFields(advSearchContactGroup.Group.FieldName);
                foreach (IContactAttributeField atr in fields)
                {
                    if (atr == null)
                        continue;
  
                    String value = (String)atr.DisplayName;
                    // Each item carries a `Condition` action with the field name, display name and
                    // owning group, so the click handler can add that criterion to the right
                    // group.
                    MenuItem menuItem = CreateMenuItemCriteriaAction(
                        value,
                        null,
                        new StructActionMenuCondition(ActionMenuContact.Condition, atr.FieldName, atr.DisplayName, advSearchContactGroup));
                    contextMenu.Items.Add(menuItem);                 
                }
            }
        }

        /// <summary>
        /// For Agent and Contact searches, a value counts only if it was picked, which sets
        /// `BinarySearchValue`. If focus leaves without a pick, the typed text is cleared so the
        /// box does not show text with no matching value.
        /// </summary>
        private void SearchAdvancedToList_LostFocus(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;

            ITCHelper tcHelper = container.Resolve<ITCHelper>();
            if (tcHelper == null)
                return;
            if (textBox != null)
            {
                AdvancedSearchContact contact = textBox.DataContext as AdvancedSearchContact;
                if (contact == null) return;
                if (contact.NameField.Selection.SearchType == AttributeSearchType.Agent || contact.NameField.Selection.SearchType == AttributeSearchType.Contact)
                {
                    if (contact.BinarySearchValue == null)
                    {
                        textBox.Text = "";
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only to an edit made as a single change in the focused box. When
        /// `BinaryValueTrigger` is set, the edit is ignored.
        /// </summary>
        private void SearchAdvancedToList_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            ITCHelper tcHelper = container.Resolve<ITCHelper>();
            if (tcHelper == null)
                return;

            if (textBox != null)
            {
                AdvancedSearchContact contact = textBox.DataContext as AdvancedSearchContact;
                if (contact == null) return;
                if (e.Changes != null && e.Changes.Count == 1)
                {
                    IEnumerator<TextChange> ie = e.Changes.GetEnumerator();
                    ie.MoveNext();
                    TextChange change = (TextChange)ie.Current;
                    
                    if (textBox.IsFocused)
                    {
                        if (!contact.BinaryValueTrigger)
                        {
                            // Typing throws away any earlier pick. Unless the team communicator
                            // supplies a new value, the `LostFocus` handler will later clear the
                            // text.
                            contact.BinarySearchValue = null;

                            // Search types other than Agent and Contact fall through the switch
                            // unchanged, with no lookup opened.
                            switch (contact.NameField.Selection.SearchType)
                            {
                                case AttributeSearchType.Agent:
                                    {
                                         tcHelper.ShowTeamCommunicator(textBox, "Agent", contact);
                                    }
                                    break;
                                case AttributeSearchType.Contact:
                                    {
                                        tcHelper.ShowTeamCommunicator(textBox, "Contact", contact);
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }
        private void SplitButtonLoadQueryAction_PreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.LoadSavedQuerryesNames(sender, e);
        }

        /// <summary>
        /// Fills the load button's context menu with the saved query names for the current
        /// `ContactMode`. The menu is cleared on each press so names are not duplicated.
        /// </summary>
        private void LoadSavedQuerryesNames(Object sender, MouseButtonEventArgs e)
        {
            SplitButton loadButton = sender as SplitButton;
            if (loadButton == null) return;
            ContextMenu loadContextMenu = loadButton.ContextMenu;
            loadContextMenu.Items.Clear();
            IQueryStorage queryStorage = container.Resolve<IQueryStorage>();

            String[] qnames = queryStorage.GetAvilableSearchQueries(ContactMode);

            foreach (string qname in qnames)
            {
                MenuItem savedMenu = new MenuItem();
                savedMenu.Header = qname;
                savedMenu.Click += new RoutedEventHandler(i_Click);
                loadContextMenu.Items.Add(savedMenu);
            }
        }

        void i_Click(Object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Not Implemented yet, wait next release");
        }

        private void SplitButtonLoadQueryAction_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            MessageBox.Show("Not Implemented yet, wait next release");
        }

        private void SplitButtonLoadQueryAction_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Not Implemented yet, wait next release");
        }

        /// <summary>
        /// Saves the current interaction filter and condition groups under a fixed name. The group
        /// condition is "Any" when `MatchAnyCondition` is set and "All" otherwise.
        /// </summary>
        private void SaveQuery_Click(object sender, RoutedEventArgs e)
        {
            IQueryStorage queryStorage = container.Resolve<IQueryStorage>();
            string groupCondition = "All";
            if (this.MatchAnyCondition)
                groupCondition = "Any";
            queryStorage.SaveCurrentQuery(ContactMode, this.Model.InteractionFilter, groupCondition, "TEST", _ConditionGroupToSearchValueList);

        }
        
        #region Specific Action: Cursor Size control

        /// <summary>
        /// Both limits depend on the list's height, so both are recomputed together.
        /// </summary>
        private void List_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdvancedSearchMaxHeight = calculatedAdvancedSearchMaxHeight();
            ListMaxHeight = calculatedListMaxHeight();
        }
        /// <summary>
        /// Subtracts each fixed section's height and vertical margins from `Panel1`, plus whichever
        /// of the grid view or tree view is visible, minus 10 for padding. Panel1 at 600 with 520
        /// of other content gives 70. If the others take 560, the raw 30 is raised to the floor of
        /// 50.
        /// </summary>
        public double calculatedAdvancedSearchMaxHeight()
        {
            if (GridViewContact.Visibility == Visibility.Visible)
            {
                double value = Panel1.ActualHeight
                - ErrorRegion.ActualHeight - ErrorRegion.Margin.Top - ErrorRegion.Margin.Bottom
                - Footer.ActualHeight - Footer.Margin.Top - Footer.Margin.Bottom
                - RegularSearch.ActualHeight - RegularSearch.Margin.Top - RegularSearch.Margin.Bottom
                - SearchControls_1.ActualHeight - SearchControls_1.Margin.Top - SearchControls_1.Margin.Bottom
                - Spacer.ActualHeight - Spacer.Margin.Top - Spacer.Margin.Bottom
                - SearchControls_2.ActualHeight - SearchControls_2.Margin.Top - SearchControls_2.Margin.Bottom
                - Toolbar_Copy.ActualHeight - Toolbar_Copy.Margin.Top - Toolbar_Copy.Margin.Bottom
                - GridViewContact.ActualHeight - GridViewContact.Margin.Top - GridViewContact.Margin.Bottom
                - 10; // Padding + Margin
                return value < 50 ? 50 : value;
            }
            else
            {
                double value = Panel1.ActualHeight
                    - ErrorRegion.ActualHeight - ErrorRegion.Margin.Top - ErrorRegion.Margin.Bottom
                    - Footer.ActualHeight - Footer.Margin.Top - Footer.Margin.Bottom
                    - RegularSearch.ActualHeight - RegularSearch.Margin.Top - RegularSearch.Margin.Bottom
                    - SearchControls_1.ActualHeight - SearchControls_1.Margin.Top - SearchControls_1.Margin.Bottom
                    - Spacer.ActualHeight - Spacer.Margin.Top - Spacer.Margin.Bottom
                    - SearchControls_2.ActualHeight - SearchControls_2.Margin.Top - SearchControls_2.Margin.Bottom
                    - Toolbar_Copy.ActualHeight - Toolbar_Copy.Margin.Top - Toolbar_Copy.Margin.Bottom
                    - interactionsTreeView.ActualHeight - interactionsTreeView.Margin.Top - interactionsTreeView.Margin.Bottom
                    - 10; // Padding + Margin
                return value < 50 ? 50 : value;
            }
        }

        /// <summary>
        /// Subtracts the whole advanced search dock panel rather than its parts, then adds 10 back.
        /// The floor is 80: 600 minus 500 plus 10 gives 110, and a raw 40 becomes 80.
        /// </summary>
        public double calculatedListMaxHeight()
        {
            double value = Panel1.ActualHeight
                    - ErrorRegion.ActualHeight - ErrorRegion.Margin.Top - ErrorRegion.Margin.Bottom
                    - Footer.ActualHeight - Footer.Margin.Top - Footer.Margin.Bottom
                    - RegularSearch.ActualHeight - RegularSearch.Margin.Top - RegularSearch.Margin.Bottom
                    - DockPanelAdvancedSearchContactDirectory.ActualHeight - DockPanelAdvancedSearchContactDirectory.Margin.Top - DockPanelAdvancedSearchContactDirectory.Margin.Bottom
                    - Toolbar_Copy.ActualHeight - Toolbar_Copy.Margin.Top - Toolbar_Copy.Margin.Bottom
                    + 10; // Margin
            return value < 80 ? 80 : value;
        }

        /// <summary>
        /// When the last alert goes away, the alert message is also closed through
        /// `HideActionResults`.
        /// </summary>
        void LastAlertErrorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasLastAlert" && !Model.LastAlertErrorViewModel.HasLastAlert)
                HideActionResults();
        }

        public void HideActionResults()
        {
            Model.LastAlertErrorViewModel.CloseLastAlertMessage();
        }

        /// <summary>
        /// Marks an action as running through `NoActionInProgress`, sets a wait cursor on the
        /// content panel and closes any earlier alert. `ActionCompleted` reverses the flag and the
        /// cursor.
        /// </summary>
        public void ActionStarted()
        {
            log.Debug("[.MultiSelect.] ActionStarted... ActionInProgress... change cursor!");

            Model.NoActionInProgress = false;

            DockPanelContactHistoryContent.Cursor = Cursors.Wait;
            HideActionResults();
        }

        /// <summary>
        /// Setting the cursor to null lets the panel inherit its parent's cursor again. The flag is
        /// reset only after the result message has been handled.
        /// </summary>
        public void ActionCompleted(string actionName, int nbContexts, int nbFailure, bool autoRefresh)
        {
            log.Debug("[.MultiSelect.] ActionCompleted... ActionInProgress... restor cursor and display result cursor!");

            // Restore to default cursor value
            DockPanelContactHistoryContent.Cursor = null;

            ShowActionResultMessage(actionName, nbContexts, nbFailure);


            Model.NoActionInProgress = true;
        }

        /// <summary>
        /// Builds the alert id from the context count and publishes it only when there are
        /// failures, so a fully successful action shows nothing. For example, 3 contexts with 1
        /// failure give "InteractionManagement.MultipleInteractionsAction.Failure" with parameters
        /// (actionName, 1). A count of 0 or 1 selects the single-interaction id.
        /// </summary>
        private void ShowActionResultMessage(string actionName, int nbContexts, int nbFailure)
        {
            log.Debug("[.MultiSelect.] ShowActionResultMessage... actionName = " + actionName + ", nbContexts = " + nbContexts + ", nbFailure = " + nbFailure);

            string alertMessageId = "InteractionManagement";
            if (nbContexts > 1)
                alertMessageId += ".MultipleInteractionsAction";
            else
                alertMessageId += ".SingleInteractionsAction";

            if (nbFailure == 0)
                return;
            else
                alertMessageId += ".Failure";

            // Send the alert
            AlertEvent alertEvent = this.aggregator.GetEvent<AlertEvent>();

            // `ClosedAutomatically` set to false keeps the alert shown until it is closed, which
            // can happen through `HideActionResults` when the next action starts.
            AlertError alertError = new AlertError(GetAlertSection()) {Id = alertMessageId,
                    Target = "Text",
                    Parameters = new object[] { actionName, nbFailure },
                    ClosedAutomatically = false };
            alertEvent.Publish(alertError);
        }

        #endregion

        /// <summary>
        /// Matches `List_SizeChanged`, so the limits are also kept current when the outer panel
        /// resizes.
        /// </summary>
        private void Panel1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdvancedSearchMaxHeight = calculatedAdvancedSearchMaxHeight();
            ListMaxHeight = calculatedListMaxHeight();
        }

        #endregion //New member

        #region splitter grid
        private void SplitterGrid_GotMouseCapture(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        #endregion

        #region datepicker
        /// <summary>
        /// Finds a popup named PART_Popup and detaches its content by clearing the nearest
        /// `AdornerDecorator` above the popup's child. The search starts at this view rather than
        /// at `sender`, so it takes the first PART_Popup in depth-first visual tree order.
        /// </summary>
        private void DatePicker_CalendarClosed(object sender, RoutedEventArgs e)
        {
            Popup popup = FindChild<Popup>(this, "PART_Popup");
            if (popup != null)
            {
                AdornerDecorator decorator = FindVisualParent<AdornerDecorator>(popup.Child);
                if (decorator != null)
                    decorator.Child = null;
            }
        }
        #endregion

        #region Utility functions
        /// <summary>
        /// Searches the visual tree depth-first and returns null when nothing matches. With an
        /// empty `childName` the first element of type `T` is returned. Otherwise only a
        /// `FrameworkElement` with that exact `Name` matches, and the search also descends into `T`
        /// elements whose name differs.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
           where T : DependencyObject
        {
            if (parent == null) return null;

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                T childType = child as T;
                if (childType == null)
                {
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild == null) continue;
                    break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    // If the child's name is set for search
                    FrameworkElement frameworkElement = child as FrameworkElement;
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                    else
                    {
                        foundChild = FindChild<T>(child, childName);
                        if (foundChild == null) continue;
                        break;
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }
            return foundChild;
        }

        /// <summary>
        /// Walks up the tree with `VisualTreeHelper.GetParent` and returns the nearest ancestor of
        /// type `T`, never `child` itself. It returns null on reaching the root.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject child)
           where T : DependencyObject
        {
            DependencyObject parentDependencyObject = VisualTreeHelper.GetParent(child);

            // CHeck if this is the end of the tree
            if (parentDependencyObject == null)
                return null;

            T parent = parentDependencyObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                // use recursion to proceed with next level
                return FindVisualParent<T>(parentDependencyObject);
            }
        }
        #endregion

    }
}

/*
 * Drives the contact directory's selection handling, paging box, new and delete buttons,
 * per-contact "more action" menus and the advanced search condition menu. When the selection in
 * the list view or the data grid changes, the chosen contact goes into selectedContact and a
 * one-shot timer is restarted. When the timer fires, its callback moves back onto the UI
 * dispatcher, hands the contact to the Model's information panel and publishes an enable or
 * disable command for the merge view. Grid rows are tied to contacts through their first column, a
 * string key looked up in HasTab, while list items are the graphic contacts themselves. The
 * new-contact flag and the PutFocusToControl name are shared between handlers and change how later
 * callbacks behave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using Timer = System.Threading.Timer;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    /// <summary>
    ///   Logique d'interaction pour ContactDirectoryView.xaml
    /// </summary>
    public partial class ContactDirectoryView : UserControl, IContactDirectoryView, IView, ISubRoom, IMin, INotifyPropertyChanged
    {
        /// <summary>
        /// Debounces selection changes. The timer starts only when the information panel is visible
        /// or the view assigns an interaction. Each call restarts the countdown, so the callback
        /// fires only for the selection that stands still for 500 ms.
        /// </summary>
        private void TimerShowSelectedContact(IIWContact contact)
        {
            // if the contact information panel is visible, or the view is used to
            // assign an interaction, wait a small amount of time (500 ms) before
            // showing the contact information
            if (IsInformationViewVisible || IsContactOwnerAssignInteraction())
            {
                // The timer is created lazily on first use with no due time, so creating it does
                // not start it; it is started by the Change call below.
                if (showContactInformationTimer == null)
                {
                    showContactInformationTimer =
                        new Timer(ShowInformationSelectedContact);
                }
                // A due time of 500 ms and a period of 0 make the timer fire once. Calling Change
                // again before it fires pushes the deadline back, so quick arrow-key moves through
                // the list produce a single callback.
                showContactInformationTimer.Change(500, 0);
            }
            // The contact is stored even when no timer is started. The callback reads this field
            // when it fires, not when it was scheduled, so it always shows the latest selection,
            // and null clears it.
            selectedContact = contact;
        }

        /// <summary>
        /// Publishes either "EnableButton" or "DisableButton" to the merge view, but only while the
        /// directory is in one of the two merge modes. In any other mode nothing is sent.
        /// </summary>
        private void AllowMerge()
        {
            // Merge des contacts
            if (ModeContactDirectoryView == ModeContactDirectory.ModeContactDirectoryViewMerge ||
                ModeContactDirectoryView ==
                ModeContactDirectory.ModeContactDirectoryViewMergeInteraction)
            {
                // Disable is the default. It is replaced only when exactly one row is selected in
                // whichever of the list or grid is visible, so zero or several selected rows
                // always send DisableButton.
                string command = "DisableButton";
                // Both the single SelectedItem and the SelectedItems count are checked. Example:
                // with two rows selected in the visible list the count is 2, so the button stays
                // disabled even though SelectedItem is set.
                if (
                    ((ListViewContact != null) &&
                     (ListViewContact.Visibility == Visibility.Visible) &&
                     (ListViewContact.SelectedItems != null) &&
                     (ListViewContact.SelectedItem != null) &&
                     (ListViewContact.SelectedItems.Count == 1))
                    ||
                    ((GridViewContact != null) &&
                     (GridViewContact.Visibility == Visibility.Visible) &&
                     (GridViewContact.SelectedItem != null) &&
                     (GridViewContact.SelectedItems != null) &&
                     (GridViewContact.SelectedItems.Count == 1)))
                {
                    // In plain merge mode, the contact being merged and the selected contact must
                    // differ by Id. Example: merging contact "A" while "A" itself is selected
                    // keeps the button disabled, while selecting "B" enables it.
                    if ((ModeContactDirectoryView ==
                         ModeContactDirectory.ModeContactDirectoryViewMerge) &&
                        (WContactForMerging != null) && (selectedContact != null) &&
                        (WContactForMerging.Id != selectedContact.Id))
                    {
                        command = "EnableButton";
                    }
                    else if ((ModeContactDirectoryView ==
                              ModeContactDirectory.ModeContactDirectoryViewMergeInteraction) &&
                             (InteractionIdToMerge != null))
                    {
                        // In interaction-merge mode, any single selected contact is enough once an
                        // interaction id to merge is set.
                        command = "EnableButton";
                    }
                }
                // The event is addressed by source, target, context id and sub-room, so only the
                // merge view of this same sub-room acts on it. The selected contact travels as the
                // action's only parameter.
                string context = GestDictionnary.GetContextId(Context);
                if (aggregator != null)
                {
                    aggregator.GetEvent<GenericViewEvent>().Publish(
                        new GenericEvent
                        {
                            SourceId = "ContactDirectory",
                            Target = "ContactMerge",
                            Context = context,
                            TargetId = subRoom,
                            Action =
                                new[]
                                    {
                                        new GenericAction
                                            {
                                                Action = command,
                                                Parameters = new object[] {selectedContact}
                                            }
                                    }
                        });
                }
            }
        }

        // This callback is called on another thread (Timer System)
        // We need to call the Dispatcher if we are not in the popup thread
        private void ShowInformationSelectedContact(object state)
        {
            try
            {
                // System.Threading.Timer runs this callback on a pool thread. When that thread has
                // no access to the application dispatcher, the same method is queued on the
                // dispatcher with Send priority and this pass ends. The queued pass then finds
                // CheckAccess true and does the work on the UI thread.
                if (Application.Current != null && Application.Current.Dispatcher != null &&
                    !Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Send,
                        new ShowInformationSelectedContactDelegate(
                            ShowInformationSelectedContact), state);
                    return;
                }
                // While a new contact is being created, the selection timer must not replace the
                // blank new-contact form with the previously selected contact, so the Model is
                // left alone in that state.
                if (!CreateNewContactActived)
                {
                    // If the model is null, the model will be changed when the
                    // model will be available 
                    if (Model != null)
                    {
                        Model.ShowIIWContactInformation = selectedContact;
                    }
                }
                // The merge button is refreshed on every timer pass, including the new-contact
                // case, because the selection may have changed while the timer was pending.
                AllowMerge();
            }
            catch (Exception e)
            {
                log.Warn("ShowInformationSelectedContact, Exception", e);
            }
        }

        /// <summary>
        /// Handles selection changes in the list view. It schedules the information panel update,
        /// copies the chosen contact's id to the Model, then refreshes the create/delete buttons
        /// and the merge button.
        /// </summary>
        private void ListViewContact_SelectionChanged(object sender,
                                                      SelectionChangedEventArgs e)
        {
            // No selection or a multiple selection has no single contact to show, so null is
            // scheduled. That clears the stored contact, and the pending panel update shows
            // nothing.
            if ((ListViewContact.SelectedItems.Count == 0) ||
                (ListViewContact.SelectedItems.Count > 1))
            {
                TimerShowSelectedContact(null);
            }
            else if ((ListViewContact.Visibility == Visibility.Visible) &&
                     (ListViewContact.SelectedItems.Count == 1))
            {
                // List items are the graphic contact objects themselves. An item of another type,
                // or one without an underlying contact, changes nothing here.
                IGraphicContact graphicContact =
                    ListViewContact.SelectedItems[0] as IGraphicContact;
                if (graphicContact != null && graphicContact.WContact != null)
                {
                    TimerShowSelectedContact(graphicContact.WContact);
                    // The modification of the attributes is transmitted to the Model,
                    // and the current SelectedContactId
                    Model.SelectedContactId = graphicContact.Id;
                }
            }
            // These two refreshes run synchronously on every selection change, without waiting for
            // the timer. AllowMerge therefore already sees the contact stored just above.
            EnabledButtonCreateAndDelete();
            AllowMerge();
        }

        /// <summary>
        /// Runs each time the view is loaded. It gives the Model its target container, applies the
        /// default sort only when no column was sorted yet, and checks the connection before any
        /// search is restored.
        /// </summary>
        private void MyContactDirectoryView_Loaded(object sender, RoutedEventArgs e)
        {
            Model.TargetContainer = GetTargetContainer();
            if (string.IsNullOrEmpty(ColumnSorted))
            {
                DefaultSort();
            }
            Model.checkUCSConnection();
            // restore the memorized search text
            if (memoSearch != null)
            {
                // A memorized search is replayed only when actions on contacts are allowed. It is
                // discarded in both cases, so it is used at most once.
                if (AllowCommandActionToContact)
                {
                    ((TextBox)ValueBasicSearch).Text = memoSearch.TextToSearch;
                    StartSearch();
                }
                memoSearch = null;
            }

            // In merge mode, focus goes through SetFocusInSearchBox. Otherwise the basic search
            // box receives both logical and keyboard focus.
            if (IsContactOwnerMerge())
            {
                SetFocusInSearchBox();
            }
            else
            {
                // A view that is loaded but not visible returns here without taking focus, and
                // UpdateMinSizeView is not reached for this load.
                if (!IsVisible)
                {
                    return;
                }
                //initial focus
                ((UIElement)ValueBasicSearch).Focus();
                Keyboard.Focus(ValueBasicSearch);
            }

            UpdateMinSizeView();
        }

        /// <summary>
        /// Checks a page number typed by the user and returns false when it is rejected. A rejected
        /// value is replaced in the box by the current IndexPage. When asked, it also recomputes
        /// which paging commands are enabled from the page now shown.
        /// </summary>
        private bool TestPageValue(string PageNumberText,
                                   bool testAlsoAllowActionToCommand)
        {
            int itest;
            bool res = true;
            // Bit mask of the four paging commands: 6912 is the sum of 256, 512, 2048 and 4096,
            // the four bits cleared individually below.
            ulong lTestAllAllowActionToCommand = 6912ul;

            if (testAlsoAllowActionToCommand)
            {
                // The whole mask is first passed with false. Later only the bits still set are
                // passed with true, so a command whose bit was cleared stays in the false state.
                AllowActionToCommand(false, lTestAllAllowActionToCommand);
                // An empty page box clears all four bits, so the second call passes a mask of 0
                // and the method returns false without checking the range.
                if (string.IsNullOrEmpty(PageNumberText))
                {
                    // Disable all the paging commands
                    lTestAllAllowActionToCommand &= ~256ul;
                    lTestAllAllowActionToCommand &= ~512ul;
                    lTestAllAllowActionToCommand &= ~2048ul;
                    lTestAllAllowActionToCommand &= ~4096ul;
                    AllowActionToCommand(true, lTestAllAllowActionToCommand);
                    return false;
                }
            }

            // A leading zero is refused, except for the single digit "0". Example: "05" is reset
            // to IndexPage, while "0" passes this test but fails the range test below.
            if (PageNumberText.StartsWith("0") && PageNumberText != "0")
            {
                PageNumber.Text = IndexPage.ToString();
                res = false;
            }
            // If parsing fails, itest is 0. The range test below then rejects it too, and the box
            // is reset again to the same IndexPage.
            if (!int.TryParse(PageNumberText, out itest))
            {
                PageNumber.Text = IndexPage.ToString();
                res = false;
            }
            // The accepted range is 1 to NbPage, or 1 to NbPage + 1 when another page exists.
            // Example: NbPage = 3 with HasNext accepts 4 and rejects 5; without HasNext, 4 is
            // rejected.
            if ((itest < 1 || (itest > NbPage && !HasNext) ||
                 (itest > (NbPage + 1) && HasNext)))
            {
                PageNumber.Text = IndexPage.ToString();
                res = false;
            }

            if (testAlsoAllowActionToCommand)
            {
                // The box is read again after the checks above. After a rejection it holds
                // IndexPage, so the command states always follow the page actually displayed.
                int ival = int.Parse(PageNumber.Text);
                // On page 1 or below, the 256 and 512 bits are cleared, so those two commands are
                // not enabled.
                if (((ival == 1) || (ival <= 1)))
                {
                    lTestAllAllowActionToCommand &= ~256ul;
                    lTestAllAllowActionToCommand &= ~512ul;
                }

                // On the last known page or beyond, the 2048 and 4096 bits are cleared. Example:
                // NbPage = 1 showing page 1 clears both pairs, so the final call passes 0.
                if ((ival == NbPage) || (ival >= NbPage))
                {
                    lTestAllAllowActionToCommand &= ~2048ul;
                    lTestAllAllowActionToCommand &= ~4096ul;
                }
                // Passes the remaining bits with true. Example: NbPage = 5 on page 3 keeps all of
                // 6912, so every paging command ends in the true state.
                AllowActionToCommand(true, lTestAllAllowActionToCommand);
            }

            return res;
        }

        /// <summary>
        /// Checks the page box after each key release without touching the command states. On
        /// Return it jumps to the typed page using the kind of search that ran last.
        /// </summary>
        private void PageNumber_KeyUp(object sender, KeyEventArgs e)
        {
            // An invalid page has already been replaced by IndexPage in TestPageValue, so the key
            // is marked handled and no navigation happens.
            if (!TestPageValue(PageNumber.Text, false))
            {
                e.Handled = true;
                return;
            }

            // Other keys are left unhandled, so normal text editing in the box goes on.
            if ((e.Key == Key.Return) || (e.Key == Key.Return))
            {
                // Next page...
                int inb;
                if (int.TryParse(PageNumber.Text, out inb))
                {
                    // The typed page is requested from the same search the Model ran last: an
                    // advanced search is continued as advanced, and anything else runs the basic
                    // search for that page.
                    if (Model.LastRequestSearch == TypeRequest.AdvancedSearch)
                    {
                        // Advanced search
                        CallGoAdvancedQuickSearch(inb);
                    }
                    else
                    {
                        // Basic search
                        CallSearchBasicNext(inb);
                    }
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Rejects any key whose name contains a non-digit, so only digit keys reach the page box;
        /// Tab is let through so focus can leave the box, and Backspace so text can be erased.
        /// </summary>
        private void PageNumber_KeyDown(object sender, KeyEventArgs e)
        {
            // Define a regular expression for letters and symbols. 
            Regex regex = new Regex("[^0-9]");

            // Check key type and verify if the input matches the regex, if so, 
            // the input is not accepeted. 

            string key = e.Key.ToString();
            // These key names are returned before the regex test, so Tab and Backspace are never
            // marked handled.
            if (key.Equals("Tab") || key.Equals("Back"))
            {
                return;
            }

            if (key.StartsWith("NumPad"))
            {
                // Workaround to patch the bug of Key.NumPad0 (cannot cast).
                key = key.Substring(6);
            }

            // Top-row digit key names are "D0" to "D9"; dropping the prefix leaves the digit.
            if (key.Length == 2 && key.StartsWith("D"))
            {
                key = key.Substring(1);
            }

            // Any character other than 0–9 left in the key name marks the key handled. Example:
            // "Left", "Delete" and "OemMinus" are blocked, while "NumPad4" becomes "4" and "D7"
            // becomes "7" and both pass.
            bool result = regex.IsMatch(key);
            if (result)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Receives the scroll viewer's ScrollChanged event; the handler body is empty, so
        /// scrolling triggers nothing here.
        /// </summary>
        private void ScrollContactDirectoryView_ScrollChanged(object sender,
                                                              ScrollChangedEventArgs e)
        {
        }

        /// <summary>
        /// Switches the view into new-contact mode. It clears the selection in both the list and
        /// the grid, disables the merge button, asks the Model for a blank contact form and,
        /// outside interaction assignment, brings the information panel forward.
        /// </summary>
        private void buttonNewContact_Click(object sender, RoutedEventArgs e)
        {
            // The flag CreateNewContactActived must be set before call
            // Model.ShowNewContactInformation();
            CreateNewContactActived = true;
            // deselect all contacts
            ListViewContact.SelectedIndex = -1;
            // Clearing the selection raises the selection-changed handlers, which schedule a null
            // contact. Because the flag is already true, that timer pass leaves the new-contact
            // form alone.
            ListViewContact.SelectedItem = null;
            GridViewContact.SelectedIndex = -1;
            GridViewContact.SelectedItem = null;
            // With nothing selected, this sends DisableButton when a merge mode is active.
            AllowMerge();
            Model.ShowNewContactInformation();

            // When the view is used to assign an interaction, the information panel is neither
            // forced visible nor activated.
            if (!IsContactOwnerAssignInteraction())
            {
                if (!IsInformationViewVisible)
                {
                    IsInformationViewVisible = true;
                }

                // Asks the container view of this sub-room to activate the panel registered under
                // the contact information view's interface name.
                string context = GestDictionnary.GetContextId(Context);
                aggregator.GetEvent<GenericViewEvent>().Publish(
                    new GenericEvent
                    {
                        SourceId = "ContactDirectory",
                        Target = "ContainerView",
                        Context = context,
                        TargetId = subRoom,
                        Action =
                            new[]
                                {
                                    new GenericAction
                                        {
                                            Action = "ActivedThisPanel",
                                            Parameters =
                                                new object[] { "Torravan.Desktop.Modules.Contacts.ContactInformation.IContactInformationView" }
                                        }
                                }
                    });
            }

            CreateNewContactActived = true;
        }

        /// <summary>
        /// just sample to call command Interaction from Team Communicator 
        /// </summary>
        private void buttonTestTeamCommunicatorInteraction_Click(object sender,
                                                                 RoutedEventArgs e)
        {
            // Collects the parameters the "TeamCommunicatorOpenInteraction" chain expects: this
            // view as the command parameter, the clicked button, a case id and an
            // open-without-save target.
            Button button = sender as Button;
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("CommandParameter", this);
            parameters.Add("Button", button);
            parameters.Add("CaseId", "");
            parameters.Add("ActionTarget", ActionTarget.OpenInNoSave);
            // The command manager is resolved from the Unity container on each click. When no
            // chain is registered under that name, the click does nothing.
            var chainOfCommand = container.Resolve<ICommandManager>()
                                          .GetChainOfCommandByName(
                                                                   "TeamCommunicatorOpenInteraction");
            if (chainOfCommand != null)
            {
                chainOfCommand.Execute(parameters);
            }
        }

        /// <summary>
        /// Asks for confirmation, then deletes every selected contact through the Model. The grid
        /// is used when it is visible and has a selection; otherwise the visible list is used.
        /// </summary>
        private void buttonDeleteContact_Click(object sender, RoutedEventArgs e)
        {
            // Get the selected contacts
            LanguageDictionary Dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            // The message names the count only when more than one row is selected. One selected
            // row, or none, uses the single-contact text.
            string message = "";
            if ((ListViewContact.Visibility == Visibility.Visible) &&
                (ListViewContact.SelectedItems != null) && 
                (ListViewContact.SelectedItems.Count > 1))
            {
                // Translate falls back to the given English text when the key is missing. The {0}
                // placeholder receives the selection count, for example "3".
                message = Dico.Translate("Contacts.ContactDirectoryView.MessageBoxConfirmMultiDeleteContact", "String", "Do you want delete those {0} contact?", typeof(string)) as string;
                message = string.Format(message, ListViewContact.SelectedItems.Count.ToString());
            }
            else if ((GridViewContact.Visibility == Visibility.Visible) &&
                 (GridViewContact.SelectedItems != null) &&
                 (GridViewContact.SelectedItems.Count > 1))
            {
                message = Dico.Translate("Contacts.ContactDirectoryView.MessageBoxConfirmMultiDeleteContact", "String", "Do you want delete those {0} contact?", typeof(string)) as string;
                message = string.Format(message, GridViewContact.SelectedItems.Count.ToString());
            }
            else
            {
                message = Dico.Translate("Contacts.ContactDirectoryView.MessageBoxConfirmOneDeleteContact", "String", "Do you want delete this contact?", typeof(string)) as string;
            }

            // MessageBox...
            IWMessageBoxResult res =
                IWMessageBoxView.Show(
                                      container, viewManager,
                                      (Window)PresentationSource.FromVisual(this).RootVisual,
                                      message,
                                      IWMessageBoxButtons.YesNo, MessageBoxIcon.None);
            // End MessageBox.

            if (res == IWMessageBoxResult.Yes)
            {
                if (
                    ((ListViewContact.Visibility == Visibility.Visible) &&
                     (ListViewContact.SelectedItems != null))
                    ||
                   ((GridViewContact.Visibility == Visibility.Visible) &&
                     (GridViewContact.SelectedItems != null)))
                {
                    // Get the id contact of the selected contacts
                    if ((GridViewContact.Visibility == Visibility.Visible) &&
                     (GridViewContact.SelectedItems != null) &&
                     (GridViewContact.SelectedItems.Count !=0))
                    
                    {
                        // Selected rows are copied into a table of key to contact before the
                        // selection is cleared. Clearing empties SelectedItems, which the delete
                        // loop would otherwise read.
                        Hashtable htCt = new Hashtable();
                        foreach (DataRowView selectItem in GridViewContact.SelectedItems)
                        {
                            if (selectItem != null)
                            {
                                // The first column of a grid row holds the string key that maps
                                // the row back to its graphic contact in HasTab. Rows whose key is
                                // not a string, or that map to no contact, are skipped.
                                object keyValue = selectItem.Row.ItemArray.GetValue(0);
                                if (keyValue is string)
                                {
                                    IGraphicContact graphicContact =
                                        HasTab[(string)keyValue] as IGraphicContact;
                                    if (graphicContact != null &&
                                        graphicContact.WContact != null)
                                    {
                                        IIWContact wContact = graphicContact.WContact;

                                        // This list contains only the IWContact Selected
                                        htCt.Add(keyValue, wContact);
                                    }
                                }
                            }
                        }
                        // Stopping and dropping the timer cancels any pending callback that would
                        // push the selected contact to the information panel. A later selection
                        // change creates a new timer.
                        if (showContactInformationTimer != null)
                        {
                            showContactInformationTimer.Change(-1, -1);
                            showContactInformationTimer = null;
                        }
                        // Clearing the selection before deleting means the deleted rows are no
                        // longer selected when the Model removes them.
                        GridViewContact.SelectedItems.Clear();

                        // Delete all selected contacts one by one.
                        foreach (DictionaryEntry keyValues in htCt)
                        {
                            // Contacts are deleted one call at a time; the order follows the
                            // Hashtable's enumeration, not the on-screen order.
                            IIWContact item = keyValues.Value as IIWContact;
                            Model.DeleteContact(item);
                        }
                    }
                    else if (((ListViewContact.Visibility == Visibility.Visible) &&
                              (ListViewContact.SelectedItems != null)))
                    {
                        // Get the id contact of the selected contacts
                        Hashtable htCt = new Hashtable();
                        // In the list, each selected item is the graphic contact itself, so its Id
                        // is used directly as the key.
                        foreach (IGraphicContact selectItem in ListViewContact.SelectedItems)
                        {
                            if (selectItem != null && selectItem.WContact != null)
                            {
                                IIWContact wContact = selectItem.WContact;

                                // This list contains only the IWContact Selected
                                htCt.Add(selectItem.Id, wContact);
                            }
                        }
                        // Same reason as in the grid branch: a pending selection timer is
                        // cancelled before the rows it refers to are deleted.
                        if (showContactInformationTimer != null)
                        {
                            showContactInformationTimer.Change(-1, -1);
                            showContactInformationTimer = null;
                        }
                        ListViewContact.SelectedItems.Clear();

                        // Delete all selected contacts one by one.
                        foreach (DictionaryEntry keyValues in htCt)
                        {
                            IIWContact item = keyValues.Value as IIWContact;
                            Model.DeleteContact(item);
                        }
                    }
                }

                // The message box result is released only after a Yes answer; a No answer leaves
                // this method without this call.
                IWMessageBoxView.DestroyBoxResult();
            }
        }

        /// <summary>
        /// Returns the number of selected rows in the visible view, checking the list before the
        /// grid. It returns 0 when neither is visible. The delete handler checks them in the
        /// opposite order.
        /// </summary>
        private int HowElementIsSelected()
        {
            if (((ListViewContact.Visibility == Visibility.Visible) && (ListViewContact.SelectedItems != null)))
            {
                // Mode ListView
                return ListViewContact.SelectedItems.Count;
            }
            else if (((GridViewContact.Visibility == Visibility.Visible) &&
                      (GridViewContact.SelectedItems != null)))
            {
                // Mode GridView
                return GridViewContact.SelectedItems.Count;
            }
            return 0;
        }

        /// <summary>
        /// Counts all rows in the visible view, not only the selected ones. It uses the same
        /// visibility and SelectedItems guards as the method above and returns 0 when neither view
        /// is visible.
        /// </summary>
        private int HowElementIsVisible()
        {
            if (((ListViewContact.Visibility == Visibility.Visible) &&
                 (ListViewContact.SelectedItems != null)))
            {
                // Mode ListView
                return ListViewContact.Items.Count;
            }
            else if (((GridViewContact.Visibility == Visibility.Visible) &&
                      (GridViewContact.SelectedItems != null)))
            {
                // Mode GridView
                return GridViewContact.Items.Count;
            }
            return 0;
        }

        /// <summary>
        /// Returns the ids of the selected contacts, trying the grid first when it has a selection.
        /// Rows that resolve to no graphic contact, or to one without an underlying contact, are
        /// left out, so the list can be shorter than the selection.
        /// </summary>
        private List<string> GetElementsSelected()
        {
            List<string> Ischtsn = new List<string>();

            if (((ListViewContact.Visibility == Visibility.Visible) &&
                     (ListViewContact.SelectedItems != null))
                     ||
                    ((GridViewContact.Visibility == Visibility.Visible) &&
                     (GridViewContact.SelectedItems != null)))
            {
                if ((GridViewContact.Visibility == Visibility.Visible) &&
                     (GridViewContact.SelectedItems != null)&&
                     (GridViewContact.SelectedItems.Count != 0))
                {
                    // Mode GridView
                    foreach (DataRowView selectItem in GridViewContact.SelectedItems)
                    {
                        if (selectItem != null)
                        {
                            string keyValue = selectItem.Row.ItemArray.GetValue(0) as string;
                            // A grid row's key comes from its first column and is kept only when
                            // that value is a string present in HasTab.
                            if (selectItem.Row.ItemArray.GetValue(0) is string)
                            {
                                IGraphicContact graphicContact =
                                    HasTab[keyValue] as IGraphicContact;
                                if (graphicContact != null &&
                                    graphicContact.WContact != null)
                                {
                                    IIWContact wContact = graphicContact.WContact;

                                    // This list contains only the IWContact Selected
                                    Ischtsn.Add(keyValue);
                                }
                            }
                        }
                    }
                }
                else if (((ListViewContact.Visibility == Visibility.Visible) &&
                          (ListViewContact.SelectedItems != null)))
                {
                    // Mode ListView
                    foreach (IGraphicContact selectItem in ListViewContact.SelectedItems)
                    {
                        // List items give their Id directly. Example: three selected items where
                        // one has no underlying contact return two ids.
                        if (selectItem != null && selectItem.WContact != null)
                        {
                            IIWContact wContact = selectItem.WContact;
                            // This list contains only the IWContact Selected
                            Ischtsn.Add(selectItem.Id);
                        }
                    }
                }
            }
            return Ischtsn;
        }

        /// <summary>
        /// Returns the single selected contact, or null when zero or several rows are selected, or
        /// when the row cannot be mapped to a graphic contact.
        /// </summary>
        private IIWContact GetElementSelected()
        {
            // The list is tried first; the grid is checked only when the list is not visible or
            // has no single selection.
            if ((ListViewContact.Visibility == Visibility.Visible) &&
                (ListViewContact.SelectedItem != null) &&
                (ListViewContact.SelectedItems.Count == 1))
            {
                // Mode ListView
                if (ListViewContact.SelectedItem != null)
                {
                    IGraphicContact graphicContact =
                        ListViewContact.SelectedItem as IGraphicContact;
                    if (graphicContact == null)
                    {
                        return null;
                    }

                    return graphicContact.WContact;
                }
            }
            else if (((GridViewContact.Visibility == Visibility.Visible) &&
                      (GridViewContact.SelectedItem != null)) &&
                      (GridViewContact.SelectedItems.Count == 1))
            {
                // Mode GridView
                DataRowView selectItem = GridViewContact.SelectedItem as DataRowView;
                if (selectItem != null)
                {
                    // The grid path maps the row's first-column string key through HasTab, the
                    // same lookup used by the delete and multi-select code.
                    object keyValue = selectItem.Row.ItemArray.GetValue(0);

                    if (keyValue is string)
                    {
                        IGraphicContact graphicContact =
                            HasTab[(string)keyValue] as IGraphicContact;
                        if (graphicContact == null)
                        {
                            return null;
                        }

                        return graphicContact.WContact;
                    }
                }
            }

            return null;
        }
    

        /// <summary>
        /// The mouse and keyboard preview handlers both rebuild the menu before the split button
        /// opens it, so its entries match the current selection.
        /// </summary>
        private void SplitButtonMoreAction_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoadListSplitButtonMoreActionMenu(sender);
        }

        private void splitButtonMoreAction_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoadListSplitButtonMoreActionMenu(sender);
        }
        /// <summary>
        /// Builds the "more action" menu for the single selected contact. In list mode it is built
        /// locally at once. In grid mode a request is sent to the Model, and the cleared menu, its
        /// button and the contact are remembered.
        /// </summary>
        private void LoadListSplitButtonMoreActionMenu(object sender)
        {
            SplitButton splitButton = sender as SplitButton;
            if (splitButton == null)
            {
                return;
            }
            // With no single selection there is no contact to act on, and the menu is left as it
            // was.
            IIWContact wContact = GetElementSelected();
            if (wContact == null)
            {
                return;
            }

            // HasTab is indexed here by the contact's Id; a contact with no graphic entry builds
            // no menu.
            IGraphicContact graphicContact= HasTab[wContact.Id] as IGraphicContact;
            if (graphicContact != null)
            {
                // A visible list with a selected item builds the menu immediately from the graphic
                // contact.
                if ((ListViewContact != null) &&
                    (ListViewContact.Visibility == Visibility.Visible) &&
                    (ListViewContact.SelectedItem != null))
                {
            // load the menu
                    LoadSplitButtonMoreActionMenu(splitButton, graphicContact);
                    return;
                }
                else
                {
                    // Historic part of the request: the action and the source contact
                    Dictionary<string, object> historicMessage = new Dictionary<string, object>()
                    {
                        {"HistoricMessage", "LoadContextMenuMoreActionGrid"},
                        {"FromContactId", wContact.Id}
                    };

                    // We use a dictionary as message to transfer the different information
                    Dictionary<string, object> message = new Dictionary<string, object>()
                    {
                        {"ActionMessage", RequestType.LoadContextMenuMoreActionGrid},
                        {"ContactIdToUpdate", wContact.Id},
                        {"HistoricMessage", historicMessage},
                    };


                    // In grid mode, the contact's attributes are requested with a message naming
                    // the LoadContextMenuMoreActionGrid action and the contact id, plus a historic
                    // part carrying the same action and source id.
                    if (Model != null && graphicContact != null)
                    {
                        Model.GetContactAttributesWithWatch(graphicContact.WContact, message);
                    }

            // clean old
            if (splitButton.ContextMenu != null)
            {
                        // The request is sent before the menu is cleared. The menu, its placement
                        // on the split button and the contact are then stored in
                        // contextMenuSelected, with MoreActionMenu set to true.
                        splitButton.ContextMenu.Items.Clear();
                        splitButton.ContextMenu.Closed +=
                            ContextMenu_Closed;
                // remember the context menu being loaded
                contextMenuSelected = new ContextMenuSelected();
                if (contextMenuSelected != null)
                {
                            contextMenuSelected.contextMenu = splitButton.ContextMenu;
                            contextMenuSelected.contextMenu.PlacementTarget = splitButton;
                            contextMenuSelected.graphicContact = graphicContact;
                            contextMenuSelected.MoreActionMenu = true;
                }
            }
        }
            }
        }

        /// <summary>
        /// Builds the "more action" menu for a split button placed inside a grid row. The row comes
        /// from the button's DataContext, and its first-column string key is resolved through
        /// HasTab.
        /// </summary>
        private void LoadGridSplitButtonMoreActionMenu(object sender)
        {
            SplitButton splitButton = sender as SplitButton;
            if (splitButton != null)
            {
                DataRowView dataRow = splitButton.DataContext as DataRowView;
                // Rows without a DataRowView context, or whose first column is not a string, leave
                // the menu untouched.
                if (dataRow != null && dataRow.Row != null && dataRow.Row.ItemArray != null)
                {
                    object keyValue = dataRow.Row.ItemArray.GetValue(0);
                    if (keyValue is string)
                    {
                        IGraphicContact graphicContact =
                            HasTab[(string)keyValue] as IGraphicContact;
                        if (graphicContact != null && graphicContact.WContact != null)
                        {
                            LoadSplitButtonMoreActionMenu(splitButton, graphicContact);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the graphic contact for a row key and returns null for an unknown key. The
        /// ContainsKey guard keeps the lookup from depending on how the indexer treats missing
        /// keys.
        /// </summary>
        public IGraphicContact GetGraphicContactToRow(string Id)
        {
            if (HasTab.ContainsKey(Id))
            {
                return HasTab[Id] as IGraphicContact;
            }
            return null;
        }

        /// <summary>
        /// Refills a split button's context menu. Media actions come first, then a separator, then
        /// the merge and undo-merge entries, each gated by task options and by the contact's data.
        /// </summary>
        private void LoadSplitButtonMoreActionMenu(SplitButton splitButton, IGraphicContact graphicContact)
        {
            // clear old sub menu
            if (splitButton == null || splitButton.ContextMenu == null || splitButton.ContextMenu.Items == null)
            {
                return;
            }
            splitButton.ContextMenu.Items.Clear();

            #region generate options from the main branch
            // A voice call item needs a phone number, the voice task enabled and the call action
            // visible. The SMS item below uses the same phone number test with its own task and
            // visibility.
            if (graphicContact != null && graphicContact.PhoneNumber != null && ContactsOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"] &&
                CanMakeCallVoice == Visibility.Visible)
            {
                GenerateContextMenuFor(eMedia.PhoneCall, splitButton.ContextMenu, graphicContact,
                                           LabelMenuItemCall, "Contact.Images.Media.Voice");
            }
            if (graphicContact != null && graphicContact.PhoneNumber != null && ContactsOptions.Default.Task["InteractionWorkspace.SMS.canCreate"] &&
                CanMakeCallSms == Visibility.Visible)
            {
                GenerateContextMenuFor(eMedia.Sms, splitButton.ContextMenu, graphicContact,
                                           LabelMenuItemNewSms, "Contact.Images.Media.SMS");
            }

            // The new e-mail item appears only when the contact has an e-mail address and the
            // e-mail action is visible.
            if (graphicContact != null && graphicContact.EmailAddress != null &&
                CanMakeNewEmail == Visibility.Visible && CanMakeNewEmail == Visibility.Visible)
            {
                GenerateContextMenuFor(eMedia.Email, splitButton.ContextMenu, graphicContact,
                                           LabelMenuItemNewEmail, "Contact.Images.Media.Email");
            }
            #endregion generate options from the main branch
            // ajout d'un separateur
            if (!splitButton.ContextMenu.Items.IsEmpty)
            {
                // The separator is added only when at least one media item was added above and a
                // merge option follows. Example: phone call allowed, SMS denied and merge allowed
                // gives Call, separator, Merge.
                if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMergeContact"] ||
                    ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUndoMergeContact"])
                {
                    splitButton.ContextMenu.Items.Add(new Separator());
                }
            }

            // option pour pouvoir fusionner le contact
            if (ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canMergeContact"])
            {
                // The merge entry is added whenever the merge task is enabled. Its action carries
                // the graphic contact and no extra parameter.
                splitButton.ContextMenu.Items.Add(CreateMenuItem2(LabelMenuItemMerge,
                                                                     "Contact.Images.Common.Merge",
                                                                     new StructActionContact(
                                                                         ActionMenuContact.MergeContact,
                                                                         graphicContact, null)));
            }

            // test de l'activation d'un options pour defusionner un contact si il a deja fusionné
            if (ContactsOptions.Default != null &&
                ContactsOptions.Default.Task["InteractionWorkspace.Contacts.canUndoMergeContact"] && graphicContact != null && graphicContact.WContact != null)
            {
                // A contact counts as already merged when its MergeId is not empty. The undo-merge
                // entry is still shown for other contacts, but disabled.
                bool bIsMerged = !string.IsNullOrEmpty(graphicContact.WContact.MergeId);
                MenuItem menuItem = CreateMenuItem2(LabelMenuItemUndoMerge,
                                                       "Contact.Images.Common.Merge.Undo",
                                                       new StructActionContact(
                                                           ActionMenuContact.UndoMergeContact,
                                                           graphicContact, null));
                if (menuItem != null)
                {
                    menuItem.IsEnabled = bIsMerged;
                }
                splitButton.ContextMenu.Items.Add(menuItem);
            }
        }

        // Advanced Search 

        /// <summary>
        /// Load list of attribute Criteria
        /// </summary>
        /// <param name="sender">contrainer</param>
        private void SplitButtonAddConditionAdvanced_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The mouse and key preview handlers both rebuild the condition list before the split
            // button opens its menu.
            LoadSplitButtonAddConditionAdvanced(sender, TypeMenuCondition.SplitButton);
        }

        private void SplitButtonAddConditionAdvanced_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoadSplitButtonAddConditionAdvanced(sender, TypeMenuCondition.SplitButton);
        }

        /// <summary>
        /// Load list of attribute Criteria
        /// </summary>
        /// <param name="sender">Contrainer</param>
        /// <param name="typeMenuCondition">Type menu</param>
        private void LoadSplitButtonAddConditionAdvanced(object sender, TypeMenuCondition typeMenuCondition)
        {
            // Only the SplitButton menu type builds anything. For other types the method returns
            // without changing any menu.
            if (typeMenuCondition == TypeMenuCondition.SplitButton)
            {
                SplitButton splitButton = sender as SplitButton;
                if (splitButton != null && splitButton.ContextMenu != null &&
                    splitButton.ContextMenu.Items != null)
                {
                    splitButton.ContextMenu.Items.Clear();
                    // The menu is cleared first. If the Model, its attributes or an observable
                    // condition list is missing, it stays empty.
                    if (Model != null && Model.GetContactAttributes() != null)
                    {
                        IContactAttributeField[] LColumns = Model.GetContactAttributes().GetValidDirectorySearchAttributes();
                        ObservableCollection<IAdvancedSearchContact> observableCollection =
                            ListConditionToSearch as ObservableCollection<IAdvancedSearchContact>;
                        if (observableCollection != null && LColumns != null)
                        {
                            foreach (IContactAttributeField i in LColumns)
                            {
                                // One item is added per valid directory search attribute, labelled
                                // with its display name. The field name and display name are kept
                                // in the item's data for the click handler.
                                splitButton.ContextMenu.Items.Add(CreateMenuItemCriteriaAction(i.DisplayName, null, new StructActionMenuCondition(ActionMenuContact.Condition, i.FieldName, i.DisplayName)));
                            }
                        }
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Creates a menu item whose DataContext carries the action structure. The click handler
        /// reads that structure back to know which criterion was chosen.
        /// </summary>
        private MenuItem CreateMenuItemCriteriaAction(string HeaderDisplay, string UriImage, object sActionContact)
        {
            IWMenuItem menuItem = new IWMenuItem { Header = HeaderDisplay };

            // An icon is added only when an image URI is given; the shown callers pass null, so
            // their items have no icon.
            if (UriImage != null)
            {
                // Load the image file and construct the menu item
                BitmapImage bitmapImage = new BitmapImage(new Uri(UriImage));
                Image image = new Image { Height = 16, Width = 16, Stretch = Stretch.UniformToFill };
                if (bitmapImage != null && bitmapImage.CanFreeze)
                {
                    // Freezing the bitmap makes it read-only, which lets WPF share it across
                    // threads and skip change tracking.
                    bitmapImage.Freeze();
                }
                image.Source = bitmapImage;
                menuItem.Icon = image;
            }
            menuItem.DataContext = sActionContact;
            menuItem.Click += OnClickContextMenuCriteriaAction;

            return menuItem;
        }

        /// <summary>
        /// Consumes a one-shot focus request. When a combo box or text box whose name equals
        /// PutFocusToControl is loaded, it gets keyboard focus and the request is cleared, so only
        /// the first matching control takes focus.
        /// </summary>
        void Control_Loaded(Object sender, RoutedEventArgs e)
        {
            if (sender is ComboBox)
            {
                var comboBox = (ComboBox) sender;
                if ((PutFocusToControl != null) && (comboBox.Name == PutFocusToControl))
                {
                    Keyboard.Focus(comboBox);
                    PutFocusToControl = null;
                }
            }
            else if (sender is TextBox)
            {
                var textBox = (TextBox) sender;
                if ((PutFocusToControl != null) && (textBox.Name == PutFocusToControl))
                {
                    Keyboard.Focus(textBox);
                    PutFocusToControl = null;
                }
            }
        }

        /// <summary>
        /// Adds a new advanced search row for the chosen criterion. It then asks for focus on the
        /// row's control once that control loads.
        /// </summary>
        private void OnClickContextMenuCriteriaAction(object sender, RoutedEventArgs args)
		{
            MenuItem menuItem = sender as MenuItem;

            if (menuItem != null)
            {
                var sacVl = Model.GetContactAttributes().GetValidDirectoryDisplayedColumns();
                var sacVa = Model.GetContactAttributes().GetValidDirectorySearchAttributes();
                var sacVas = Model.GetContactAttributes().GetValidDirectorySearchTypes();
                
                StructActionMenuCondition sactionContact = menuItem.DataContext as StructActionMenuCondition;
                IContactAttributeField item = null;

                // The criterion is matched by field name against the valid search attributes. If
                // nothing matches, item stays null and the condition selector is started with no
                // current value.
                foreach (IContactAttributeField i in sacVa)
                {
                    if (sactionContact != null && i != null && i.FieldName == sactionContact.conditionId)
                    {
                        item = i;
                        break;
                    }
                }

                // Each row pairs a condition selector, started on the chosen attribute with all
                // valid attributes as choices, with an input-type selector, and starts with empty
                // text.
                var advancedSearch = new AdvancedSearchContact();
                var condition = new SelectorListString();
                condition.Init(item, sacVa);
                var inputType = new SelectorListString();

                // Without search types, no row is added and no focus request is made.
                if (sacVas != null)
                {
                    // The input type defaults to the first valid search type.
                    inputType.Init(sacVas[0], sacVas);
                    advancedSearch.Init(condition, inputType, "");

                    if (_ConditionToSearchValueList != null)
                    {
                        _ConditionToSearchValueList.Add(advancedSearch);
                    }
                    
                    // The row list is refreshed before the focus request is set. Control_Loaded
                    // can then match the request when the new row's control loads.
                    UpdateAdvancedSearchContact();
                    PutFocusToControl = ControlContactDirectory.SearchAdvancedToList;
                }
            }
		}

        private void ComboBoxCondition_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoadSplitButtonAddConditionAdvanced(sender, TypeMenuCondition.ComboBox);
        }

        private void ComboBoxCondition_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoadSplitButtonAddConditionAdvanced(sender, TypeMenuCondition.ComboBox);
        }

        
    }
}

/*
 * Lets the contact directory view react to messages on the shared view channel. Each message is a
 * GenericEvent with a source, a session context, a target component, a subroom id and a list of
 * named actions whose parameters are object arrays. ActionEventHandler first moves itself onto the
 * UI thread, then filters each event and sends each action by name to list edit, selection, merge,
 * focus and menu helpers. Merge actions publish follow-up events on the same channel. MustBeSelect
 * picks the selection after a create or delete, and the last two methods build context menu
 * labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel; 
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Contacts.Events;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public partial class ContactDirectoryView : UserControl,IContactDirectoryView, IView, INotifyPropertyChanged, ISubRoom, IMin
    {
        /// <summary>
        /// Handles every event on the shared view channel. The body is three separate passes over
        /// the same event: a global connection pass with no session filter, a session-filtered
        /// connection pass, and a per-subroom pass that also accepts contact deletions and updates
        /// from any session.
        /// </summary>
        public void ActionEventHandler(object EventObject)
        {
                         
            // With no Application, as during shutdown, there is no dispatcher to marshal to, so
            // the event is dropped.
            if (Application.Current == null)
            {return;}

            // On the UI thread CheckAccess is true and the event is handled directly. With no
            // dispatcher the test is skipped, and the handler runs on the calling thread.
            if ((Application.Current.Dispatcher != null) &&
                (!Application.Current.Dispatcher.CheckAccess()))
            {
                // Handlers run on a background thread are re-queued onto the UI thread at Send
                // priority, the highest, so the controls below are only touched from the
                // dispatcher thread; the early return keeps the rest of this call from running
                // twice.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ActionEventHandlerDelegate(ActionEventHandler), EventObject);
                return;
            }

            // Anything that is not a GenericEvent skips all three passes and has no effect.
            GenericEvent genericEvent = EventObject as GenericEvent;
            // This session id is compared with the event's SourceId and Context in the second and
            // third passes; the first pass ignores it.
            string sessionId = GestDictionnary.GetContextId(Context);            
            if (genericEvent != null)
            {
                // Events from "ContactHandling" are applied whatever their Context or Target, so
                // every open directory view follows the same connection state.
                if (genericEvent.SourceId == "ContactHandling")
                {
                    foreach (GenericAction sourceAction in genericEvent.Action)
                    {
                        GenericAction genAction = sourceAction as GenericAction;
                        if (genAction != null)
                        {
                            // A non-string Action becomes null and matches no case. Parameters
                            // that are not an object array become null, which the UCSConnection
                            // test rejects.
                            string action = genAction.Action as String;
                            object[] parameterList = genAction.Parameters as object[];
                            switch (action)
                            {
                                case "UCSConnection":
                                    // Only a single bool parameter is accepted; any other shape
                                    // leaves isOpenedProtocol unchanged and ManageUCSConnectionOn
                                    // is not called.
                                    if (parameterList != null && parameterList.Length == 1 && parameterList[0] is bool)
                                    {
                                        isOpenedProtocol = (bool)parameterList[0];
                                        ManageUCSConnectionOn();
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }// end if GenericEvent

            // The passes are independent, so one event can act in more than one of them. For
            // example, a "ContactHandling" event with a null Context also enters this pass, though
            // only "UCSConnectionOn" is handled here.
            if (genericEvent != null)
            {
                // A null Context counts as a broadcast, so an event without a context reaches
                // every session's directory.
                if ((genericEvent.SourceId == sessionId) || ((genericEvent.Context == sessionId) || (genericEvent.Context == null)))
                {
                    // A null Target is accepted like "ContactDirectory", so untargeted events in
                    // this session reach the directory.
                    if ((genericEvent.Target == "ContactDirectory") || (genericEvent.Target == null))
                    {
                        foreach (GenericAction sourceAction in genericEvent.Action)
                        {
                            GenericAction genAction = sourceAction as GenericAction;
                            if (genAction != null)
                            {
                                string action = genAction.Action as String;
                                object[] parameterList = genAction.Parameters as object[];
                                // An action without a name is skipped, and the loop goes on with
                                // the next one.
                                if (action != null)
                                {
                                

                                switch (action)
                                {                                   
                                    // Has the same effect as "UCSConnection" in the first pass,
                                    // but only for this session or for events with no Context.
                                    case "UCSConnectionOn":
                                        if (parameterList == null)
                                        {
                                           // Returning here leaves the whole handler, so any later
                                           // actions in the same event, and the third pass, are
                                           // skipped for this event.
                                           return; 
                                        }                                    
				  // A non-null list of any other shape is ignored, and processing goes on with the
				  // next action, unlike the null list above.
				  if(parameterList.Length == 1 && parameterList[0] is bool)
				  {
                                            isOpenedProtocol = (bool)parameterList[0];
                                            ManageUCSConnectionOn();
                                        }
	                                   break;
                                    default:
                                        break;
                                }
                             }
                            }
                        }
                    }
                }
            }// end if GenericEvent

            // The third pass reads every action again, including those the earlier passes handled.
            // The session and target tests are made per action below, because "ObjectDeleted" and
            // "ObjectUpdated" bypass them.
            if (genericEvent != null)
            {
                foreach (GenericAction sourceAction in genericEvent.Action)
                {
                    GenericAction genAction = sourceAction as GenericAction;
                    if (genericEvent != null)
                    {
                        if (genAction != null)
                        {
                            string action = genAction.Action as String;
                            object[] parameterList = genAction.Parameters as object[];
                            if (action != null)
                            {
                                // Actions other than "ObjectDeleted" and "ObjectUpdated" must come
                                // from this session and also address this SubRoom. Those two pass
                                // with no session or target check, so every directory keeps its
                                // list in step with changes made elsewhere.
                                if ((((genericEvent.SourceId == sessionId) || (genericEvent.Context == sessionId)) && 
                                      ((genericEvent.Target == "ContactDirectory") || (genericEvent.Target == null)) && 
                                      (genericEvent.TargetId == SubRoom)) || 
                                    (action == "ObjectDeleted") || (action == "ObjectUpdated"))
                                {
                                    #region switch action
                                    // Example: an "ObjectUpdated" from another session, addressed
                                    // to another subroom, is still applied here, while a
                                    // "HideButton" in that same event is skipped.
                                    switch (action)
                                    {
                                        // Placing default first does not change matching; unknown
                                        // names still fall to it and do nothing.
                                        default:
                                            break;
                                        case "HideButton":
                                            {
                                                // A null parameter list returns from the whole
                                                // handler rather than breaking, so later actions in
                                                // the event are not processed.
                                                if (parameterList == null)
                                                { return; }

                                                // The index advances in both branches, so every
                                                // entry is visited exactly once. Entries are control
                                                // names looked up with FindName; non-strings and
                                                // unknown names are skipped.
                                                for (int i = 0; i < parameterList.Length; )
                                                {
                                                    if (parameterList[i] != null && parameterList[i] is String)
                                                    {
                                                        // FindName searches this view's name scope, so only
                                                        // elements registered there by name can be hidden.
                                                        UIElement btn = this.FindName((string)parameterList[i++]) as UIElement;
                                                        if (btn != null)
                                                        {
                                                            // Hidden keeps the button's layout space, unlike
                                                            // Collapsed, and disabling it also blocks keyboard
                                                            // activation.
                                                            btn.Visibility = Visibility.Hidden;
                                                            btn.IsEnabled = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        i++;
                                                    }
                                                }
                                            }
                                            break;
                                        case "ShowButton":
                                            {
                                                if (parameterList == null)
                                                { return; }
                                                for (int i = 0; i < parameterList.Length; i++)
                                                {
                                                    // Unlike HideButton, this action takes the UIElement
                                                    // instances themselves, not their names.
                                                    if (parameterList[i] is UIElement)
                                                    {
                                                        ((UIElement)parameterList[i]).Visibility = Visibility.Visible;
                                                        ((UIElement)parameterList[i]).IsEnabled = true;
                                                    }

                                                }
                                            }
                                            break;
                                        case "MergingWith":
                                            {
                                                // Any other length, or a null list, leaves the mode
                                                // and the contact unchanged, and processing goes on
                                                // with the next action.
                                                if ((parameterList != null) && (parameterList.Length == 1))
                                                {
                                                    IGraphicContact graphContactToMerge = parameterList[0] as IGraphicContact;
                                                    if (graphContactToMerge == null)
                                                    {return;}
                                                    // Entering merge mode before WContactForMerging is
                                                    // set means the mode change is always seen first; a
                                                    // non-graphic contact returns without changing the
                                                    // mode.
                                                    ModeContactDirectoryView = ModeContactDirectory.ModeContactDirectoryViewMerge;
                                                    WContactForMerging = graphContactToMerge.WContact;                                                    
                                                }
                                            }
                                            break;
                                        case "MergingThis":
                                            {   
                                                // Other lengths are ignored, and an entry that is
                                                // not a string reaches Init as null.
                                                if ((parameterList != null) && (parameterList.Length == 2))
                                                {
                                                    // Takes exactly two strings, in the same order as
                                                    // ProcessMergingThis passes them to Init.
                                                    ModeContactDirectoryView = ModeContactDirectory.ModeContactDirectoryViewMergeInteraction;
                                                    // A new object replaces any earlier one, so only the
                                                    // latest interaction to merge is kept.
                                                    InteractionIdToMerge = new InteractionToMerge();
                                                    InteractionIdToMerge.Init(parameterList[0] as string, parameterList[1] as string); 
                                                }
                                            }
                                            break;
                                        case "SelectedThisContact":
                                            if ((parameterList != null) && (parameterList.Length == 1))
                                            {
                                                // A non-string parameter passes null, the value
                                                // MustBeSelect uses when no entry should stay
                                                // selected.
                                                string contactIdToBeSelected = parameterList[0] as string;
                                                SelectContactID(contactIdToBeSelected);
                                            }
                                            break;

                                        case "GenericCommand":
                                            {
                                                //The main role in this code is to set focus to the quick search
                                                if (parameterList == null || parameterList.Length < 1)
                                                { break; }
                                                else
                                                {
                                                    string key = "";
                                                    // A first parameter that is not a string-keyed
                                                    // dictionary leaves key as the empty string, which
                                                    // the test below also rejects.
                                                    if (parameterList[0] is IDictionary<string, object>)
                                                    {
                                                        // TryGetValue here is an extension that returns the
                                                        // value or null, so a missing "PutFocusTo" key
                                                        // leaves key null and the break below runs.
                                                        key = (parameterList[0] as IDictionary<string, object>).TryGetValue<string, object>("PutFocusTo") as string;
                                                    }

                                                    // "FocusToQuickSearch" is the only focus target
                                                    // handled; any other value ends the action.
                                                    if ((key == null) || (key != "FocusToQuickSearch")) break;

                                                      // Focus alone can set only logical focus when
                                                      // another focus scope is active; Keyboard.Focus also
                                                      // moves the keyboard caret into the quick-search
                                                      // box.
                                                      ValueBasicSearch.Focus();
                                                      Keyboard.Focus(ValueBasicSearch);                                                                                                   
                                                }
                                                break;
                                            }

                                        case "ProcessMerging":
                                            {
                                                // A merge needs a selected row in whichever list is
                                                // visible, plus five parameters: two contacts, two
                                                // strings, and a fifth that is passed to
                                                // CloseMergeDialog.
                                                if ((((ListViewContact.Visibility == Visibility.Visible) && (ListViewContact.SelectedItem != null)) ||
                                                        ((GridViewContact.Visibility == Visibility.Visible) && (GridViewContact.SelectedItem != null))) &&
                                                        (parameterList != null) && (parameterList.Length == 5) &&
                                                        (parameterList[0] is IIWContact) && (parameterList[1] is IIWContact) &&
                                                        (parameterList[2] is string) && (parameterList[3] is string))
                                                {
                                                    // The selected contact only has to exist; the merge
                                                    // itself uses the two contacts passed as parameters.
                                                    IIWContact wContactThis = GetElementSelected();

                                                    if (wContactThis != null)
                                                        if (Model.MergeContacts(parameterList[0] as IIWContact,
                                                                                parameterList[1] as IIWContact,
                                                                                parameterList[2] as string,
                                                                                parameterList[3] as string))
                                                            CloseMergeDialog(parameterList[4] as string);
                                                }
                                            }
                                            break;

                                        case "ProcessMergingThis":
                                            {
                                                // Only the visible list's selection is checked. The
                                                // parameters themselves are not checked, so
                                                // parameterList is assumed to hold at least two
                                                // entries.
                                                if (((ListViewContact.Visibility == Visibility.Visible) && (ListViewContact.SelectedItem != null)) ||
                                                        ((GridViewContact.Visibility == Visibility.Visible) && (GridViewContact.SelectedItem != null)))
                                                {
                                                    IIWContact wContactThis = GetElementSelected();

                                                    if (wContactThis != null)
                                                    {
                                                        // Unlike "MergingThis", this case replaces the merge
                                                        // target without changing the view's mode.
                                                        InteractionIdToMerge = new InteractionToMerge();
                                                        InteractionIdToMerge.Init(parameterList[0] as string,parameterList[1] as string);

                                                        // The two ids are read back from the object that
                                                        // Init has just filled, not taken from the
                                                        // parameters directly.
                                                        if (Model.MergeThisInteraction(
                                                            InteractionIdToMerge.InteractionIdToMerge,
                                                            InteractionIdToMerge.ContactIdBeforeMerge,
                                                            wContactThis))
                                                        {
                                                            // The third parameter is optional; when present, its
                                                            // interaction is moved to the newly chosen contact.
                                                            if (parameterList.Length > 2)
                                                            {
                                                                IInteraction interactionDeleted =
                                                                    parameterList[2] as IInteraction;

                                                                // A third entry that is not an interaction is
                                                                // skipped, and the dialog still closes below.
                                                                if (interactionDeleted != null)
                                                                {
                                                                    SetBundleContactId(interactionDeleted,
                                                                                       wContactThis.Id);
                                                                }
                                                            }
                                                            // The assign-contact search is then hidden in the
                                                            // container, and the assign button in
                                                            // ContactInformation is re-enabled. Both are
                                                            // published with this view's SourceId swapped, as
                                                            // the receivers expect.
                                                            CloseMergeDialog(SubRoom);

                                                            bool isToUPEnabled = false;

                                                            GenericViewEvent aggregatorSelection =
                                                                this.aggregator.GetEvent<GenericViewEvent>();
                                                            aggregatorSelection.Publish(new GenericEvent
                                                            {
                                                                SourceId = "ContactInformation",
                                                                Target = "ContainerView",
                                                                Context = sessionId,
                                                                TargetId = subRoom,
                                                                Action = new[]
                                                                {
                                                                    new GenericAction
                                                                    {
                                                                        Action =
                                                                            "ShowAssignContactSearch",
                                                                        Parameters = new object[]
                                                                        {
                                                                            isToUPEnabled
                                                                        }
                                                                    }
                                                                }
                                                            });

                                                            bool enable = true;

                                                            GenericViewEvent aggregatorUserProperties =
                                                                this.aggregator.GetEvent<GenericViewEvent>();
                                                            aggregatorUserProperties.Publish(new GenericEvent
                                                            {
                                                                SourceId = "ContactDirectory",
                                                                Target = "ContactInformation",
                                                                Context = sessionId,
                                                                TargetId = subRoom,
                                                                Action = new[]
                                                                {
                                                                    new GenericAction
                                                                    {
                                                                        Action = 
                                                                            "EnableAssignContactSearchButton",
                                                                        Parameters = new object[]
                                                                        {
                                                                            enable
                                                                        }
                                                                    }
                                                                }
                                                            });
                                                        }
                                                    }
                                                }
                                            }
                                            break;

                                        case "CreateUCSInteraction":
                                            {
                                                    // Links the given interaction to the selected
                                                    // contact through the "ContactCreateUCSInteraction"
                                                    // command chain, and then closes the merge dialog in
                                                    // the same way as ProcessMergingThis.
                                                    if ((parameterList == null) || parameterList.Length < 1)
                                                    { break; }

                                                    // A first parameter that is not an interaction
                                                    // becomes null and ends the case at the test below,
                                                    // as does having no selected contact.
                                                    IInteraction interactionToAssociate = parameterList[0] as IInteraction;
                                                    IIWContact wContact = GetElementSelected();

                                                    if ((wContact == null) || (interactionToAssociate == null))
                                                    {break;}

                                                    // Stays null unless the chain writes a string under
                                                    // "InteractionUCSId".
                                                    string interactionUCSGeneratedId = null;
                                                    bool bIsEntrUcsInteractionCurrent = false;
                                                    // A non-null EntrepriseInteractionCurrent means the
                                                    // chain must return a contact-server id; without
                                                    // that id the link is abandoned below.
                                                    if(interactionToAssociate.EntrepriseInteractionCurrent != null)
                                                        bIsEntrUcsInteractionCurrent = true;                                                        

                                                    IInteractionManager interactionManager =
                                                        container.Resolve<IInteractionManager>();

							// The chain gets a copy of the view context, so the keys added here
							// and the "InteractionUCSId" it writes back never reach the shared
							// Context.
							Dictionary<string, object> context = new Dictionary<string, object>(this.Context as IDictionary<string, object>);
							// The view context must not already hold "ContactId" or
							// "InteractionToCreate", because Dictionary.Add throws on an existing
							// key.
							context.Add("ContactId", wContact.Id);

							context.Add("InteractionToCreate", interactionToAssociate); 
						      
                                                     // The command manager is resolved from the
                                                     // container, and the chain is looked up by name, on
                                                     // every call.
                                                     IChainOfCommand chainOfCommand =
                                                        container.Resolve<ICommandManager>()
                                                                 .GetChainOfCommandByName("ContactCreateUCSInteraction");
                                                    // This if governs only the Execute call after the
                                                    // blank line. The result test below runs either way,
                                                    // so a chain that is not found is logged as a
                                                    // failure.
                                                    if (chainOfCommand != null)

                                                    chainOfCommand.Execute(context);

                                                    // The chain reports its result only by adding
                                                    // "InteractionUCSId" to the context; a missing key
                                                    // is logged as a failure.
                                                    if (context.ContainsKey("InteractionUCSId") == false)
                                                    {
                                                        log.Error("ContactCreateUCSInteraction failed");
                                                    }
                                                    else
                                                    {
                                                        object obj = null;
                                                        // ContainsKey has already succeeded, so this only
                                                        // fetches the value; a value that is not a string
                                                        // leaves the id null.
                                                        if (context.TryGetValue("InteractionUCSId", out obj))
                                                        {
                                                            interactionUCSGeneratedId = obj as string; 
                                                        }
                                                    }

						// When no id is required, the interaction is still linked even though
						// creation failed.
						if(bIsEntrUcsInteractionCurrent && String.IsNullOrEmpty (interactionUCSGeneratedId))
						{
							break;
						}     

                                                    // The interaction is linked to the selected contact
                                                    // before the dialog closes and the two follow-up
                                                    // events are published.
                                                    SetBundleContactId(interactionToAssociate, wContact.Id);
                                                    CloseMergeDialog(SubRoom);

                                                    bool isToUPEnabled = false;

                                                    GenericViewEvent aggregatorSelection =
                                                        this.aggregator.GetEvent<GenericViewEvent>();
                                                    aggregatorSelection.Publish(new GenericEvent
                                                    {
                                                        SourceId = "ContactInformation",
                                                        Target = "ContainerView",
                                                        Context = sessionId,
                                                        TargetId = subRoom,
                                                        Action = new[]
                                                                     {
                                                                         new GenericAction
                                                                             {
                                                                                 Action =
                                                                                     "ShowAssignContactSearch",
                                                                                 Parameters = new object[]
                                                                                                  {
                                                                                                      isToUPEnabled
                                                                                                  }
                                                                             }
                                                                     }
                                                    });

                                                    bool enable = true;

                                                    GenericViewEvent aggregatorUserProperties =
                                                        this.aggregator.GetEvent<GenericViewEvent>();
                                                    aggregatorUserProperties.Publish(new GenericEvent
                                                    {
                                                        SourceId = "ContactDirectory",
                                                        Target = "ContactInformation",
                                                        Context = sessionId,
                                                        TargetId = subRoom,
                                                        Action = new[]
                                                                     {
                                                                         new GenericAction
                                                                             {
                                                                                 Action =
                                                                                     "EnableAssignContactSearchButton",
                                                                                 Parameters = new object[]
                                                                                                  {
                                                                                                      enable
                                                                                                  }
                                                                             }
                                                                     }
                                                    });
                                            }
                                            break;

                                        // Accepted and ignored, like "InformationContact" below.
                                        case "InteractionUpdated":
                                        {}break;

                                        case "ContactIdChanged":
                                            {
                                                // Takes the old id, the new id and the contact, and
                                                // requires the event's own Context to match the
                                                // session; a SourceId match alone is not enough
                                                // here. The list entry is renamed before the new id
                                                // is selected.
                                                if ((genericEvent.Context == sessionId) && (parameterList != null) && (parameterList.Length == 3)
                                                    && (parameterList[0] is string)
                                                    && (parameterList[1] is string)
                                                    && (parameterList[2] is IIWContact))
                                                {
                                                    ObjectContactIdChanged(parameterList[0] as string,
                                                        parameterList[1] as string,
                                                        parameterList[2] as IIWContact);
                                                    SelectContactID(parameterList[1] as string);
                                                }
                                            }
                                            break;
                                        case "LoadContextMenuActionForThisContact":
                                        case "LoadContextMenuMoreAction":
                                            // Both action names share this case. Only the first
                                            // parameter, which must be a contact, is used; further
                                            // entries are ignored.
                                            if (parameterList != null && parameterList.Length >= 1 && parameterList[0] is IIWContact)
                                            {
                                                IIWContact wcontact = parameterList[0] as IIWContact;
                                                UpdateContextMenuMoreAction(wcontact);
                                                break;
                                            }
                                            break;
                                        case "LoadDirectoryView":
                                            // Takes the search text and the list or grid mode. The
                                            // text is saved before the mode changes and
                                            // StartSearch runs, so the search uses the new text.
                                            if (parameterList != null && parameterList.Length == 2 && 
                                                 parameterList[1] is ModeSearch)
                                            {
                                                ValueBasicSearch.Text = parameterList[0] as string;
                                                SaveTextSearch();
                                                ModeSearch modeEvent = (ModeSearch)parameterList[1];

                                                // Any ModeSearch value other than ListMode selects
                                                // the grid view.
                                                if (modeEvent == ModeSearch.ListMode)
                                                {
                                                    ModeListView = ModeListView.ListView;
                                                }
                                                else
                                                {
                                                    ModeListView = ModeListView.GridView;
                                                }
                                                StartSearch();
                                                break;
                                            }
                                            break;

                                        case "ObjectCreated":
                                            {
                                                if (parameterList != null)
                                                {
                                                    // The create-contact flag is cleared for any created
                                                    // event, even one whose dictionary lacks the keys
                                                    // below.
                                                    CreateNewContactActived = false;

                                                    // An empty list only clears the create flag.
                                                    if (parameterList.Length >= 1)
                                                    {
                                                        // The first parameter is assumed to be a dictionary;
                                                        // any other type makes the cast null and this lookup
                                                        // throws.
                                                        string contactIdToCreate = (parameterList[0] as IDictionary<string, object>).TryGetValue<string, object>("ContactIdToCreate") as string;
                                                        // The flag is read as text, so a bool stored under
                                                        // "SetFocusOnContact" becomes null and counts as
                                                        // missing, which means the contact is selected.
                                                        string setFocusOnContact = (parameterList[0] as IDictionary<string, object>).TryGetValue<string, object>("SetFocusOnContact") as string;
                                                        IIWContact contactCreated = (parameterList[0] as IDictionary<string, object>).TryGetValue<string, object>("ObjectContactToCreate") as IIWContact;

                                                        // Both the id and the contact object are required;
                                                        // if either is missing, both the list change and the
                                                        // selection are skipped.
                                                        if ((contactIdToCreate != null) && (contactCreated != null))
                                                        {
                                                            ObjectContactCreated(contactIdToCreate, contactCreated);

                                                            // Selection follows the new contact unless
                                                            // "SetFocusOnContact" is present and not "true"; for
                                                            // example "False" skips it, while a missing key
                                                            // selects.
                                                            if ((setFocusOnContact == null) || (setFocusOnContact != null) && (String.Compare(setFocusOnContact, "true", ignoreCase: true) == 0))
                                                                MustBeSelect("ObjectCreated", contactIdToCreate, null);
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                        case "ObjectDeleted":
                                            if (parameterList != null && parameterList.Length >= 1)
                                            {
                                                // As with ObjectCreated, the first parameter is read
                                                // as a dictionary, and missing keys give null.
                                                string contactId = (parameterList[0] as IDictionary<string, object>).TryGetValue<string, object>("ContactIdToDelete") as string;
                                                object HistoricMessage = (parameterList[0] as IDictionary<string, object>).TryGetValue<string, object>("HistoricMessage");
                                                object cfgRequestType = null;
                                                // Without a "HistoricMessage" entry the request type
                                                // stays null, so the test below drops the deletion
                                                // and the list is left untouched.
                                                if (HistoricMessage != null)
                                                {
                                                    // The request type is read from a "HistoricMessage"
                                                    // entry nested inside the outer "HistoricMessage"
                                                    // dictionary.
                                                    cfgRequestType = (HistoricMessage as IDictionary<string, object>).TryGetValue<string, object>("HistoricMessage");
                                                    string fromContactId = (HistoricMessage as IDictionary<string, object>).TryGetValue<string, object>("FromContactId") as string;
                                                    string toContactId = (HistoricMessage as IDictionary<string, object>).TryGetValue<string, object>("ToContactId") as string;
                                                }
                                                // Deletions are applied only when a request type is
                                                // present and is not UpdateSimpleReferenceProperty;
                                                // that type arrives through ObjectUpdated as an id
                                                // change.
                                                if ((contactId != null) && (cfgRequestType != null) && (cfgRequestType is RequestType) && 
                                                    ((RequestType)cfgRequestType != RequestType.UpdateSimpleReferenceProperty))
                                                { 
                                                    // The entry is removed before MustBeSelect counts
                                                    // the visible entries, so the count already leaves
                                                    // out the deleted contact.
                                                    ObjectContactDeleted(contactId);
                                                    MustBeSelect("ObjectDeleted", contactId, null);
                                                }
                                            }
                                            break;
                                        case "ObjectUpdated":
                                            if (parameterList != null && parameterList.Length >= 1)
                                            {
                                                // Both the id and the contact are required, whatever
                                                // the request type.
                                                string contactIdToUpdate = (parameterList[0] as IDictionary<string, object>).TryGetValue<string, object>("ContactIdToUpdate") as string;
                                                IIWContact contactToUpdate = (parameterList[0] as IDictionary<string, object>).TryGetValue<string, object>("ObjectContactToUpdate") as IIWContact;
                                                object HistoricMessage = (parameterList[0] as IDictionary<string, object>).TryGetValue<string, object>("HistoricMessage");
                                                object cfgRequestObjectType = null;
                                                string fromContactId = null;
                                                string toContactId = null;
                                                // Without a "HistoricMessage" entry, the request
                                                // type and both ids stay null, and the plain update
                                                // path below runs.
                                                if (HistoricMessage != null)
                                                {
                                                   cfgRequestObjectType  = (HistoricMessage as IDictionary<string, object>).TryGetValue<string, object>("HistoricMessage");
                                                   fromContactId = (HistoricMessage as IDictionary<string, object>).TryGetValue<string, object>("FromContactId") as string;
                                                   toContactId = (HistoricMessage as IDictionary<string, object>).TryGetValue<string, object>("ToContactId") as string;
                                                }
                                                if ((contactIdToUpdate != null) && (contactToUpdate != null))
                                                {
                                                    // When the request type is
                                                    // UpdateSimpleReferenceProperty, the contact's id
                                                    // changed. The old entry, if shown, is removed, then
                                                    // renamed from fromContactId to toContactId, and the
                                                    // new id is selected.
                                                    if (cfgRequestObjectType != null && cfgRequestObjectType is RequestType && (RequestType)cfgRequestObjectType == RequestType.UpdateSimpleReferenceProperty)
                                                    {
                                                        // An entry that is not an IGraphicContact skips the
                                                        // delete, and the rename still runs.
                                                        IGraphicContact graphicContactToDelete = HasTab[contactIdToUpdate] as IGraphicContact;
                                                        if (graphicContactToDelete != null)
                                                        { 
                                                            ObjectContactDeleted(contactIdToUpdate);
                                                        }
                                                        // The rename uses the ids from the historic message,
                                                        // not contactIdToUpdate, and the menu is then
                                                        // rebuilt for the updated contact.
                                                        ObjectContactIdChanged(fromContactId, toContactId, contactToUpdate);
                                                        UpdateContextMenuMoreAction(contactToUpdate);
                                                        SelectContactID(toContactId);
                                                    }
                                                    else
                                                    { 
                                                        // A plain update refreshes the entry in place;
                                                        // MustBeSelect does nothing for "ObjectUpdated".
                                                        ObjectContactUpdated(contactIdToUpdate, contactToUpdate);
                                                        MustBeSelect("ObjectUpdated", contactIdToUpdate, null);
                                                    }
                                                }
                                            }
                                            break;
                                        // Accepted and ignored, like "InteractionUpdated".
                                        case "InformationContact":
                                            break;
                                        #endregion
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selection after a list change. The third argument is not read.
        /// </summary>
        private void MustBeSelect(string action, string actionToThisContactID, List<string> listContactIDSelectedBefore = null)
        {
            // A created contact is selected whatever the list size; names other than the two
            // handled here change nothing.
            if (action == "ObjectCreated")
            {
                SelectContactID(actionToThisContactID);
            }
            else if (action == "ObjectDeleted")
            {
                // After a deletion, a list left with exactly one visible entry selects that entry;
                // any other count clears the selection.
                int nbTabElementVisible = HowElementIsVisible();
                // Example: three entries with one deleted leave two, so the selection is cleared;
                // two entries with one deleted leave one, which is then selected.
                if (nbTabElementVisible == 1)
                {
                    SelectedFirstElementIfOnceElementExisting();
                }
                else
                {
                    SelectContactID(null);
                }
            }
        }

        /// <summary>
        /// Builds the menu label from the attribute's description and value; a null attribute
        /// yields an empty string.
        /// </summary>
        private string UpdateContextMenuMoreAction(IWContact.IContactAttributeInfo contactAttributInfo)
        {
            if (contactAttributInfo != null)
            {
                string number = null;
                string tooltip = null;
                // A null value leaves number null, so the label is empty even when a description
                // exists; for example, "Home" with no value gives "".
                if (contactAttributInfo.Value != null)
                {
                    number = contactAttributInfo.Value.ToString();
                }
                if ((contactAttributInfo.DisplayNameOfDescription != null) )
                {
                    tooltip = contactAttributInfo.DisplayNameOfDescription;
                }

                // The description is passed on as an object, and FormatMenuCall turns it into
                // text.
                return FormatMenuCall(tooltip, number);
            }
            return "";
        }

        /// <summary>
        /// An entry without a number is left empty; a description alone is never shown. For
        /// example, a description of "Mobile" with the number 5551234 gives "Mobile (5551234)", and
        /// a null description with the same number gives "5551234".
        /// </summary>
        private string FormatMenuCall(object description, string number)
        {
            // This parses as (number != null) == true, a plain null test. An empty string
            // therefore still counts as a number, so "Mobile" with "" gives "Mobile ()".
            if (number != null == true )
            {
                if( description == null)
			{
                return number;
			}
			else
			{
				// ToString is needed because the description is typed as object.
				return  description.ToString() + " (" +  number + ")";
			}
            }
            return "";
        }
    }
}

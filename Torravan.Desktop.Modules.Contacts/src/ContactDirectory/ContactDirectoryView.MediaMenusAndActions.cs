/*
 * Builds and runs the phone, SMS and email actions of the contact directory view, plus its merge,
 * undo-merge and layout menu actions. Button, tooltip and focus events go through AskPrimaryMedia,
 * which can call GetPrimaryMedia: a worker thread fetches the contact's current phone and email
 * data while the UI thread waits with a timeout, and the results rebuild the graphic contact's
 * media. LoadSplitButtonMenu then fills a context menu through GenerateContextMenuFor, which gives
 * each item a StructActionContact as its DataContext. A click on an item reaches
 * OnClickContextMenu, which sends it to ActionToContact (model calls, merge windows, events) or to
 * ActionToGraphic (list/grid mode and details panel). The Model, the Cursor and the
 * contextMenuSelected field are shared across these handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Common.DimSize;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using System.Threading;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.ContactMerge;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    /// <summary>
    /// Logique d'interaction pour ContactDirectoryView.xaml
    /// </summary>
    public partial class ContactDirectoryView : System.Windows.Controls.UserControl, IContactDirectoryView, IView, ISubRoom, IMin, INotifyPropertyChanged
    {
        /// <summary>
        /// Attempts to get displayable medias
        /// </summary>
        /// <param name="graphicContact"></param>
        public void GetPrimaryMedia(IGraphicContact graphicContact)
        {
            log.Info("GetPrimaryMedia");
            // Returns without changing anything when either the graphic wrapper or its underlying
            // contact is null.
            if (graphicContact == null)
            {
                return;
            }
            IIWContact contact = graphicContact.WContact;
            if (contact == null)
            {
                return;
            }
            Thread th;
            // The fetch runs on its own thread while the UI thread blocks on this event for at
            // most CoreOptions.Default.ContactUITimeout. The worker sets the event on success and
            // on failure, so an exception ends the wait early instead of using up the full
            // timeout.
            using (ManualResetEventSlim timeout = new ManualResetEventSlim(false))
            {
                IContactDirectoryViewModel theModel = this.Model;
                ObservableCollection<IDataContact> ListDataContact = null;
                // The wait cursor stays up for the whole blocking wait. It is set back to an arrow
                // after the timeout branch and after the result branch alike.
                Cursor = Cursors.Wait;

                th = new Thread(
                    () =>
                    {
                        try
                        {
                            // The result is stored in the captured local before the event is set,
                            // so the UI thread reads it only after the signal. If the worker
                            // throws, the local stays null, Wait returns true and the update below
                            // is skipped.
                            ListDataContact = theModel.GetPrimaryMediaSynchron(contact);
                            timeout.Set();
                        }
                        catch (Exception e)
                        {
                            timeout.Set();
                            if (log.IsErrorEnabled)
                            {
                                log.Error(string.Format("GetPrimaryMedia for contact {0},Exception", contact.Id), e);
                            }
                        }
                        
                    });

                th.Start();
                if (!timeout.Wait(CoreOptions.Default.ContactUITimeout))
                {
                    // Marks the event signalled after the wait has timed out. The worker may still
                    // be running, but this method never reads a result that arrives after the
                    // timeout.
                    timeout.Set();
                    if (log.IsWarnEnabled)
                    {
                        log.WarnFormat("GetPrimaryMedia Timeout for contact {0}", contact.Id);
                    }
                }
                else
                {
                    if (ListDataContact != null)
                    {
                        // Merges the fetched phone and email entries into the contact first. The
                        // graphic contact's media are then cleared and rebuilt from the contact's
                        // whole list, so they match the merged list rather than only the fetched
                        // entries.
                        UpdateListDataContact(contact, ListDataContact);
                        graphicContact.ClearMediaOnly();

                        foreach (IDataContact ADataContact in contact.ListDataContact)
                        {
                            // Only entries named "PhoneNumber" or "EmailAddress" become media, as
                            // PhoneCall and Email; entries with any other name are left out of the
                            // rebuilt media.
                            if (ADataContact.Name.CompareTo("PhoneNumber") == 0)
                            {
                                graphicContact.AddMedia(eMedia.PhoneCall, "PhoneNumber", null, ADataContact.PrimaryValue,
                                                        ADataContact.attributeInfo);
                            }
                            if (ADataContact.Name.CompareTo("EmailAddress") == 0)
                            {
                                graphicContact.AddMedia(eMedia.Email,  "EmailAddress", null, ADataContact.PrimaryValue,
                                                        ADataContact.attributeInfo);
                            }
                        }
                    }
                }
                Cursor = Cursors.Arrow;
                
            }
        }

        /// <summary>
        /// Does nothing unless the contact, its list and the fetched list are all non-null. For
        /// each of the two names it removes the first matching entry from the contact's list, then
        /// adds the first matching fetched entry. Example: contact [Phone A, Email B, Note C] and
        /// fetched [Phone D] gives [Email B, Note C, Phone D] after the phone pass, then [Note C,
        /// Phone D] after the email pass, because the fetch has no email to put back.
        /// </summary>
        private void UpdateListDataContact(IIWContact contact, ObservableCollection<IDataContact> ListDataContact)
        {
            if (contact != null && ListDataContact != null && contact.ListDataContact != null)
            {
                IList<string> attributeToUpdate = new List<string> {"PhoneNumber", "EmailAddress"};

                foreach (string nameAttribute in attributeToUpdate)
                {
                    foreach (IDataContact dataContact in contact.ListDataContact)
                    {
                        if (nameAttribute == dataContact.Name)
                        {
                            // The break right after Remove matters: the foreach is walking the
                            // same collection, and changing it during enumeration would make the
                            // next MoveNext throw. Only one entry per name is removed, so a second
                            // entry with the same name stays in the list.
                            contact.ListDataContact.Remove(dataContact);
                            break;
                        }
                    }

                    foreach (IDataContact dataContact in ListDataContact)
                    {
                        if (nameAttribute == dataContact.Name)
                        {
                            contact.ListDataContact.Add(dataContact);
                            break;
                        }
                    }
                }
            }
        }



        
        /// <summary>
        /// Maps a split button to a media type by its XAML Name. Any name other than the three
        /// listed returns eMedia.None.
        /// </summary>
        private eMedia GetMediaFocused(SplitButton splitButton)
        {
            switch(splitButton.Name)
            {
                case "SplitButtonPhoneContact":
                    return eMedia.PhoneCall;
                case "SplitButtonEmailContact":
                    return eMedia.Email;
                case "SplitButtonSmsContact":
                    return eMedia.Sms;
            }
            
            return eMedia.None;
        }
        /// <summary>
        /// Opening the image tooltip starts a primary-media refresh for the contact under the
        /// pointer.
        /// </summary>
        private void ImageSplitButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            AskPrimaryMedia(sender);
        }

        /// <summary>
        /// Keyboard focus on an action button starts the same refresh, so keyboard users get
        /// updated media before they open a menu.
        /// </summary>
        private void ActionButton_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            AskPrimaryMedia(sender);
        }

        /// <summary>
        /// Finds the graphic contact from the sender. A Button or SplitButton gives its own
        /// DataContext, while an Image or DockPanel gives the DataContext of its nearest
        /// SplitButton ancestor. Any other sender returns at once.
        /// </summary>
        private void AskPrimaryMedia(Object sender)
        {
            IGraphicContact graphicContact=null;
            Button button = sender as Button;
            SplitButton splitButton = sender as SplitButton;
            System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
            if (img != null)
            {
                 splitButton = WPFCommon.Utils.FindParent<SplitButton>(img);
            }

            DockPanel dockPanel = sender as DockPanel;
            if (dockPanel != null)
            {
                splitButton = WPFCommon.Utils.FindParent<SplitButton>(dockPanel);
            }

            if (splitButton == null && button == null)
            {
                return;
            }
            if (splitButton != null)
            {
                graphicContact = splitButton.DataContext as IGraphicContact;
            }
            // When both casts succeed, the Button's DataContext is read last and wins.
            if (button != null)
            {
                graphicContact = button.DataContext as IGraphicContact;
            }
            // The blocking fetch runs only for contacts that already have at least one phone or
            // email media. Contacts with neither never cause the wait.
            if (graphicContact != null)
                if (graphicContact.GetOnlyListMedia(eMedia.PhoneCall).Count > 0 || graphicContact.GetOnlyListMedia(eMedia.Email).Count > 0)
            {
                    GetPrimaryMedia(graphicContact);
            }
        }

        /// <summary>
        /// Returns at once when no context menu is selected.
        /// </summary>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            if (contextMenuSelected == null)
            {
                return;
            }

            // Unsubscribes this handler from the stored menu before clearing the selection, so
            // later closes of that menu don't call it again. Then both the stored state and the
            // field are reset.
            if (contextMenuSelected.contextMenu != null)
            {
                contextMenuSelected.contextMenu.Closed -= ContextMenu_Closed;
            }
            contextMenuSelected.Clear();
            contextMenuSelected = null;
        }

        /// <summary>
        /// Items are cleared first so that opening the menu again doesn't stack duplicate entries.
        /// </summary>
        private void LoadSplitButtonMenu(Control control, Object media, IGraphicContact graphicContact)
        {
            control.ContextMenu.Items.Clear();

            // For a control that isn't a SplitButton, the menu is placed below that control and
            // opened here; a SplitButton's menu is not opened by this method.
            if (!(control is SplitButton))
            {
                control.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                control.ContextMenu.PlacementTarget = control;
                control.ContextMenu.IsOpen = true;
            }

            // A single eMedia value adds only that media's section. Calls need the voice task
            // permission and a visible voice action, SMS needs a visible SMS action, and email
            // needs a visible email action. Any other eMedia value adds nothing.
            if (media is eMedia)
            {
                if (graphicContact != null && (eMedia) media == eMedia.PhoneCall &&
                    WindowsOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"])
                {
                    if (CanMakeCallVoice == Visibility.Visible)
                    {
                        GenerateContextMenuFor(eMedia.PhoneCall, control.ContextMenu, graphicContact,
                                               LabelMenuItemCall, "Contact.Images.Media.Voice");
                    }
                }
                else if (graphicContact != null && (eMedia) media == eMedia.Sms)
                {
                    if (CanMakeCallSms == Visibility.Visible)
                    {
                        GenerateContextMenuFor(eMedia.Sms, control.ContextMenu, graphicContact,
                                               LabelMenuItemNewSms, "Contact.Images.Media.SMS");
                    }
                }
                else if (graphicContact != null && (eMedia) media == eMedia.Email)
                {
                    if (CanMakeNewEmail == Visibility.Visible && CanMakeNewEmail == Visibility.Visible)
                    {
                        GenerateContextMenuFor(eMedia.Email, control.ContextMenu, graphicContact,
                                               LabelMenuItemNewEmail, "Contact.Images.Media.Email");
                    }
                }
            }
            else if (media is eMenuContactView)
            {
                if (WindowsOptions.Default.Task["InteractionWorkspace.Voice.canMakeCall"] && CanMakeCallVoice == Visibility.Visible)
                {
                    GenerateContextMenuFor(eMedia.PhoneCall, control.ContextMenu, graphicContact, LabelMenuItemCall,
                                           "Contact.Images.Media.Voice");
                }
              
                if (CanMakeNewEmail == Visibility.Visible)
                {
                    GenerateContextMenuFor(eMedia.Email, control.ContextMenu, graphicContact,
                                               LabelMenuItemNewEmail, "Contact.Images.Media.Email");
                }
                if (WindowsOptions.Default.Task["InteractionWorkspace.SMS.canCreate"] && CanMakeCallSms == Visibility.Visible)
                {
                    GenerateContextMenuFor(eMedia.Sms, control.ContextMenu, graphicContact,
                                               LabelMenuItemNewSms, "Contact.Images.Media.SMS");
                }
            }
        }

        /// <summary>
        /// Adds the menu item according to the type of media.
        /// </summary>
        /// <param name="mediaType">Type of the media.</param>
        /// <returns></returns>
        private ContextMenu GenerateContextMenuFor(eMedia mediaType, ContextMenu contextMenu, IGraphicContact graphicContact, string LabelBase, string filePathIcon)
        {
            // Returns the menu unchanged when there is no contact, so callers can always use the
            // return value.
            if (graphicContact == null) 
            {
                return contextMenu;
            }

            // Adds one item per media of the given type. An empty list adds nothing.
            ObservableCollection<MediaInfo> mediaInfos = graphicContact.GetOnlyListMedia(mediaType);

            foreach (MediaInfo phoneNumber in mediaInfos)
            {
                Object descriptionName = null;
                // The description shown before the value comes from the attribute's
                // DisplayNameOfDescription, and only when the attribute is an
                // IContactAttributeInfo. Otherwise it stays null and FormatMenuCall gets null.
                if (phoneNumber.AttributeInfo != null)
                {

                    IContactAttributeInfo contactAttributeInfo = phoneNumber.AttributeInfo as IContactAttributeInfo;

                    if (contactAttributeInfo != null && contactAttributeInfo.DisplayNameOfDescription != null)
                    {
                        descriptionName= descriptionName=contactAttributeInfo.DisplayNameOfDescription;
                    }

                }
                MediaInfo sActionContact = phoneNumber;

                // ActionToContact picks its action from MediaType. For SMS a copy with MediaType
                // set to Sms is made, so the click sends an SMS and the shared media entry keeps
                // its own type.
                if(mediaType==eMedia.Sms)
                {
                    sActionContact= new MediaInfo();
                    sActionContact.AttributeInfo = phoneNumber.AttributeInfo;
                    sActionContact.Media = phoneNumber.Media;
                    sActionContact.MediaName = phoneNumber.MediaName;
                    sActionContact.MediaType = eMedia.Sms;
                }




                // The label is LabelBase, a space, then FormatMenuCall's text. The item carries
                // the media, the graphic contact and the media value as text, and
                // OnClickContextMenu reads this back from the item's DataContext.
                contextMenu.Items.Add(CreateMenuItemMagicImageUidByImageUrl(LabelBase + " " + FormatMenuCall(descriptionName,phoneNumber.Media.ToString()), filePathIcon,
                                                            new StructActionContact(sActionContact, graphicContact,phoneNumber.Media.ToString())));
               
            }
            return contextMenu;
        }

        /// <summary>
        /// Creates a menu item.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="uriImage">The URI image.</param>
        /// <param name="sActionContact">The s action contact.</param>
        /// <returns></returns>
        private MenuItem CreateMenuItem2(string header, string uriImage, Object sActionContact)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Header = header;
            MagicImageUid img = new MagicImageUid();
            img.Height = 16;
            img.Width = 16;
            img.Stretch=System.Windows.Media.Stretch.UniformToFill;
            img.Source = uriImage;
            menuItem.Icon = img;
            menuItem.DataContext = sActionContact;
            menuItem.Click += OnClickContextMenu;
            return menuItem;
        }
        /// <summary>
        /// Same as CreateMenuItem2 except that the icon is a MagicImageUidByImageUrl.
        /// GenerateContextMenuFor uses this builder.
        /// </summary>
        private MenuItem CreateMenuItemMagicImageUidByImageUrl(string header, string uriImage, Object sActionContact)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Header = header;
            MagicImageUidByImageUrl img = new MagicImageUidByImageUrl();
            img.Height = 16;
            img.Width = 16;
            img.Stretch = System.Windows.Media.Stretch.UniformToFill;
            img.Source = uriImage;
            menuItem.Icon = img;
            menuItem.DataContext = sActionContact;
            menuItem.Click += OnClickContextMenu;
            return menuItem;
        }
        
        /// <summary>
        /// The DataContext can hold a contact action or a layout action. Both checks run
        /// independently, and senders that aren't MenuItems are ignored.
        /// </summary>
        private void OnClickContextMenu(object sender, RoutedEventArgs args)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                StructActionContact structActionContact = menuItem.DataContext as StructActionContact;
                if (structActionContact != null)
                {
                    ActionToContact(structActionContact);
                }
                ActionGraphic actionGraphic = menuItem.DataContext as ActionGraphic;
                if (actionGraphic != null)
                {
                    ActionToGraphic(actionGraphic);
                }
            }
        }

        private void ActionToContact(StructActionContact structActionContact)
        {
            if (structActionContact == null)
            {
                return;
            }

            // A MediaInfo action acts on its MediaType, using numberCalled as the phone number or
            // email address. None, Chat, IM and Video return without acting, and values not listed
            // also do nothing.
            MediaInfo mediaType = structActionContact.action as MediaInfo;
            if (mediaType != null)
            {
                switch (mediaType.MediaType)
                {
                    case eMedia.None:
                    case eMedia.Chat:
                    case eMedia.IM:
                    case eMedia.Video:
                        {
                            return;
                        }
                    
                    case eMedia.PhoneCall:
                    {
                        Model.MakeCall(structActionContact.graphicContact,
                                               structActionContact.numberCalled.ToString(), null);
                            break;
                    }
                    case eMedia.Sms:
                    {
                        Model.MakeSms(structActionContact.graphicContact,
                                               structActionContact.numberCalled.ToString(), null);
                        break;
                    }
                    case eMedia.Email:
                    {

                            Model.CreateNewOutboundEmail(structActionContact.graphicContact,
                                                         structActionContact.numberCalled.ToString(), null);
                            break;
                        }
                        
                }
            }
            else
            {
                // Without a MediaInfo, the action is used only if it is an ActionMenuContact
                // value. This is where merge and undo-merge are handled.
                if (structActionContact.action is ActionMenuContact)
                {
                    ActionMenuContact actionMenuContact = (ActionMenuContact)structActionContact.action;
                    switch(actionMenuContact)
                    {
                        case  ActionMenuContact.MergeContact:
                            {
                                IGraphicContact graphicContactTarget = structActionContact.graphicContact;
                                // Merging needs a target contact; without one, nothing happens.
                                if (graphicContactTarget == null)
                                {
                                    break;
                                }
                                // A new GUID names a sub-room shared by the merge window and the
                                // three events below, so they all address this one merge session.
                                string subRoom = Guid.NewGuid().ToString();
                                // The view's Context must be an IDictionary<string, Object>;
                                // otherwise the cast gives null and the copy constructor throws.
                                // Copying keeps the added "View" and "SubRoom" keys out of the
                                // view's own Context. Add throws if the context already holds
                                // either key.
                                Dictionary<string, Object> context =
                                    new Dictionary<string, Object>(Context as IDictionary<string, Object>);
                                context.Add("View", "MergeContact");
                                context.Add("SubRoom", subRoom);
                                Window window = viewManager.InstantiateShell("RootContactDirectoryViewRegion",
                                                                             "ContactMergeWindow",
                                                                             "ContactMergeWindow",
                                                                             context).View as Window;
                                // When the shell doesn't produce a Window, the merge stops before
                                // any event is published.
                                if (window == null)
                                {
                                    break;
                                }
                                // The merge dialog is owned by the window that hosts this view,
                                // which means this view must already be connected to a
                                // presentation source.
                                window.Owner = (Window)PresentationSource.FromVisual(this).RootVisual;

                                // Merge mode and the sub-room are set on the window before
                                // LoadEventRoom runs, and all of this happens before the events
                                // below are published.
                                if (window is ContactMergeWindow)
                                {
                                    ((IContactMergeWindow)window).Model.MergeModeSelection = MergeMode.Contact;
                                    ((ContactMerge.ContactMergeWindow)window).SubRoom = subRoom;
                                    ((IContactMergeWindow)window).LoadEventRoom();
                                }

                                String contextId = GestDictionnary.GetContextId(Context);

                                // Sends "HideButton", with the names of the two button panels as
                                // parameters, to ContactDirectory in the new sub-room.
                                aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                                                                                    {
                                                                                        SourceId = "ContactDirectory",
                                                                                        Target = "ContactDirectory",
                                                                                        Context = contextId,
                                                                                        TargetId = subRoom,
                                                                                        Action =
                                                                                            new[]
                                                                                                {
                                                                                                    new GenericAction()
                                                                                                        {
                                                                                                            Action =
                                                                                                                 "HideButton",
                                                                                                            Parameters =
                                                                                                                new object[]
                                                                                                                    {
                                                                                                                        ButtonPanelHideOrShowLeftOrShowBottom
                                                                                                                            .Name,
                                                                                                                        StackPanelButtonActionContact
                                                                                                                            .Name
                                                                                                                    }
                                                                                                        }
                                                                                                }
                                                                                    });

                                // Sends "MergingWith" with the target contact to ContactDirectory
                                // in the same sub-room.
                                aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                                                                                    {
                                                                                        SourceId = "ContactDirectory",
                                                                                        Target = "ContactDirectory",
                                                                                        Context = contextId,
                                                                                        TargetId = subRoom,
                                                                                        Action =
                                                                                            new[]
                                                                                                {
                                                                                                    new GenericAction()
                                                                                                        {
                                                                                                            Action =
                                                                                                                "MergingWith",
                                                                                                            Parameters =
                                                                                                                new object[]
                                                                                                                    {
                                                                                                                        graphicContactTarget
                                                                                                                    }
                                                                                                        }
                                                                                                }
                                                                                    });

                                // Sends the same "MergingWith" action with the target contact to
                                // ContactMerge.
                                aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                                                                                    {
                                                                                        SourceId = "ContactDirectory",
                                                                                        Target = "ContactMerge",
                                                                                        Context = contextId,
                                                                                        TargetId = subRoom,
                                                                                        Action =
                                                                                            new[]
                                                                                                {
                                                                                                    new GenericAction()
                                                                                                        {
                                                                                                            Action =
                                                                                                                "MergingWith",
                                                                                                            Parameters =
                                                                                                                new object[]
                                                                                                                    {
                                                                                                                        graphicContactTarget
                                                                                                                    }
                                                                                                        }
                                                                                                }
                                                                                    });

                                // ShowDialog blocks until the merge window closes. The shell is
                                // removed only after that, once the dialog has returned.
                                window.ShowDialog();

                                viewManager.RemoveShell("ContactMergeWindow");
                                break;
                            }

                        case ActionMenuContact.UndoMergeContact:
                            {
                                IGraphicContact graphicContactSurce = structActionContact.graphicContact;
                                // Undo-merge needs both the graphic contact and its underlying
                                // contact. Otherwise the case only breaks.
                                if (graphicContactSurce != null
                                    && graphicContactSurce.WContact != null)
                                {
                                    LanguageDictionary currentDict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                                    // The confirmation text is translated for the current culture,
                                    // and an English text is passed as the fallback.
                                    string contentMessage = (currentDict.Translate("Contacts.ContactDirectoryView.MessageBoxConfirmUndoMergeContact", "String", "Do you want process undo merge to this contact?", typeof(String))) as String;
                                    
                                    IWMessageBoxResult resultCBox = IWMessageBoxView.Show((Window)PresentationSource.FromVisual(this).RootVisual,
                                                                                contentMessage,
                                                                                IWMessageBoxButtons.YesNo,
                                                                                MessageBoxIcon.Question);
                                    // The model undoes the merge only when the answer is Yes. The
                                    // message box result is destroyed whatever the answer was.
                                    if (resultCBox == IWMessageBoxResult.Yes)
                                    {
                                        Model.UndoMergeContacts(graphicContactSurce.WContact);
                                    }
                                    IWMessageBoxView.DestroyBoxResult();
                                }
                            
                                break;
                            }
                    }
                }
            }

        }

        /// <summary>
        /// Only string actions are handled, and strings not in the switch are ignored.
        /// </summary>
        private void ActionToGraphic(ActionGraphic actionGraphic)
        {
            if (actionGraphic == null)
            {
                return;
            }
            if (actionGraphic.action is string)
            {
                String itemMenu = actionGraphic.action as string;
                switch (itemMenu)
                {
                    // Switching to list or grid mode searches again only when there is something
                    // to search: the advanced panel is visible or the basic text isn't empty, and
                    // TestIsSearchAvailable agrees. Example: advanced panel collapsed and basic
                    // text empty means the mode changes with no search.
                    case "ModeListView":
                        ModeListView = ModeListView.ListView;
                        if (DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Collapsed &&
                            String.IsNullOrEmpty(ValueBasicSearch.Text))
                        {
                            break;
                        }
                        if (TestIsSearchAvailable())
                        {
                            StartSearch();
                        }
                        break;
                    case "ModeGridView":
                        ModeListView = ModeListView.GridView;
                        if (DockPanelAdvancedSearchContactDirectory.Visibility == Visibility.Collapsed &&
                            String.IsNullOrEmpty(ValueBasicSearch.Text))
                        {
                            break;
                        }
                        if (TestIsSearchAvailable())
                        {
                            StartSearch();
                            
                        }
                        break;
                    // Right and bottom placement set Horizontal and Vertical orientation and make
                    // the details view visible if it was hidden. Hiding keeps the current
                    // orientation.
                    case "ShowDetailsPanelRight":
                        PanelOrientation = Orientation.Horizontal;
                        if (IsInformationViewVisible == false)
                        {
                            IsInformationViewVisible = true;
                        }
                        break;
                    case "ShowDetailsPanelBottom":
                        PanelOrientation = Orientation.Vertical;

                        if (IsInformationViewVisible == false)
                        {
                            IsInformationViewVisible = true;
                        }
                        break;
                    case "HideDetailsPanel":
                        IsInformationViewVisible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Checks voice, SMS and email in that order. A visible voice action with a phone number
        /// starts a call. If the SMS action is also visible, an SMS is sent too and the method
        /// returns, so email is skipped. If SMS doesn't run, a call and an email can both start
        /// from one click.
        /// </summary>
        private void SplitButtonContact_Click(object sender, RoutedEventArgs e)
        {
           
            SplitButton splitButton = sender as SplitButton;
            if (splitButton != null)
            {
                GraphicContact.GraphicContact graphicContact =
                    splitButton.DataContext as GraphicContact.GraphicContact;
                if (graphicContact != null)
                {
                    if (CanMakeCallVoice == Visibility.Visible)
                        if (!String.IsNullOrEmpty(graphicContact.PhoneNumber))
                        {
                            Model.MakeCall(graphicContact, graphicContact.PhoneNumber, splitButton);
                        }

                    if (CanMakeCallSms == Visibility.Visible)
                        if (!String.IsNullOrEmpty(graphicContact.PhoneNumber))
                        {
                            Model.MakeSms(graphicContact, graphicContact.PhoneNumber, splitButton);
                            return;
                        }

                    if (CanMakeNewEmail == Visibility.Visible)
                        if (!String.IsNullOrEmpty(graphicContact.EmailAddress))
                        {
                            Model.CreateNewOutboundEmail(graphicContact, graphicContact.EmailAddress, splitButton);
                        }
                }
            }
        }
        /// <summary>
        /// Refreshes primary media before loading the general menu, so the menu is built from
        /// updated phone and email entries.
        /// </summary>
        private void SplitButtonContact_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AskPrimaryMedia(sender);
            LoadSplitButtonMenu(eMenuContactView.MenuItemListGeneral, sender);
        }


        /// <summary>
        /// Only the Space key refreshes media and loads the general menu; other keys do nothing
        /// here.
        /// </summary>
        private void SplitButtonContact_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                AskPrimaryMedia(sender);
                LoadSplitButtonMenu(eMenuContactView.MenuItemListGeneral, sender);
            }
        }

        /// <summary>
        /// Runs the same voice, SMS and email order as SplitButtonContact_Click, but for the header
        /// Button, which is passed to the model as the source control.
        /// </summary>
        private void SplitFirstHeaderButtonContact_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            if (button != null)
            {
                GraphicContact.GraphicContact graphicContact = button.DataContext as GraphicContact.GraphicContact;
                if (graphicContact != null)
                {
                    if (CanMakeCallVoice == Visibility.Visible)
                        if (!String.IsNullOrEmpty(graphicContact.PhoneNumber))
                        {
                            Model.MakeCall(graphicContact, graphicContact.PhoneNumber, button);
                        }

                    if (CanMakeCallSms == Visibility.Visible)
                        if (!String.IsNullOrEmpty(graphicContact.PhoneNumber))
                        {
                            Model.MakeSms(graphicContact, graphicContact.PhoneNumber, button);
                            return;
                        }

                    if (CanMakeNewEmail == Visibility.Visible)
                        if (!String.IsNullOrEmpty(graphicContact.EmailAddress))
                        {
                            Model.CreateNewOutboundEmail(graphicContact, graphicContact.EmailAddress, button);
                        }
                }
            }
        }

        /// <summary>
        /// The header button loads its grid menu without refreshing primary media first.
        /// </summary>
        private void SplitFirstHeaderButtonContact_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoadGridSplitButtonMenu(eMenuContactView.MenuItemListGeneral, sender);
        }


        /// <summary>
        /// Only the Space key loads the header's grid menu.
        /// </summary>
        private void SplitFirstHeaderButtonContact_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                LoadGridSplitButtonMenu(eMenuContactView.MenuItemListGeneral, sender);
            }

        }

        /// <summary>
        /// Refreshes media first, which can block up to the UI timeout, then calls the contact's
        /// PhoneNumber. A DataContext that isn't a GraphicContact, or an empty number, does
        /// nothing.
        /// </summary>
        private void SplitButtonPhoneContact_Click(object sender, RoutedEventArgs e)
        {
            AskPrimaryMedia(sender);
            SplitButton splitButton = sender as SplitButton;
            if (splitButton != null)
            {
                GraphicContact.GraphicContact graphicContact = splitButton.DataContext as GraphicContact.GraphicContact;
                if (graphicContact != null)
                {
                    if (!String.IsNullOrEmpty(graphicContact.PhoneNumber))
                    {
                        Model.MakeCall(graphicContact, graphicContact.PhoneNumber, splitButton);
                    }
                }
            }       
        }
        /// <summary>
        /// Pressing the mouse on the phone split button rebuilds its menu with phone entries only.
        /// </summary>
        private void SplitButtonPhoneContact_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoadSplitButtonMenu(eMedia.PhoneCall, sender);
        }


        /// <summary>
        /// Unlike the general button, this handler rebuilds the phone menu on any key, not only
        /// Space.
        /// </summary>
        private void SplitButtonPhoneContact_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoadSplitButtonMenu(eMedia.PhoneCall, sender);
        }

       
        /// <summary>
        /// Refreshes media, then sends an SMS to the contact's PhoneNumber when it isn't empty.
        /// </summary>
        private void SplitButtonSmsContact_Click(object sender, RoutedEventArgs e)
        {
            AskPrimaryMedia(sender);
            SplitButton splitButton = sender as SplitButton;
            if (splitButton != null)
            {
                GraphicContact.GraphicContact graphicContact = splitButton.DataContext as GraphicContact.GraphicContact;
                if (graphicContact != null)
                {
                    if (!String.IsNullOrEmpty(graphicContact.PhoneNumber))
                    {
                        Model.MakeSms(graphicContact, graphicContact.PhoneNumber, splitButton);
                    }
                }
            }       
        }
        /// <summary>
        /// Rebuilds the SMS menu on mouse down; an SMS menu is built only when the SMS action is
        /// visible.
        /// </summary>
        private void SplitButtonSmsContact_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoadSplitButtonMenu(eMedia.Sms, sender);
        }


        /// <summary>
        /// Rebuilds the SMS menu on any key press.
        /// </summary>
        private void SplitButtonSmsContact_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoadSplitButtonMenu(eMedia.Sms, sender);

        }


        /// <summary>
        /// Refreshes media, then creates an outbound email to EmailAddress when it isn't empty.
        /// </summary>
        private void SplitButtonEmailContact_Click(object sender, RoutedEventArgs e)
        {
            AskPrimaryMedia(sender);
            SplitButton splitButton = sender as SplitButton;
            if (splitButton != null)
            {
                GraphicContact.GraphicContact graphicContact = splitButton.DataContext as GraphicContact.GraphicContact;
                if (graphicContact != null)
                {
                    if (!String.IsNullOrEmpty(graphicContact.EmailAddress))
                    {
                        Model.CreateNewOutboundEmail(graphicContact, graphicContact.EmailAddress, splitButton);
                    }
                }
            }    
        }

        /// <summary>
        /// Rebuilds the email menu on mouse down from the contact's Email media.
        /// </summary>
        private void SplitButtonEmailContact_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            LoadSplitButtonMenu(eMedia.Email, sender);
        }

        /// <summary>
        /// Rebuilds the email menu on any key press.
        /// </summary>
        private void SplitButtonEmailContact_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            LoadSplitButtonMenu(eMedia.Email, sender);
        }
    }
}

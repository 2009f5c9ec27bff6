/*
 * Shows and edits the contact attached to an interaction or case. It tracks the selected contact,
 * loads that contact's attributes through contactHandling and turns the user's edits into create
 * or update requests. RegisterInteraction subscribes to language changes and, for a case, to the
 * case's MainInteraction and its UserData. Those changes go through PublishContactEvent, which
 * publishes LoadInformationView only while ViewSelectionActived is true and LockLoadInformation is
 * false. Each request uses a container-resolved IContactHandlingResponse whose PropertyChanged is
 * routed to contactHandlingResponse_PropertyChanged, and reloads tagged in hashTask there become
 * ObjectCreated or ObjectUpdated publications. UnregisterInteraction removes the listeners that
 * RegisterInteraction added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Collections.Specialized;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Commands;


using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Collections;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Contacts.Common;
using Torravan.Desktop.Modules.Contacts.General;
using Torravan.Desktop.Modules.Contacts.Attributes;
using Torravan.Desktop.Modules.Contacts.Events;

using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.CrossData;

using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public class ContactInformationViewModel : IContactInformationViewModel, ISubRoom, INotifyPropertyChanged
    {

        #region Membres
        /// <summary>
        /// Used in the constructor to resolve IContactAttributes, and again to resolve a fresh
        /// IContactHandlingResponse for every request this class sends.
        /// </summary>
        IUnityContainer container;
        /// <summary>
        /// Sends the GetContactAttributes, UpdateContact and CreateContact requests and fetches
        /// display contacts for consultations. IsConnectionUcsOK treats a null value as a lost
        /// connection.
        /// </summary>
        IContactHandling contactHandling;
        /// <summary>
        /// Carries every AlertEvent and GenericViewEvent this class publishes. Several paths call
        /// it without a null check; only the response handler tests it.
        /// </summary>
        readonly IEventAggregator aggregator;
        ILogger log;
        IInteractionManager interactionManager;
        /// <summary>
        /// Interaction whose contact is shown. It is set by RegisterInteraction and replaced by the
        /// case handler when MainInteraction changes, and it may become null then.
        /// </summary>
        IInteraction interaction;
        /// <summary>
        /// Set only when the Context dictionary holds a "Case" entry. Its PropertyChanged is what
        /// lets the view follow a change of MainInteraction.
        /// </summary>
        ICase iCase;
        ILastAlertErrorViewModel errorViewModel;
        IContactExtensionManager contactExtensionManager;
        /// <summary>
        /// Id of the registered case. It is sent as SourceId of LoadInformationView and stays null
        /// for a plain interaction.
        /// </summary>
        String caseId = null;

        /// <summary>
        /// Last consultation contact Id read from attached data, shared by PublishContactEvent and
        /// SearchPrimaryContact. Neither clears it first, so when the data holds no Id the earlier
        /// value is used again.
        /// </summary>
        String contactId = null;
        /// <summary>
        /// Resolved in the constructor and read by GetContactAttributes for the displayed field
        /// names whenever it sends a request. ReleaseContactAttibutes sets it to null.
        /// </summary>
        IContactAttributes contactAttributes;
        /// <summary>
        /// Backing field of iwContact, the contact currently selected in the view.
        /// </summary>
        IWContact.IIWContact contact;
        /// <summary>
        /// Backing field of SubRoom, which becomes the TargetId of the orientation and
        /// ObjectCreated/ObjectUpdated publications.
        /// </summary>
        String subRoom;
        /// <summary>
        /// Backing field of ViewSelectionActived. It starts false, so no load is published or
        /// requested until the view is first selected.
        /// </summary>
        bool wiewSelectionActived;
        Orientation panelOrientation;

        #endregion

        /// <summary>
        /// Raised by the response handler with the changed property name and the response, after
        /// ErrorMessage changes and after responses that are not turned into ObjectCreated or
        /// ObjectUpdated.
        /// </summary>
        public event InfoEventHandler EventNotifyPropChanged;
        /// <summary>
        /// Returns the attribute set used for field names; null once ReleaseContactAttibutes has
        /// run.
        /// </summary>
        public IContactAttributes GetContactAttributes()
        {
            return contactAttributes;
        }
        /// <summary>
        /// Backing field of Text; starts empty rather than null.
        /// </summary>
        private String text = "";
        /// <summary>
        /// Maps a task id (a new GUID string) to "ObjectCreated" or "ObjectUpdated". SaveContact
        /// and CreateNewContact add entries, and the response handler removes each one when the
        /// attribute reload carrying that id finishes. An entry whose reload is not sent stays in
        /// the map.
        /// </summary>
        public Dictionary<String, Object> hashTask = new Dictionary<String, Object>();
        /// <summary>
        /// The attribute set is only resolved here, not loaded; InitContactAttibutes loads it.
        /// interaction, iCase and caseId stay null until RegisterInteraction runs.
        /// </summary>
        public ContactInformationViewModel(IUnityContainer container, IContactHandling contactHandling, IEventAggregator aggregator, ILogger log, IInteractionManager interactionManager,
                                           IContactExtensionManager contactExtensionManager)
        {
            this.container = container;
            this.contactHandling = contactHandling;
            this.aggregator = aggregator;
            this.log = log;
            this.interactionManager = interactionManager;
            this.contactAttributes = container.Resolve<IContactAttributes>();
            isBackupPeriod = false;
            LockLoadInformation = false;
            isSearchingAssignContact = false;
            IsModeCreateContact = false;
            this.contactExtensionManager = contactExtensionManager;
        }
        /// <summary>
        /// Each label getter from here on looks its key up in LanguageDictionary.Current on every
        /// read, with the English text as the fallback. A binding that reads the property again
        /// therefore gets the current language.
        /// </summary>
        public string TextWatermarkDescriptionTextBlock
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.Description", "Text", "Description", typeof(String));
            }
        }
        public string ToolTipButtonDelete
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.TooltipButtonSuppressFieldInformation", "Text", "Suppress this field information", typeof(String));
            }
        }
        /// <summary>
        /// Same key as ToolTipButtonDelete, read under the "Name" target instead of "Text".
        /// </summary>
        public string PropertiesNameButtonDelete
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.TooltipButtonSuppressFieldInformation", "Name", "Suppress this field information", typeof(String));
            }
        }
        public string ToolTipRadioButtonPrimary
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.TooltipRadioButtonPrimary", "ToolTip", "Select as primary", typeof(String));
            }
        }
        public string PropertiesNameRadioButtonPrimary
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.TooltipRadioButtonPrimary", "Name", "Select as primary", typeof(String));
            }
        }
        public string ValuePutThisValueAtBlank
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.TooltipButtonPutThisValueAtBlank", "Value", "Erase this value", typeof(String));
            }
        }
        public string ToolTipValueTextBox
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.TooltipValueStringEdit", "ToolTip", "Enter information", typeof(String));
            }
        }
        public string ToolTipValueComboBox
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.TooltipValueComboBox", "ToolTip", "Choice the possible values", typeof(String));
            }
        }
        public string ContentPrimaryChoice
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.RadioButtonPrimary", "Content", "Primary", typeof(String));
            }
        }
        public string ToolTipSwitchToModeHorizontalPanel
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.TooltipButtonSwitchToModeHorizontalPanel", "ToolTip", "Switch to horizontal panel mode", typeof(String));
            }
        }
        public string ToolTipSwitchToModeVerticalPanel
        {
            get
            {
                return (String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.TooltipButtonSwitchToModeVerticalPanel", "ToolTip", "Switch to vertical panel mode", typeof(String));
            }
        }
        /// <summary>
        /// The translated text keeps a {0} slot, and String.Format puts in the save shortcut from
        /// ContactsOptions, turned into text by ShortcutToStringConverter. The Save and Reset
        /// labels below follow the same pattern with their own shortcuts.
        /// </summary>
        public string ToolTipButtonSave
        {
            get
            {
                return String.Format((String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.ButtonSave", "ToolTip", "Save {0}", typeof(String)), new ShortcutToStringConverter().Convert( ContactsOptions.Default.ShortcutContactSave, null, null, null));
            }
        }
        public string PropertiesNameButtonSave
        {
            get
            {
                return String.Format((String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.ButtonSave", "Name", "Save {0}", typeof(String)), new ShortcutToStringConverter().Convert(ContactsOptions.Default.ShortcutContactSave, null, null, null));
            }
        }
        public string ToolTipButtonReset
        {
            get
            {
                return String.Format((String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.ButtonReset", "ToolTip", "Reset {0}", typeof(String)), new ShortcutToStringConverter().Convert(ContactsOptions.Default.ShortcutContactReset, null, null, null));
            }
        }
        public string PropertiesNameButtonReset
        {
            get
            {
                return String.Format((String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.ButtonReset", "Name", "Reset {0}", typeof(String)), new ShortcutToStringConverter().Convert(ContactsOptions.Default.ShortcutContactReset, null, null, null));
            }
        }
        /// <summary>
        /// The text depends on iwContact. With a contact selected the "assign another contact" key
        /// is used, otherwise the "assign a contact" key. The iwContact setter raises this property
        /// so the tooltip follows the selection.
        /// </summary>
        public string ToolTipButtonAssignContact
        {
            get
            {
                if (iwContact != null)
                {
                    return String.Format((String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.ButtonAssignAnotherContact", "ToolTip", "Assign another contact to this interaction {0}", typeof(String)), new ShortcutToStringConverter().Convert(ContactsOptions.Default.ShortcutAssignContact, null, null, null));
                }
                else
                {
                    return String.Format((String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.ButtonAssignContact", "ToolTip", "Assign a contact to this interaction {0}", typeof(String)), new ShortcutToStringConverter().Convert(ContactsOptions.Default.ShortcutAssignContact, null, null, null));
                }
            }
        }
        /// <summary>
        /// Unlike the tooltip, this name reads the ButtonAssignContact key whatever the selection
        /// is.
        /// </summary>
        public string PropertiesNameButtonAssignContact
        {
            get
            {
                return String.Format((String)LanguageDictionary.Current.Translate("Contacts.ContactInformationView.ButtonAssignContact", "Name", "Assign another contact to this interaction {0}", typeof(String)), new ShortcutToStringConverter().Convert(ContactsOptions.Default.ShortcutAssignContact, null, null, null));
            }
        }
        /// <summary>
        /// Subscribed on LanguageContext.Instance in RegisterInteraction and removed in
        /// UnregisterInteraction. Only Header is raised again; the label getters above are read
        /// afresh by whatever reads them.
        /// </summary>
        private void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A culture or dictionary change raises Header again so its text is read in the new
            // language.
            if ((e.PropertyName.ToString() == "Culture") || (e.PropertyName.ToString() == "Dictionary"))
            {
                InitLabel();
            }
        }



        /// <summary>
        /// Test the connection with UCS
        /// </summary>
        /// <returns>Return true when the connection is opened. Return false when the connection is lost</returns>
        public bool IsConnectionUcsOK()
        {
            // Returns false when there is no contactHandling.
            if (contactHandling != null)
            {
                // The connection is only reported open when contactHandling exists and reports the
                // connection open.
                if (contactHandling.isUCSConnectionOpened())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Cleared in the constructor and at the end of CreateNewContact. While true, selecting the
        /// tab does not call RefreshContactInformationView, so the view is not reloaded over a
        /// contact being created.
        /// </summary>
        public bool IsModeCreateContact
        {
            get;
            set;
        }

        /// <summary>
        /// Get attached interaction if any
        /// </summary>
        /// <returns></returns>
        public IInteraction GetInteraction()
        {
            return interaction;
        }
        /// <summary>
        /// Only Header is raised; it is the one label here that reads the dictionary for
        /// LanguageContext.Instance.Culture.
        /// </summary>
        protected void InitLabel()
        {
            OnPropertyChanged("Header");
        }

        /// <summary>
        /// Delegates to contactAttributes. It needs the field to be non-null, so it must run before
        /// ReleaseContactAttibutes, not after it.
        /// </summary>
        public void InitContactAttibutes()
        {
            contactAttributes.LoadContactAttributes();
        }
        /// <summary>
        /// After this, GetContactAttributes() returns null and any attribute request reads a null
        /// field.
        /// </summary>
        public void ReleaseContactAttibutes()
        {
            contactAttributes = null;
        }
        /// <summary>
        /// RegisterInteraction expects an IDictionary&lt;string, object&gt; here holding "Case" or
        /// "Interaction". The value is also passed to GestDictionnary.GetContextId for the Context
        /// of each published event, and to TraceInfo for logging.
        /// </summary>
        public Object Context
        {
            get;
            set;
        }

        /// <summary>
        /// Contact we are selecting
        /// </summary>
        public IWContact.IIWContact iwContact
        {
            get
            {
                return contact;
            }
            set
            {
                // The assign button tooltip depends on whether a contact is selected, so it is
                // raised again when the contact changes.
                if (contact != value)
                {
                    contact = value;
                    OnPropertyChanged("ToolTipButtonAssignContact");
                }
            }
        }
        /// <summary>
        /// False at construction and set true when SaveContact starts.
        /// </summary>
        public bool isBackupPeriod
        {
            get;
            set;
        }
        /// <summary>
        /// While true, PublishContactEvent skips its LoadInformationView publication. SaveContact
        /// sets it around RaiseContactToInteraction only.
        /// </summary>
        public bool LockLoadInformation
        {
            get;
            set;
        }
        /// <summary>
        /// While true, RefreshContactInformationView reloads the selected contact's attributes
        /// instead of reading the contact from the interaction.
        /// </summary>
        public bool isSearchingAssignContact
        {
            get;
            set;
        }
        /// <summary>
        /// Section passed to every AlertError this class publishes, so alerts land in the caller's
        /// chosen section.
        /// </summary>
        public string AlertSection
        {
            get;
            set;
        }

        #region IContactInformationViewModel Membres

        /// <summary>
        /// Used as TargetId when events are published to this sub-room's views and in trace output.
        /// </summary>
        public string SubRoom
        {
            get
            {
                return subRoom;
            }
            set
            {
                subRoom = value;
            }
        }

        public string Header
        {
            get
            {
                // The dictionary is looked up for the current culture on every read, which is why
                // raising Header after a culture change is enough to show the new text.
                LanguageDictionary dico =  LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                return dico.Translate("Contacts.ContactInformationView.HeaderContactInformation", "Text", "Information", typeof(String)) as string;
            }
        }


        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                // PropertyChanged is raised only when the value really changes, so assigning the
                // same string again is silent.
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged("Text");
                }
            }
        }
        public void Initialize()
        {
        }
        /// <summary>
        /// Release goes through the iwContact setter, so ToolTipButtonAssignContact is raised as
        /// the selection becomes null.
        /// </summary>
        public void Release()
        {
            // Both contacts have their data cleared before the references are dropped.
            if (null != iwContact)
            {
                iwContact.ClearDataContact();
                iwContact = null;
            }
            if (null != DisplayedContactOfInteraction)
            {
                DisplayedContactOfInteraction.ClearDataContact();
                DisplayedContactOfInteraction = null;
            }
        }
        /// <summary>
        /// Only ErrorMessage and isFinished are handled; any other property name returns without
        /// notifying. For example, a finished GetContactAttributes response with TaskId t1 mapped
        /// to "ObjectUpdated" publishes ObjectUpdated and returns, whereas one with a null TaskId
        /// falls through to EventNotifyPropChanged.
        /// </summary>
        private void contactHandlingResponse_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IContactHandlingResponse contactHandlingResponse = sender as IContactHandlingResponse;
            // Without a response or an aggregator the change is ignored, and the handler stays
            // attached.
            if (null == contactHandlingResponse || null == aggregator )
            {
                return;
            }
            switch (e.PropertyName)
            {
                // When the message is empty, FailContactRequest is published, otherwise
                // FailContactRequestDescription, both with the message as parameter. Either way
                // the change then reaches EventNotifyPropChanged.
                case "ErrorMessage":
                        if (string.IsNullOrEmpty(contactHandlingResponse.ErrorMessage))
                        {
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection){ Id = "Contacts.ContactInformationView.FailContactRequest", Target = "Text", Parameters = new object[] { contactHandlingResponse.ErrorMessage } });
                        }
                        else
                        {
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection){ Id = "Contacts.ContactInformationView.FailContactRequestDescription", Target = "Text", Parameters = new object[] { contactHandlingResponse.ErrorMessage } });
                        }
                    break;
                case "isFinished":
                    log.Info("isFinished".ToString());
                    // Only a true isFinished detaches the handler; earlier changes keep it
                    // subscribed.
                    if (contactHandlingResponse.isFinished)
                    {
                        // Each response object serves a single request, so the handler detaches as
                        // soon as it reports isFinished.
                        contactHandlingResponse.PropertyChanged -= contactHandlingResponse_PropertyChanged;
                        // UpdateContact Finished
                        if (RequestType.UpdateContact == contactHandlingResponse.ucsRequestTypeSource)
                        {
                            // Update responses stop here without EventNotifyPropChanged.
                            // SaveContact acts on the request's result and its own reload instead.
                            return;
                        }
                        // Other requests than GetContactAttributes are only notified
                        if ((RequestType.CreateContact == contactHandlingResponse.ucsRequestTypeSource)
                           ||(RequestType.GetContactAttributes != contactHandlingResponse.ucsRequestTypeSource))
                        {
                            // This test is true for every request type except
                            // GetContactAttributes, so only attribute reloads go on to the task
                            // lookup.
                            break;
                        }
                        // For GetContactAttributes, DataSource is the dictionary built in
                        // GetContactAttributes with "TaskId" and "ContactId". A reload without a
                        // task id ends in the plain notification.
                        String taskId = (contactHandlingResponse.DataSource as IDictionary<String, Object>).TryGetValue("TaskId") as String;
                        String contactIdToGetAttributes = (contactHandlingResponse.DataSource as IDictionary<String, Object>).TryGetValue("ContactId") as String;
                        if (null == taskId)
                        {
                            break;
                        }
                        // An unknown task id yields null, and that response gets only the plain
                        // notification.
                        String typeAction = hashTask.TryGetValue(taskId) as String;
                        // The task entry is removed before publishing, so each task publishes
                        // once.
                        if (hashTask.ContainsKey(taskId))
                        {
                            hashTask.Remove(taskId);
                        }
                        if (typeAction != null)
                        {
                            // ObjectCreated and ObjectUpdated take the place of the plain
                            // notification: both return before EventNotifyPropChanged is raised.
                            if (typeAction == "ObjectCreated")
                            {
                                // ContactIdToCreate is the Id captured in DataSource when the
                                // reload was sent, and the contact is the response's object, now
                                // filled with the reloaded attributes.
                                Dictionary<String, Object> param = new Dictionary<String, Object>(){{"ContactIdToCreate", contactIdToGetAttributes},{"ObjectContactToCreate", contactHandlingResponse.contact}};
                                AggregatorContactGeneralAction(typeAction, new Object[] { param });
                                return;
                            }  
                            else if (typeAction == "ObjectUpdated")
                            {
                                // Same parameter shape as ObjectCreated, under the update keys,
                                // which AggregatorContactGeneralAction also reads for its log
                                // line.
                                Dictionary<String, Object> param = new Dictionary<String, Object>() { { "ContactIdToUpdate", contactIdToGetAttributes }, { "ObjectContactToUpdate", contactHandlingResponse.contact } };
                                AggregatorContactGeneralAction(typeAction, new Object[] { param });
                                return;
                            }
                        } 
                    }
                    // A change that leaves isFinished false also reaches the notification, with
                    // the handler still attached.
                    break;
                default:
                    // Unhandled property names end here with no notification.
                    return;
            }
            // Notify
            InfoPropEventArgs e2 = new InfoPropEventArgs(e.PropertyName, contactHandlingResponse);
            // Nothing is logged or raised when no listener is attached.
            if (null != EventNotifyPropChanged)
            {
                log.DebugFormat("contactHandlingResponse_PropertyChanged [{0}]", TraceInfo.GetWContactInfo(contactHandlingResponse.contact, e.PropertyName));
                EventNotifyPropChanged(this, e2);
            }
        }
        /// <summary>
        /// Loads the attributes of the given contact, which also becomes the selected contact.
        /// IdTask may be null for a plain refresh.
        /// </summary>
        public void GetContactAttributes(IWContact.IIWContact iwContact, String IdTask)
        {
            // The selection changes even when the tab is hidden and no request is sent, so a later
            // RefreshContactInformationView reloads this contact.
            this.iwContact = iwContact;
            log.DebugFormat("GetContactAttributes [{0} {1}] {2}", TraceInfo.WhatContext(Context, SubRoom), TraceInfo.WhatInformation(GetInteraction()), TraceInfo.GetWContactInfo(iwContact, "GetContactAttributes"));
            // for optimization, only do the refresh when the tab is selected
            if ( ViewSelectionActived )
            {
                if (iwContact != null)
                {
                    // Only the fields the attribute set marks as displayable are requested.
                    String[] FieldNamesDisplay = contactAttributes.GetValidDisplayedAttributesFieldNames();
                    // A new response object is used for each request, so the handler's sender
                    // identifies which request changed.
                    IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();
                    // The contact's data is cleared first, so the response fills it afresh instead
                    // of adding to old values.
                    iwContact.ClearDataContact();
  
                    contactHandlingResponse.contact = iwContact;
                    // The handler is attached before the request is sent, so changes raised during
                    // the call are not missed.
                    contactHandlingResponse.PropertyChanged += contactHandlingResponse_PropertyChanged;
                    contactHandlingResponse.isFinished = false;
                    contactHandlingResponse.ucsRequestTypeSource = RequestType.GetContactAttributes;
				    // The handler reads this dictionary back to tie the reply to a pending task in
				    // hashTask. IdTask may be null, which gives a plain notification.
				    contactHandlingResponse.DataSource = new Dictionary<string, object>() { { "TaskId", IdTask }, { "ContactId", iwContact.Id } };
                    // The extension manager may change the list of fields requested.
                    String[] modifiedFieldNamesDisplay = contactExtensionManager.GetRequestContactAttributes(FieldNamesDisplay);
                    bool result = contactHandling.GetContactAttributes(modifiedFieldNamesDisplay, contactHandlingResponse);
                    // A request that cannot be sent raises an alert at once. Errors reported later
                    // arrive through ErrorMessage in the handler.
                    if (!result)
                    {
                        // The response may already carry the reason the request was not sent, and
                        // it is logged as is, even when empty.
                        String messageError = contactHandlingResponse.ErrorMessage;
                        log.Error(messageError);

                        if (string.IsNullOrEmpty(messageError))
                        {
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection){ Id = "Contacts.ContactInformationView.FailContactRequest", Target = "Text", Parameters = new object[] { messageError } });
                        }
                        else
                        {
                            aggregator.GetEvent<AlertEvent>().Publish(new AlertError(AlertSection){ Id = "Contacts.ContactInformationView.FailContactRequestDescription", Target = "Text", Parameters = new object[] { messageError } });
                        }

                    }
                }
            }
        }
        public void RefreshContactInformationView()
        {
            // With an interaction and no assign search under way, the contact is taken again from
            // the interaction. Otherwise the selected contact's attributes are reloaded when it
            // has an Id. That reload carries no task, so only a plain notification follows.
            if ((null != interaction)&&(!isSearchingAssignContact))
            {
                PublishContactEvent(interaction);
            }
            else
            {
                if (null != iwContact)
                {
                    if (null != iwContact.Id)
                    {
                        GetContactAttributes(iwContact, null);
                    }
                }
            }
        }
        /// <summary>
        /// Associate contact to Interaction
        /// </summary>
        /// <param name="wcontact"></param>
        /// <returns></returns>
        public bool RaiseContactToInteraction(IWContact.IIWContact wcontact)
        {
            // The contact is attached only when its Id equals the contact the interaction already
            // holds (SearchPrimaryContact). Any other contact, a null contact or one without an Id
            // returns false and leaves UserData untouched.
            if (null != interaction)
            {
                // Id of the contact the interaction already holds, found in its attached data or
                // in UserData["Contact.Object"].
                String primary = SearchPrimaryContact(interaction);
                String id = null;
                bool select = false;
                if (null != wcontact)
                {
                    id = wcontact.Id;
                }
                if (!string.IsNullOrEmpty(id))
                {
                    if (id == primary)
                    {
                        select = true;
                    }
                }
                if (select)
                {
                    // Writing Contact.Object changes UserData. For a case-registered view, that
                    // reaches ContactInformationViewModel_CollectionChanged and so
                    // PublishContactEvent.
                    interaction.UserData["Contact.Object"] = wcontact;
                    // Clearing the cache makes the next PublishContactEvent read the contact from
                    // the interaction data rather than showing the old one.
                    DisplayedContactOfInteraction = null;
                    // use for cross data (shortcuts, IVR, Networklogging ...)
                    StringBuilder data = new StringBuilder("");
                    // Keys are "Contact." plus the attribute name, next to "Contact.Id". For a
                    // repeated name only the first entry is kept. A null primary value is stored
                    // as null and logged as "Name=".
                    Dictionary<string, string> datacontact = new Dictionary<string, string>();
                    datacontact.Add("Contact.Id", wcontact.Id);
                    // Example: an Id of c1, Phone with primary value 100, a second Phone entry
                    // with 200, and Title with a null primary value. The result is Contact.Id=c1,
                    // Contact.Phone=100 and Contact.Title=null, logged as Phone=100,Title=.
                    foreach (IWContact.IDataContact info in wcontact.ListDataContact)
                    {
                     if (!datacontact.ContainsKey("Contact."+info.Name))
                     {
                        datacontact.Add("Contact." + info.Name, info.PrimaryValue);
                        // Log
                        if (false == string.IsNullOrEmpty(data.ToString()))
                        {
                            data.Append(",");
                        }
                        data.Append(info.Name.ToString());
                        data.Append("=");
                        if (null != info.PrimaryValue)
                        {
                            data.Append(info.PrimaryValue.ToString());
                        }
                     }
                    }
                    // The whole map replaces any previous Contact.Attribute entry, so attributes
                    // removed from the contact disappear from the interaction too.
                    interaction.UserData["Contact.Attribute"] = datacontact;
                    log.DebugFormat("RaiseContactToInteraction [{0} {1}] {2}", TraceInfo.WhatContext(Context, SubRoom), TraceInfo.WhatInformation(GetInteraction()), data.ToString());
                    return true;
                }
            }
            // Reached when nothing was attached: no interaction, or an Id that differs from the
            // interaction's contact.
            log.DebugFormat("RaiseContactToInteraction [{0} {1}] {2}", TraceInfo.WhatContext(Context, SubRoom), TraceInfo.WhatInformation(GetInteraction()), "NULL");
            return false;
        }


        public bool ViewSelectionActived
        {
            get
            {
                return wiewSelectionActived;
            }
            set
            {
                // Setting the same value does nothing: no refresh and no notification.
                if (value != wiewSelectionActived)
                {
                    wiewSelectionActived = value;
                    if (wiewSelectionActived)
                    {
                      // Turning the tab on refreshes the contact, except in create mode.
                      // PublishContactEvent and GetContactAttributes do nothing while the tab is
                      // off, so their work waits until it is shown.
                      if (!IsModeCreateContact)
                      {
                        RefreshContactInformationView();
                      }
                    }
                    // Raised after the refresh, so listeners see the new state once the load has
                    // been requested.
                    OnPropertyChanged("ViewSelectionActived");
                }
            }
        }
        /// <summary>
        /// The setter marks the alert view as closed. A null value is dereferenced and throws.
        /// </summary>
        public ILastAlertErrorViewModel LastAlertErrorViewModel
        {
            get
            {
                return errorViewModel;
            }
            set
            {
                errorViewModel = value;
                errorViewModel.IsClosedAlert = true;
            }
        }
        public Orientation PanelOrientation
        {
            get
            {
                return panelOrientation;
            }
            set
            {
                // Every set publishes OrientationPanelRight to the container view of this
                // sub-room, even when the value is unchanged.
                panelOrientation = value;
                // Context is turned into the id that addresses the container view of this context.
                string contextId =  GestDictionnary.GetContextId(Context);
                aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                {
                    SourceId = null,
                    Target = "ContainerView",
                    Context = contextId,
                    TargetId = SubRoom,
                    Action = new[] { new GenericAction() { Action = "OrientationPanelRight", Parameters = new Object[] { value } } }
                });

                OnPropertyChanged("PanelOrientation");
            }
        }
        #endregion
        #region IInteractionViewElement Membres

        /// <summary>
        /// Register Context
        /// </summary>
        /// <param name="context">context no tused</param>
        public void RegisterInteraction(Object context)
        {
            // Enable language management
            LanguageContext.Instance.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Instance_PropertyChanged);

            // A contact taken from a case follows the case's MainInteraction through the handlers
            // below. A plain interaction is read once.
            if (context != null && Context is IDictionary<string, object>)
            {
                // The dictionary read here is the Context property; the context parameter only has
                // to be non-null. When both "Case" and "Interaction" are present, the case wins.
                iCase = (Context as IDictionary<string, object>).TryGetValue("Case") as ICase;
                IInteraction iInteraction = (Context as IDictionary<string, object>).TryGetValue("Interaction") as IInteraction;

                // Interaction from case ?
                if (iCase != null)
                {
                    caseId = iCase.CaseId;
                    // With no main interaction yet, no handlers are attached and nothing is
                    // published, so this registration does not follow later MainInteraction
                    // changes.
                    interaction = iCase.MainInteraction;

                    if (interaction != null)
                    {
                        // UnregisterInteraction removes these handlers.
                        iCase.PropertyChanged += new PropertyChangedEventHandler(ContactInformationViewModel_PropertyChanged);
                        ((INotifyCollectionChanged)iCase.MainInteraction.UserData).CollectionChanged += new NotifyCollectionChangedEventHandler(ContactInformationViewModel_CollectionChanged);

                        // The false flag keeps any cached DisplayedContactOfInteraction for this
                        // first publication.
                        PublishContactEvent(interaction);
                    }
                }
                else if (iInteraction != null)
                {
                    // A plain interaction gets no UserData or case listeners, so later changes to
                    // its contact show only after a refresh.
                    interaction = iInteraction;

                    PublishContactEvent(iInteraction);

                }
            }
        }
        /// <summary>
        /// Delete monitoring associated to a case or interaction
        /// </summary>
        /// <param name="context">Context not used</param>
        public void UnregisterInteraction(Object context)
        {
            // Disable language management
            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;

            // Listeners are only removed when an interaction is set; the case handler goes too
            // when a case was registered.
            if (context != null && interaction != null)
            {
                if (iCase != null)
                {
                    iCase.PropertyChanged -= ContactInformationViewModel_PropertyChanged;
                }
                ((INotifyCollectionChanged)interaction.UserData).CollectionChanged -= ContactInformationViewModel_CollectionChanged;
            }
        }
        /// <summary>
        /// Raised by the case; other property names are ignored.
        /// </summary>
        private void ContactInformationViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("MainInteraction" == e.PropertyName)
            {
                // The UserData handler moves from the old main interaction to the new one, so only
                // the current main interaction drives reloads.
                if (interaction != null)
                {
                    ((INotifyCollectionChanged)interaction.UserData).CollectionChanged -= new NotifyCollectionChangedEventHandler(ContactInformationViewModel_CollectionChanged);
                }

                // The new main interaction may be null. interaction then becomes null, no UserData
                // handler is attached, and RefreshContactInformationView falls back to reloading
                // the selected contact.
                interaction = iCase.MainInteraction;
                if (iCase.MainInteraction != null)
                {
                    ((INotifyCollectionChanged)iCase.MainInteraction.UserData).CollectionChanged += new NotifyCollectionChangedEventHandler(ContactInformationViewModel_CollectionChanged);
                    // The true flag drops the cached contact so the new interaction's data is
                    // read.
                    PublishContactEvent(interaction, true);
                }
            }
        }
        private void ContactInformationViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only adding or replacing the Contact.Object key republishes; removals and other keys
            // are ignored.
            if (NotifyCollectionChangedAction.Add.Equals(e.Action) || NotifyCollectionChangedAction.Replace.Equals(e.Action))
            {
                // The UserData items are taken to be KeyValuePair<String, Object>; the foreach
                // casts each new item to that type.
                foreach (KeyValuePair<String, Object> kvp in e.NewItems)
                {
                    if ("Contact.Object".Equals(kvp.Key))
                    {
                        PublishContactEvent(interaction, true);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// When non-null and no change of interaction is signalled, PublishContactEvent shows this
        /// contact without reading the interaction's data. It is cleared by Release,
        /// RaiseContactToInteraction and main-interaction changes.
        /// </summary>
        public IWContact.IIWContact DisplayedContactOfInteraction
        {
            get;
            set;
        }
        // use by RegisterInteraction and RefreshContactInformationView
        void PublishContactEvent(IInteraction interaction)
        {
            // Called for first loads and refreshes, so a cached displayed contact is reused.
            PublishContactEvent(interaction, false);
        }
        void PublishContactEvent(IInteraction interaction, bool isChangedMainInteraction)
        {
            // Nothing is published while the view is not selected. ViewSelectionActived triggers
            // the refresh when it turns on.
            if (ViewSelectionActived)
            {
                // The local copy is taken before the cache is cleared, so when the data lookup
                // below finds no contact, the previously cached one is still published.
                IWContact.IIWContact contact = DisplayedContactOfInteraction;

                // After a main-interaction change or a new Contact.Object, the cached displayed
                // contact is dropped, so the interaction data is read again below.
                if (isChangedMainInteraction)
                {
                    DisplayedContactOfInteraction = null;
                }

                // Becomes true for a consultation whose contact Id was found, or for an observer
                // interaction.
                bool readOnly = false;
                
                // For Consult interaction, get the contactId, but contact has not been assigned yet	
                if (DisplayedContactOfInteraction == null)
                {
                    // The attached data is read once here and used for both consultation keys.
                    KeyValueCollection userData = interaction.GetAllAttachedData();
                    // For a consultation, the contact Id comes from the attached data. It is read
                    // under SharedInformation/ContactId or directly under ContactId, and the
                    // contact is fetched through contactHandling.
                    if (interaction.IsMarkedConsultation )
                    {
                        if (userData != null)
                        {
                            // EIXta.ConsultationInteraction support
                            if (userData.ContainsKey("SharedInformation"))
                            {
                                KeyValueCollection sharedInfo = userData.GetAsKeyValueCollection("SharedInformation");
                                if (sharedInfo != null)
                                {
                                    if (sharedInfo.ContainsKey("ContactId"))
                                        contactId = (userData["SharedInformation"] as KeyValueCollection)["ContactId"] as string;
                                }
                            }
                            // MSE.ConsultationInteraction support
                            else if (userData.ContainsKey("ContactId"))
                            {
                                contactId = userData.GetAsString("ContactId");
                            }
                            // Get the same contact
                            if (!string.IsNullOrEmpty(contactId))
                            {
                                readOnly = interaction.IsMarkedConsultation;
                                // For a consultation, the contact is fetched by Id rather than
                                // taken from UserData, and it is shown read-only.
                                contact = contactHandling.GetDisplayContact(contactId);
                            }
                        }
                    }
                    else if (interaction.UserData.ContainsKey("Contact.Object"))
                    {
                        // A Contact.Object that is not a contact gives null, and nothing is
                        // published.
                        contact = interaction.UserData["Contact.Object"] as IWContact.IIWContact;
                    }
                }
                // An IM interaction that has not been presented yet shows nothing.
                if (interaction.Type == "InteractionIM" && !interaction.HasBeenPresentedIn)
                {
                    return;
                }
                if (null == contact)
                {
                    return ;
                }

                // An observer sees the contact read-only whether or not it came from a
                // consultation.
                readOnly = readOnly || interaction.IsObserver;
                log.DebugFormat("PublishContactEvent [{0} {1}] ({2} {3})", TraceInfo.WhatContext(Context, SubRoom), TraceInfo.WhatInformation(GetInteraction()), TraceInfo.GetWContactInfo(contact, "PublishContactEvent"), isChangedMainInteraction);
                String contextId =  GestDictionnary.GetContextId(Context);
                // SaveContact sets LockLoadInformation to keep the view from reloading while the
                // contact is attached.
                if (!LockLoadInformation)
                {
                    // Views read the parameters by position: the contact, then the read-only flag,
                    // then the interaction.
                    aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                    {
                        SourceId = this.caseId,
                        Target = "ContactInformation",
                        Context = contextId,
                        Action = new[] { new GenericAction() { Action = "LoadInformationView", Parameters = new Object[] { contact, readOnly, interaction} } }
                    });
                }

            }
        }
        #endregion

        #region Interface_Contact
        /// <summary>
        /// Compares the old and new contact to build three lists: Ids to delete, values without a
        /// known Id to add, and changed values with an Id to update. It sends them in one request,
        /// then attaches the contact to the interaction and either reloads it or publishes
        /// ObjectUpdated. Example: old Phone has Ids p1 and p2, and the new one keeps p1 changed
        /// and adds a value without an Id. That gives a delete for p2, an update for p1 and an
        /// addition.
        /// </summary>
        public bool SaveContact(IWContact.IIWContact oldIwContact, IWContact.IIWContact newIwContact, bool refreshViewAfterSaving)
        {
            // Set at the start of the save whatever the outcome.
            isBackupPeriod = true;
            // The new contact becomes the selected one before the request, whatever its outcome.
            iwContact = newIwContact;
            // Each entry holds an attribute name and the Ids to delete under it.
            DeleteAttributesList deleteAttributesList = new DeleteAttributesList();
            // Additions: values with no Id, or whose old attribute had no value.
            AttributesList attributesList = new AttributesList();
            // Updates: values whose Id matches an old attribute and whose value, description,
            // IsDefault or IsPrimary changed.
            AttributesList attributesListPrimary = new AttributesList();

            // Get the deleted attributes by the user 
            foreach (IWContact.IDataContact currentdataContact in oldIwContact.ListDataContact)
            {
                // First pass: an old Id that no longer appears under a non-empty new entry of the
                // same name, compared without case, is scheduled for deletion as one entry per Id.
                // Old attributes without an Id are skipped by the Count check below.
                if (!currentdataContact.isEmpty())
                {
                    foreach (IWContact.IContactAttributeInfo currentattributeInfo in currentdataContact.attributeInfo)
                    {
                        // Stays true unless the same Id is found among the new attributes of the
                        // same name.
                        bool blocAttributeNext = true;
                        foreach (IWContact.IDataContact newDataContact in newIwContact.ListDataContact)
                        {
                            if ((String.Compare(newDataContact.Name, currentdataContact.Name, true) == 0) && (!newDataContact.isEmpty()))
                            {
                                foreach (IWContact.IContactAttributeInfo newAttributeInfo in newDataContact.attributeInfo)
                                {
                                    // An old attribute with a null Id is never matched, so it
                                    // reaches the delete step and is dropped there for lack of an
                                    // Id.
                                    if ((currentattributeInfo.Id != null) && (currentattributeInfo.Id == newAttributeInfo.Id))
                                    {
                                        blocAttributeNext = false;
                                    }
                                }
                            }
                        }
                        if (blocAttributeNext)
                        {
                            DeleteAttributesInfo currentdeleteAttributes = new DeleteAttributesInfo();
                            currentdeleteAttributes.AttrName = currentdataContact.Name;
                            currentdeleteAttributes.AttrId = new StringList();
                            if (!string.IsNullOrEmpty(currentattributeInfo.Id))
                            {
                                currentdeleteAttributes.AttrId.Add(currentattributeInfo.Id);
                            }
                            // Entries with no Id are not sent, since a delete needs an Id.
                            if (currentdeleteAttributes.AttrId.Count > 0)
                            {
                                deleteAttributesList.Add(currentdeleteAttributes);
                            }
                        }
                    }
                }
            }
            // Write attributes
            foreach (IWContact.IDataContact newDataContact in newIwContact.ListDataContact)
            {
                // A name emptied by the user deletes every Id of the old attribute with that name.
                // When the delete list already holds an entry with exactly that name, the missing
                // Ids are merged into it instead of adding a second entry.
                if (newDataContact.isEmpty())
                {
                    // Here names are matched without case, but the merge below compares
                    // delete-entry names with case. For example, if the first pass added Phone
                    // with p2 and the user then emptied Phone holding p1 and p2, the existing
                    // Phone entry gains only p1.
                    foreach (IWContact.IDataContact oldDataContact in oldIwContact.ListDataContact)
                    {
                        if ((String.Compare(newDataContact.Name, oldDataContact.Name, true) == 0) && (!oldDataContact.isEmpty()))
                        {
                            DeleteAttributesInfo deletenewDataContact = new DeleteAttributesInfo();
                            deletenewDataContact.AttrName = oldDataContact.Name;
                            deletenewDataContact.AttrId = new StringList();
                            foreach (IWContact.IContactAttributeInfo oldattributeInfo in oldDataContact.attributeInfo)
                            {
                                if (!string.IsNullOrEmpty(oldattributeInfo.Id))
                                {
                                    deletenewDataContact.AttrId.Add(oldattributeInfo.Id);
                                }
                            }
                            bool existName = false;
                            foreach (DeleteAttributesInfo currentdeleteAttributesInfo in deleteAttributesList)
                            {

                                if (String.Compare(currentdeleteAttributesInfo.AttrName, deletenewDataContact.AttrName) == 0)
                                {
                                    existName = true;
                                    foreach (string idDeleteContact in deletenewDataContact.AttrId)
                                    {
                                        bool existIdDeleteContact = false;
                                        foreach (string idcurrentAttributesInfo in currentdeleteAttributesInfo.AttrId)
                                        {
                                            if (String.Compare(idDeleteContact, idcurrentAttributesInfo) == 0)
                                            {
                                                existIdDeleteContact = true;
                                                break;
                                            }
                                        }
                                        if (!existIdDeleteContact)
                                        {
                                            // call IDeleteattributesinfo.add by string
                                            currentdeleteAttributesInfo.AttrId.Add(idDeleteContact);
                                        }
                                    }
                                }
                            }
                            if (!existName && (deletenewDataContact.AttrId.Count > 0))
                            {
                                deleteAttributesList.Add(deletenewDataContact);
                            }
                        }
                    }
                }
                else
                {
                    // Two headers per name: additions and updates of the same name go into
                    // separate lists.
                    AttributesHeader addNewDataContact = new AttributesHeader();
                    AttributesHeader updateNewDataContact = new AttributesHeader();
                    addNewDataContact.AttrName = newDataContact.Name;
                    updateNewDataContact.AttrName = newDataContact.Name;
                    foreach (IWContact.IContactAttributeInfo newattributeInfo in newDataContact.attributeInfo)
                    {
                        // Test Id to do the update
                        String newValue = null;
                        // Value is an object; its ToString text is what is compared and sent.
                        if (newattributeInfo.Value != null)
                        {
                           newValue = newattributeInfo.Value.ToString();
                        }
                        // An empty or null value goes to the deletion branch below instead of
                        // being sent.
                        if (!string.IsNullOrEmpty(newValue))
                        {
                            bool existValue = false;
                            bool existId = false;
                            // Gestion of attribute deletion by creating a oll contact
                            if (string.IsNullOrEmpty(newattributeInfo.Id))
                            {
                                // No Id means the server has not stored this value yet, so it is
                                // an addition.
                                existId = true;
                            }
                            else
                            {
                                // Searches the old entries of the same name, compared without
                                // case, for the attribute with this Id.
                                foreach (IWContact.IDataContact oldDataContact in oldIwContact.ListDataContact)
                                {
                                    if (String.Compare(newDataContact.Name, oldDataContact.Name, true) == 0)
                                    {
                                        // IsEmpty not used, The ListDataContact is being filling with an item when null
                                        if (!oldDataContact.isValueNull())
                                        {
                                            foreach (IWContact.IContactAttributeInfo oldattributeInfo in oldDataContact.attributeInfo)
                                            {
                                                if ((newattributeInfo.Id != null) && (newattributeInfo.Id == oldattributeInfo.Id))
                                                {
                                                    // Only do save when a modification is round
                                                    if (null != oldattributeInfo.Value)
                                                    {
                                                        String newDescription = "";
                                                        String oldDescription = "";
                                                        String newValueDescription = null;
                                                        if (null != newattributeInfo.Value)
                                                        {
                                                            newValueDescription = newattributeInfo.Value.ToString();
                                                        }
                                                        if (!string.IsNullOrEmpty(newattributeInfo.Description))
                                                        {
                                                            newDescription = newattributeInfo.Description;
                                                        }
                                                        if (!string.IsNullOrEmpty(oldattributeInfo.Description))
                                                        {
                                                            oldDescription = oldattributeInfo.Description;
                                                        }
                                                        // The value is compared with case. A null and an
                                                        // empty description count as equal, so old "Home"
                                                        // with no description and new "Home" with "" is not
                                                        // sent. A new value whose Id matches no old
                                                        // attribute sets neither flag and is not sent.
                                                        if ((0 != string.Compare(newValueDescription, oldattributeInfo.Value.ToString(), false))
                                                          || (0 != string.Compare(newDescription, oldDescription, false))
                                                          || (newattributeInfo.IsDefault != oldattributeInfo.IsDefault)
                                                          || (newattributeInfo.IsPrimary != oldattributeInfo.IsPrimary))
                                                        {
                                                            existValue = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // An old attribute with the same Id but no value
                                                        // makes the new value an addition.
                                                        if ((null != newattributeInfo.Value) && (!string.IsNullOrEmpty(newattributeInfo.Value.ToString())))
                                                        {
                                                            existId = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // An old entry of this name that holds no value turns
                                            // every value with an Id into an addition.
                                            existId = true;
                                        }
                                    }
                                }
                            }
                            if (existValue)
                            {
                                // For attributeInfo
                                AttributesInfo attributesInfo = new AttributesInfo();
                                if (null != newattributeInfo.Value)
                                {
                                    // newValue is non-empty on this path, so the else branch is
                                    // not taken here.
                                    attributesInfo.AttrValue = new StringBinary(newattributeInfo.Value.ToString());
                                }
                                else
                                {
                                    attributesInfo.AttrValue = new StringBinary();
                                }
                                attributesInfo.Description = newattributeInfo.Description;
                                // The Id tells the server which stored attribute to replace.
                                attributesInfo.AttrId = newattributeInfo.Id;
                                // For AttributesHeader (and Update new contact)
                                if (updateNewDataContact.AttributesInfoList == null)
                                {
                                    updateNewDataContact.AttributesInfoList = new AttributesInfoList();
                                }
                                // The primary value always takes index 0.
                                if (newattributeInfo.IsPrimary)
                                {
                                    attributesInfo.AttrIndex = 0;
                                }
                                else
                                {
                                    bool isPrimary = false;
                                    foreach (IWContact.IContactAttributeInfo currentAttributeInfo in newDataContact.attributeInfo)
                                    {
                                        if (currentAttributeInfo.IsPrimary)
                                        {
                                            isPrimary = true;
                                        }
                                    }
                                    if (isPrimary)
                                    {
                                        // Index 0 is kept for the primary value; the others take
                                        // the list size plus one. Take values A, B (primary) and
                                        // C, all sent. A gets 0 + 1 = 1, B gets 0, and C gets 2 +
                                        // 1 = 3.
                                        attributesInfo.AttrIndex = updateNewDataContact.AttributesInfoList.Count + 1;
                                    }
                                    else
                                    {
                                        // When no value of this name is marked primary, the first
                                        // value sent is promoted. Its AttrIndex is 0, and
                                        // IsPrimary is set on the contact itself. The following
                                        // values of the same name then find a primary and take
                                        // Count + 1.
                                        newattributeInfo.IsPrimary = true;
                                        attributesInfo.AttrIndex = 0;
                                    }
                                }
                                // Only headers that gained at least one value are sent, by the
                                // check after the loop.
                                updateNewDataContact.AttributesInfoList.Add(attributesInfo);
                            }
                            if (existId)
                            {
                                // For attributeInfo
                                AttributesInfo attributesInfo = new AttributesInfo();
                                // Value is known to be non-null here, because newValue was
                                // non-empty.
                                attributesInfo.AttrValue = new StringBinary(newattributeInfo.Value.ToString());
                                // No Id is set, since the server assigns one to an addition.
                                attributesInfo.Description = newattributeInfo.Description;
                                // For new AttributesHeader 
                                if (addNewDataContact.AttributesInfoList == null)
                                {
                                    addNewDataContact.AttributesInfoList = new AttributesInfoList();
                                }
                                if (newattributeInfo.IsPrimary)
                                {
                                    attributesInfo.AttrIndex = 0;
                                }
                                else
                                {
                                    bool isPrimary = false;
                                    foreach (IWContact.IContactAttributeInfo currentAttributeInfo in newDataContact.attributeInfo)
                                    {
                                        if (currentAttributeInfo.IsPrimary)
                                        {
                                            isPrimary = true;
                                        }
                                    }
                                    // Example: Phone values X (primary) and Y, both additions. X
                                    // gets 0 and Y gets 1 + 1 = 2.
                                    if (isPrimary)
                                    {
                                        // Same numbering as for updates, counted in the add list.
                                        attributesInfo.AttrIndex = addNewDataContact.AttributesInfoList.Count + 1;
                                    }
                                    else
                                    {
                                        // As for updates, the first addition of a name with no
                                        // primary value is promoted, and the contact object itself
                                        // is changed.
                                        newattributeInfo.IsPrimary = true;
                                        attributesInfo.AttrIndex = 0;
                                    }
                                }
                                addNewDataContact.AttributesInfoList.Add(attributesInfo);
                            }
                        }
                        // the value is null then delete the old value attributes
                        else

                        {
                            // A value cleared by the user deletes the old attribute with the same
                            // Id, provided the old one held a non-empty value.
                            foreach (IWContact.IDataContact oldDataContact in oldIwContact.ListDataContact)
                            {
                                // Names are matched without case. Only an old non-empty entry with
                                // the same Id and a non-empty value produces a delete.
                                if (String.Compare(newDataContact.Name, oldDataContact.Name, true) == 0 && !oldDataContact.isEmpty())
                                {
                                    foreach (IWContact.IContactAttributeInfo oldattributeInfo in oldDataContact.attributeInfo)
                                    {
                                        if ((newattributeInfo.Id != null) && (newattributeInfo.Id == oldattributeInfo.Id)
                                            && null != oldattributeInfo.Value && !string.IsNullOrEmpty(oldattributeInfo.Value.ToString()))
                                        {
                                            DeleteAttributesInfo deletenewDataContact = new DeleteAttributesInfo();
                                            deletenewDataContact.AttrName = oldDataContact.Name;
                                            deletenewDataContact.AttrId = new StringList();
                                            if (!string.IsNullOrEmpty(oldattributeInfo.Id))
                                            {
                                                deletenewDataContact.AttrId.Add(oldattributeInfo.Id);
                                            }
                                            if (deletenewDataContact.AttrId.Count > 0)
                                            {
                                                deleteAttributesList.Add(deletenewDataContact);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Headers with no values are left out, so a name without changes sends
                    // nothing.
                    if ((updateNewDataContact.AttributesInfoList != null) && (updateNewDataContact.AttributesInfoList.Count > 0))
                    {
                        // Updates go in the list passed as the fourth argument of UpdateContact.
                        attributesListPrimary.Add(updateNewDataContact);
                    }
                    if ((addNewDataContact.AttributesInfoList != null) && (addNewDataContact.AttributesInfoList.Count > 0))
                    {
                        attributesList.Add(addNewDataContact);
                    }
                }
            }
            // The response object is subscribed before the request is sent. The handler detaches
            // itself once the request finishes. DataSource carries the old contact's Id.
            IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();
            // The handler gets the new contact, but for UpdateContact it returns on isFinished
            // without a notification.
            contactHandlingResponse.contact = newIwContact;
            contactHandlingResponse.PropertyChanged += contactHandlingResponse_PropertyChanged;
            contactHandlingResponse.ucsRequestTypeSource = RequestType.UpdateContact;
            // Here DataSource is a plain Id string, not the dictionary GetContactAttributes uses.
            contactHandlingResponse.DataSource = oldIwContact.Id;

            // Deletions, additions and updates go in one UpdateContact request, on the new
            // contact's Id.
            bool result = contactHandling.UpdateContact(newIwContact.Id, deleteAttributesList, attributesList, attributesListPrimary, contactHandlingResponse);

            if (!result)
            {
                // On failure nothing is attached or published, and iwContact stays the new
                // contact.
                log.Info("SaveContact failed");
            }
            else
            {
                // Test not to refresh when the update really exits
                if ((null != attributesList && attributesList.Count > 0) || (null != deleteAttributesList && deleteAttributesList.Count > 0))
                {
                    // Updates alone do not set isSummary here; a value that was already true is
                    // kept.
                    iwContact.isSummary = true;
                }
                // RaiseContactToInteraction writes Contact.Object into the interaction's UserData.
                // That raises CollectionChanged and reaches PublishContactEvent. While
                // LockLoadInformation is true, that path publishes no LoadInformationView, so the
                // view reloads only when refreshViewAfterSaving is true. The lock is dropped
                // straight after, so later changes reload again.
                LockLoadInformation = ! refreshViewAfterSaving;
                // Its result is not checked. The contact is attached only when its Id matches the
                // one the interaction already holds.
                RaiseContactToInteraction(iwContact);
                LockLoadInformation =  false;
                if (iwContact.isSummary)
                {
                    // The task id ties the later GetContactAttributes response to this save. The
                    // handler finds "ObjectUpdated" in hashTask under this id and publishes the
                    // update with the reloaded contact. GetContactAttributes sends nothing while
                    // the view is not selected, and then no ObjectUpdated follows.
                    String taskId = Guid.NewGuid().ToString();
                    hashTask.Add(taskId, "ObjectUpdated");
                    GetContactAttributes(iwContact, taskId);
                }
                else
                {
                    // Without a reload, the saved contact object itself is published, keyed by its
                    // current Id.
                    Dictionary<String, Object> param = new Dictionary<String, Object>() { { "ContactIdToUpdate", iwContact.Id }, { "ObjectContactToUpdate", iwContact } };
                    AggregatorContactGeneralAction("ObjectUpdated", new Object[] { param });                 
                }
            }
            return result;
        }
        /// <summary>
        /// Builds one header per attribute name from the non-empty values of the contact and sends
        /// a CreateContact request. On success it reloads the contact under an ObjectCreated task,
        /// and create mode ends in both cases.
        /// </summary>
        public bool CreateNewContact(IWContact.IIWContact iWContact)
        {
            iwContact = iWContact;
            // Names with no non-empty value are left out of the request.
            AttributesList listAttributesList = new AttributesList();
            // Write attributes
            foreach (IWContact.IDataContact currentDataContact in iWContact.ListDataContact)
            {
                AttributesHeader newAttributesHeader = new AttributesHeader();
                newAttributesHeader.AttrName = currentDataContact.Name;
                // Only non-empty values are sent. No Id or index is set, since the contact server
                // creates the attributes.
                foreach (IWContact.IContactAttributeInfo currentattributeInfo in currentDataContact.attributeInfo)
                {
                    // Test Id to do the update
                    if ((null != currentattributeInfo.Value))
                    {
                        String newValue = currentattributeInfo.Value.ToString();
                        if (!string.IsNullOrEmpty(newValue))
                        {
                            AttributesInfo newattributesInfo = new AttributesInfo();
                            newattributesInfo.AttrValue = new StringBinary(newValue);
                            newattributesInfo.Description = currentattributeInfo.Description;
                            if (newAttributesHeader.AttributesInfoList == null)
                            {
                                newAttributesHeader.AttributesInfoList = new AttributesInfoList();
                            }
                            newAttributesHeader.AttributesInfoList.Add(newattributesInfo);
                        }
                    }
                }
                if ((newAttributesHeader.AttributesInfoList != null) && (newAttributesHeader.AttributesInfoList.Count > 0))
                {
                    listAttributesList.Add(newAttributesHeader);
                }

            }
            // A fresh response per request. Its handler sends CreateContact completion to the
            // plain notification, not to ObjectCreated.
            IContactHandlingResponse contactHandlingResponse = container.Resolve<IContactHandlingResponse>();
            contactHandlingResponse.contact = iwContact;
            contactHandlingResponse.PropertyChanged += contactHandlingResponse_PropertyChanged;
            contactHandlingResponse.ucsRequestTypeSource = RequestType.CreateContact;
            // DataSource holds the Id the contact had before creation.
            contactHandlingResponse.DataSource = iWContact.Id;

            // A false result means the request could not be sent; the Id is then left unchanged.
            bool result = contactHandling.CreateContact(listAttributesList, contactHandlingResponse);

            if (!result)
            {
                log.Info("CreateNewContact failed");
            }
            else
            {
                // The selected contact takes its Id from the response's contact, so the following
                // reload and the ObjectCreated parameters use that Id.
                iwContact.Id = contactHandlingResponse.contact.Id;
                // After creation, the contact is marked isSummary and its attributes are reloaded
                // under an "ObjectCreated" task. The response handler then publishes ObjectCreated
                // with the reloaded contact.
                iwContact.isSummary = true;
                String taskId = Guid.NewGuid().ToString();
                // The handler publishes ObjectCreated only after the reload carrying this id
                // finishes. While the tab is hidden no reload is sent and the entry stays in
                // hashTask.
                hashTask.Add(taskId, "ObjectCreated");
                GetContactAttributes(iwContact, taskId);
            }
            // Create mode ends whether or not the request could be sent.
            IsModeCreateContact = false;
            return result;
        }
        /// <summary>
        /// Publishes typeAction to the views of this context and sub-room. Callers always pass the
        /// parameter dictionary first. The log reads only its ObjectContactToUpdate entry.
        /// </summary>
        private void AggregatorContactGeneralAction(String typeAction, Object[] parameters)
        {
            // Target is null and TargetId is the sub-room, so every view of this context and
            // sub-room may receive the action.
            String contextId =  GestDictionnary.GetContextId(Context);
            aggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent() 
            { 
                SourceId = null,
                Target = null,
                Context = contextId,
                TargetId = SubRoom,
                Action = new [] { new GenericAction() { Action = typeAction, Parameters = parameters } }
                });
            // ObjectCreated parameters have no ObjectContactToUpdate key, so their log shows an
            // empty contact description.
            if (parameters.Length > 0)
            {
                String infoContact = "";
                IWContact.IIWContact wContact = (parameters[0] as IDictionary<string, object>).TryGetValue("ObjectContactToUpdate") as IWContact.IIWContact;
                if (null != wContact)
                {
                    infoContact = TraceInfo.GetWContactInfo(wContact, "AggregatorContactGeneralAction");
                }
                log.DebugFormat("AggregatorContactGeneralAction [{0} {1}] (\"{2}\") \n ({3})", TraceInfo.WhatContext(Context, SubRoom), TraceInfo.WhatInformation(GetInteraction()), typeAction, infoContact);

            }
            else
            {
                log.DebugFormat("AggregatorContactGeneralAction [{0} {1}] (\"{2}\")", TraceInfo.WhatContext(Context, SubRoom), TraceInfo.WhatInformation(GetInteraction()), typeAction);
            }
        }
        #endregion

        #region Others Member
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised synchronously on the caller's thread; nothing is raised without a subscriber.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Returns the Id of the contact the interaction holds, or null. Consultations use the same
        /// lookup as PublishContactEvent and also store the Id in contactId.
        /// </summary>
        String SearchPrimaryContact(IInteraction interaction)
        {
            // A null interaction has no contact, so RaiseContactToInteraction attaches nothing.
            if (null == interaction)
            {
                return null;
            }
            // The consultation branch reads the attached data, and the other branch reads
            // UserData.
            KeyValueCollection userData = interaction.GetAllAttachedData();
            if (interaction.IsMarkedConsultation)
            {
                if (userData != null)
                {
                    // EIXta.ConsultationInteraction support
                    if (userData.ContainsKey("SharedInformation"))
                    {
                        KeyValueCollection sharedInfo = userData.GetAsKeyValueCollection("SharedInformation");
                        if (sharedInfo != null)
                        {
                            if (sharedInfo.ContainsKey("ContactId"))
                                contactId = (userData["SharedInformation"] as KeyValueCollection)["ContactId"] as string;
                        }
                    }
                    // MSE.ConsultationInteraction support
                    else if (userData.ContainsKey("ContactId"))
                    {
                        contactId = userData.GetAsString("ContactId");
                    }
                    // Get the same contact
                    if (!string.IsNullOrEmpty(contactId))
                    {
                        // An empty Id from the data falls through to null, unless contactId still
                        // holds an earlier value.
                        return contactId;
                    }
                }
            }
            else if (interaction.UserData.ContainsKey("Contact.Object"))
            {
                IWContact.IIWContact wContact = interaction.UserData["Contact.Object"] as IWContact.IIWContact;
                if (wContact != null)
                {
                    // Returns the Id even when it is null or empty; RaiseContactToInteraction then
                    // matches nothing, since it requires a non-empty Id.
                    return wContact.Id;
                }
            }
            return null;
        }       
        #endregion
    }
}

/*
 * Turns a nested dictionary of recipient buttons (such as "To") and their contacts into a bindable
 * list of target objects, and writes picked contacts and edited address text back into that same
 * dictionary. LoadInitialization stores the dictionary by reference in ListTargetOrigine, so it
 * must run first: until then both synchronise methods return without doing anything.
 * SynchronisedList adds one contact under a button key and then calls LoadInitialization again to
 * rebuild ListTargetMedia. SynchronisedTextChangedToList makes a button's contacts match a
 * ';'-separated address string but does not rebuild ListTargetMedia. Because the dictionary is
 * shared by reference, every edit is also seen by whoever passed it in.
 */
namespace Torravan.Desktop.Modules.Contacts.SearchContact
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections.ObjectModel;

    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Unity;

    using Tomers.WPF.Localization;

    using Torravan.Desktop.Infrastructure;
    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Commons.Collections;
    using Torravan.Desktop.Modules.Contacts.GraphicContact;

    #region Class ContactSearchWindowModel

    /// <summary>
    /// Model of view IContactSearchWindow
    /// </summary>
    public class ContactSearchWindowModel : IContactSearchWindowModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The unity container that contains modules
        /// </summary>
        private IUnityContainer container;

        /// <summary>
        /// The event aggregator.
        /// <remarks>To publish and subscribe events</remarks>
        /// </summary>
        private readonly IEventAggregator aggregator;

        /// <summary>
        /// The logger (SPAG).
        /// </summary>
        private ILogger log;

        /// <summary>
        /// INITIALIZE (Creates a new ContactSearchWindowModel instance.)
        /// </summary>
        /// <param name="container">The unity container that contains modules.</param>
        /// <param name="aggregator">The event aggregator.</param>
        public ContactSearchWindowModel(IUnityContainer container, IEventAggregator aggregator, ILogger log)
        {
            this.container = container;
            this.aggregator = aggregator;
            this.log = log;
            // Created here because LoadInitialization clears and fills this collection without
            // checking it for null.
            this.ListTargetMedia = new ObservableCollection<ITargetObject>();
        }

        public string SubRoom { get; set; }

        public object Context { get; set; }

        /// <summary>
        /// Holds the same dictionary object that was passed to LoadInitialization, not a copy, so
        /// both synchronise methods change the caller's dictionary in place.
        /// </summary>
        public IDictionary<string, object> ListTargetOrigine { get; set; }

        /// <summary>
        /// Only LoadInitialization sets this, from the target whose key is exactly "To", and it is
        /// not reset first, so a load with no "To" key keeps the earlier value.
        /// </summary>
        public bool IsToEditable { get; set; }

        /// <summary>
        /// Gets or sets the title of window.
        /// </summary>
        /// <value>The title of the window.</value>
        public string TitleWindow
        {
            get
            {
                // Translated again on every read using the current culture, with "Contact Search"
                // passed as the default text; no PropertyChanged is raised for this property, so a
                // culture change shows only when a binding reads it again.
                LanguageDictionary lang = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                object oTitleObject = lang.Translate("Contacts.ContactSearchWindow.TitleWindows", "String", "Contact Search", typeof(string));
                // The `as` cast yields null if the translation comes back as something other than
                // a string.
                return oTitleObject as string;
            }
        }

        private ObservableCollection<ITargetObject> _ListTargetMedia;
        public ObservableCollection<ITargetObject> ListTargetMedia
        {
            get { return _ListTargetMedia; }
            // LoadInitialization changes the existing collection instead of replacing it, so
            // bindings are updated through the collection's own change events and not through this
            // setter.
            set 
            {
                _ListTargetMedia = value;
                OnPropertyChanged("ListTargetMedia");
            }
        }

        public void LoadInitialization(IDictionary<string, object> listTarget)
        {
            // listTarget must not be null, because TryGetValue is called on it directly; if it has
            // no "ButtonCommand" key the list is simply left empty. Example: { "ButtonCommand": {
            // "To": { "Editable": "False", "c1": { "NameContact": "c1", "EmailContact": "e1" } } }
            // } gives one target named "To" with key "Windows.EmailView.To", TargetEditable false
            // and one contact whose EmailsContact is "e1".
            this.ListTargetMedia.Clear();
            this.ListTargetOrigine = listTarget;
            //------------------------------

            object subDictionaryTarget;
            // We enter the first dictionary : { ButtonCommandWhat, {CONTACT1, {}}, {CONTACT2, {}}, {CONTACT3, {}}}
            if (listTarget.TryGetValue("ButtonCommand", out subDictionaryTarget))
            {
                IDictionary<string, object> lstButtonCommand =
                                subDictionaryTarget as IDictionary<string, object>;

                // We enter the second dictionary : { CONTACT1, { {}, {}, {}}
                foreach (KeyValuePair<string, object> pair1 in lstButtonCommand)
                {
                    string strButtonName = pair1.Key;
                    IDictionary<string, object> lstContactCommand = pair1.Value as IDictionary<string, object>;

                    // One target is resolved for each button key, in the order the inner
                    // dictionary enumerates its keys.
                    ITargetObject targetObject = container.Resolve<ITargetObject>();
                    targetObject.TargetName = strButtonName;
                    // Builds the localisation key by prefixing the button key, so "Cc" becomes
                    // "Windows.EmailView.Cc".
                    targetObject.TargetIDLanguage = "Windows.EmailView." + strButtonName;

                    // A button whose value is not a dictionary still gets a target, but with no
                    // contacts and TargetEditable left at the resolved object's starting value
                    // (false for TargetObject).
                    if (lstContactCommand != null)
                    {
                        // We enter the third dictionary : { { Editable,true }, { { ObjectContact,{object} }, { { NameContact,name }, { EmailContact,address } } }, ... }

                        foreach (KeyValuePair<string, object> pair2 in lstContactCommand)
                        {
                            // We search "Editable"
                            string strContactName = pair2.Key;

                            // "Editable" is a reserved key matched case-sensitively; every other
                            // key in this dictionary is treated as a contact entry.
                            if (strContactName == "Editable")
                            {
                                string strValue = null;
                                if (pair2.Value != null)
                                    strValue = pair2.Value.ToString();

                                // Only a value whose text is "false", in any letter case, turns
                                // editing off. A null, an empty string, "true", "0" or anything
                                // else leaves it on, so "FALSE" gives false and "0" gives true.
                                if (!string.IsNullOrEmpty(strValue) && strValue.ToLowerInvariant() == "false")
                                {
                                    targetObject.TargetEditable = false;
                                }
                                else
                                {
                                    targetObject.TargetEditable = true;
                                }

                                log.Debug("[.Editable.] LoadInitialization... strButtonName = " + strButtonName +
                                        " strContactName = " +
                                        strContactName +
                                        "... set targetObject.TargetEditable = " + targetObject.TargetEditable);
                            }
                            else
                            {
                                // We enter the thirth dictionary : {object, {{object},{NameContact},{EmailContact}}} where {object} is the contact object
                                IDictionary<string, object> lstTarget = pair2.Value as IDictionary<string, object>;

                                // Entries whose value is not a dictionary produce no contact. The
                                // contact is added to ListContact before its fields are filled,
                                // and it goes in directly, so AddContactObjectSearch's duplicate
                                // check is not applied.
                                if (lstTarget != null)
                                {
                                    IContactObjectSearch contactObjectSearch = container.Resolve<IContactObjectSearch>();
                                    
                                    targetObject.ListContact.Add(contactObjectSearch);

                                    // Recuperation de la valeur identifiee par les cles pour ce Contact.
                                    object strValueContact;

                                    // Each of EmailContact, NameContact and ObjectContact is read
                                    // when present, so an entry holding all three yields a full
                                    // contact.
                                    if (lstTarget.TryGetValue("EmailContact", out strValueContact))
                                    {
                                        contactObjectSearch.AddEmailAddress(strValueContact as string);
                                    }
                                    if (lstTarget.TryGetValue("NameContact", out strValueContact))
                                    {
                                        contactObjectSearch.ContactName = strValueContact as string;
                                    }
                                    if (lstTarget.TryGetValue("ObjectContact", out strValueContact))
                                    {
                                        contactObjectSearch.ContactObject = strValueContact;
                                    }
                                }
                                // Logged for every non-"Editable" key, including entries that were
                                // skipped because their value was not a dictionary.
                                log.Debug("[.Editable.] LoadInitialization... strButtonName = " + strButtonName +
                                        " strContactName = " + 
                                        strContactName);
                            }
                        }
                    }
                    // Runs after the inner loop, so an "Editable" flag stored anywhere in this
                    // button's dictionary is already applied before IsToEditable copies it.
                    if (strButtonName == "To")
                    {
                        this.IsToEditable = targetObject.TargetEditable;
                        log.Debug("[.Editable.] LoadInitialization... strButtonName = " + "To" + ", set IsToEditable = " + IsToEditable);
                    }
                    // The target is added only after it is fully filled, so bindings never see a
                    // half-built target appear.
                    this.ListTargetMedia.Add(targetObject);
                }
            }
        }

        /// <summary>
        /// Synchronize the list of Contact for "TO" of EmailView
        /// </summary>
        /// <param name="actionTo">ButtonCommand : To, Cc, Bcc.</param>
        /// <param name="graphicContact">The selected contact.</param>
        public void SynchronisedList(string actionTo, IGraphicContact graphicContact)
        {
            // A null contact or button name changes nothing, not even the dictionary.
            if (graphicContact == null || actionTo == null)
                return;

            object subDictionaryTarget = null;

            IContactObjectSearch contactObjectSearch = container.Resolve<IContactObjectSearch>();
            // If the container returns null, the method ends before the shared dictionary is
            // touched.
            if(contactObjectSearch == null)
                return;

            contactObjectSearch.ContactName = graphicContact.DisplayName;
            contactObjectSearch.ContactObject = null;
            contactObjectSearch.AddEmailAddress(graphicContact.EmailAddress);

            // Does nothing until LoadInitialization has stored a dictionary.
            if (this.ListTargetOrigine != null)
            {
                // We enter the first dictionary : { ButtonCommandWhat, {CONTACT1, {}}, {CONTACT2, {}}, {CONTACT3, {}}}
                if (this.ListTargetOrigine.TryGetValue("ButtonCommand", out subDictionaryTarget))
                {
                    // Stays true unless the value under actionTo turns out not to be a dictionary.
                    // If no key equals actionTo at all, it also stays true, no entry is created
                    // and the contact is not recorded.
                    bool bSuccess = true;
                    IDictionary<string, object> lstButtonCommand = subDictionaryTarget as IDictionary<string, object>;
                    if (lstButtonCommand != null)
                    {
                        // We enter the second dictionary : { CONTACT1, { {}, {}, {}}
                        foreach (KeyValuePair<string, object> pair1 in lstButtonCommand)
                        {
                            // Button keys are compared with ordinal, case-sensitive string
                            // equality, so "to" does not match "To".
                            if (pair1.Key != actionTo)
                                continue;

                            IDictionary<string, object> lstContactCommand = pair1.Value as IDictionary<string, object>;
                            if (lstContactCommand != null)
                            {
                                // Checks both the display name and the address because entries
                                // added from typed text are keyed by address. Example: "To" holds
                                // key "e1" from SynchronisedTextChangedToList, so a picked contact
                                // with EmailAddress "e1" is not added again under its display
                                // name.
                                if (!lstContactCommand.ContainsKey(graphicContact.DisplayName) &&
                                    !lstContactCommand.ContainsKey(graphicContact.EmailAddress))
                                {
                                    lstContactCommand.Add(
                                        graphicContact.DisplayName,
                                        new Dictionary<string, object>
                                        {
                                            { "ObjectContact", graphicContact },
                                            { "NameContact", graphicContact.DisplayName },
                                            { "EmailContact", graphicContact.EmailAddress }
                                        });
                                }
                            }
                            else
                            {
                                // A value that is not a dictionary, for instance null or a string,
                                // is replaced after the loop. The loop is stopped here because
                                // that replacement must not happen while the dictionary is being
                                // enumerated.
                                bSuccess = false;
                                break;
                            }
                        }
                        
                        if (bSuccess != true)
                        {
                            // Runs after the foreach has ended through break; removing or adding
                            // keys of a Dictionary while it is being enumerated would throw. The
                            // remove-then-add replaces the unusable value with a new dictionary
                            // that holds only this contact.
                            lstButtonCommand.Remove(actionTo);

                            Dictionary<string, object> listContactTo = new Dictionary<string, object>();
                            if (listContactTo != null)
                            {
                                if (!listContactTo.ContainsKey(graphicContact.DisplayName))
                                    listContactTo.Add(
                                        graphicContact.DisplayName,
                                        new Dictionary<string, object>
                                        {
                                            { "ObjectContact", graphicContact },
                                            { "NameContact", graphicContact.DisplayName },
                                            { "EmailContact", graphicContact.EmailAddress }
                                        });
                            }
                            lstButtonCommand.Add(actionTo, listContactTo);
                        }
                    }
                }
                // Rebuilds ListTargetMedia from the updated dictionary, so all targets and
                // contacts are created afresh. This also happens when the "ButtonCommand" key is
                // missing, which then just reloads the unchanged dictionary.
                LoadInitialization(this.ListTargetOrigine);
            }
        }

        /// <summary>
        /// Synchronize Contact for the list of "TO" od EmailView
        /// </summary>
        /// <param name="actionTo">ButtonCommand : To, Cc, Bcc.</param>
        /// <param name="listAddress">The e-mail addresses separated by ';'.</param>
        public void SynchronisedTextChangedToList(string actionTo, string listAddress)
        {
            // Null arguments change nothing. Unlike SynchronisedList, this method ends without
            // calling LoadInitialization, so ListTargetMedia keeps its old contents until
            // something reloads it. Example: if "To" holds entries with emails e1 and e2 and the
            // text is "e1;e3", the e2 entry is removed and a new entry keyed "e3" is added.
            if (actionTo == null || listAddress == null)
                return;

            // Pieces are not trimmed, so "e1; e2" gives " e2", and that leading space stops it
            // from matching a stored "e2". A trailing ';' gives an empty piece, which the add
            // phase skips.
            string[] listEmailAddress = listAddress.Split(';');
            object subDictionaryTarget = null;
            IContactObjectSearch contactObjectSearch = container.Resolve<IContactObjectSearch>();

            // Without a stored dictionary from LoadInitialization there is nothing to change.
            if (this.ListTargetOrigine != null)
            {
                // We enter the first dictionary : { ButtonCommandWhat, {CONTACT1, {}}, {CONTACT2, {}}, {CONTACT3, {}}}
                if (this.ListTargetOrigine.TryGetValue("ButtonCommand", out subDictionaryTarget))
                {
                    IDictionary<string, object> lstButtonCommand = subDictionaryTarget as IDictionary<string, object>;

                    // First, remove what is changed
                    foreach (KeyValuePair<string, object> pair1 in lstButtonCommand)
                    {
                        if (pair1.Key != actionTo)
                            continue;

                        IDictionary<string, object> lstContactCommand = pair1.Value as IDictionary<string, object>;
                        if (lstContactCommand != null)
                        {
                            // Keys are collected here and removed only after the loop, because
                            // removing from the dictionary during its own enumeration would throw.
                            List<string> lstRemove = new List<string>();

                            foreach (KeyValuePair<string, object> pair2 in lstContactCommand)
                            {
                                IDictionary<string, object> lstTarget = pair2.Value as IDictionary<string, object>;
                                if (lstTarget != null)
                                {
                                    object strValueContact = null;
                                    // Entries with no "EmailContact", such as the "Editable" flag
                                    // whose value is not a dictionary, are never removed.
                                    if (lstTarget.TryGetValue("EmailContact", out strValueContact))
                                    {
                                        bool bFind = false;
                                        foreach (string strTemp in listEmailAddress)
                                        {
                                            // The comparison ignores letter case, so a stored
                                            // "E1@x" is kept when the text holds "e1@x".
                                            if (string.Compare(strTemp, strValueContact.ToString(), true) == 0)
                                            {
                                                bFind = true;
                                                break;
                                            }
                                        }
                                        if (bFind != true)
                                        {
                                            lstRemove.Add(pair2.Key);
                                        }
                                    }
                                }
                            }

                            foreach (string strRemove in lstRemove)
                            {
                                lstContactCommand.Remove(strRemove);
                            }
                        }
                    }

                    // Then, add what is changed
                    foreach (string strNewEntry in listEmailAddress)
                    {
                        // Empty pieces, for example from ";;" or a trailing ';', never create
                        // entries.
                        if (string.IsNullOrEmpty(strNewEntry) == true)
                            continue;

                        object strValueContact = null;
                        // The button dictionaries are scanned once for each address, so an address
                        // that appears twice, as in "e3;e3", is added the first time and found by
                        // the second scan, which leaves a single entry.
                        foreach (KeyValuePair<string, object> pair1 in lstButtonCommand)
                        {
                            if (pair1.Key != actionTo)
                                continue;

                            IDictionary<string, object> lstContactCommand = pair1.Value as IDictionary<string, object>;
                            if (lstContactCommand != null)
                            {
                                // Holds at most one new entry; it is filled only after the scan of
                                // lstContactCommand has finished, and the entry is added
                                // afterwards.
                                IDictionary<string, object> lstAdd = new Dictionary<string, object>();
                                bool bFind = false;
                                foreach (KeyValuePair<string, object> pair2 in lstContactCommand)
                                {
                                    IDictionary<string, object> lstTarget = pair2.Value as IDictionary<string, object>;
                                    if (lstTarget != null)
                                    {
                                        if (lstTarget.TryGetValue("EmailContact", out strValueContact))
                                        {
                                            if (string.Compare(strNewEntry, strValueContact.ToString(), true) == 0)
                                            {
                                                bFind = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (bFind != true)
                                {
                                    // Typed addresses have no contact object. Both the name and
                                    // the key are the address itself, which is what
                                    // SynchronisedList checks for in its duplicate test.
                                    lstAdd.Add(
                                        strNewEntry,
                                        new Dictionary<string, object>
                                        {
                                            { "ObjectContact", null },
                                            { "NameContact", strNewEntry },
                                            { "EmailContact", strNewEntry }
                                        });
                                }

                                foreach (KeyValuePair<string, object> pairAdd in lstAdd)
                                {
                                    lstContactCommand.Add(pairAdd.Key, pairAdd.Value);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Notify Property

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event .
        /// </summary>
        /// <param name="propertyName">The name.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler that unsubscribes between the
            // null check and the call cannot leave a null to invoke.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion //Notify Property
        #endregion //ContactSearchWindowModel 
    }
}

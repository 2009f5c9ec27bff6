/*
 * TargetObject holds the contacts for one recipient button, and ContactObjectSearch holds one
 * contact's name, source object and email addresses. Both raise PropertyChanged from their setters
 * so bindings follow changes. TargetValue and EmailsContact are worked out on each read by joining
 * addresses with "; ", and neither raises a change notification when its underlying lists change.
 */
namespace Torravan.Desktop.Modules.Contacts.SearchContact
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;

    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Unity;

    using Tomers.WPF.Localization;

    using Torravan.Desktop.Infrastructure;
    using Torravan.Platform.Commons.Logging;

    #region Class TargetObject

    /// <summary>
    /// Manage any Object for contact seach
    /// </summary>
    public class TargetObject : ITargetObject, INotifyPropertyChanged
    {
        private string _TargetName;
        private string _TargetIDLanguage;
        private bool _TargetEditable;
        private ObservableCollection<IContactObjectSearch> _ListContact;

        /// <summary>
        /// Initializes a new instance of the <see cref="TargetObject "/> class.
        /// </summary>
        public TargetObject()
        {
            // Created in the constructor so that Add, Remove and Contains work at once; they use
            // the field, so whatever collection was last given to the ListContact setter is the
            // one they change.
            _ListContact = new ObservableCollection<IContactObjectSearch>();
        }

        /// <summary>
        /// Gets or sets the TargetName.
        /// </summary>
        /// <value>The TargetName.</value>
        public string TargetName
        {
            get { return _TargetName; }
            set
            {
                _TargetName = value;
                OnPropertyChanged("TargetName");
            }
        }

        /// <summary>
        /// Gets or sets the TargetIDLanguage.
        /// </summary>
        /// <value>
        /// The TargetIDLanguage.
        /// </value>
        public string TargetIDLanguage
        {
            get { return _TargetIDLanguage; }
            set
            {
                _TargetIDLanguage = value;
                OnPropertyChanged("TargetIDLanguage");
            }
        }

        /// <summary>
        /// Starts as false, the bool default, until a setter assigns it.
        /// </summary>
        public bool TargetEditable
        {
            get { return _TargetEditable; }
            set 
            {
                _TargetEditable = value;
                OnPropertyChanged("TargetEditable");
            }
        }

        public string TargetValue
        {
            get
            {
                StringBuilder strNewText = new StringBuilder("");
                // Every item must be a concrete ContactObjectSearch: the foreach casts each item
                // to that class, so any other IContactObjectSearch implementation throws
                // InvalidCastException.
                foreach (ContactObjectSearch contactObjectSearch in this.ListContact)
                {
                    // The separator goes in only once some text exists, so contacts with addresses
                    // ["e1"] and ["e2", "e3"] give "e1; e2; e3", and a first contact with no
                    // address adds no leading "; ".
                    if (!string.IsNullOrEmpty(strNewText.ToString()))
                    {
                        strNewText.Append("; ");
                    }

                    strNewText.Append(contactObjectSearch.EmailsContact);
                }
                return strNewText.ToString();
            }
            // Assignments are ignored, and nothing is raised when ListContact changes, so a
            // binding shows a new value only when it reads the property again.
            set
            {
            }
        }

        public ObservableCollection<IContactObjectSearch> ListContact
        {
            get { return _ListContact; }
            set
            {
                _ListContact = value;
                OnPropertyChanged("ListContact");
            }
        }

        /// <summary>
        /// Adds the contact object search.
        /// </summary>
        /// <param name="contactObjectSearch">The contact object search.</param>
        public bool AddContactObjectSearch(IContactObjectSearch contactObjectSearch)
        {
            // Contains uses the items' equality, which for ContactObjectSearch is reference
            // equality because it does not override Equals, so two separate objects with the same
            // address can both be added. Returns true only when the item was added.
            if (!_ListContact.Contains(contactObjectSearch))
            {
                _ListContact.Add(contactObjectSearch);
                return true;
            }
            return false;
        }

        public bool RemoveContactObjectSearch(IContactObjectSearch contactObjectSearch)
        {
            // Returns true only when the item was present and has been removed.
            if (_ListContact.Contains(contactObjectSearch))
            {
                _ListContact.Remove(contactObjectSearch);
                return true;
            }

            return false;
        }

        #region Notify Property

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event .
        /// </summary>
        /// <param name="name">The name.</param>
        protected void OnPropertyChanged(string name)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion //Notify Property
    }
    #endregion //TargetObject
    #region Class ContactObjectSearch

    /// <summary>
    /// Manage any ContactObjectSearch for contact seach
    /// </summary>
    public class ContactObjectSearch : IContactObjectSearch, INotifyPropertyChanged
    {
        private object _ContactObject;
        private string _ContactName;
        private string _TargetIDLanguage;
        private ObservableCollection<string> _ListEmailAddress;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactObjectSearch "/> class.
        /// </summary>
        public ContactObjectSearch()
        {
            // Created in the constructor so AddEmailAddress and EmailsContact never meet a null
            // list.
            _ListEmailAddress = new ObservableCollection<string>();
        }

        /// <summary>
        /// Gets or sets the ContactObject.
        /// </summary>
        /// <value>
        /// The ContactObject.
        /// </value>
        public object ContactObject
        {
            get { return _ContactObject; }
            set
            {
                _ContactObject = value;
                OnPropertyChanged("ContactObject");
            }
        }

        /// <summary>
        /// Gets or sets the ContactName.
        /// </summary>
        /// <value>
        /// The ContactName.
        /// </value>
        public string ContactName
        {
            get { return _ContactName; }
            set
            {
                _ContactName = value;
                OnPropertyChanged("ContactName");
            }
        }

        /// <summary>
        /// Gets or sets the TargetIDLanguage.
        /// </summary>
        /// <value>
        /// The TargetIDLanguage.
        /// </value>
        public string TargetIDLanguage
        {
            get { return _TargetIDLanguage; }
            set
            {
                _TargetIDLanguage = value;
                OnPropertyChanged("TargetIDLanguage");
            }
        }

        public string EmailsContact
        { 
            get
            {
                // Joins addresses with "; ", so ["e1", "e2"] gives "e1; e2" and an empty list
                // gives "".
                StringBuilder strNewText = new StringBuilder("");
                foreach (string strEmail in _ListEmailAddress)
                {
                    if (!string.IsNullOrEmpty(strNewText.ToString()))
                    {
                        strNewText.Append("; ");
                    }

                    strNewText.Append(strEmail);
                }
                return strNewText.ToString();
            }
        }

        public bool AddEmailAddress(string emailAddress)
        {
            // Duplicates are checked with ordinal, case-sensitive string equality, so "A@x" and
            // "a@x" are both kept, unlike the case-insensitive comparison in
            // SynchronisedTextChangedToList. Returns false when the address is already present.
            if (!_ListEmailAddress.Contains(emailAddress))
            {
                _ListEmailAddress.Add(emailAddress);
                return true;
            }
            return false;
        }

        public bool RemoveEmailAddress(string emailAddress)
        {
            // Returns false when the address is not present; the match is case-sensitive here as
            // well.
            if (_ListEmailAddress.Contains(emailAddress))
            {
                _ListEmailAddress.Remove(emailAddress);
                return true;
            }

            return false;
        }

        #region Notify Property

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event .
        /// </summary>
        /// <param name="name">The name.</param>
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local first means a handler that unsubscribes between the
            // null check and the call cannot leave a null to invoke.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion //Notify Property
    }
    #endregion //ContactObjectSearch
}

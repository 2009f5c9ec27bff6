/*
 * Holds one row of an advanced contact search: a group selector, a field-name selector, a
 * comparator selector and a value. The value can be text, a single date or a date range, and
 * bindings are notified of each change. One of the Init overloads must run before use; they chain
 * down to the three-argument form, which supplies a default group when none is set, subscribes to
 * the selectors' change events, clears DateValue and ensures RangeValue is non-null. Release
 * removes those subscriptions. A Selection change in any selector re-raises the notification for
 * the delete-button label, which is built from the current selections. DateRange is the from/to
 * pair used for range criteria.
 */
using System;
using System.Linq;
using Torravan.Desktop.Modules.Contacts.Attributes;
using System.ComponentModel;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts
{
    public class AdvancedSearchContact : IAdvancedSearchContact, INotifyPropertyChanged
    {
        #region Binary search Value

        private object binarySearchValue = null;
        /// <summary>
        /// A plain holder that raises PropertyChanged on every set, even when the value is
        /// unchanged.
        /// </summary>
        public object BinarySearchValue
        {
            get { return binarySearchValue; }
            set { binarySearchValue = value; OnPropertyChanged("BinarySearchValue"); }
        }

        //Declare that the data changed 
        private bool binaryValueTrigger;
        /// <summary>
        /// Reading returns the stored flag and resets it to false, so one true assignment is seen
        /// by a single read and a second read returns false.
        /// </summary>
        public bool BinaryValueTrigger
        {
            get
            {
                //Auto reset status to false
                bool returnValue = binaryValueTrigger;
                binaryValueTrigger = false;
                return returnValue;
            }
            set { binaryValueTrigger = value; }
        }

        #endregion

        private ISelectorListString groupField;
        public ISelectorListString GroupField
        {
            get { return groupField; }
            // Also raises notifications for NameField and Comparator, so bindings that depend on
            // the group re-read both.
            set { groupField = value; OnPropertyChanged("groupField"); OnPropertyChanged("NameField"); OnPropertyChanged("Comparator"); }
        }

        ISelectorListString nameField;
        public ISelectorListString NameField
        {
            get { return nameField; }
            set { nameField = value; OnPropertyChanged("NameField"); OnPropertyChanged("Comparator"); }
        }


        ISelectorListString comparator;
        public ISelectorListString Comparator
        {
            get { return comparator; }
            set { comparator = value; OnPropertyChanged("Comparator"); }
        }

        string valueField;
        public string ValueField
        {
            get { return valueField; }
            // ValueField is part of the delete-button label, so the label is notified as well.
            set { valueField = value; OnPropertyChanged("ValueField"); OnPropertyChanged("DeleteButtonAutomationPropertiesName"); }
        }


        string valueFieldMemo;
        public string ValueFieldMemo
        {
            get { return valueFieldMemo; }
            set { valueFieldMemo = value; OnPropertyChanged("ValueFieldMemo"); }
        }  

        /// <summary>
        /// A plain auto-property that raises no change notification.
        /// </summary>
        public string ObjectValueField
        {
            get;
            set;
        }

        private DateRange rangeValue;
        /// <summary>
        /// DateRange defines no equality, so this compares references: only assigning a different
        /// instance notifies, and edits to From or To inside the same instance are not reported
        /// here.
        /// </summary>
        public DateRange RangeValue
        {
            get { return rangeValue; }
            set
            {
                if (rangeValue != value)
                {
                    rangeValue = value;
                    OnPropertyChanged("RangeValue");
                }
            }
        }

        private DateTime? dateValue;
        public DateTime? DateValue
        {
            get { return dateValue; }
            set
            {
                if (dateValue != value)
                {
                    dateValue = value;
                    OnPropertyChanged("DateValue");
                }
            }
        }


        /// <summary>
        /// Builds a selector initialised with one field, named Interaction_Remaining and displayed
        /// as "Other", and a one-element array holding that same field.
        /// </summary>
        ISelectorListString createDefaultGroup()
        {
            IContactAttributeField f = new ContactAttributeField();
            f.FieldName = "Interaction_Remaining";
            f.DisplayName = "Other";
            IContactAttributeField[] arrF = { f };
            SelectorListString sls = new SelectorListString();
            sls.Init(f, arrF);
            return sls;
        }

        /// <summary>
        /// The range is set before the chained Init, which replaces rangeValue only when it is
        /// null, so the given range is kept; a null theRange ends up as a new empty DateRange.
        /// </summary>
        public void Init(ISelectorListString theGroupField, ISelectorListString theNameField,
            ISelectorListString theComparator, string theValueField, DateRange theRange)
        {
            RangeValue = theRange; // <= set before init !!!
            Init(theGroupField, theNameField, theComparator, theValueField);
        }

        /// <summary>
        /// Clearing RangeValue makes the chained Init create a fresh empty range, and the date must
        /// be set afterwards because Init sets DateValue to null.
        /// </summary>
        public void Init(ISelectorListString theGroupField, ISelectorListString theNameField,
            ISelectorListString theComparator, string theValueField, DateTime theDate)
        {
            RangeValue = null;
            Init(theGroupField, theNameField, theComparator, theValueField);
            DateValue = theDate;// <= set after init, which resets it !!!
        }

        /// <summary>
        /// The group is written to the field directly, so no notification is raised for it here,
        /// and it must be non-null because its event is subscribed immediately. Calling Init again
        /// with the same selectors adds the handler a second time.
        /// </summary>
        public void Init(ISelectorListString theGroupField, ISelectorListString theNameField,
            ISelectorListString theComparator, string theValueField)
        {
            groupField = theGroupField;
            GroupField.PropertyChanged += new PropertyChangedEventHandler(Field_PropertyChanged);
            Init(theNameField, theComparator, theValueField);
        }

        //Use group default
        public void Init(ISelectorListString theNameField,
            ISelectorListString theComparator, string theValueField)
        {
            // A default "Other" group is created only when no group was set earlier, for example
            // by the four-argument overload; it goes through the property, so its notifications
            // fire.
            if (groupField == null)
            {
                GroupField = createDefaultGroup();
            }
            NameField = theNameField;
            // theNameField and theComparator must be non-null, since their events are subscribed
            // right after assignment.
            NameField.PropertyChanged += new PropertyChangedEventHandler(Field_PropertyChanged);
            Comparator = theComparator;
            Comparator.PropertyChanged += new PropertyChangedEventHandler(Field_PropertyChanged);
            ValueField = theValueField;
            DateValue = null;
            // Every Init call sets this flag back to true.
            OnlyOnceFieldExisting = true;

            // Writes the field directly, so no RangeValue notification is raised for the new empty
            // range.
            if (rangeValue == null)
            {
                rangeValue = new DateRange();
            }
        }

        /// <summary>
        /// Unsubscribes from whichever selectors the three properties hold at the time of the call,
        /// so it should follow Init, and all three must be non-null.
        /// </summary>
        public void Release()
        {
            NameField.PropertyChanged -= Field_PropertyChanged;
            GroupField.PropertyChanged -= Field_PropertyChanged;
            Comparator.PropertyChanged -= Field_PropertyChanged;
        }

        /// <summary>
        /// The delete-button label is built from the selectors' Selection values, so a Selection
        /// change in any of them must refresh that label.
        /// </summary>
        void Field_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Selection")
            {
                OnPropertyChanged("DeleteButtonAutomationPropertiesName");
            }
        }

        /// <summary>
        /// Uses an empty string rather than null, so the value part of the delete-button label
        /// becomes empty.
        /// </summary>
        public void ClearValueField()
        {
            ValueField = "";//ClearValueField
        }

        #region OnlyOnceFieldExisting
        /// <summary>
        /// Public backing property for OnlyOnceFieldExisting; setting it directly raises no
        /// notification.
        /// </summary>
        public bool onlyOnceFieldExisting { get; set; }//the filed can be only once 
        public bool OnlyOnceFieldExisting
        {
            get { return onlyOnceFieldExisting; }
            set { onlyOnceFieldExisting = value; OnPropertyChanged("OnlyOnceFieldExisting"); }
        }
        #endregion
        
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public so that other code can raise a notification for any property name.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        /// <summary>
        /// Example with the fallback template: name selection City, comparator equals and value
        /// Paris give "Remove field : City equals Paris", using each selection's string form.
        /// </summary>
        public string DeleteButtonAutomationPropertiesName
        {
            get
            {
                //Extra check to avoid blank line for Status
                string strValue = "";
                // NameField must be a SelectorListString with a non-null Selection, or the cast or
                // the FieldName access throws.
                if (!((SelectorListString)NameField).Selection.FieldName.Equals("Status"))
                {
                    strValue = ValueField;
                }
                // Looks up the localized template by key; the third argument is the text used when
                // no translation is found.
                return String.Format((string)LanguageDictionary.Current.Translate("Contacts.ContactDirectoryView.DeleteButtonName", "String", "Remove field : {0} {1} {2}", typeof(string)), NameField.Selection, Comparator.Selection, strValue);
            }
        }

    }

    /// <summary>
    /// DateRange is an object of couple (from,to) of CLR type DateTime
    /// </summary>
    public class DateRange : INotifyPropertyChanged
    {
        DateTime? from;
        /// <summary>
        /// Null means this end of the range is unset; the setter notifies only when the value
        /// actually changes.
        /// </summary>
        public DateTime? From 
        {
            get { return from; }
            set 
            {
                if (from != value)
                {
                    from = value;
                    OnPropertyChanged("From");
                }
            }
        }
        
        DateTime? to;
        /// <summary>
        /// Null means this end of the range is unset; the setter notifies only when the value
        /// actually changes.
        /// </summary>
        public DateTime? To {
            get { return to; }
            set 
            {
                if (to != value)
                {
                    to = value;
                    OnPropertyChanged("To");
                }
            }
        }

        DateTime _from;
        /// <summary>
        /// A non-nullable DateTime kept separately from From; this class does not keep the two in
        /// step.
        /// </summary>
        public DateTime _From
        {
            get { return _from; }
            set
            {
                if (_from != value)
                {
                    _from = value;
                    OnPropertyChanged("_From");
                }
            }
        }

        DateTime _to;
        /// <summary>
        /// A non-nullable DateTime kept separately from To; this class does not keep the two in
        /// step.
        /// </summary>
        public DateTime _To
        {
            get { return _to; }
            set
            {
                if (_to != value)
                {
                    _to = value;
                    OnPropertyChanged("_To");
                }
            }
        }

        /// <summary>
        /// _from and _to keep their default of DateTime.MinValue.
        /// </summary>
        public DateRange()
        {
            //set null to indicate undefined range
            from = null;
            to = null;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}

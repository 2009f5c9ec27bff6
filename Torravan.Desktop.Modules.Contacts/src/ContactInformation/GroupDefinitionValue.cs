/*
 * Holds the definitions of one contact group in an observable list and keeps per-name display
 * rules in step with it. Each Add, Insert or Remove call changes the list and then reruns
 * UpdateDataDefinition. That method counts definitions that share a NameDefinition, shows only the
 * first of each name, flags names that occur once, and makes sure each name has a primary
 * PropertyString. The group subscribes to each added definition's PropertyChanged and re-raises it
 * as a ListDefinitionValue change. Items put straight into ListDefinitionValue bypass both the
 * subscription and the update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows;
using Tomers.WPF.Localization;


using Torravan.Desktop.Modules.Contacts.Common;

namespace Torravan.Desktop.Modules.Contacts.ContactInformation
{
    public class GroupDefinitionValue : IGroupDefinitionValue, INotifyPropertyChanged, INotifyCollectionChanged
    {
        #region IGroupDefinitionValue Members

        protected ObservableCollection<IDefinitionValue> listDefinitionValue = new ObservableCollection<IDefinitionValue>();
        private List<CommandAction> listCommand = new List<CommandAction>();
        private string displayNameGroup = null;


        public bool IsEditable { get; set; }



        #region Constructor
        public GroupDefinitionValue()
        {
        }

        /// <summary>
        /// Leaves the definition list untouched, so calling Init again does not clear earlier
        /// entries. It marks the group editable and not mandatory.
        /// </summary>
        public void Init(string nameGroup, string displayNameGroup, bool initialized)
        {
            this.NameGroup = nameGroup;
            this.DisplayNameGroup = displayNameGroup;
            this.Initialized = initialized;
            this.IsEditable = true;
            Mandatory = false;
        }
        #endregion

        public string NameGroup { get; set; }



        public ObservableCollection<IDefinitionValue> ListDefinitionValue { get { return listDefinitionValue; } }

        public void InsertListDefinitionValue(int index, IDefinitionValue definitionValue)
        {
            // Subscribing before the insert means the events that DefinitionValue items raise
            // while UpdateDataDefinition sets their flags already reach this group. The index must
            // lie in 0..Count.
            definitionValue.PropertyChanged += new PropertyChangedEventHandler(definitionValue_PropertyChanged);

            this.ListDefinitionValue.Insert(index, definitionValue);
            this.UpdateDataDefinition();
        }

        public void AddListDefinitionValue(IDefinitionValue definitionValue)
        {
            definitionValue.PropertyChanged += new PropertyChangedEventHandler(definitionValue_PropertyChanged);

            this.ListDefinitionValue.Add(definitionValue);
            this.UpdateDataDefinition();
        }

        /// <summary>
        /// Reruns the update after removal so the remaining entries of that name are recounted.
        /// Example: removing the visible one of two Phone entries makes the other one shown and
        /// flagged as the only one. Unsubscribing with a new delegate works because delegates to
        /// the same method and target compare equal.
        /// </summary>
        public void RemoveListDefinitionValue(IDefinitionValue definitionValue)
        {
            ListDefinitionValue.Remove(definitionValue);
            this.UpdateDataDefinition();

            //Remove Event
            definitionValue.PropertyChanged -= new PropertyChangedEventHandler(definitionValue_PropertyChanged);
        }

        void definitionValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any member change, including those UpdateDataDefinition causes, surfaces under this
            // single name; the original property name is dropped.
            OnPropertyChanged("ListDefinitionValue");
        }

        /// <summary>
        /// Returns true for an empty group and stops at the first definition that reports a change.
        /// </summary>
        public bool IsAllwaysInitialValue()
        {
            foreach (IDefinitionValue definitionValue in ListDefinitionValue)
            {
                if (!definitionValue.IsAllwaysValueInitial())
                    return false;
            }
            return true;
        }

        private void UpdateDataDefinition()
        {
            // The first pass counts entries per NameDefinition. A null NameDefinition makes the
            // Hashtable lookup throw.
            Hashtable h = new Hashtable();
            foreach (IDefinitionValue definitionValue in ListDefinitionValue)
            {
                if (!h.ContainsKey(definitionValue.NameDefinition))
                {
                    h.Add(definitionValue.NameDefinition, 1);
                }
                else
                {
                    h[definitionValue.NameDefinition] = (int)h[definitionValue.NameDefinition] + 1;
                }
            }

            // Each name is handled on its own, so the Hashtable's enumeration order does not
            // affect the result. Within a name, list order decides which entry counts as first.
            foreach (DictionaryEntry de in h)
            {
                string nameDefinition = de.Key as string;
                int nb = (int)de.Value;
                PropertyString firstPrimary = null;
                bool foundFirst = false;

                // Becomes true once any PropertyString of this name already has PrimaryChoice
                // checked. PrimaryChoice must be non-null, which both PropertyString Init
                // overloads ensure.
                bool noOnePrimary = false;
                foreach (IDefinitionValue definitionValue in ListDefinitionValue)
                {
                    if (nameDefinition == definitionValue.NameDefinition)
                    {
                        // Example: for the names Phone, Phone and Email, both Phone entries get
                        // false and Email gets true. The first Phone and Email stay visible, and
                        // the second Phone is hidden.
                        if (nb > 1)
                            definitionValue.OnlyOnceFieldExisting = false;
                        else
                            definitionValue.OnlyOnceFieldExisting = true;

                        PropertyString property = definitionValue as PropertyString;
                        if (property != null)
                        {
                            if (firstPrimary == null)
                                firstPrimary = property;

                            if (property.PrimaryChoice.CheckValue)
                                noOnePrimary = true;
                        }

                        if (foundFirst == false)
                        {
                            definitionValue.HideDefinition = false;
                            foundFirst = true;
                        }
                        else
                        {
                            definitionValue.HideDefinition = true;
                        }
                    }
                }
                // When no entry of this name is primary, the first PropertyString in list order is
                // checked. Entries that are already checked are never unchecked, so several can
                // stay primary.
                if (firstPrimary != null && noOnePrimary == false)
                    firstPrimary.PrimaryChoice.CheckValue = true;
            }
        }

        public string DisplayNameGroup
        {
            get
            {
                // Only the group named General gets a translated header, looked up for the current
                // LanguageContext culture. It falls back to NameGroup when the lookup yields null
                // or empty, and any assigned display name is ignored for this group.
                if (this.NameGroup == "General")
                {
                    LanguageDictionary dict = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                    String val = dict.Translate("Contacts.ContactInformationView.LabelGroupBoxGeneral", "Header", NameGroup, typeof(string)) as string;
                    if (String.IsNullOrEmpty(val))
                        val = this.NameGroup;
                    return val;
                }

                return displayNameGroup;
            }
            set
            {
                displayNameGroup = value;
            }
        }

        public bool Initialized { get; set; }


        public bool Mandatory { get; set; }

        public List<CommandAction> CommandAddRemove { get { return this.listCommand; } }
        public CommandAction DefaultCommandAddRemove { get; set; }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // A local copy guards against a concurrent unsubscribe between the null check and the
            // call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region Add element from Model

        public IDefinitionValue AddToMedia(string nameDefinition, object objectValue)
        {
            if (!String.IsNullOrEmpty(nameDefinition))
            {
                foreach (IDefinitionValue definitionValue in this.ListDefinitionValue)
                {
                }
            }
            return null;
        }
        #endregion

        #region INotifyCollectionChanged Members

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }

        #endregion

    }
}

/*
 * A named contact entry that keeps its attribute values in an observable list. isEmpty and
 * isValueNull report whether any attribute carries data, and PrimaryValue picks the single value
 * to show for the contact.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Contacts.IWContact
{
    public class DataContact : IDataContact, INotifyPropertyChanged
    {
        public DataContact()
        {
        }

        /// <summary>
        /// True for a missing or empty list, or when every value is null or has an empty ToString
        /// text; a value whose text is "" still counts as empty.
        /// </summary>
        public bool isEmpty()
        {
            if (attributeInfo == null)
                return true;

            if (attributeInfo.Count == 0)
                return true;

            bool isEmpty = true;
            foreach (IContactAttributeInfo item in attributeInfo)
            {
                if (item.Value != null && !String.IsNullOrEmpty(item.Value.ToString()))
                {
                    isEmpty = false;
                }
            }
            return isEmpty;
        }

        /// <summary>
        /// Looser than isEmpty: any non-null value, even one whose text is empty, makes this false.
        /// </summary>
        public bool isValueNull()
        {
            if (attributeInfo == null)
                return true;

            if (attributeInfo.Count == 0)
                return true;

            bool isNullValue = true;
            foreach (IContactAttributeInfo item in attributeInfo)
            {
                if (item.Value != null)
                {
                    isNullValue = false;
                }
            }
            return isNullValue;
        }

        public string Name { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<IContactAttributeInfo> attributeInfo { get; set; }

        public string PrimaryValue
        {
            // The first attribute flagged primary wins; if none is primary, the first attribute's
            // value is used, and null is returned when the list is missing or empty.
            get
            {
                if (attributeInfo != null)
                {
                    foreach (var item in attributeInfo)
                    {
                        if(item.IsPrimary)
                        {
                            // A primary attribute with a null value yields null here without
                            // falling back to the first attribute.
                            return item.Value != null ? item.Value.ToString() : null;
                        }
                    }

                    if (attributeInfo.Count > 0 && attributeInfo[0].Value != null)
                    {
                        return attributeInfo[0].Value.ToString();
                    }
                }

                return null;
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion
    }
}

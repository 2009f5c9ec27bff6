/*
 * Holds one contact attribute (id, value, primary and default flags, description texts) and also
 * acts as its own comparer for sorting lists of such attributes. Compare orders primary attributes
 * first, then attributes that have a DisplayNameOfDescription ahead of those without one, ordered
 * by that text, and finally by value. The CompareTo overloads pass this instance as the first
 * argument to Compare. Clone asks the Unity container for a new instance and copies every property
 * onto it.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Unity;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using System.ComponentModel;
using Torravan.Desktop.Modules.Windows;

namespace Torravan.Desktop.Modules.Contacts.IWContact
{
    public class ContactAttributeInfo : Comparer<IContactAttributeInfo>, IContactAttributeInfo
    {
         /// <summary>
         /// Used only by Clone, so the copy's concrete type is whatever the container maps
         /// IContactAttributeInfo to.
         /// </summary>
         private IUnityContainer container;

         public ContactAttributeInfo(IUnityContainer container)
        {
            this.container = container;
        }

        #region IContactAttributeInfo members

        public string Id { get; set; }

        public Object Value { get; set; }

        public bool IsPrimary { get; set; }

        public bool IsDefault { get; set; }
        public string Description { get; set; }


        public string DisplayNameOfDescription
        {
            get;
            set;
        }

        #endregion

        #region IClonable members

        /// <summary>
        /// Copies all six properties onto a freshly resolved instance; Value is assigned by
        /// reference, so a reference-type value is shared between the original and the copy.
        /// </summary>
        public IContactAttributeInfo Clone()
        {
            IContactAttributeInfo contactAttributeInfo = container.Resolve<IContactAttributeInfo>();
            contactAttributeInfo.Id = this.Id;
            contactAttributeInfo.Description = this.Description;
            contactAttributeInfo.IsDefault = this.IsDefault;
            contactAttributeInfo.IsPrimary = this.IsPrimary;
            contactAttributeInfo.Value = this.Value;
            contactAttributeInfo.DisplayNameOfDescription = this.DisplayNameOfDescription;

            return contactAttributeInfo;
        }

        #endregion

        /// <summary>
        /// Ordering keys in priority: null-ness, IsPrimary, presence of DisplayNameOfDescription,
        /// that text, then Value.
        /// </summary>
        public override int Compare(IContactAttributeInfo x, IContactAttributeInfo y)
        {
            // A null argument sorts after any non-null one, so nulls gather at the end of a sorted
            // list.
            if(x == null && y == null)
                return 0;
            if(x == null)
                return 1;
            if (y == null)
                return -1;

            // When exactly one side is primary, the primary one comes first whatever its other
            // fields are.
            if(x.IsPrimary == y.IsPrimary)
            {
                // With no display text on either side only the values decide: equal values give 0,
                // a null value sorts after a non-null one, and otherwise the ToString texts are
                // compared, so 10 and 9 compare as "10" against "9" and 10 comes first.
                if (String.IsNullOrEmpty(x.DisplayNameOfDescription)
                    && String.IsNullOrEmpty(y.DisplayNameOfDescription))
                {
                    if(x.Value != null)
                    {
                        if (x.Value.Equals(y.Value))
                            return 0;
                        else
                        {
                            if (y.Value != null)
                            {
                                return x.Value.ToString().CompareTo(y.Value.ToString());
                            }
                            else
                                return -1;
                        }
                    }
                    else
                    {
                        if (y.Value != null)
                            return 1;
                        else
                            return 0;
                    }
                }
                else
                {
                    // An attribute with display text sorts before one without; the case where both
                    // lack it was handled above.
                    if (String.IsNullOrEmpty(x.DisplayNameOfDescription))
                    {
                        if (!String.IsNullOrEmpty(y.DisplayNameOfDescription))
                            return 1;
                    }
                    else
                    {
                        if(String.IsNullOrEmpty(y.DisplayNameOfDescription))
                            return -1;
                        else
                        {
                            // Equal display texts fall back to the same value rule as the branch
                            // without display text.
                            int result = x.DisplayNameOfDescription.CompareTo(y.DisplayNameOfDescription);
                            if (result != 0)
                                return result;
                            else
                            {
                                if (x.Value != null)
                                {
                                    if (x.Value.Equals(y.Value))
                                        return 0;
                                    else
                                    {
                                        if (y.Value != null)
                                        {
                                            return x.Value.ToString().CompareTo(y.Value.ToString());
                                        }
                                        else
                                            return -1;
                                    }
                                }
                                else
                                {
                                    if (y.Value != null)
                                        return 1;
                                    else
                                        return 0;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (x.IsPrimary)
                    return -1;
                else
                    return 1;
            }

            return 1;
        }



        /// <summary>
        /// An object that is not an IContactAttributeInfo becomes null, so this instance sorts
        /// before it and the result is -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo(obj as IContactAttributeInfo);
        }

        public int CompareTo(IContactAttributeInfo other)
        {
            return Compare(this, other);
        }
    }
}

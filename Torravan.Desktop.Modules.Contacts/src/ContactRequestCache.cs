/*
 * Internal data holder for one contact request, with paging flags, a total count and a contact
 * collection, stamped with the local time when constructed.
 */
using System;
using System.Collections.ObjectModel;
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.Contacts
{
    class ContactRequestCache
    {
        public ContactRequestCache()
        {
            requestStartTime = DateTime.Now; 
        }

        public DateTime requestStartTime { get; set; }
        public Boolean hasNext { get; set; }
        public Boolean isTotalCountAvailable { get; set; }
        public Int32 totalCount { get; set; }

        /// <summary>
        /// The constructor does not create this collection, so it stays null until assigned.
        /// </summary>
        public ObservableCollection<IIWContact> obsCollContactCache { get; set; }
    }
}

/*
 * Internal data holder for one interaction request, stamped with the local time at construction.
 * It carries a paging flag, a total count and two collections, one flat and one sortable tree.
 */
using System;
using System.Collections.ObjectModel;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts
{
    class InteractionRequestCache
    {
        public InteractionRequestCache()
        {
            requestStartTime = DateTime.Now;
        }

        public DateTime requestStartTime { get; set; }
        public Boolean hasNext { get; set; }

        public Int32 totalCount { get; set; }

        /// <summary>
        /// The constructor creates neither collection, so both stay null until assigned.
        /// </summary>
        public ObservableCollection<IIWInteraction> obsCollGridInteractionCache { get; set; }

        public SortableObservableCollection<IInteractionItemViewModel> TreeInteractionCache { get; set; }

    }
}

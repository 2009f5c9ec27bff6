/*
 * Orders interaction items by SortDate, earliest first. InteractionItemViewModel uses it to sort a
 * Children collection when one is assigned whole.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
   public class InteractionItemViewModelDateComparer : IComparer<IInteractionItemViewModel>
    {
            public int Compare(IInteractionItemViewModel x, IInteractionItemViewModel y)
            {
                var dtmx = x.SortDate;
                var dtmy = y.SortDate;

                return DateTime.Compare(x.SortDate, y.SortDate);
            }
    }
}

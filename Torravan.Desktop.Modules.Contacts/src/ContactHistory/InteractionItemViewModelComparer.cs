/*
 * Orders interaction items by Subject using culture-invariant comparison, and an x with an empty
 * Subject is placed before any y whose Subject isn't empty. Two empty subjects compare equal.
 */
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public class InteractionItemViewModelComparer : IComparer<IInteractionItemViewModel>
    {
        public int Compare(IInteractionItemViewModel x, IInteractionItemViewModel y)
        {
            if ("".Equals(x.Subject))
                return "".Equals(y.Subject) ? 0 : -1;
            return String.Compare(x.Subject, y.Subject, StringComparison.InvariantCulture);
        }

    }
}

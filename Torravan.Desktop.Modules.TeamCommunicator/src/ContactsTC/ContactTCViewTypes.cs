using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    // Callbacks ContactTCView queues on the dispatcher when a result arrives on another thread.
    public delegate void RefreshExternalSourceResultDelegate(ObservableCollection<ObjectTC> listToDisplay);

    public delegate void RefreshExternalMatchingElementsDelegate(IList<string> selectorFilter, int matchingElements);

    public delegate void NBContactInternalFoundMatchingDelegate(int value);

    public delegate void NBContactExternalFoundMatchingDelegate(int value);

    public delegate void SetMoreFavoritesPropertyDelegate(int value);

    /// <summary>
    /// Orders favourites by category, then by name, both without regard to case.
    /// </summary>
    public class CategoriesCustomSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            ObjectTC a = x as ObjectTC;
            ObjectTC b = y as ObjectTC;
            int result = string.Compare(a?.DisplayCategory, b?.DisplayCategory, StringComparison.OrdinalIgnoreCase);
            return result != 0 ? result : string.Compare(a?.DisplayName, b?.DisplayName, StringComparison.OrdinalIgnoreCase);
        }
    }
}

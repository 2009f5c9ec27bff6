using System.Windows.Data;
using Torravan.Desktop.Modules.TeamCommunicator.ContactsTC;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// Helper class to operate with favorite flag
    /// </summary>
    public static class FavoriteUtils
    {
        /// <summary>
        /// Favorites are editable if flag Favorite is set at None for instance 
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public static bool IsEditable(ContactTCView contactTCView, CollectionViewGroup groupCollection, ListCategory categories)
        {
            // An empty name means no group. A group whose Name is not a string gives null, which
            // the check below also skips.
            string groupName = "";

            if (groupCollection != null)
            {
                // get the name of collection group
                groupName = groupCollection.Name as string;
            }

            // categories must not be null, since Count is read here. A group named as corporate is
            // never editable.
            if (categories.Count > 0 && groupName != null && groupName.Length != 0)
            {
                // check if manual grouping and corporate and not others group
                if (categories.IsCorporate(groupName))
                    return false;
            }


            if (contactTCView != null )
            {
                // In the default and historic modes, or for ungrouped rows in favorites mode, any
                // categories make the row non-editable unless IsNoCorporate holds.
                if (contactTCView.ShowMode == ModeTeamCommunicator.defaultMode ||
                    (groupCollection == null && contactTCView.ShowMode == ModeTeamCommunicator.showFavorites) ||
                    contactTCView.ShowMode == ModeTeamCommunicator.showHistoric)
                {
                    if (categories.Count > 0 && !categories.IsNoCorporate())
                        return false;
                }
            }

            return true;
        }
    }
}

/*
 * Favorite flag for an entry. NoFavorite is the default value.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public enum eFavoritePerson
    {
        NoFavorite,
        Favorite,
    }
}

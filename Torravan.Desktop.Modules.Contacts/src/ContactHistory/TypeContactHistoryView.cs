/*
 * Selects whether the history view shows a list alone or with search.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public enum TypeContactHistoryView
    {
        OnlyList = 0,
        ListAndBasicSearch = 1,
        ListAndAdvancedSearch = 2
    };
}

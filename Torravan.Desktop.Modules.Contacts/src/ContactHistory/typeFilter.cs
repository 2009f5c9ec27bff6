/*
 * Classifies a filter as covering all items, a defined set, or other.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public enum typeFilter
    {
        All = 0,
        Define = 1,
        Other = 2
    };
}

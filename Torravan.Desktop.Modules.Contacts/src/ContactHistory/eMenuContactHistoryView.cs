/*
 * Names the contact history view's menus; it holds a single entry.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    enum eMenuContactHistoryView
    {
        MenuItemListGeneral = 0
    };
}

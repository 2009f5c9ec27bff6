/*
 * Declares two enums; eMenuContactView has no access modifier, so it is internal.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public enum TypeContactSplitButton
    {   
        ModeLayoutOption, 
        ModeViewOption
    }

    enum eMenuContactView
    {
        MenuItemListGeneral
    }
}

/*
 * Three directory layouts numbered 0 to 2; OnlyList is the default value.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public enum TypeContactView
    {
       OnlyList, // or ContactDirectory
       ListAndBasicSearch, // or SearchEngine
       ListAndAdvancedSearch,
    }
}

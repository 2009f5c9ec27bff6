/*
 * Pairs a string ID with a string type through two settable properties.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public class TabInfo
    {
        public string StringID { get; set; }
        public string StringType { get; set; }
    }
}

/*
 * Holds the text to search for through a single settable property.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public class MemoSearch : IMemoSearch
    {
        #region Implementation of IMemoSearch

        public string TextToSearch { get; set; }

        #endregion
    }
}

/*
 * Exposes a single settable search text string.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    public interface IMemoSearch
    {      
        string TextToSearch { get; set; }
    }
}

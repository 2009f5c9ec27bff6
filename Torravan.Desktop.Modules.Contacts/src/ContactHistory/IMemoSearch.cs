/*
 * Declares the contract for holding the text a memo search looks for.
 */
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Contacts.IWContact;


namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public interface IMemoSearch
    {
        string TextToSearch { get; set; }
    }
}

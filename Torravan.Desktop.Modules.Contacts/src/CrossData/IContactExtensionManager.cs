/*
 * Declares an extension that turns a string array into the contact attributes to request.
 */
using Torravan.Desktop.Modules.Contacts.IWContact;

namespace Torravan.Desktop.Modules.Contacts.CrossData
{
    /// <summary>
    /// Extention manager Contact 
    /// </summary>
    public interface IContactExtensionManager  
    {
        string[] GetRequestContactAttributes(string[] array);
    }
}

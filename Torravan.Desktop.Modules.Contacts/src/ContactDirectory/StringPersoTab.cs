namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
    /// <summary>
    /// Entry of the directory's memo of its last attribute list (ContactDirectoryView keeps a list
    /// of them); nothing reads one yet.
    /// </summary>
    internal class StringPersoTab
    {
    }
}

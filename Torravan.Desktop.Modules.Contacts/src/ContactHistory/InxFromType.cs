/*
 * Classifies who an interaction came from, with Unknown as the zero default.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactHistory
{
    public enum InxFromType
    {
        Unknown = 0,
        Contact = 1,
        Agent = 2,
        Other = 3
    }
}

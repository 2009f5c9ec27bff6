/*
 * Holds a history scope as a type string and a value string.
 */
namespace Torravan.Desktop.Modules.Contacts.Requests
{
    public interface IHistoryContext
    {
        string type { get; set; }
        string value { get; set; }
    }
}

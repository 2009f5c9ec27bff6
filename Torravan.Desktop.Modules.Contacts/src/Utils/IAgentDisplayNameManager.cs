/*
 * Resolves an agent display name from a dbid or an employee id.
 */
namespace Torravan.Desktop.Modules.Contacts.Utils
{
    public interface IAgentDisplayNameManager
    {
        string GetAgentDisplayNameFromDbid(string dbid);

        string GetAgentDisplayNameFromEmployeedId(string employeedId);
    }
}

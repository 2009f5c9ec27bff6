/*
 * Selects the agent identifier used for display names: Dbid or EmployeeId.
 */
namespace Torravan.Desktop.Modules.Contacts.Utils
{
    internal enum AgentDisplayNameSource
    {
        Dbid = 0,
        EmployeeId = 1
    }
}

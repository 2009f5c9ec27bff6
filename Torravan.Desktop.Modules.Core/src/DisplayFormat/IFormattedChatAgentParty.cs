/*
 * Formats a chat agent party with the agent name fields and a read-only FullName, adds a settable
 * Nickname, and takes a related interaction.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedChatAgentParty
        : IFormattedObject, IFormattedPartyInformation
    {
        string EmployeeId { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        string UserName { get; set; }

        string FullName { get; }

        string Nickname { get; set; }
    }
}

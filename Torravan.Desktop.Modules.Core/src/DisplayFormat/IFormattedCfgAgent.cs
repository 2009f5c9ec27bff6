/*
 * Formats an agent with employee id, first, last and user names and a read-only FullName, and
 * takes a related interaction through IFormattedPartyInformation.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedCfgAgent
        : IFormattedObject, IFormattedPartyInformation
    {
        string EmployeeId { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        string UserName { get; set; }

        string FullName { get; }
    }
}

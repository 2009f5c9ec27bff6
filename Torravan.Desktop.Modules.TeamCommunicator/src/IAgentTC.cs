/*
 * Contract for an agent entry with contact and identity fields, a check for whether a given media
 * is available, and a per-media state that can be null.
 */
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface IAgentTC : IObjectTC
    {
        string ContactType { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        string UserName { get; set; }

        string PhoneNumber { get; set; }

        string EmailAddress { get; set; }

        string EmployeeId { get; set; }

        string ExternalId { get; set; }

        bool HasMediaAvailable(MediaInfo mediaInfo);

        IWMediaStatus? GetAgentStateByMedia(string media);
    }
}

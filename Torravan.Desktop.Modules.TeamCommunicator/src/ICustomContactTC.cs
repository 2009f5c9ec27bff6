/*
 * Contract for a custom contact with name, phone and email fields and a read-only collection of
 * media.
 */
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface ICustomContactTC : IObjectTC
    {
        string FirstName { get; set; }

        string LastName { get; set; }

        string PhoneNumber { get; set; }

        string EmailAddress { get; set; }

        ObservableCollection<MediaInfo> Medias { get; }
    }
}

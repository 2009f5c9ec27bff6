/*
 * Contract for a queue entry with a name, a number and a display name.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface IQueueTC : IObjectTC
    {
        string Name { get; set; }

        string Number { get; set; }

        string DisplayName { get; set; }
    }
}

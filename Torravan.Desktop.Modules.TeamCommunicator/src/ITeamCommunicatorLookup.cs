/*
 * Contract for a component that can be registered and unregistered.
 */
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface ITeamCommunicatorLookup
    {
        void Register();

        void Unregister();
    }
}

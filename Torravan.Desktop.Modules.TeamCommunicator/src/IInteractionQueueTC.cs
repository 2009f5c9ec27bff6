/*
 * Contract for an interaction queue entry identified by a name.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface IInteractionQueueTC : IObjectTC
    {
        string Name { get; set; }
    }
}

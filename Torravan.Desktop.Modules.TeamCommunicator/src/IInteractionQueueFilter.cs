/*
 * Contract that registers queues with their media and reports, for each script name, whether it is
 * allowed and which media it uses.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface IInteractionQueueFilter
    {
        bool IsInteractionQueueAllowed(string scriptName);

        eMedia[] getMediasForInteractionQueue(string scriptName);

        void AddQueue(string name, string medias);

        string getMediaStringForInteractionQueue(string scriptName);
    }
}

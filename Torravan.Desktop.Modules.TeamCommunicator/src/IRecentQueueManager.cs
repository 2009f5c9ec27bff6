/*
 * Contract that accepts actions to queue and can be stopped.
 */
using System;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface IRecentQueueManager
    {
        void Queue(Action action);

        void Stop();
    }
}

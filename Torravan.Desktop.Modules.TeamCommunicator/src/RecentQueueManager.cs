/*
 * Hands actions to one AsyncDelegatePublisher created with the manager. Queue forwards each action
 * to it and Stop stops it, so actions queued afterwards depend on that publisher's stopped
 * behaviour.
 */
using System;
using Torravan.Desktop.Modules.Core.Utils;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    internal class RecentQueueManager : IRecentQueueManager
    {
        private AsyncDelegatePublisher AsyncDelegatePublisherRecent;

        public RecentQueueManager()
        {
            AsyncDelegatePublisherRecent = new AsyncDelegatePublisher();
        }

        public void Queue(Action action)
        {
            AsyncDelegatePublisherRecent.Handle(action);
        }

        public void Stop()
        {
            AsyncDelegatePublisherRecent.Stop();
        }
    }
}

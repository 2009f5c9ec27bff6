/*
 * Raises a once-per-second tick on a thread-pool timer and passes it to every registered handler,
 * sending each call through the WPF application dispatcher when the timer thread lacks access.
 * Register, Unregister and the tick share one lock over the handler list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Threading;
using System.Windows.Threading;

namespace Torravan.Desktop.Modules.Core.Utils
{
    class SecondTimer : ISecondTimer
    {
        private List<Action<object>> subscriber;
        private Timer durationTimer;
        private readonly object lockObject;

        public SecondTimer()
        {
            this.lockObject = new object();
            this.subscriber = new List<Action<object>>();

            this.durationTimer = new Timer(dispatcherTimer_Tick);
            // A due time of zero fires the first tick at once, then every second.
            this.durationTimer.Change(TimeSpan.FromMilliseconds(0), TimeSpan.FromSeconds(1));
        }

        public void Register(Action<object> handler)
        {
            lock (this.lockObject)
            {
                this.subscriber.Add(handler);
            }
        }

        public void Unregister(Action<object> handler)
        {
            lock (this.lockObject)
            {
                // Remove drops only the first matching entry, so a handler registered twice needs
                // two calls.
                this.subscriber.Remove(handler);
            }
        }

        void dispatcherTimer_Tick(object state)
        {
            Action<object>[] actions = null;
            lock (this.lockObject)
            {
                // Copying under the lock lets handlers run outside it and change the list without
                // breaking this loop.
                actions = this.subscriber.ToArray();
            }

            foreach (var action in actions)
            {
                if (Application.Current == null)
                {
                    // Once the application is gone, the remaining handlers for this tick are
                    // skipped.
                    break;
                }

                // BeginInvoke only queues the call, so the tick never waits for dispatcher
                // handlers.
                if (Application.Current != null && Application.Current.Dispatcher != null &&
                    !Application.Current.Dispatcher.CheckAccess())
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, state);
                else
                    action(state);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;

namespace Torravan.Desktop.Infrastructure.Collections
{
    /// <summary>
    /// The handlers of one event, each run on the dispatcher of the thread that added it, or on
    /// the firing thread when that thread has no dispatcher.
    /// </summary>
    public class DispatchEvent
    {
        private readonly List<KeyValuePair<Delegate, Dispatcher>> handlers = new List<KeyValuePair<Delegate, Dispatcher>>();

        public void Add(Delegate handler)
        {
            lock (handlers) handlers.Add(new KeyValuePair<Delegate, Dispatcher>(handler, Dispatcher.FromThread(Thread.CurrentThread)));
        }

        public void Remove(Delegate handler)
        {
            lock (handlers)
            {
                int index = handlers.FindIndex(h => h.Key.Equals(handler));
                if (index >= 0) handlers.RemoveAt(index);
            }
        }

        public void Fire(object sender, EventArgs e)
        {
            KeyValuePair<Delegate, Dispatcher>[] current;
            lock (handlers) current = handlers.ToArray();
            foreach (var handler in current)
            {
                if (handler.Value == null || handler.Value.CheckAccess() || handler.Value.HasShutdownStarted)
                    handler.Key.DynamicInvoke(sender, e);
                else
                    handler.Value.Invoke(handler.Key, sender, e);
            }
        }
    }
}

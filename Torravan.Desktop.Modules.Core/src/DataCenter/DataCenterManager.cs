/*
 * Keeps the current location reported for each channel type and announces each change through the
 * DataCenterSwitchedOver event. SetSwitchedOver stores the new value under a lock on the
 * dictionary's SyncRoot, and GetCurrentLocation takes the same lock, so reads and writes from
 * different threads do not interleave. The event is then raised on the WPF dispatcher thread.
 * Callers on other threads hand it to that thread and wait for it, while callers already on that
 * thread call the handlers directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Core.DataCenter
{
    public class DataCenterSwitchedOverEventArgs : EventArgs
    {
        public DataCenterSwitchedOverEventArgs(string channelType, string newLocation)
        {
            ChannelType = channelType;
            NewLocation = newLocation;
        }

        public string ChannelType { get; set; }
        public string NewLocation { get; set; }
    }

    internal class DataCenterManager : IDataCenterManager
    {
        private readonly ILogger log;
        /// <summary>
        /// Keyed by channel type; a later switch for the same type overwrites the earlier location.
        /// </summary>
        private IDictionary<string, string> geoLocations;

        public DataCenterManager(ILogger log)
        {
            this.log = log.CreateChildLogger("DataCenterManager");
            geoLocations = new Dictionary<string, string>();
        }

        public event EventHandler<DataCenterSwitchedOverEventArgs> DataCenterSwitchedOver;

        /// <summary>
        /// Returns null for a channel type that has never been switched over.
        /// </summary>
        public string GetCurrentLocation(string channelType)
        {
            lock (((System.Collections.ICollection)geoLocations).SyncRoot)
            {
                if (geoLocations.ContainsKey(channelType))
                {
                    return geoLocations[channelType];
                }
            }

            return null;
        }

        public void SetSwitchedOver(string channelType, string newLocation)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("DataCenter channelType '{0}' move to '{1}'", channelType, newLocation);
            }

            lock (((System.Collections.ICollection)geoLocations).SyncRoot)
            {
                geoLocations[channelType] = newLocation;
            }
            // Raised after the lock is released, so a UI handler, or other UI code, that reads a
            // location does not wait on a caller that is itself waiting on the UI thread.
            OnDataCenterSwitchedOver(channelType, newLocation);
        }

        private void OnDataCenterSwitchedOver(string channelType, string newLocation)
        {
            if (DataCenterSwitchedOver != null)
            {
                var dispatch = System.Windows.Application.Current.Dispatcher;
                if (dispatch != null && !dispatch.CheckAccess())
                {
                    // Invoke is synchronous at Send priority, so the caller blocks until every
                    // UI handler has run.
                    System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, this.DataCenterSwitchedOver, this, new DataCenterSwitchedOverEventArgs(channelType, newLocation));
                    return;
                }
                // Reached on the UI thread itself, or when the application has no dispatcher;
                // handlers then run on the caller's thread.
                DataCenterSwitchedOver(this, new DataCenterSwitchedOverEventArgs(channelType, newLocation));
            }
        }
    }
}

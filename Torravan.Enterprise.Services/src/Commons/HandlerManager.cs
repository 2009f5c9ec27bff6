/*
 * Keeps a registry of handler delegates grouped by channel name, with every read and change made
 * under one private lock. AddHandler creates a channel's collection on its first handler and
 * ignores a handler that is already present. RemoveHandler takes a handler out but leaves the
 * channel entry, even when it becomes empty. CanRemoveChannel then reports whether the channel has
 * no handlers left, and RemoveChannel drops the entry. CanRemoveClientSubscriber checks whether a
 * handler is still registered on any channel. Channels are keyed only by Name, so two channels
 * with the same Name share one collection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Enterprise.Services.Commons
{
    /// <summary>
    /// Handler container for every IStackInvoker
    /// </summary>
    public class HandlerManager
    {
        /// <summary>
        /// Logger
        /// </summary>
        private ILogger m_Log;
        /// <summary>
        /// Generation for store handler
        /// </summary>
        /// <remarks>Using Monitor() to avoid race condition</remarks>
        private IDictionary<string, ICollection<object>> m_channels = new SafeIDictionary<string, ICollection<object>>();
        /// <summary>
        /// Mutex object
        /// </summary>
        private object m_channelLock = new object();
        /// <summary>
        /// Service name
        /// </summary>
        private string m_ServiceName;
        /// <summary>
        /// Constructor of HandlerManager
        /// </summary>
        /// <param name="serviceName">service name</param>
        /// <param name="log">logger</param>
        public HandlerManager(string serviceName, ILogger log)
        {
            // Used only in the debug message logged by CanRemoveClientSubscriber.
            m_ServiceName = serviceName;
            // May be null: every log call below checks for this and skips logging rather than
            // failing.
            m_Log = log;
        }
        /// <summary>
        /// get the handler collection
        /// </summary>
        public IDictionary<string, ICollection<object>> HandlersStore
        {
            get
            {
                // The lock only covers reading the reference. Callers get the live dictionary and
                // iterate or change it outside m_channelLock.
                lock (m_channelLock)
                {
                    return m_channels;
                }
            }
        }
        /// <summary>
        /// clear HandlerManager
        /// </summary>
        public void ClearHandlers()
        {
            lock (m_channelLock)
            {
                m_channels.Clear();
            }
        }
        /// <summary>
        /// create connector if it's not exist, add handle inner connector
        /// </summary>
        /// <param name="channel">connection</param>
        /// <param name="handler">handler</param>
        public void AddHandler<T>(IClientChannel channel, Action<T> handler)
        {
            lock (m_channelLock)
            {
                ICollection<object> _delHandles;
                // The first handler for a channel name creates its collection. Later handlers join
                // the existing one.
                if (!m_channels.ContainsKey(channel.Name))
                {
                    _delHandles = new SafeICollection<object>();
                    if(m_Log != null) m_Log.Debug(string.Format(CultureInfo.InvariantCulture,"Adding handler {0} to channel [Name] {1} (FQN={2})", handler.ToString(), channel.Name, channel.FQName));
                    _delHandles.Add(handler);
                    m_channels.Add(channel.Name, _delHandles);
                }
                else
                {
                    _delHandles = m_channels[channel.Name];
                    // Handlers are compared with delegate equality, so a new Action<T> built from
                    // the same method and target counts as a duplicate and is not added twice.
                    if (_delHandles.Contains(handler) == false)
                    {
                        if (m_Log != null) m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Adding handler {0} to channel [Name] {1} (FQN={2})", handler.ToString(), channel.Name, channel.FQName));
                        _delHandles.Add(handler);
                    }
                }
            }
        }
        /// <summary>
        /// remove one register invoker in connector
        /// </summary>
        /// <param name="channel">connection</param>
        /// <param name="handler">handler</param>
        public void RemoveHandler<T>(IClientChannel channel, Action<T> handler)
        {
            lock (m_channelLock)
            {
                // Removing a handler never deletes the channel entry. An emptied collection stays
                // until RemoveChannel is called.
                ICollection<object> _delHandles;
                if (m_channels.ContainsKey(channel.Name))
                {
                    _delHandles = m_channels[channel.Name];
                    // If the channel is known but the handler is not in it, nothing happens and
                    // nothing is logged.
                    if (_delHandles.Contains(handler))
                    {
                        if (m_Log != null) m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Removing handler {0} from channel [Name] {1} (FQN={2})", handler.ToString(), channel.Name, channel.FQName));
                        _delHandles.Remove(handler);
                    }
                }
                else
                {
                    // A warning is logged only when the channel name itself is unknown.
                    if (m_Log != null) m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Handler {0} not registered with channel [Name] {1} (FQN={2})", handler.ToString(), channel.Name, channel.FQName));
                }
            }
        }
        /// <summary>
        /// connector has no invoker, service shutdown connector
        /// </summary>
        /// <param name="channel">connection</param>
        public bool CanRemoveChannel(IClientChannel channel)
        {
            lock (m_channelLock)
            {
                ICollection<object> _delHandles;
                if (m_channels.ContainsKey(channel.Name))
                {
                    _delHandles = m_channels[channel.Name];
                    // For example, after one AddHandler and a matching RemoveHandler, Count is 0,
                    // so this returns true and logs the removal message.
                    if (_delHandles.Count == 0)
                    {
                        if (m_Log != null) m_Log.Debug(string.Format(CultureInfo.InvariantCulture,"No client callbacks pending. Removing channel [Name] {0} (FQN={1})", channel.Name, channel.FQName));
                    }
                    return (_delHandles.Count == 0);
                }
            }
            // An unknown channel has nothing left to serve, so it is reported as removable.
            return true;
        }

        /// <summary>
        /// There is no more handler to notify for the handler
        /// </summary>
        public bool CanRemoveClientSubscriber<T>(T handler)
        {
            lock (m_channelLock)
            {
                // Scans every channel's collection. The handler is matched by equality as an
                // object, so it must be the same delegate or an equal one that was passed to
                // AddHandler.
                var _delHandles = m_channels.Values
                    .Where(c => c.Contains(handler))
                    .ToArray();

                if (_delHandles.Count() == 0)
                {
                    if (m_Log != null) m_Log.Debug(String.Format(CultureInfo.InvariantCulture, "No client handlers pending. Removing [handler] {0} from service [Name] {1}", handler.ToString(), m_ServiceName));
                }
                // True only when the handler is registered on no channel at all.
                return _delHandles.Count() == 0;
            }
        }

        /// <summary>
        /// remove connector
        /// </summary>
        /// <param name="channel">connection</param>
        public bool RemoveChannel(IClientChannel channel)
        {
            lock (m_channelLock)
            {
                if (m_channels.ContainsKey(channel.Name))
                {
                    if (m_Log != null) m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "No Service callbacks registered. Removing from context channel [Name] {0} (FQN={1})", channel.Name, channel.FQName));
                    // Removes the whole entry, including any handlers still in it. It does not
                    // check CanRemoveChannel first.
                    return m_channels.Remove(channel.Name);
                }
            }
            // Returns false when the channel name was never registered or has already been
            // removed.
            return false;
		} // method: RemoveChannel
	} // Class: HandlerManager
}

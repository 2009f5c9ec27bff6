/*
 * Keeps a registry of named client channels, creates them from several kinds of protocol
 * configuration, opens and closes them, and binds devices to them. Each created channel is stored
 * as a key and channel pair in m_ChannelList, with its own ProtocolManagementService, or null, in
 * m_Channels under the channel name; lookups scan m_ChannelList by channel name or endpoint. Once
 * a channel is stored, WireEvents hooks attributed callbacks from the container onto the voice and
 * supervisor services. AssignProtocols then scans this assembly's directory for plugin assemblies,
 * inspected through reflection-only loads, whose attributed types supply the channel's command
 * sets. Binding a device records it in m_LinkDeviceChannel and subscribes it, or each member of
 * its group, to the channel's broker; Dispose clears the links, removes every channel and disposes
 * the shared protocol manager last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Threading;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Enterprise.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Exceptions.Channel;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Framework.Strategy;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Services.Commons;
using Torravan.Enterprise.Services.Strategy;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Acts as channel manager, subscriber of request envelopes and strategy holder at once. Every
    /// public operation that does not list or look up returns this, so calls can be chained. Many
    /// of them throw ObjectDisposedException once the service has been disposed, using the name of
    /// the collection they would have touched as the object name.
    /// </summary>
    [Serializable]
    public class ChannelService : CustomSubscriber<IEnvelope<IRequest>>, IChannelService
    {
        #region Private Fields

        /// <summary>
        /// Protocol manager handed in at construction and shared by the whole service rather than
        /// owned by one channel; each created channel gets a separate manager of its own. It is
        /// exposed through ProtocolManager, kept out of serialized state by NonSerialized and
        /// disposed last in Dispose.
        /// </summary>
        [NonSerialized]
        private readonly ProtocolManagementService m_protocolManager;

        /// <summary>
        /// Value returned by ServiceName and concatenated with FQName in GetHashCode.
        /// </summary>
        private readonly String m_Name;
        /// <summary>
        /// Backing store of the settable Description property; nothing else in this class reads or
        /// writes it.
        /// </summary>
        private String m_Description;
        #endregion

        #region Constructors

        // Default constructor with dependency injection
        public ChannelService([Dependency] IContainerBase provider)
            : this(provider, new ProtocolManagementService())
        {
        }

        #region Private Properties

        /// <summary>
        /// Maps each bound device to the channel it was bound with. BindDevice adds only keys that
        /// are absent, UnbindDevice and RemoveChannel remove them, and every access locks the
        /// dictionary object itself, so reads and writes from different threads do not interleave.
        /// </summary>
        private readonly IDictionary<IDevice, IClientChannel> m_LinkDeviceChannel = new SafeIDictionary<IDevice, IClientChannel>();
        /// <summary>
        /// Maps a channel name to the ProtocolManagementService created for that channel. The value
        /// is null for channels built from an existing protocol, from an IProtocolConfiguration,
        /// from a warm-standby configuration or added through AddChannel(IClientChannel). The
        /// dictionary serves as the duplicate-name guard and as the outer lock whenever both
        /// collections are changed together.
        /// </summary>
        private readonly IDictionary<string, ProtocolManagementService> m_Channels = new SafeIDictionary<string, ProtocolManagementService>();
        /// <summary>
        /// Ordered list of key and channel pairs that every lookup scans. The key is the channel
        /// name in some create paths and the configuration name in others, so searches compare
        /// chn.Value.Name instead of the key; RemoveChannel passes the key to the channel's manager
        /// when unregistering.
        /// </summary>
        private readonly ICollection<KeyValuePair<string, IClientChannel>> m_ChannelList = new SafeICollection<KeyValuePair<string, IClientChannel>>();
        /// <summary>
        /// Strategies held at service level, that is those set with a null target in SetStrategy;
        /// strategies for one channel live in that channel's Strategy collection instead and never
        /// appear here.
        /// </summary>
        private readonly ICollection<IStrategy> m_Strategies = new SafeICollection<IStrategy>();

        #endregion

        /// <summary>
        /// Constructor chosen by the container: the protocol manager is resolved from the
        /// registration named protocolManager, and the default constructor above feeds a new
        /// manager into this one.
        /// </summary>
        [InjectionConstructor]
        public ChannelService(
                [Dependency] IContainerBase provider,
                [Dependency("protocolManager")]
                ProtocolManagementService manager)
            : base(provider)
        {
            // Reflection-only loads, as done in AssignProtocols and LoadAssembly, do not resolve
            // an assembly's dependencies by themselves; the runtime raises this event for each
            // missing one, and the handler supplies it from this assembly's directory or from
            // assemblies already loaded.
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += CurrentDomain_ReflectionOnlyAssemblyResolve;

            m_protocolManager = manager;
            // Logging is optional: without the shared log source m_Log is not assigned here, and
            // every log call in this class is guarded by a null check, so the service runs the
            // same way with or without logging.
            if (ELogger.psdkLog != null)
            {
                // This child logger is later replaced whenever a channel is created, because the
                // create methods assign the same m_Log field with a logger named after that
                // channel; from then on the service logs through the most recent one.
                m_Log = ELogger.psdkLog.CreateChildLogger("ChannelService");
                m_protocolManager.EnableLogging(m_Log);
            }
        }

        #endregion

        /// <summary>
        /// Runs for each dependency that a reflection-only load cannot find. Returning null lets
        /// the load fail with the runtime's own exception, which the callers in AssignProtocols log
        /// per file; a found assembly is returned after a warning line.
        /// </summary>
        private Assembly CurrentDomain_ReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
        {

            if (m_Log != null)
            {
                m_Log.Warn(String.Format(CultureInfo.InvariantCulture, "Trying to resolve assembly '{0}'", args.Name));
            }

            // The requested display name is split on comma followed by a space, so its first part
            // is the simple assembly name, for example 'Some.Library' from 'Some.Library,
            // Culture=neutral, PublicKeyToken=null'; only that part is used to find a file.
            string[] splited = args.Name.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);

            // The search list holds a single entry, the directory of this assembly, so the loop
            // below runs exactly once.
            var firstOrDefault = new[] { GetDir().FullName };

            foreach (var dir in firstOrDefault)
            {
                // LoadReference first tries '<dir>\<name>.dll' and then any already loaded
                // assembly of that simple name; it returns null when neither exists or the
                // reflection-only load fails, and the loop then moves on.
                var assembly = this.LoadReference(dir, splited[0]);
                if (assembly != null)
                {
                    if (m_Log != null)
                    {
                        m_Log.Warn(String.Format(CultureInfo.InvariantCulture, "Resolved assembly '{0}'", args.Name));
                    }
                    return assembly;
                }
            }

            if (m_Log != null)
            {
                m_Log.Error(String.Format(CultureInfo.InvariantCulture, "No Assembly '{0}' found for loading", args.Name));
            }
            return null;
        }

        #region IChannel Members

        /// <summary>
        /// Hashes the concatenation of m_Name and FQName, so two instances with the same pair of
        /// names give the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (m_Name + FQName).GetHashCode();
        }

        public override String ToString()
        {
            return FQName.ToString();
        }

        /// <summary>
        /// Exposes the shared manager typed as Object, so callers must cast it to
        /// ProtocolManagementService to use it.
        /// </summary>
        public Object ProtocolManager
        {
            get
            {
                return m_protocolManager;
            }
        }
        #endregion

        #region IService Members

        public override string ServiceName
        {
            get { return m_Name; }
        }

        public override string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        #endregion

        #region IChannelManager Members

        /// <summary>
        /// Gets a channel
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public IClientChannel GetChannel(String channel)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            // Linear scan under the list lock: the first channel whose Name equals the argument is
            // returned, so of two channels with the same name the earliest added wins.
            // String.Equals is ordinal and case-sensitive, a null argument matches nothing, and an
            // unknown name gives null.
            if (m_ChannelList != null)
            {
                lock (m_ChannelList)
                {
                    foreach (var chn in m_ChannelList)
                    {
                        // The channel's own name is compared, not the pair key, since the key may
                        // be a configuration name.
                        if (chn.Value.Name.Equals(channel))
                        {
                            return chn.Value;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a channel
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IClientChannel GetChannel(Uri name)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            if (m_ChannelList != null)
            {
                lock (m_ChannelList)
                {
                    // Matches on the channel's Endpoint using Uri equality, skipping channels that
                    // have no endpoint; the first channel whose endpoint equals the argument is
                    // returned, or null when none does.
                    foreach (var chn in m_ChannelList)
                    {
                        if (chn.Value.Endpoint != null)
                        {
                            if (chn.Value.Endpoint.Equals(name))
                            {
                                return chn.Value;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        ///  Gets a channel from a device profile
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public IClientChannel GetChannel(IDevice device)
        {
            // A null device is rejected; other input is looked up without changing anything.
            if (device == null)
            {
                throw new ArgumentNullException("device", "Device object is not defined");
            }
            if (m_LinkDeviceChannel != null)
            {
                lock (m_LinkDeviceChannel)
                {
                    // For each bound entry, the bound device itself is tested first and then every
                    // member that DeviceHelper.GetGroupOfDevices returns for it, so a member of a
                    // bound group resolves to the group's channel. Example: group G bound to
                    // channel C with members P1 and P2; GetChannel(P2) matches no key directly,
                    // finds P2 among G's members and returns C.
                    foreach (var chn in m_LinkDeviceChannel)
                    {
                        if (chn.Key != null && chn.Key.Equals(device))
                        {
                            return chn.Value;
                        }
                        var devices = DeviceHelper.GetGroupOfDevices(chn.Key);
                        foreach (var st in devices)
                        {
                            if (st.Equals(device))
                                return chn.Value;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Lists channels
        /// </summary>
        /// <returns></returns>
        public IClientChannel[] ListChannels()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            // Builds a snapshot array under the lock, so callers can iterate it while channels are
            // added or removed elsewhere; an empty registry gives an empty array.
            IClientChannel[] list = null;
            if (m_ChannelList != null)
            {
                lock (m_ChannelList)
                {
                    var j = 0;
                    // The array is sized from Count inside the same lock as the copy, so the size
                    // and the number of copied entries agree.
                    list = new IClientChannel[m_ChannelList.Count];
                    foreach (KeyValuePair<string, IClientChannel> ds in m_ChannelList)
                    {
                        list[j++] = ds.Value;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// List channels only in given protocol
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IClientChannel[] ListChannels<T>()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            // The protocol name comes from the ProtocolDescriptionAttribute declared on T itself,
            // not inherited. When T has none the name stays null, and only channels whose protocol
            // description carries a null name are returned.
            var attr = typeof(T);
            var attrList = attr.GetCustomAttributes(typeof(ProtocolDescriptionAttribute), false) as ProtocolDescriptionAttribute[];
            String protocolName = null;
            if (attrList != null && attrList.GetLength(0) > 0)
            {
                protocolName = attrList[0].ProtocolName;
            }
            if (m_ChannelList != null)
            {
                var al = new ArrayList();
                lock (m_ChannelList)
                {
                    foreach (var ds in m_ChannelList)
                    {
                        if (ds.Value.Protocol.ProtocolDescription.ProtocolName == protocolName)
                            al.Add(ds.Value);
                    }
                }
                // Returns a new array built from the matches, empty when no channel uses that
                // protocol.
                return (IClientChannel[])al.ToArray(typeof(IClientChannel));
            }
            return null;
        }

        /// <summary>
        /// Lists all devices related to a channel
        /// </summary>
        /// <param name="channelName"></param>
        /// <returns></returns>
        public IDevice[] ListDevices(String channelName)
        {
            IDevice[] list = null;
            if (disposed)
            {
                throw new ObjectDisposedException("m_LinkDeviceChannel", "ChannelService has been disposed");
            }
            if (m_LinkDeviceChannel != null)
            {
                // A null channelName returns every bound device; a name returns only the devices
                // bound to that channel, or null when there are none.
                if (channelName == null)
                {
                    lock (m_LinkDeviceChannel)
                    {
                        if (m_LinkDeviceChannel.Keys != null)
                        {
                            // The key collection is copied into an array sized under the same
                            // lock, so the count and the copy see the same state.
                            list = new IDevice[m_LinkDeviceChannel.Keys.Count];
                            if (list != null)
                            {
                                m_LinkDeviceChannel.Keys.CopyTo(list, 0);
                            }
                        }
                    }
                }
                else
                {
                    lock (m_LinkDeviceChannel)
                    {
                        // Two passes under one lock: the first counts matches to size the array,
                        // the second fills it. Example: devices D1 and D2 bound to 'A' and D3 to
                        // 'B'; ListDevices("A") counts 2, allocates two slots and returns D1 and
                        // D2 in dictionary enumeration order.
                        var i = 0;
                        foreach (var kd in m_LinkDeviceChannel)
                        {
                            KeyValuePair<IDevice, IClientChannel> dd = kd;
                            if (dd.Value.Name.Equals(channelName))
                            {
                                i++;
                            }
                        }
                        if (i > 0)
                        {
                            list = new IDevice[i];
                            var j = 0;
                            foreach (var kd in m_LinkDeviceChannel)
                            {
                                KeyValuePair<IDevice, IClientChannel> dd = kd;
                                if (dd.Value.Name.Equals(channelName))
                                {
                                    list.SetValue(dd.Key, j++);
                                }
                            }
                        }
                    }
                }
            }
            return list;
        }

        #endregion

        #region Connect
        /// <summary>
        /// Connects all channels
        /// </summary>
        public IChannelManager Connect()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_protocolManager", "ChannelService has been disposed");
            }
            if (m_ChannelList != null)
            {
                lock (m_ChannelList)
                {
                    // Opens every registered channel in list order while holding the list lock, so
                    // channels cannot be added or removed until all Open calls return. An
                    // exception from one channel, including the ArgumentNullException for a null
                    // entry, ends the loop and leaves later channels unopened.
                    foreach (KeyValuePair<string, IClientChannel> kd in m_ChannelList)
                    {
                        Connect(kd.Value);
                    }
                }
            }
            return this;
        }

        public IChannelManager Connect(int milliseconds)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_protocolManager", "ChannelService has been disposed");
            }
            // The timeout must be positive; zero or a negative value is rejected before any
            // channel is touched.
            if (milliseconds <= 0)
            {
                throw new ArgumentException(string.Format("Invalid timeout defined ({0})", milliseconds), "milliseconds");
            }
            if (m_ChannelList != null)
            {
                lock (m_ChannelList)
                {
                    foreach (KeyValuePair<string, IClientChannel> kd in m_ChannelList)
                    {
                        var channel = kd.Value;
                        // Entries with a null channel are skipped here instead of stopping the
                        // loop.
                        if (channel != null)
                        {
                            channel.Open(milliseconds);
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Connects channels
        /// </summary>
        /// <param name="channelName"></param>
        /// <returns></returns>
        public IChannelManager Connect(String channelName)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            if (String.IsNullOrEmpty(channelName))
            {
                throw new ArgumentNullException("channelName", "Channel must be specified with a unique name");
            }
            // An unknown name throws ChannelException rather than returning quietly, whereas
            // Disconnect with an unknown name returns without error.
            var channel = GetChannel(channelName);
            if (channel != null)
            {
                channel.Open();
            }
            else
            {
                throw new ChannelException(2,
                    String.Format(CultureInfo.InvariantCulture, "Channel '{0}' is not defined but has an entry key in dictionary", channelName));
            }
            return this;
        }

        public IChannelManager Connect(String channelName, int milliseconds)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            if (String.IsNullOrEmpty(channelName))
            {
                throw new ArgumentNullException("channelName", "Channel must be specified with a unique name");
            }
            // A non-positive timeout is reported as ChannelException in this overload, not as the
            // ArgumentException that Connect(int) throws.
            if (milliseconds <= 0)
            {
                throw new ChannelException(4,
                    String.Format(CultureInfo.InvariantCulture, "Channel '{0}' has no an invalid timeout {1} milliseconds", channelName, milliseconds));
            }
            var channel = GetChannel(channelName);
            if (channel != null)
            {
                channel.Open(milliseconds);
            }
            else
            {
                throw new ChannelException(2,
                    String.Format(CultureInfo.InvariantCulture, "Channel '{0}' is not defined but has an entry key in dictionary", channelName));
            }
            return this;
        }

        /// <summary>
        /// Connects a channel
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public IChannelManager Connect(IClientChannel channel)
        {
            // No lookup and no disposed check: the call goes straight to the channel's own Open,
            // so it also works on channels not registered here.
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel must be specified");
            }
            channel.Open();
            return this;
        }

        public IChannelManager Connect(IClientChannel channel, int milliseconds)
        {
            // The timeout is passed to the channel's Open without being checked here.
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel must be specified");
            }
            channel.Open(milliseconds);
            return this;
        }
        #endregion

        #region Disconnect
        /// <summary>
        /// Disconnects all channels
        /// </summary>
        public IChannelManager Disconnect()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_protocolManager", "ChannelService has been disposed");
            }
            if (m_ChannelList != null)
            {
                lock (m_ChannelList)
                {
                    // Closes every channel under the list lock in list order, skipping null
                    // entries; an exception from one Close stops the loop.
                    foreach (KeyValuePair<string, IClientChannel> kd in m_ChannelList)
                    {
                        if (kd.Value != null)
                        {
                            kd.Value.Close();
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Disconnects a channel
        /// </summary>
        /// <param name="channelName"></param>
        /// <returns></returns>
        public IChannelManager Disconnect(String channelName)
        {
            if (String.IsNullOrEmpty(channelName))
            {
                throw new ArgumentNullException("channelName", "Channel name cannot be null or empty");
            }
            // An unknown or already removed name is ignored and the call returns this without
            // error.
            var channel = GetChannel(channelName);
            if (channel != null)
            {
                channel.Close();
            }
            return this;
        }

        public IChannelManager Disconnect(String channelName, int milliseconds)
        {
            if (String.IsNullOrEmpty(channelName))
            {
                throw new ArgumentNullException("channelName", "Channel name cannot be null or empty");
            }
            // The timeout is handed to Close unchecked; range rules, if any, belong to the
            // channel.
            var channel = GetChannel(channelName);
            if (channel != null)
            {
                channel.Close(milliseconds);
            }
            return this;
        }

        /// <summary>
        /// Disconnects a channel
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public IChannelManager Disconnect(IClientChannel channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel name cannot be null");
            }
            channel.Close();
            return this;
        }

        public IChannelManager Disconnect(IClientChannel channel, int milliseconds)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel name cannot be null");
            }
            channel.Close(milliseconds);
            return this;
        }

        /// <summary>
        /// Sends a message to a channel
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public IChannelManager SendMessage(IClientChannel channel, IMessage msg)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel name cannot be null");
            }
            if (msg == null)
            {
                throw new ArgumentNullException("msg", "Message cannot be null");
            }
            // The message is wrapped in a Request addressed to the channel's own endpoint, with
            // the two remaining Request arguments passed as null. No lookup takes place, so the
            // channel need not be registered with this service.
            channel.Send(new Request(msg, channel.Endpoint, null, null));
            return this;
        }


        #endregion

        #region IDevice

        /// <summary>
        /// Subscribes a device to a channel's events and activates its strategies. On a channel
        /// whose protocol is the interaction server protocol, the device must be a place: it is
        /// subscribed, given the three place strategies when missing and registered as an agent
        /// application. On any other protocol a device with group members is not subscribed itself;
        /// registration recurses into each member, and only devices without members are subscribed
        /// and activated.
        /// </summary>
        private void InternalRegisterDevice(IDevice device, IClientChannel channel)
        {
            // The device is subscribed only when it implements ISubscribeable of request
            // envelopes; otherwise broker registration is skipped but the strategy work still
            // runs.
            var s = device as ISubscribeable<IEnvelope<IRequest>>;
            if (channel.Protocol is Platform.OpenMedia.Protocols.InteractionServerProtocol)
            {
                // The cast to the core Device class throws InvalidCastException for other IDevice
                // implementations, and a device whose profile type is not Place gets a
                // ChannelException.
                if (((Core.Device.Device)device).DeviceProfileType.Equals(DeviceType.Place))
                {
                    if (channel != null)
                    {
                        // Only channels that are broker subscribers of request envelopes can take
                        // the device's subscription; others are passed over silently.
                        var b = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
                        if (b != null)
                        {
                            if (s != null)
                            {
                                b.EventSubscription.Register(s);
                            }
                        }
                        // The checks run against a snapshot of device.Strategy taken before any
                        // addition, and each strategy is added only when none with the same name
                        // and type is present, so binding the same place again does not stack
                        // duplicates. The sync strategy receives the channel, the other two only
                        // their names.
                        var strategyList = device.Strategy.ToArray();
                        // AXIAL-7173: set the ids filter strategy. if there is already a filer strategy
                        if (!strategyList.Any(f => (f.Name == "MultimediaFilter") && (f is PlaceMultimediaServiceEventFilterStrategy)))
                            device.Strategy.Add(new PlaceMultimediaServiceEventFilterStrategy("MultimediaFilter"));
                        // AXIAL-7173: set the ixn.filter strategy 
                        if (!strategyList.Any(f => ((f.Name == "sync") && (f is PlaceMultimediaServiceSyncEventStrategy))))
                            device.Strategy.Add(new PlaceMultimediaServiceSyncEventStrategy("sync", channel));
                        // AXIAL-7132: and place event strategy
                        if (!strategyList.Any(f => ((f.Name == "place") && (f is PlaceMultimediaServiceEventStrategy))))
                            device.Strategy.Add(new PlaceMultimediaServiceEventStrategy("place"));
                        StrategyHelper.RegisterAgentApplication(device, channel);
                    }
                }
                else
                {
                    throw new ChannelException(String.Format(CultureInfo.InvariantCulture, "Device object '{0}' is not a place", device.Name));
                }
            }
            else
            {
                if (device.Group != null && device.Group.Count > 0)
                {
                    // Each group member is registered with the same channel; nested groups give
                    // nested recursion, and null members are skipped.
                    foreach (var vd in device.Group)
                    {
                        var dd = vd;
                        if (dd.Value != null)
                        {
                            InternalRegisterDevice(dd.Value, channel);
                        }
                    }
                }
                else
                {
                    if (channel != null)
                    {
                        var b = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
                        if (b != null)
                        {
                            if (s != null)
                            {
                                b.EventSubscription.Register(s);
                            }
                        }
                        // Only reached for devices without group members, so a group's own
                        // strategies are not activated through this path.
                        StrategyHelper.Activate(device, channel);
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the two-argument overload, with extensions passed on to
        /// StrategyHelper.Activate for devices without members; the place path on the interaction
        /// server protocol does not use them.
        /// </summary>
        private void InternalRegisterDevice(IDevice device, IClientChannel channel, KeyValueCollection extensions)
        {
            var s = device as ISubscribeable<IEnvelope<IRequest>>;
            if (channel.Protocol is Platform.OpenMedia.Protocols.InteractionServerProtocol)
            {
                if (((Core.Device.Device)device).DeviceProfileType.Equals(DeviceType.Place))
                {
                    if (channel != null)
                    {
                        var b = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
                        if (b != null)
                        {
                            if (s != null)
                            {
                                b.EventSubscription.Register(s);
                            }
                        }
                        var strategyList = device.Strategy.ToArray();
                        // AXIAL-7173: set the ids filter strategy. if there is already a filer strategy
                        if (!strategyList.Any(f => (f.Name == "MultimediaFilter") && (f is PlaceMultimediaServiceEventFilterStrategy)))
                            device.Strategy.Add(new PlaceMultimediaServiceEventFilterStrategy("MultimediaFilter"));
                        // AXIAL-7173: set the ixn.filter strategy 
                        if (!strategyList.Any(f => ((f.Name == "sync") && (f is PlaceMultimediaServiceSyncEventStrategy))))
                            device.Strategy.Add(new PlaceMultimediaServiceSyncEventStrategy("sync", channel));
                        // AXIAL-7132: and place event strategy
                        if (!strategyList.Any(f => ((f.Name == "place") && (f is PlaceMultimediaServiceEventStrategy))))
                            device.Strategy.Add(new PlaceMultimediaServiceEventStrategy("place"));
                        StrategyHelper.RegisterAgentApplication(device, channel);
                    }
                }
                else
                {
                    throw new ChannelException(String.Format(CultureInfo.InvariantCulture, "Device object '{0}' is not a place", device.Name));
                }
            }
            else
            {
                if (device.Group != null && device.Group.Count > 0)
                {
                    foreach (var vd in device.Group)
                    {
                        var dd = vd;
                        if (dd.Value != null)
                        {
                            // The same extensions collection is forwarded unchanged to every
                            // member.
                            InternalRegisterDevice(dd.Value, channel, extensions);
                        }
                    }
                }
                else
                {
                    if (channel != null)
                    {
                        var b = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
                        if (b != null)
                        {
                            if (s != null)
                            {
                                b.EventSubscription.Register(s);
                            }
                        }
                        StrategyHelper.Activate(device, channel, extensions);
                    }
                }
            }
        }
        /// <summary>
        /// Reverses InternalRegisterDevice along the same branches: places on the interaction
        /// server protocol are unsubscribed and unregistered as agent applications, group devices
        /// recurse into their members, and devices without members are unsubscribed and
        /// deactivated. The strategies added at registration stay in device.Strategy, and the
        /// existence checks there keep a later bind from adding them twice.
        /// </summary>
        private void InternalUnRegisterDevice(IDevice device, IClientChannel channel)
        {
            var s = device as ISubscribeable<IEnvelope<IRequest>>;
            if (channel.Protocol is Platform.OpenMedia.Protocols.InteractionServerProtocol)
            {
                if (((Core.Device.Device)device).DeviceProfileType.Equals(DeviceType.Place))
                {
                    if (channel != null)
                    {
                        var b = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
                        if (b != null)
                        {
                            if (s != null)
                            {
                                b.EventSubscription.Unregister(s);
                            }
                        }
                        StrategyHelper.UnregisterAgentApplication(device, channel);
                    }
                }
                else
                {
                    // A device that is not a place on this protocol throws here as it does in
                    // registration.
                    throw new ChannelException(String.Format(CultureInfo.InvariantCulture, "Device object '{0}' is not a place", device.Name));
                }
            }
            else
            {
                if (device.Group != null && device.Group.Count > 0)
                {
                    foreach (var vd in device.Group)
                    {
                        var dd = vd;
                        if (dd.Value != null)
                        {
                            InternalUnRegisterDevice(dd.Value, channel);
                        }
                    }
                }
                else
                {
                    if (channel != null)
                    {
                        var b = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
                        if (b != null)
                        {
                            if (s != null)
                            {
                                b.EventSubscription.Unregister(s);
                            }
                        }

                        StrategyHelper.Unactivate(device, channel);
                    }
                }
            }
        }

        /// <summary>
        /// Validates both arguments, logs the binding, records the device to channel link and then
        /// subscribes the device. If the device is already bound, the recorded link keeps the first
        /// channel even when another one is passed, but registration still runs against the channel
        /// passed now.
        /// </summary>
        public IChannelManager BindDevice(IDevice device, IClientChannel channel)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device", "Device object is not defined");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel object is not defined");
            }

            if (ELogger.esdkLog != null)
            {
                ELogger.esdkLog.Info(String.Format(CultureInfo.InvariantCulture,
                    "[ChannelService] Binding device {0} to channel [Name] {1} [Uri] {2}", device.ToString(), channel.Name,
                    channel.Endpoint));
            }

            if (m_LinkDeviceChannel != null)
            {
                lock (m_LinkDeviceChannel)
                {
                    // Checking ContainsKey before Add keeps a repeated bind from throwing, and
                    // doing both inside one lock stops another thread from adding the same key
                    // between them.
                    if (!m_LinkDeviceChannel.ContainsKey(device))
                    {
                        m_LinkDeviceChannel.Add(device, channel);
                    }
                }
            }
            // Registration runs outside the lock, so a ChannelException for a device that is not a
            // place comes after the link has already been recorded.
            InternalRegisterDevice(device, channel);
            return this;
        }

        /// <summary>
        /// Same steps as BindDevice, with extensions forwarded to the activation of devices without
        /// group members.
        /// </summary>
        public IChannelManager BindDevice(IDevice device, IClientChannel channel, KeyValueCollection extensions)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device", "Device object is not defined");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel object is not defined");
            }

            if (ELogger.esdkLog != null)
            {
                ELogger.esdkLog.Info(String.Format(CultureInfo.InvariantCulture,
                    "[ChannelService] Binding device {0} to channel [Name] {1} [Uri] {2}", device.ToString(), channel.Name,
                    channel.Endpoint));
            }

            if (m_LinkDeviceChannel != null)
            {
                lock (m_LinkDeviceChannel)
                {
                    if (!m_LinkDeviceChannel.ContainsKey(device))
                    {
                        m_LinkDeviceChannel.Add(device, channel);
                    }
                }
            }
            InternalRegisterDevice(device, channel, extensions);
            return this;
        }

        /// <summary>
        /// Removes the device link and tells the controllers of the device and of all its group
        /// members that it is out of service; the controllers are notified only when the device was
        /// bound. Unsubscription then runs in any case, using the channel passed in rather than the
        /// one recorded for the device.
        /// </summary>
        public IChannelManager UnbindDevice(IDevice device, IClientChannel channel)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device", "Device object is not defined");
            }
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel object is not defined");
            }

            if (ELogger.esdkLog != null)
            {
                ELogger.esdkLog.Info(String.Format(CultureInfo.InvariantCulture,
                    "[ChannelService] Unbinding device {0} from channel [Name] {1} [Uri] {2}", device.ToString(), channel.Name,
                    channel.Endpoint));
            }

            if (m_LinkDeviceChannel != null)
            {
                lock (m_LinkDeviceChannel)
                {
                    if (m_LinkDeviceChannel.ContainsKey(device))
                    {
                        m_LinkDeviceChannel.Remove(device);
                        // 'EvtOutOfService' is the state string handed to each controller's
                        // HandleEvent, first for the device, then for each group member.
                        updateControler(device, "EvtOutOfService");
                        // Group members are looked up after the link is removed; a null result
                        // means there are no members to notify.
                        var devices = DeviceHelper.GetGroupOfDevices(device);
                        if (devices != null)
                        {
                            foreach (var d in devices)
                            {
                                updateControler(d, "EvtOutOfService");
                            }
                        }
                    }
                }
            }

            InternalUnRegisterDevice(device, channel);
            return this;
        }
        #endregion
        #region IEventManager members
#pragma warning disable 1591
        /// <summary>
        /// Forwards a state string to the device's controller. The cast to IController throws
        /// InvalidCastException when the controller is of another type, and a null controller is
        /// skipped.
        /// </summary>
        private void updateControler(IDevice d, string state)
        {
            var controler = (IController)d.Controller;
            if (controler != null)
            {
                controler.HandleEvent(state);
            }

        }


        /// <summary>
        /// Registers a callback for channel events on the channel's broker. A channel that is not a
        /// broker subscriber of IClientChannel is left alone and the call still returns this; one
        /// whose broker is missing throws ChannelException.
        /// </summary>
        public IChannelService RegisterEvents(IClientChannel channel, Action<IClientChannel> handler)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel is not defined");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler", "Channel callback is not defined");
            }
            var s = channel as IBrokerSubscriber<IClientChannel>;
            if (s != null)
            {
                if (s.EventSubscription == null)
                {
                    throw new ChannelException(3, "Channel '" + channel.Name + "' has no broker instanciated. Cannot publish events !");
                }
                s.EventSubscription.Register(handler);
            }
            return this;
        }

        /// <summary>
        /// Mirror of RegisterEvents that removes the handler from the same broker, with the same
        /// argument checks and the same handling of channels without a broker.
        /// </summary>
        public IChannelService UnRegisterEvents(IClientChannel channel, Action<IClientChannel> handler)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel is not defined");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler", "Channel callback is not defined");
            }
            var s = channel as IBrokerSubscriber<IClientChannel>;
            if (s != null)
            {
                if (s.EventSubscription == null)
                {
                    throw new ChannelException(3, "Channel '" + channel.Name + "' has no broker instanciated. Cannot publish events !");
                }
                s.EventSubscription.Unregister(handler);
            }
            return this;
        }

        public IChannelService RegisterEvents(IClientChannel channel, Action<IClientChannel> handler, IStrategy[] strategyList, IFilter[] filterList)
        {
            throw new NotImplementedException("Not implemented yet");
        }

        public IChannelService RegisterEvents(IClientChannel channel, Action<IClientChannel> handler, string[] strategyList, IFilter[] filterList)
        {
            throw new NotImplementedException("Not implemented yet");
        }

        public IChannelService RegisterEvents(IClientChannel channel, Action<IClientChannel> handler, Attribute[] strategyList, Attribute[] filterList)
        {
            throw new NotImplementedException("Not implemented yet");
        }
#pragma warning restore 1591

        public IChannelService RegisterFilter<T>(IClientChannel channel, T filter)
        {
            throw new NotImplementedException("Not implemented yet");
        }

        public IChannelService UnRegisterFilter<T>(IClientChannel channel, T filter)
        {
            throw new NotImplementedException("Not implemented yet");
        }

        public IEnumerable<T> ListFilter<T>(IClientChannel device)
        {
            throw new NotImplementedException("Not implemented yet");
        }
        #endregion

        #region IServiceManager members
        public IChannelManager CreateChannel(ProtocolConfiguration config)
        {
            // Uses the configuration name as the channel name and passes no switch model, so no
            // switch name is given to the policy.
            return CreateChannel(config, (string)null);
        }
        /// <summary>
        /// Creates a channel from an Enterprise ProtocolConfiguration object
        /// </summary>
        /// <param name="config"></param>
        /// <param name="switchModel">SwitchMode type from Enterprise switch abstraction</param>
        /// <returns></returns>
        public IChannelManager CreateChannel(ProtocolConfiguration config, SwitchModelType switchModel)
        {
            // The enum value is turned into a switch name; an empty result throws before any
            // channel work, otherwise the string overload does the creation.
            var switchType = Torravan.Enterprise.SwitchAbstraction.SimpleSwitchPolicy.GetSPLSwitchName(switchModel);
            if (string.IsNullOrEmpty(switchType))
            {
                throw new ChannelException(
                    string.Format(CultureInfo.InvariantCulture,
                                    "Switch type '{0}' does not exist for channel {1}", switchModel, config.Name));
            }
            return CreateChannel(config, switchType);
        }
        /// <summary>
        /// Creates a channel from an Enterprise ProtocolConfiguration object
        /// </summary>
        /// <param name="config"></param>
        /// <param name="switchModel">Switch abstraction application name</param>
        /// <returns></returns>
        public IChannelManager CreateChannel(ProtocolConfiguration config, string switchModel)
        {
            // Creates a channel with its own ProtocolManagementService registered from config. The
            // duplicate check and every registration step run inside the m_Channels lock, so two
            // concurrent calls with the same name cannot both create a channel.
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            if (m_protocolManager == null)
            {
                throw new NullReferenceException("Protocol Manager not registered");
            }
            if (m_Channels != null)
            {
                var key = config.Name;
                lock (m_Channels)
                {
                    // The configuration name is both the dictionary key and the channel name here.
                    // GetChannel takes the list lock while m_Channels is held, the same lock order
                    // used everywhere both are taken.
                    if (!m_Channels.ContainsKey(key) && null == GetChannel(config.Name))
                    {
                        // A new manager per channel keeps each channel's protocol registration
                        // apart from the shared m_protocolManager and is disposed with the channel
                        // in RemoveChannel.
                        var pm = Activator.CreateInstance(typeof(ProtocolManagementService)) as ProtocolManagementService;
                        if (ELogger.psdkLog != null)
                        {
                            // Assigns the shared m_Log field, so later log lines of the whole
                            // service go to this channel's child logger.
                            m_Log = ELogger.psdkLog.CreateChildLogger("ChannelService." + config.Name);
                            pm.EnableLogging(m_Log);
                        }
                        IProtocol protocol = null;
                        try
                        {
                            // Only a NullReferenceException from Register becomes a
                            // ChannelException; other exceptions pass through unchanged. Either
                            // way nothing has been stored yet.
                            protocol = pm.Register(config);
                        }
                        catch (NullReferenceException e)
                        {
                            throw new ChannelException(7,
                                string.Format(CultureInfo.InvariantCulture, "Invalid protocol configuration in channel {0}", config.Name), e);
                        }
                        // The switch policy is built from switchModel, which is null when the
                        // plain configuration overload was called.
                        IClientChannel channel = new Torravan.Enterprise.Core.Channel(config.Name, protocol,
                            Utils.GetSimpleSwitchPolicy(switchModel, m_Log), pm);
                        if (channel != null)
                        {
                            if (Provider != null)
                            {
                                Provider.Evaluate(channel);
                            }
                            // The channel is stored in both collections before events are wired
                            // and protocols assigned, so a failure in those later steps leaves it
                            // registered and reachable by name.
                            m_Channels.Add(key, pm);
                            lock (m_ChannelList)
                            {
                                m_ChannelList.Add(new KeyValuePair<string, IClientChannel>(key, channel));
                            }
                            // Incoming messages reach the channel through the manager's receiver.
                            channel.Receiver = pm.Receiver;
                            // Callbacks are wired before plugin protocols are assigned.
                            WireEvents(channel);
                            try
                            {
                                // A FileLoadException escaping the plugin scan is logged and the
                                // channel stays registered without that plugin; other exceptions
                                // reach the caller.
                                AssignProtocols(channel);
                            }
                            catch (FileLoadException ex)
                            {
                                if (m_Log != null)
                                {
                                    m_Log.Error(string.Format("Cannot load file {0}", ex.FileName));
                                }
                            }
                        }
                    }
                    else
                    {
                        // A name that is already a key or already used by a listed channel gives
                        // ChannelException, and nothing is created.
                        throw new ChannelException(3,
                            string.Format(CultureInfo.InvariantCulture, "Cannot create channel {0}. Already existing", key));
                    }
                }
            }
            return this;
        }
        /// <summary>
        /// Creates a channel from a Platform SDK channel object
        /// </summary>
        /// <param name="name"></param>
        /// <param name="protocol"></param>
        /// <returns></returns>
        public IChannelManager CreateChannel(String name, IProtocol protocol)
        {
            // Delegates with no switch model.
            return CreateChannel(name, protocol, (string)null);
        }
        /// <summary>
        /// Creates a channel from a Platform SDK channel object
        /// </summary>
        /// <param name="name"></param>
        /// <param name="protocol"></param>
        /// <param name="switchModel">SwitchMode type from Enterprise switch abstraction</param>
        /// <returns></returns>
        public IChannelManager CreateChannel(String name, IProtocol protocol, SwitchModelType switchModel)
        {
            var switchType = Torravan.Enterprise.SwitchAbstraction.SimpleSwitchPolicy.GetSPLSwitchName(switchModel);
            if (string.IsNullOrEmpty(switchType))
            {
                throw new ChannelException(
                    string.Format(CultureInfo.InvariantCulture,
                                    "Switch type '{0}' does not exist for channel {1}", switchModel, name));
            }
            return CreateChannel(name, protocol, switchType);
        }
        /// <summary>
        /// Creates a channel from a Platform SDK channel object
        /// </summary>
        /// <param name="name"></param>
        /// <param name="protocol"></param>
        /// <param name="switchModel">Switch abstraction application name</param>
        /// <returns></returns>
        public IChannelManager CreateChannel(String name, IProtocol protocol, string switchModel)
        {
            // Logging is attached before the disposed check, and only when the protocol derives
            // from ClientChannel and the shared log source exists.
            var channelProtocol = protocol as ClientChannel;
            if (channelProtocol != null)
            {
                if (ELogger.psdkLog != null)
                {
                    m_Log = ELogger.psdkLog.CreateChildLogger("ChannelService." + name);
                    channelProtocol.EnableLogging(m_Log);
                }
            }
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            if (name == null) throw new ArgumentNullException("name");
            if (m_Channels != null)
            {
                lock (m_Channels)
                {
                    // Duplicate check by dictionary key and by channel name, held under the
                    // m_Channels lock together with the registration below.
                    if (!m_Channels.ContainsKey(name) && null == GetChannel(name))
                    {
                        // Both the connection invoker and the message invoker are replaced with
                        // single-thread invokers before the channel wraps the protocol.
                        protocol.SetConnectionInvoker(new SingleThreadInvoker());
                        protocol.Invoker = new SingleThreadInvoker();
                        // No ProtocolManagementService is involved: the channel gets null as its
                        // last argument and the m_Channels entry below is null too, so
                        // RemoveChannel later disposes only the channel.
                        IClientChannel channel = new Torravan.Enterprise.Core.Channel(name, protocol,
                            Utils.GetSimpleSwitchPolicy(switchModel, m_Log), null);
                        if (channel != null)
                        {
                            // Throws when the channel has a protocol rule that does not list
                            // switchModel. This runs before the channel is stored, so a rejected
                            // switch name leaves nothing registered.
                            CheckSwitchPolicy(channel, switchModel);
                            if (Provider != null)
                            {
                                Provider.Evaluate(channel);
                            }
                            m_Channels.Add(name, null);
                            lock (m_ChannelList)
                            {
                                m_ChannelList.Add(new KeyValuePair<string, IClientChannel>(name, channel));
                            }
                            // The protocol itself serves as the receiver; a protocol that is not
                            // an IMessageReceiver makes this cast throw InvalidCastException after
                            // the channel has already been stored.
                            channel.Receiver = (IMessageReceiver)protocol;
                            WireEvents(channel);
                            try
                            {
                                AssignProtocols(channel);
                            }
                            catch (FileLoadException ex)
                            {
                                if (m_Log != null)
                                {
                                    m_Log.Error(string.Format("Cannot load file {0}", ex.FileName));
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new ChannelException(3,
                            string.Format(CultureInfo.InvariantCulture, "Cannot create channel {0}. Already existing", name));
                    }
                }
            }
            return this;
        }
        /// <summary>
        /// Creates a channel (same as AddChannel)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="config">Configuration using IProtocolConfiguration object</param>
        /// <returns></returns>
        public IChannelManager CreateChannel(String name, ProtocolConfiguration config)
        {
            // Delegates with no switch model; the channel name and the configuration name may
            // differ.
            return CreateChannel(name, config, (string)null);
        }
        /// <summary>
        /// Creates a channel (same as AddChannel)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="config">Configuration using IProtocolConfiguration object</param>
        /// <param name="switchModel">SwitchMode type from Enterprise switch abstraction</param>
        /// <returns></returns>
        public IChannelManager CreateChannel(String name, ProtocolConfiguration config, SwitchModelType switchModel)
        {
            var switchType = Torravan.Enterprise.SwitchAbstraction.SimpleSwitchPolicy.GetSPLSwitchName(switchModel);
            if (string.IsNullOrEmpty(switchType))
            {
                throw new ChannelException(
                    string.Format(CultureInfo.InvariantCulture,
                                    "Switch type '{0}' does not exist for channel {1}", switchModel, name));
            }
            return CreateChannel(name, config, switchType);
        }
        /// <summary>
        /// Creates a channel (same as AddChannel)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="config">Configuration using IProtocolConfiguration object</param>
        /// <param name="switchModel">Switch abstraction application name</param>
        /// <returns></returns>
        public IChannelManager CreateChannel(String name, ProtocolConfiguration config, string switchModel)
        {
            // Variant where the channel name is given separately from config.Name. Its duplicate
            // check is by channel name only and runs before the m_Channels lock is taken, and the
            // list entry is keyed by config.Name while m_Channels is keyed by name.
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            if (config == null)
            {
                throw new ArgumentNullException("config", "ProtocolConfiguration cannot be null");
            }
            if (name == null)
            {
                throw new ArgumentNullException("name", "Channel name cannot be null");
            }
            if (m_Channels != null)
            {
                // The list key is the configuration name, which RemoveChannel later passes to the
                // manager's Unregister.
                var key = config.Name;
                if (null == GetChannel(name))
                {
                    var pm = Activator.CreateInstance(typeof(ProtocolManagementService)) as ProtocolManagementService;
                    if (ELogger.psdkLog != null)
                    {
                        m_Log = ELogger.psdkLog.CreateChildLogger("ChannelService." + config.Name);
                        pm.EnableLogging(m_Log);
                    }
                    IProtocol protocol = null;
                    try
                    {
                        protocol = pm.Register(config);
                    }
                    catch (NullReferenceException e)
                    {
                        throw new ChannelException(7,
                            string.Format(CultureInfo.InvariantCulture, "Invalid protocol configuration in channel {0}", name), e);
                    }
                    IClientChannel channel = new Torravan.Enterprise.Core.Channel(name, protocol,
                        Utils.GetSimpleSwitchPolicy(switchModel, m_Log), pm);
                    if (channel != null)
                    {
                        // The switch name is checked before the channel is stored, so a rejected
                        // name leaves neither collection changed.
                        CheckSwitchPolicy(channel, switchModel);
                        if (Provider != null)
                        {
                            Provider.Evaluate(channel);
                        }
                        // The two collections are locked one after the other here, not nested.
                        lock (m_Channels)
                        {
                            m_Channels.Add(name, pm);
                        }
                        lock (m_ChannelList)
                        {
                            m_ChannelList.Add(new KeyValuePair<string, IClientChannel>(key, channel));
                        }
                        channel.Receiver = pm.Receiver;
                        WireEvents(channel);
                        try
                        {
                            AssignProtocols(channel);
                        }
                        catch (FileLoadException ex)
                        {
                            if (m_Log != null)
                            {
                                m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Cannot load file {0}", ex.FileName));
                            }
                        }
                    }
                }
                else
                {
                    throw new ChannelException(3,
                        string.Format(CultureInfo.InvariantCulture, "Cannot create channel {0}. Already existing", name));
                }
            }
            return this;
        }

        /// <summary>
        /// Creates a new connection from appropriated IProtocolConfiguration object
        /// </summary>
        /// <param name="name"></param>
        /// <param name="protocolConfiguration"></param>
        /// <returns></returns>
        public IChannelManager CreateChannel(String name, Model.Channel.IProtocolConfiguration protocolConfiguration)
        {
            // Builds the protocol object by reflection from the assembly and type names in the
            // configuration, passing one Endpoint made from the configuration name and Uri.
            // switchType stays null and no ProtocolManagementService is created here, so
            // CheckSwitchPolicy returns without checking and the m_Channels entry is null.
            string switchType = null;
            ProtocolManagementService pm = null;
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            if (protocolConfiguration == null)
            {
                throw new ArgumentNullException("config", "IProtocolConfiguration cannot be null");
            }
            if (name == null)
            {
                throw new ArgumentNullException("name", "Channel name cannot be null");
            }
            if (m_Channels != null)
            {
                var key = protocolConfiguration.Name;
                if (null == GetChannel(name))
                {
                    if (ELogger.psdkLog != null)
                    {
                        m_Log = ELogger.psdkLog.CreateChildLogger("ChannelService." +
                                                                  protocolConfiguration.Name);
                    }
                    IProtocol protocol = null;
                    try
                    {
                        // The configuration's Uri is cast to Uri, so a value of another type
                        // throws InvalidCastException, which the catch below wraps.
                        var endpoint = new Endpoint(protocolConfiguration.Name, (Uri)protocolConfiguration.Uri);
                        // ignoreCase is true, so the type name matches whatever its case, and only
                        // public instance constructors accepting the endpoint are considered. The
                        // result is an ObjectHandle, unwrapped below to reach the object.
                        var o = Activator.CreateInstance(protocolConfiguration.ProtocolAssemblyName,
                                                        protocolConfiguration.ProtocolType,
                                                        true,
                                                        BindingFlags.Instance | BindingFlags.Public,
                                                        null,
                                                        new object[] { endpoint },
                                                        CultureInfo.CurrentCulture,
                                                        null);
                        if (o != null)
                        {
                            if (protocolConfiguration.ProtocolInformation != null)
                            {
                                var protocolObject = o.Unwrap();
                                if (protocolObject != null)
                                {
                                    // Each ProtocolInformation key names a public property of the
                                    // protocol object; keys with no matching property are skipped,
                                    // and a value of the wrong type makes SetValue throw, caught
                                    // below.
                                    foreach (var prop in protocolConfiguration.ProtocolInformation.Keys)
                                    {
                                        if (protocolObject.GetType().GetProperty(prop) != null)
                                        {
                                            protocolObject.GetType().GetProperty(prop).SetValue(protocolObject,
                                                protocolConfiguration.ProtocolInformation[prop], null);
                                        }
                                    }
                                }
                            }
                            // Logging is enabled only for protocol objects deriving from
                            // ClientChannel.
                            var cc = o.Unwrap() as ClientChannel;
                            if (cc != null)
                            {
                                cc.EnableLogging(m_Log);
                            }
                            // A created object that is not an IProtocol leaves protocol null; the
                            // channel below is still constructed with it.
                            protocol = o.Unwrap() as IProtocol;
                            if (protocol != null)
                            {
                                if (protocolConfiguration.KeyValueConfiguration != null)
                                {
                                    // apply specific configuration
                                    if (m_Log != null)
                                    {
                                        m_Log.DebugFormat(String.Format(CultureInfo.InvariantCulture, "ApplyConfiguration {0} {1},", protocolConfiguration.KeyValueConfiguration, name));
                                    }
                                    // The key-value configuration is applied after the reflected
                                    // properties have been set, so its settings are applied last.
                                    protocol.Configure(protocolConfiguration.KeyValueConfiguration);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any failure during creation or configuration, not only a null reference,
                        // becomes ChannelException here, with the original exception kept as inner
                        // exception.
                        throw new ChannelException(7,
                            string.Format(CultureInfo.InvariantCulture, "Invalid protocol configuration in channel {0}", name), e);
                    }
                    IClientChannel channel = new Torravan.Enterprise.Core.Channel(name, protocolConfiguration, protocol, Utils.GetSimpleSwitchPolicy(switchType, m_Log));
                    if (protocol != null)
                    {
                        // Invokers are replaced after the channel is built, and only when a
                        // protocol object exists.
                        protocol.SetConnectionInvoker(new SingleThreadInvoker());
                        protocol.Invoker = new SingleThreadInvoker();
                    }
                    if (channel != null)
                    {
                        CheckSwitchPolicy(channel, switchType);
                        if (Provider != null)
                        {
                            Provider.Evaluate(channel);
                        }
                        lock (m_Channels)
                        {
                            // pm is still null here, so the dictionary entry records the name
                            // without a manager.
                            m_Channels.Add(name, pm);
                        }
                        lock (m_ChannelList)
                        {
                            m_ChannelList.Add(new KeyValuePair<string, IClientChannel>(key, channel));
                        }
                        WireEvents(channel);
                        try
                        {
                            AssignProtocols(channel);
                        }
                        catch (FileLoadException ex)
                        {
                            if (m_Log != null)
                            {
                                m_Log.Error(string.Format(CultureInfo.InvariantCulture,
                                                            "Cannot load file {0}", ex.FileName));
                            }
                        }
                    }
                }
                else
                {
                    throw new ChannelException(3,
                        string.Format(CultureInfo.InvariantCulture, "Cannot create channel {0}. Already existing", name));
                }
            }
            return this;
        }


        /// <summary>
        /// Creates a channel kept open on the configuration's endpoints, tried in turn (warm
        /// standby): the protocol type is made from its assembly on the first endpoint, given the
        /// ProtocolInformation properties, and opened on the others when that one fails or is lost.
        /// </summary>
        public IChannelManager CreateChannel(String name, IProtocolConfiguration2 protocolConfiguration)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            if (protocolConfiguration == null)
            {
                throw new ArgumentNullException("config", "IProtocolConfiguration2 cannot be null");
            }
            if (name == null)
            {
                throw new ArgumentNullException("name", "Channel name cannot be null");
            }
            // The duplicate check is by channel name only, and it runs before any protocol object
            // is made.
            if (null != GetChannel(name))
            {
                throw new ChannelException(3,
                    string.Format(CultureInfo.InvariantCulture, "Cannot create channel {0}. Already existing", name));
            }
            if (ELogger.psdkLog != null)
            {
                // Replaces the shared m_Log with a logger named after the configuration.
                m_Log = ELogger.psdkLog.CreateChildLogger("ChannelService." + protocolConfiguration.Name);
            }
            ClientChannel protocol;
            Platform.Standby.WarmStandby standby;
            try
            {
                // Each configured endpoint becomes an Endpoint with its name, host, port and own
                // key-value configuration, in configured order, so the first one is the endpoint
                // the protocol is constructed with. An empty list fails at endpoints[0] and is
                // reported through the catch below.
                var endpoints = protocolConfiguration.EndPoints.Select(e => new Endpoint(e.Name, e.Uri.Host, e.Uri.Port, e.KeyValueConfiguration)).ToArray();
                // The type is created from its assembly with a case-insensitive name and cast to
                // ClientChannel; a type that does not derive from it throws, and that too is
                // reported as ChannelException.
                protocol = (ClientChannel)Activator.CreateInstance(protocolConfiguration.ProtocolAssemblyName, protocolConfiguration.ProtocolType, true,
                    BindingFlags.Instance | BindingFlags.Public, null, new object[] { endpoints[0] }, CultureInfo.CurrentCulture, null).Unwrap();
                if (protocolConfiguration.ProtocolInformation != null)
                {
                    // Each ProtocolInformation key is set on the matching public property; keys
                    // without one are skipped.
                    foreach (var prop in protocolConfiguration.ProtocolInformation.Keys)
                    {
                        var property = protocol.GetType().GetProperty(prop);
                        if (property != null)
                        {
                            property.SetValue(protocol, protocolConfiguration.ProtocolInformation[prop], null);
                        }
                    }
                }
                if (m_Log != null)
                {
                    protocol.EnableLogging(m_Log);
                }
                // The standby object receives the protocol and the full endpoint array.
                standby = new Platform.Standby.WarmStandby(name, protocol, endpoints);
                if (m_Log != null)
                {
                    standby.EnableLogging(m_Log);
                }
                // RetryDelay is a single configured value wrapped in a one-element array;
                // ReconnectionRandomDelayRange is copied as given.
                standby.Configuration.RetryDelay = new[] { protocolConfiguration.RetryDelay };
                standby.Configuration.ReconnectionRandomDelayRange = protocolConfiguration.ReconnectionRandomDelayRange;
            }
            catch (Exception e)
            {
                throw new ChannelException(7,
                    string.Format(CultureInfo.InvariantCulture, "Invalid protocol configuration in channel {0}", name), e);
            }
            // Invokers are replaced outside the try, after the standby has been configured.
            protocol.SetConnectionInvoker(new SingleThreadInvoker());
            protocol.Invoker = new SingleThreadInvoker();
            // This channel constructor takes the standby object, and the switch policy is built
            // with no switch name.
            IClientChannel channel = new Torravan.Enterprise.Core.Channel(name, protocol, standby, Utils.GetSimpleSwitchPolicy(null, m_Log));
            if (Provider != null)
            {
                Provider.Evaluate(channel);
            }
            lock (m_Channels)
            {
                // No manager exists for this channel, so the m_Channels entry is null and
                // RemoveChannel disposes only the channel.
                m_Channels.Add(name, null);
            }
            lock (m_ChannelList)
            {
                // Keyed by the configuration name rather than the channel name.
                m_ChannelList.Add(new KeyValuePair<string, IClientChannel>(protocolConfiguration.Name, channel));
            }
            WireEvents(channel);
            try
            {
                AssignProtocols(channel);
            }
            catch (FileLoadException ex)
            {
                if (m_Log != null)
                {
                    m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Cannot load file {0}", ex.FileName));
                }
            }
            return this;
        }

        /// <summary>
        /// Rejects a switch name unknown to the channel's protocol rule. Nothing is checked when
        /// the channel has no rule or no switch name was given; otherwise the name must equal one
        /// of ListRawSwitches exactly. Example: a rule listing 'A' and 'B' with switchModel 'C'
        /// throws ChannelException.
        /// </summary>
        private void CheckSwitchPolicy(IClientChannel channel, string switchModel)
        {
            // The cast throws InvalidCastException when GetProtocolRule returns a non-null object
            // of another type.
            var rule = (SwitchAbstraction.IProtocolRule)channel.GetProtocolRule;

            if (rule != null && switchModel != null)
            {
                var names = rule.ListRawSwitches();
                var found = names.Any(b => b.Equals(switchModel));
                if (!found)
                {
                    throw new ChannelException(
                        string.Format("Cannot create switch policy for channel {0} with switch identifier '{1}'", channel.Name,
                                        switchModel));
                }
            }
        }

        /// <summary>
        /// Adds a connection object to channel manager
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="config">Protocol configuration used to create channel connection</param>
        /// <returns></returns>
        public IChannelManager AddChannel(IClientChannel channel, ProtocolConfiguration config)
        {
            // Adds a channel built elsewhere and gives it a new ProtocolManagementService
            // registered from config. A name already present in m_Channels is ignored without
            // error. Both collection entries are added before Register runs, so a failed Register
            // leaves the channel listed with its manager.
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel cannot be null");
            }
            if (config == null)
            {
                throw new ArgumentNullException("config", "Protocol Configuration cannot be null");
            }
            if (m_Channels != null)
            {
                lock (m_Channels)
                {
                    // The check and both additions share the m_Channels lock, with the list lock
                    // nested inside in the usual order.
                    if (!m_Channels.ContainsKey(channel.Name))
                    {
                        var pm = Activator.CreateInstance(typeof(ProtocolManagementService)) as ProtocolManagementService;
                        if (ELogger.psdkLog != null)
                        {
                            m_Log = ELogger.psdkLog.CreateChildLogger("ChannelService." + config.Name);
                            pm.EnableLogging(m_Log);
                        }
                        m_Channels.Add(channel.Name, pm);
                        lock (m_ChannelList)
                        {
                            // The list key is config.Name, while the dictionary key is
                            // channel.Name.
                            m_ChannelList.Add(new KeyValuePair<string, IClientChannel>(config.Name, channel));
                        }
                        if (pm != null)
                        {
                            try
                            {
                                pm.Register(config);
                                // The receiver is set only after Register succeeds.
                                channel.Receiver = pm.Receiver;
                            }
                            catch (NullReferenceException e)
                            {
                                throw new ChannelException(7,
                                    string.Format(CultureInfo.InvariantCulture,
                                        "Invalid protocol configuration in channel {0}", channel.Name),
                                    e);
                            }
                        }
                        WireEvents(channel);
                        try
                        {
                            AssignProtocols(channel);
                        }
                        catch (FileLoadException ex)
                        {
                            if (m_Log != null)
                            {
                                m_Log.Error(string.Format("Cannot load file {0}", ex.FileName));
                            }
                        }
                    }
                }
            }
            return this;
        }
        /// <summary>
        /// Do wiring between channels an message publication
        /// </summary>
        /// <param name="channel"></param>
        protected void WireEvents(IClientChannel channel)
        {
            // Hooks attributed callbacks held in the container onto the channel. The container's
            // 'callbacks' dictionary holds EnterpriseContextCallback entries; for each one whose
            // attribute names this channel, a delegate is built from its method and target and
            // registered on the voice service for interaction events or on the supervisor service
            // for monitor events. Nothing happens when the channel, container, dictionary or
            // matching service is missing.
            if (channel != null)
            {
                if (Provider != null)
                {
                    # region callbacks
                    // The 'as' cast yields null when the resolved object has another type, which
                    // skips all wiring for this channel.
                    var callbacks =
                    Provider.Resolve(typeof(SafeIDictionary<Guid, EnterpriseContextCallback>), "callbacks") as SafeIDictionary<Guid, EnterpriseContextCallback> ?? null;
                    if (callbacks != null)
                    {
                        #region service
                        // Both services are resolved once per call by their registration names;
                        // either may be null, which disables only its own kind of callback.
                        var voiceService = Provider.Resolve<IVoiceService>("voiceService");
                        var supervisorService = Provider.Resolve<ISupervisorService>("supervisorService");
                        #endregion

                        foreach (var callback in callbacks)
                        {
                            var eventback = callback.Value;

                            if (eventback != null)
                            {
                                var method = eventback.ContextMethod;
                                var context = eventback.ContextObject;

                                #region EnterpriseInteractionEvent management

                                // Interaction callbacks are those whose attribute is an
                                // EnterpriseInteractionEventAttribute; other entries fall through
                                // to the monitor check below.
                                var enterpriseInteractionEventAttribute = eventback.ContextAttribute as EnterpriseInteractionEventAttribute;

                                if (enterpriseInteractionEventAttribute != null)
                                {
                                    if (enterpriseInteractionEventAttribute.Channel != null)
                                    {
                                        // The attribute's Channel must equal this channel's name
                                        // exactly; callbacks aimed at other channels are left for
                                        // the WireEvents call of their own channel.
                                        if (enterpriseInteractionEventAttribute.Channel.Equals(channel.Name))
                                        {
                                            Delegate del = null;
                                            #region Management of callback with strategies and filters
                                            var attributes = eventback.ContextAttributeList;
                                            // Strategy and filter attributes are gathered from the
                                            // same callback's attribute list.
                                            var allstrategies = Utils.GetList(attributes, typeof(EnterpriseStrategyAttribute));
                                            var allfilters = Utils.GetList(attributes, typeof(EnterpriseFilterAttribute));
                                            #endregion

                                            #region voiceService
                                            if (voiceService != null)
                                            {
                                                #region callback management

                                                // An instance method is bound to its context object;
                                                // with no context the method is bound as static.
                                                // throwOnBindFailure is false, so a signature that
                                                // does not fit an Action of interaction envelopes
                                                // gives null instead of an exception.
                                                if (context != null)
                                                {
                                                    if (method != null)
                                                    {
                                                        del = Delegate.CreateDelegate(typeof(Action<IEnvelope<IInteraction>>),
                                                                                        context, method, false);
                                                    }
                                                }
                                                else
                                                {
                                                    del = Delegate.CreateDelegate(typeof(Action<IEnvelope<IInteraction>>), null, method, false);
                                                }

                                                // A null delegate, from a mismatched signature or
                                                // from a context with no method, stops wiring with
                                                // an Exception; callbacks already handled stay
                                                // registered and later ones are not wired.
                                                if (del == null)
                                                {
                                                    throw new Exception("Cannot create delegate dynamically for events");
                                                }

                                                var targetType = Utils.GetTargetType(method);
                                                #endregion

                                                #region strategy management

                                                // The strategy count picks the registration form:
                                                // more than one passes the raw attribute arrays;
                                                // exactly one passes that attribute's strategy with
                                                // filters derived for the method's target type; none
                                                // registers two default strategies with two filters,
                                                // the second restricted to this channel's endpoint.
                                                if (allstrategies.GetLength(0) > 1)
                                                {
                                                    voiceService.RegisterEvents(channel, (Action<IEnvelope<IInteraction>>)del, allstrategies, allfilters);
                                                }
                                                else if (allstrategies.GetLength(0) == 1)
                                                {
                                                    voiceService.RegisterEvents(channel, (Action<IEnvelope<IInteraction>>)del, new[] { ((EnterpriseStrategyAttribute)allstrategies[0]).Strategy },
                                                        Utils.GetFiltersAsFilter(allfilters, targetType, enterpriseInteractionEventAttribute));
                                                }
                                                else //register the default as a default command
                                                {
                                                    voiceService.RegisterEvents(channel, (Action<IEnvelope<IInteraction>>)del,
                                                        new IStrategy[] { new InteractionFilterStrategy("InteractionFilter"), new ChannelFilterPublisherEventStrategy("ChannelFilterPublisherEvent", channel) },
                                                        new IFilter[] { new EventFilter(null, String.Empty, String.Empty), new EventFilter(null, String.Empty, new[] { channel.Endpoint.ToString() }) });
                                                }

                                                #endregion
                                            }
                                            #endregion
                                        }
                                    }
                                }

                                #endregion
                                #region EnterpriseMonitorEvent management

                                // Monitor callbacks follow the same pattern with supervisor
                                // envelopes and the supervisor service.
                                var enterpriseMonitorEventAttribute = eventback.ContextAttribute as EnterpriseMonitorEventAttribute;

                                if (enterpriseMonitorEventAttribute != null)
                                {
                                    if (enterpriseMonitorEventAttribute.Channel != null)
                                    {
                                        if (enterpriseMonitorEventAttribute.Channel.Equals(channel.Name))
                                        {
                                            Delegate del = null;
                                            #region Management of callback with strategies and filters
                                            var attributes = eventback.ContextAttributeList;
                                            var allstrategies = Utils.GetList(attributes, typeof(EnterpriseStrategyAttribute));
                                            var allfilters = Utils.GetList(attributes, typeof(EnterpriseFilterAttribute));
                                            #endregion

                                            #region supervisorService
                                            if (supervisorService != null)
                                            {
                                                #region callback management

                                                if (context != null)
                                                {
                                                    if (method != null)
                                                    {
                                                        // Bound to the context object when both context and
                                                        // method exist, as in the interaction case.
                                                        del = Delegate.CreateDelegate(typeof(Action<IEnvelope<ISupervisorInfo>>), context, method, false);
                                                    }
                                                }
                                                else
                                                {
                                                    del = Delegate.CreateDelegate(typeof(Action<IEnvelope<ISupervisorInfo>>), null, method, false);
                                                }

                                                if (del == null)
                                                {
                                                    throw new Exception("Cannot create delegate dynamically for EnterpriseMonitorEvent events");
                                                }

                                                var targetType = Utils.GetTargetType(method);


                                                #endregion

                                                #region strategy management

                                                // Same three-way choice as for interaction events,
                                                // except that with no strategy attribute the handler
                                                // is registered without strategies or filters.
                                                if (allstrategies.GetLength(0) > 1)
                                                {
                                                    supervisorService.RegisterEvents(channel, (Action<IEnvelope<ISupervisorInfo>>)del, allstrategies, allfilters);
                                                }
                                                else if (allstrategies.GetLength(0) == 1)
                                                {
                                                    supervisorService.RegisterEvents(channel, (Action<IEnvelope<ISupervisorInfo>>)del, new[] { ((EnterpriseStrategyAttribute)allstrategies[0]).Strategy },
                                                        Utils.GetFiltersAsFilter(allfilters, targetType, enterpriseMonitorEventAttribute));
                                                }
                                                else
                                                {
                                                    supervisorService.RegisterEvents(channel, (Action<IEnvelope<ISupervisorInfo>>)del);
                                                }

                                                #endregion
                                            }
                                            #endregion
                                        }
                                    }
                                }

                                #endregion     
                            }
                        }
                    }
                    #endregion
                }

            }
        }

        /// <summary>
        /// Directory of the file this assembly was loaded from: CodeBase is a URI, converted to a
        /// local path before its directory is taken. Both the plugin scan and the dependency
        /// resolver use it.
        /// </summary>
        private DirectoryInfo GetDir()
        {
            var p = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            var dir = Path.GetDirectoryName(p);
            return new DirectoryInfo(dir);
        }

        /// <summary>
        /// Gets assemblies from actual dir and for each one check if there is
        /// a custom attribute EnterpriseProtocolAttribute
        /// </summary>
        [FileIOPermission(SecurityAction.Demand)]
        private void AssignProtocols(IClientChannel channel)
        {
            // Type of the channel's protocol, used to pick plugin types declared for it; null when
            // the channel has no protocol, in which case every plugin type qualifies.
            var ruleType = channel.Protocol != null ? channel.Protocol.GetType() : null;
            // Retrieve current directory
            var directory = GetDir();
            if (m_Log != null)
            {
                m_Log.Debug(String.Format(CultureInfo.InvariantCulture, "Directory {0}",
                    (directory != null ? directory.FullName : "?")));
            }

            // Only the files directly in the directory are scanned, not subdirectories.
            var files = directory.GetFiles();
            // The file-name pattern in Filter is turned into a regular expression and matched
            // against each file's name.
            var regex = PatternToRegex(Filter, true);
            foreach (var file in files)
            {
                var fileName = file.FullName;
                var m = regex.Match(file.Name);
                // Each successful match of the pattern within a file name runs one pass over that
                // file's assembly; NextMatch ends the loop once no further match is found.
                while (m.Success)
                {
                    if (m_Log != null)
                    {
                        m_Log.Debug(String.Format("Analyzing file {0}", fileName));
                    }
                    try
                    {
                        // Reflection-only loading reads types and attributes without running code
                        // from the file; dependencies come through the resolve handler set in the
                        // constructor.
                        var assemblyModule = Assembly.ReflectionOnlyLoadFrom(fileName);
                        // Assemblies with an entry point, that is executables, are not scanned.
                        if (assemblyModule != null && assemblyModule.EntryPoint == null)
                        {
                            try
                            {
                                var types = assemblyModule.GetExportedTypes();
                                if (types != null)
                                {

                                    foreach (var type in types)
                                    {
                                        var bFound = false;
                                        var bCategory = false;
                                        // Attributes are read as CustomAttributeData because
                                        // attribute instances cannot be created from a
                                        // reflection-only assembly; each
                                        // EnterpriseChannelProtocolAttribute is rebuilt from its
                                        // first constructor argument, a Type.
                                        var aTypes = CustomAttributeData.GetCustomAttributes(type);
                                        EnterpriseChannelProtocolAttribute[] attrs = aTypes.Where(a => IsMatchingAttribute(a, typeof(EnterpriseChannelProtocolAttribute)))
                                            .Select(a => new EnterpriseChannelProtocolAttribute((Type)a.ConstructorArguments[0].Value)).ToArray();
                                        // A type qualifies when it declares no channel-protocol
                                        // attribute, when one of its attributes names the
                                        // channel's protocol type, or when the channel has no
                                        // protocol. Example: a plugin marked for protocol X is
                                        // skipped for a channel whose protocol is Y but taken for
                                        // a channel with no protocol.
                                        if (attrs != null && attrs.GetLength(0) > 0)
                                        {
                                            foreach (var channelProtocol in attrs)
                                            {
                                                if (channelProtocol != null)
                                                {
                                                    if (ruleType != null)
                                                    {
                                                        // By full name, as the declared type comes
                                                        // from the reflection-only context.
                                                        if (channelProtocol.ChannelProtocol.FullName.Equals(ruleType.FullName))
                                                        {
                                                            bCategory = true;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        bCategory = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            bCategory = true;
                                        }

                                        if (bCategory)
                                        {
                                            // The attributes are read again and copied into an
                                            // array used for the switch and media lookups.
                                            var attributs = CustomAttributeData.GetCustomAttributes(type);
                                            var pFilters = new CustomAttributeData[attributs.Count];
                                            attributs.CopyTo(pFilters, 0);
                                            // Switch names the type supports, from its
                                            // EnterpriseSwitchAttribute entries; an empty array
                                            // when it declares none.
                                            var switchTypes = GetSwitchType(pFilters);
                                            foreach (var attr in attributs)
                                            {
                                                // The first constructor argument of the attribute
                                                // being examined, as text; for the
                                                // EnterpriseProtocolAttribute this is the protocol
                                                // name given to the instance's string parameters and
                                                // to SwitchMedia.
                                                var name = attr.ConstructorArguments.Count > 0
                                                                ? attr.ConstructorArguments[0].Value.ToString() : null;
                                                if (IsMatchingAttribute(attr,
                                                        typeof(EnterpriseProtocolAttribute)))
                                                {
                                                    if (m_Log != null)
                                                    {
                                                        m_Log.Debug(String.Format("Found Protocol Plugin file {0}", fileName));
                                                    }
                                                    // Every EnterpriseCategoryAttribute of the type is
                                                    // processed; each category string becomes a key of
                                                    // channel.EnterpriseProtocols with its own instance,
                                                    // so a type declaring two new categories is created
                                                    // twice.
                                                    foreach (var attribute in attributs)
                                                    {
                                                        if (IsMatchingAttribute(
                                                            attribute, typeof(EnterpriseCategoryAttribute)))
                                                        {
                                                            var o = (String)attribute.ConstructorArguments[0].Value;

                                                            if (channel.EnterpriseProtocols != null)
                                                            {
                                                                // The type must implement an interface named
                                                                // IProtocolRequest, found by name because types from
                                                                // a reflection-only load cannot be compared with
                                                                // runtime types; ignoreCase is false.
                                                                if (type.GetInterface("IProtocolRequest", false) != null)
                                                                {
                                                                    // The first plugin to claim a category keeps it;
                                                                    // later types with the same category are skipped, so
                                                                    // file enumeration order decides between them.
                                                                    if (!channel.EnterpriseProtocols.ContainsKey(o))
                                                                    {
                                                                        var rule = (SwitchAbstraction.IProtocolRule)channel.GetProtocolRule;
                                                                        // Accepted when the channel has no protocol rule, or
                                                                        // when the rule's switch type is among the type's
                                                                        // declared switches. Example: rule switch 'S1' with
                                                                        // declared switches 'S1' and 'S2' is accepted, while
                                                                        // a type with no switch attribute is rejected
                                                                        // whenever a rule exists.
                                                                        if (rule != null && IsSwitchFound(rule.SwitchType, switchTypes) || rule == null)
                                                                        {
                                                                            if (m_Log != null)
                                                                            {
                                                                                m_Log.Debug(
                                                                                   String.Format(
                                                                                       CultureInfo.InvariantCulture,
                                                                                       "Adding Protocol [Category] {0} [Protocol] {1} [SwitchType] {2} found",
                                                                                       o,
                                                                                       name,
                                                                                       switchTypes != null
                                                                                           ? switchTypes.GetLength(0)
                                                                                           : -1));
                                                                            }
                                                                            // The instance is created in the current domain from
                                                                            // the file, which loads it for execution, separately
                                                                            // from the reflection-only copy used for inspection.
                                                                            var a = AppDomain.CurrentDomain;
                                                                            #region Management of constructor
                                                                            // Security: there is a risk here, for developers, to call their own object 
                                                                            // which doesn't have a compatible constructor ...
                                                                            var cons = type.GetConstructors();
                                                                            object obj = null;
                                                                            // Only the first constructor in the order
                                                                            // GetConstructors returns is used, since every
                                                                            // branch of the switch sets isFound. A value-type
                                                                            // parameter gets 0 converted to its type, a string
                                                                            // parameter the protocol name, and another reference
                                                                            // type null; with one such parameter, no arguments
                                                                            // are passed at all. Example: (int, string, object)
                                                                            // receives (0, name, null).
                                                                            foreach (var ct in cons)
                                                                            {
                                                                                var isFound = false;
                                                                                var param = ct.GetParameters();
                                                                                if (m_Log != null)
                                                                                {
                                                                                    m_Log.Debug("Found constructor with " + param.GetLength(0) + " parameters");
                                                                                }
                                                                                switch (param.GetLength(0))
                                                                                {
                                                                                    case 0:
                                                                                        obj = a.CreateInstanceFromAndUnwrap(fileName, type.ToString(), true, BindingFlags.CreateInstance,
                                                                                            null as Binder, null, null, null);
                                                                                        isFound = true;
                                                                                        break;
                                                                                    case 1:
                                                                                        if (param[0].ParameterType.IsValueType)
                                                                                        {
                                                                                            obj = a.CreateInstanceFromAndUnwrap(fileName, type.ToString(), true, BindingFlags.CreateInstance,
                                                                                                null as Binder, new object[] { Convert.ChangeType(0, param[0].ParameterType) }, null, null);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (param[0].ParameterType.Equals(typeof(string)))
                                                                                            {
                                                                                                obj = a.CreateInstanceFromAndUnwrap(fileName, type.ToString(), true, BindingFlags.CreateInstance,
                                                                                                    null as Binder, new object[] { name }, null, null);
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                obj = a.CreateInstanceFromAndUnwrap(fileName, type.ToString(), true, BindingFlags.CreateInstance,
                                                                                                    null as Binder, null, null, null);
                                                                                            }
                                                                                        }
                                                                                        isFound = true;
                                                                                        break;
                                                                                    default:
                                                                                        var par = new object[param.GetLength(0)];
                                                                                        foreach (var p in param)
                                                                                        {
                                                                                            if (p.ParameterType.IsValueType)
                                                                                            {
                                                                                                par[p.Position] = Convert.ChangeType(0, param[p.Position].ParameterType);
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if (p.ParameterType.Equals(typeof(string)))
                                                                                                {
                                                                                                    par[p.Position] = name;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    par[p.Position] = null;
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                        obj = a.CreateInstanceFromAndUnwrap(fileName, type.ToString(), true, BindingFlags.CreateInstance,
                                                                                            null as Binder, par, null, null);
                                                                                        isFound = true;
                                                                                        break;
                                                                                }
                                                                                if (isFound) break;
                                                                            }
                                                                            if (m_Log != null)
                                                                            {
                                                                                m_Log.Debug("Object " + name + " created");
                                                                            }
                                                                            #endregion

                                                                            // CreateCommands is called by name on the created
                                                                            // object; its result must be an ICollection of
                                                                            // IProtocolRequest or the cast throws. An object
                                                                            // without a public instance CreateCommands makes
                                                                            // InvokeMember throw MissingMethodException, which
                                                                            // none of the catches below handle, so it leaves
                                                                            // AssignProtocols.
                                                                            var commands =
                                                                                (ICollection<IProtocolRequest>)obj.GetType().InvokeMember("CreateCommands",
                                                                                                            BindingFlags.Public |
                                                                                                            BindingFlags.Instance |
                                                                                                            BindingFlags.InvokeMethod, null, obj, null);


                                                                            #region Media
                                                                            // The media type is taken from the type's first
                                                                            // EnterpriseMediaAttribute, or MediaType.Undefined
                                                                            // when it has none.
                                                                            var media = GetMediaType(pFilters);
                                                                            #endregion
                                                                            // Stores a SwitchMedia carrying the protocol name,
                                                                            // media type and the channel's rule, which is null
                                                                            // when the channel has none, with the created
                                                                            // commands added to it.
                                                                            channel.EnterpriseProtocols.Add(o,
                                                                                                            (new SwitchMedia
                                                                                                                (name,
                                                                                                                    media, rule))
                                                                                                                .Add(commands));
                                                                            if (m_Log != null)
                                                                            {
                                                                                m_Log.Debug(String.Format("Creating commands for {0} with switch abstraction {1} Media {2}", name,
                                                                                    (rule != null ? rule.SwitchType : "?"), media));
                                                                            }
                                                                            bFound = true;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // Once a protocol attribute has produced at least
                                                    // one category, the remaining attributes of this
                                                    // type are not examined.
                                                    if (bFound)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (TypeLoadException ex)
                            {
                                // Type-loading errors while listing exported types are logged and
                                // the file is skipped; scanning goes on with the next match or
                                // file.
                                if (m_Log != null)
                                {
                                    m_Log.Error(String.Format("Cannot load type for module {0} [Error] {1} ",
                                        fileName, ex.Message));
                                }
                            }
                            catch (FileLoadException ex)
                            {
                                if (m_Log != null)
                                {
                                    m_Log.Error(String.Format("Cannot load type for module {0} [Error] {1} ",
                                                                fileName, ex.Message));
                                }
                            }
                            catch (ReflectionTypeLoadException ex)
                            {
                                // ReflectionTypeLoadException carries one loader exception per
                                // failing type; their messages are joined, one per line, into a
                                // single log entry.
                                var sb = new StringBuilder();
                                foreach (Exception exSub in ex.LoaderExceptions)
                                {
                                    sb.Append(exSub.Message);
                                    sb.Append(Environment.NewLine);
                                }
                                if (m_Log != null)
                                {
                                    m_Log.Error(String.Format("Cannot load type for module {0} [Errors] {1} ",
                                                                fileName,
                                                                sb.ToString()));
                                }
                            }
                        }
                    }
                    catch (BadImageFormatException ex)
                    {
                        if (m_Log != null)
                        {
                            // There is a latent bug relative to the assertion on ex.FileName not being null
                            var aLine = ex.FileName;
                            if (aLine != null && aLine.Length == 0)
                            {
                                if (ex.InnerException != null)
                                {
                                    aLine = ex.InnerException.Message;
                                }
                            }
                            // Files that are not managed assemblies land here and are only logged,
                            // so the scan continues.
                            m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Cannot load assembly file {0}. Not a valid image", ex.FileName));
                        }
                    }
                    m = m.NextMatch();
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive membership test of key in list; an empty list gives false.
        /// </summary>
        private bool IsSwitchFound(string key, string[] list)
        {
            foreach (var sw in list)
            {
                if (sw.Equals(key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the first constructor argument of each EnterpriseSwitchAttribute, skipping null
        /// names; a second argument, when present, is only logged. Returns an empty array when
        /// nothing matches and null only for a null list.
        /// </summary>
        private string[] GetSwitchType(CustomAttributeData[] list)
        {
            var al = new ArrayList();
            if (list != null)
            {
                foreach (var cad in list)
                {
                    if (cad != null)
                    {
                        if (IsMatchingAttribute(cad, typeof(EnterpriseSwitchAttribute)))
                        {
                            var switchType = (string)cad.ConstructorArguments[0].Value;
                            var description = cad.ConstructorArguments.Count > 1 ? (string)cad.ConstructorArguments[1].Value : null;
                            if (switchType != null)
                            {
                                if (m_Log != null)
                                {
                                    m_Log.Debug(String.Format(CultureInfo.InvariantCulture,
                                        "Found switch Type {0} Description {1}", switchType, description));
                                }
                                al.Add(switchType);

                            }
                        }
                    }
                }
                return (string[])al.ToArray(typeof(string));
            }
            return null;
        }

        /// <summary>
        /// Returns the value of the first EnterpriseMediaAttribute in attribute order and ignores
        /// later ones. Each element is cast to CustomAttributeData, so the array must hold only
        /// such entries.
        /// </summary>
        private MediaType GetMediaType(object[] list)
        {
            if (list != null)
            {
                foreach (var cad in list)
                {
                    var cad2 = (CustomAttributeData)cad;
                    if (cad2 != null)
                    {
                        if (IsMatchingAttribute(cad2, typeof(EnterpriseMediaAttribute)))
                        {
                            var mediaType = (MediaType)cad2.ConstructorArguments[0].Value;
                            var description = cad2.ConstructorArguments.Count > 1 ? (string)cad2.ConstructorArguments[1].Value : null;
                            if (m_Log != null)
                            {
                                m_Log.Debug(
                                    String.Format(CultureInfo.InvariantCulture,
                                        "Found Media Type {0} Description {1}", mediaType,
                                        description));
                            }
                            return mediaType;
                        }
                    }
                }
            }
            return MediaType.Undefined;
        }

        /// <summary>
        /// Deletes a channel
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public IChannelManager DeleteChannel(String name)
        {
            // Removes a channel found by name; an unknown name returns without error. The removal
            // itself, including disposal of the channel and of its manager, is done by the private
            // RemoveChannel.
            if (disposed)
            {
                throw new ObjectDisposedException("m_Channels", "ChannelService has been disposed");
            }
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", "Channel name cannot be null");
            }
            if (m_Channels != null)
            {
                var channel = GetChannel(name);
                if (channel != null)
                {
                    RemoveChannel(channel.Name);
                }
            }
            return this;
        }
        #endregion

        #region IStrategyManager members
        /// <summary>
        /// A null target stores the strategy on the service itself; otherwise it is added to the
        /// channel's Strategy collection, or dropped without error when that collection is null.
        /// </summary>
        public IStrategyManager<IClientChannel> SetStrategy(IClientChannel targetObject, IStrategy strategy)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_Strategies", "ChannelService has been disposed");
            }
            if (strategy == null)
            {
                throw new ArgumentException("strategy cannot be null a parameter");
            }
            if (targetObject == null)
            {
                m_Strategies.Add(strategy);
            }
            else
            {
                if (targetObject.Strategy != null)
                {
                    targetObject.Strategy.Add(strategy);
                }
            }
            return this;
        }

        public IStrategyManager<IClientChannel> RemoveAllStrategies()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_Strategies", "ChannelService has been disposed");
            }
            // Works on a copy from ListStrategies, so removing each service-level strategy does
            // not disturb the enumeration; strategies held by channels are not touched.
            IStrategy[] st = ListStrategies(null);
            if (st != null)
            {
                foreach (IStrategy s in st)
                {
                    RemoveStrategy(null, s);
                }
            }
            return this;
        }

        /// <summary>
        /// Same target rule as SetStrategy: null removes from the service-level collection,
        /// otherwise from the channel's own collection when it exists.
        /// </summary>
        public IStrategyManager<IClientChannel> RemoveStrategy(IClientChannel targetObject, IStrategy strategy)
        {
            if (disposed)
            {
                throw new ObjectDisposedException("m_Strategies", "ChannelService has been disposed");
            }
            if (strategy == null)
            {
                throw new ArgumentException("strategy cannot be null a parameter");
            }
            if (targetObject == null)
            {
                m_Strategies.Remove(strategy);
            }
            else
            {
                if (targetObject.Strategy != null)
                {
                    targetObject.Strategy.Remove(strategy);
                }
            }
            return this;
        }

        public IStrategy[] ListStrategies(IClientChannel targetObject)
        {
            IStrategy[] list = null;
            if (disposed)
            {
                throw new ObjectDisposedException("m_Strategies", "ChannelService has been disposed");
            }
            if (targetObject == null)
            {
                // Returns a copy sized and filled from the current contents; null only when a
                // channel target has no Strategy collection.
                list = new IStrategy[m_Strategies.Count];
                m_Strategies.CopyTo(list, 0);
            }
            else
            {
                if (targetObject.Strategy != null)
                {
                    list = new IStrategy[targetObject.Strategy.Count];
                    targetObject.Strategy.CopyTo(list, 0);
                }
            }
            return list;
        }
        #endregion

        #region IDisposable Members

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup runs once, guarded by the disposed flag. Device links are cleared first, so
        /// per-channel removal finds no links to scan; every channel is then removed and disposed,
        /// the remaining dictionary entries are cleared, the shared protocol manager is disposed,
        /// and the base class is disposed last.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
#pragma warning disable 420

                    if (m_LinkDeviceChannel != null)
                    {
                        lock (m_LinkDeviceChannel)
                        {
                            m_LinkDeviceChannel.Clear();
                        }
                    }

                    if (m_ChannelList != null)
                    {
                        // m_Channels is locked before m_ChannelList, the same order RemoveChannel
                        // uses. The monitors are re-entrant, so DeleteChannel taking them again on
                        // this thread does not block.
                        lock (m_Channels)
                        lock (m_ChannelList)
                        {
                            // DeleteChannel removes entries from m_ChannelList, so the loop walks
                            // an array copy instead of the live collection.
                            var tmpKeys = m_ChannelList.ToArray();
                            foreach (var kd in tmpKeys)
                            {
                                // DeleteChannel still passes its disposed check here, because
                                // nothing in this method changes disposed before base.Dispose
                                // runs.
                                DeleteChannel(kd.Value.Name);
                            }
                            m_ChannelList.Clear();
                        }
                    }

                    if (m_Channels != null)
                    {
                        lock (m_Channels)
                        {
                            m_Channels.Clear();
                        }
                    }

                    if (m_protocolManager != null)
                    {
                        m_protocolManager.Dispose();
                    }
#pragma warning restore 420
                }
                base.Dispose();
            }
        }
        #endregion

        #region IUetContainer Members

        // Add a physical channel when there is no management of protocols
        /// <summary>
        /// Add a channel linking a Platform protocol configuration and idenfifier
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public IChannelService AddChannel(IClientChannel channel)
        {
            // Registers a channel without a manager: the m_Channels value is null and both entries
            // use the channel's name. A duplicate name is ignored, and no events are wired and no
            // plugin protocols assigned for a channel added this way.
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel cannot be null");
            }

            if (m_Channels != null)
            {
                lock (m_Channels)
                {
                    if (!m_Channels.ContainsKey(channel.Name))
                    {
                        m_Channels.Add(channel.Name, null);
                        lock (m_ChannelList)
                        {
                            m_ChannelList.Add(new KeyValuePair<string, IClientChannel>(channel.Name, channel));
                        }
                    }
                }
            }
            return this;
        }

        // Remove a channel only
        /// <summary>
        /// Remove a channel linking a Platform protocol and idenfifier
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public IChannelService RemoveChannel(IClientChannel channel)
        {
            // Removes a channel from both collections without disposing it or its manager and
            // leaves device links in place, so the caller keeps ownership of the channel. Nothing
            // happens when the name is not a key of m_Channels.
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel cannot be null");
            }
            if (m_Channels != null)
            {
                lock (m_Channels)
                {
                    var t = channel.Name;
                    if (m_Channels.ContainsKey(t))
                    {
                        m_Channels.Remove(channel.Name);
                        lock (m_ChannelList)
                        {
                            foreach (var ds in m_ChannelList)
                            {
                                if (ds.Value != null)
                                {
                                    if (ds.Value.Name.Equals(t))
                                    {
                                        // The break follows Remove at once because continuing a
                                        // foreach over a collection just modified is not allowed.
                                        m_ChannelList.Remove(ds);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Compares by full type name, because attribute data from a reflection-only load refers to
        /// types that never equal the runtime Type objects passed in; null arguments give false.
        /// </summary>
        static Boolean IsMatchingAttribute(CustomAttributeData attribute, Type searchAttribute)
        {
            var result = false;
            if (attribute != null && searchAttribute != null)
            {
                result = attribute.Constructor.DeclaringType.FullName.Equals(searchAttribute.FullName);
            }
            return result;
        }

        /// <summary>
        /// Reflection-only load of the file at path. File-not-found, load, bad-image and security
        /// failures are logged and give null, so the resolve handler reports the assembly as not
        /// found instead of throwing.
        /// </summary>
        private Assembly LoadAssembly(string path)
        {
            try
            {
                if (m_Log != null)
                {
                    m_Log.Debug(String.Format(CultureInfo.InvariantCulture, "Assembly file to load is '{0}'", path));
                }
                return Assembly.ReflectionOnlyLoadFrom(path);
            }
            catch (FileNotFoundException e)
            {
                if (m_Log != null)
                {
                    m_Log.Error(String.Format(CultureInfo.InvariantCulture,
                        "File Not Found exception for Assembly file '{0}'. Got {1}", path, e.Message));
                }
            }
            catch (FileLoadException e)
            {
                if (m_Log != null)
                {
                    m_Log.Error(String.Format(CultureInfo.InvariantCulture,
                        "File Load exception while loading Assembly file '{0}'. Got {1}", path, e.Message));
                }
            }
            catch (BadImageFormatException e)
            {
                if (m_Log != null)
                {
                    m_Log.Error(String.Format(CultureInfo.InvariantCulture,
                        "Bad Image Format exception while loading Assembly file '{0}'. Got {1}", path, e.Message));
                }
            }
            catch (System.Security.SecurityException e)
            {
                if (m_Log != null)
                {
                    m_Log.Error(String.Format(CultureInfo.InvariantCulture,
                        "Security exception while loading Assembly file '{0}'. Got {1}", path, e.Message));
                }
            }
            return null;
        }

        /// <summary>
        /// Looks for '&lt;path&gt;\&lt;name&gt;.dll' first; when that file is absent, falls back to
        /// an already loaded assembly with the same simple name and loads its Location
        /// reflection-only. A null or empty path or name gives null.
        /// </summary>
        private Assembly LoadReference(string path, string name)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            if (string.IsNullOrEmpty(name))
                return null;
            var file = path + @"\" + name + @".dll";
            // Check if file is present
            if (File.Exists(file))
            {
                return LoadAssembly(file);
            }
            else
            {
                // Else look through the loaded assemblies
                var list = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var module in list)
                {
                    // The simple-name match is exact and case-sensitive, and the first matching
                    // loaded assembly is used.
                    if (module.GetName().Name.Equals(name))
                    {
                        return LoadAssembly(module.Location);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Removes the first list entry whose channel has this name, disposes that channel,
        /// unregisters and disposes its manager when one exists, and removes every device link to
        /// the channel. Returns true only when a manager was found and disposed, so a channel
        /// created without one reports false even though it was removed.
        /// </summary>
        private bool RemoveChannel(String channelName)
        {
            var bReturn = false;
            if (channelName != null)
            {
                // Same lock order as Dispose; m_Channels is taken again further down, which the
                // re-entrant monitor allows.
                lock (m_Channels)
                lock (m_ChannelList)
                {
                    foreach (var kd in m_ChannelList)
                    {
                        if (kd.Value != null)
                        {
                            if (kd.Value.Name.Equals(channelName))
                            {
                                // The list key is what the manager is asked to unregister; in the
                                // configuration-based create paths it is the configuration name,
                                // not the channel name.
                                var guid = kd.Key;
                                // Everything after Remove runs only when the pair was actually
                                // removed, and the break below ends the outer loop, so the
                                // modified list is not enumerated further.
                                if (m_ChannelList.Remove(kd))
                                {
                                    kd.Value.Dispose();
                                    lock (m_Channels)
                                    {
                                        // m_Channels values are allowed to be null for customized channels
                                        if (m_Channels.ContainsKey(channelName))
                                        {
                                            // m_Channels values may be null, so unregistering and
                                            // disposing happen only for channels that own a
                                            // manager; the key is removed in either case.
                                            if (m_Channels[channelName] != null)
                                            {
                                                m_Channels[channelName].Unregister(guid as string);
                                                m_Channels[channelName].Dispose();
                                                bReturn = true;
                                            }
                                            m_Channels.Remove(channelName);
                                        }
                                    }
                                    lock (m_LinkDeviceChannel)
                                    {
                                        if (m_LinkDeviceChannel.Values != null)
                                        {
                                            // Links are removed one per pass: each pass finds the
                                            // first remaining device bound to this channel,
                                            // removes it and breaks, because the enumerator is no
                                            // longer valid after removal. Example: two devices
                                            // bound to the channel give a count of 2, and two
                                            // passes remove both.
                                            var boundDeviceCount = m_LinkDeviceChannel.Values.Count(c => c.Name.Equals(channelName));
                                            for (var i = 0; i < boundDeviceCount; i++)
                                            {
                                                foreach (var d in m_LinkDeviceChannel)
                                                {
                                                    if (d.Value != null)
                                                    {
                                                        if (d.Value.Name.Equals(channelName))
                                                        {
                                                            m_LinkDeviceChannel.Remove(d.Key);
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
            return bReturn;
        }
        #endregion
    }
}

/*
 * Creates, groups, looks up and deletes devices, and wires their event subscriptions. It keeps a
 * service-level list of strategies that backs up each device's own list. Voice creation splits a
 * flat device list into composite group DNs by matching each switch configuration's required
 * device types, then adds the members through AddDevice. AddDevice copies the group's switch
 * policy down to the members and forwards member events to the group. Lookups, listings and
 * deletions all go through the injected channel service, which holds the device lists. Event
 * registration builds OR-combined filter predicates from strategy and filter lists, and WireEvents
 * applies that to every attribute-declared callback when a voice DN is created.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel.Web;

using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Device;
using Torravan.Enterprise.Exceptions.Strategy;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Framework.Controller;
using Torravan.Enterprise.Framework.Strategy;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Services.Commons;
using Torravan.Enterprise.Services.Strategy;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.OpenMedia.Protocols;

using Microsoft.Practices.Unity;


using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.SwitchAbstraction;
using Torravan.Enterprise.Model.Protocol;

using Torravan.Enterprise.Exceptions;
using Torravan.Platform.Commons.Logging;

#endregion

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Acts both as a subscriber base for request envelopes and as the device service. Every public
    /// mutator returns this, so registration, filter and strategy calls can be chained.
    /// </summary>
    public class DeviceService : CustomSubscriber<IEnvelope<IRequest>>, IDeviceService
    {

        
        /// <summary>
        /// Names of the two service-level default strategies added in the constructor. GetStrategy
        /// finds them by these names together with StrategyType.Default, and both CreateDevice and
        /// RemoveDevice attach them to voice DNs this way.
        /// </summary>
        const string kDnSyncStrategy = "DnSyncStrategy";
        const string kDnStatusStrategy = "DnStatusStrategy";

        /// <summary>
        /// Attribute section and element under which each device records its type. CheckDevice
        /// reads the same pair, so GetDeviceList only recognizes devices whose profile was written
        /// with these keys.
        /// </summary>
        const string kDeviceProfile = "DeviceProfile";
        const string kDeviceType = "DeviceType";
        /// <summary>
        /// Profile values stored for voice types. DeviceID is written as the Position value and
        /// ACD_Position as the Extension value, and CheckDevice maps them back the same way, so the
        /// two places must change together.
        /// </summary>
        const string kExtention = "Extension";
        const string kPosition = "Position";

        private string m_Name;
        private string m_Description;
        /// <summary>
        /// Service-level strategies. They are used when ListStrategies, SetStrategy or
        /// RemoveStrategy get a null target, and GetStrategy searches them after a device's own
        /// list.
        /// </summary>
        private ICollection<IStrategy> m_Strategies = new SafeICollection<IStrategy>();

        /// <summary>
        /// Source of the per-channel device lists and channel objects. Every lookup, listing,
        /// delete and unbind in this class goes through it.
        /// </summary>
        private IChannelService m_ChannelService = null;


        /// <summary>
        /// Service constructor injection
        /// </summary>
        [InjectionConstructor]
        public DeviceService(
            [Dependency] IContainerBase provider,
            [Dependency("channelService")] IChannelService channelService)
            : base(provider)
        {
            // The four strategies added here form the service-level fallback list. CreateDevice
            // and RemoveDevice fetch sync, status and DNFilter through GetStrategy, and
            // SetStrategy throws on a null strategy. Removing these entries therefore makes voice
            // DN creation throw, unless the new DN's own list already holds them.
            m_ChannelService = channelService;
            // The channel service is handed to both event strategies at construction time, so they
            // receive the value m_ChannelService holds at this moment.
            m_Strategies.Add(new DeviceSyncEventStrategy(kDnSyncStrategy, "Sync Dn based", m_ChannelService));
            m_Strategies.Add(new DeviceStatusEventStrategy(kDnStatusStrategy, "Set Dn status based on events", m_ChannelService));
            m_Strategies.Add(new DNFilterStrategy("DNFilter"));
            m_Strategies.Add(new PlaceFilterStrategy("PlaceFilter"));
        }

        /// <summary>
        /// Chains to the injection constructor with no channel service, then resolves one
        /// registered under the name channelService from the container, if a container is present.
        /// </summary>
        public DeviceService(IContainerBase provider)
            : this(provider, null)
        {
            if ( Provider != null )
            {
                m_ChannelService = Provider.Resolve<IChannelService>("channelService");
            }
        }

        /// <summary>
        /// Adds broker filter strings to a device that implements IBrokerFilter. A string adds one
        /// entry, and an array adds each element cast to string; for example, new[] {"a","b"} adds
        /// two entries. Any other T, a null device or filter, or a device without IBrokerFilter
        /// leaves everything unchanged.
        /// </summary>
        public IDeviceService RegisterFilter<T>(IDevice device, T filter)
        {
            if (device != null)
            {
                if (filter != null)
                {
                    IBrokerFilter tfilter = device as IBrokerFilter;
                    if (tfilter != null)
                    {
                        // T is unconstrained, so the branch is chosen by the runtime type of
                        // filter. A string[] takes the array branch and a single string takes the
                        // second branch.
                        if (filter is Array)
                        {
                            Array maFilters = filter as Array; 
                            // GetLength(0) walks only the first dimension, so the array is treated
                            // as one-dimensional.
                            for (int index = 0; index < maFilters.GetLength(0); index++)
                            {
                                tfilter.Filters<string>().Add(maFilters.GetValue(index)  as string);
                            }
                        }
                        else if (filter is String)
                        {
                            tfilter.Filters<String>().Add(filter as String);
                        } 
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Mirror of RegisterFilter: removes each string, or each array element, from the device's
        /// filter collection. Null arguments, devices without IBrokerFilter and unsupported T
        /// values change nothing.
        /// </summary>
        public IDeviceService UnRegisterFilter<T>(IDevice device, T filter)
        {
            if (device != null)
            {
                if (filter != null)
                {
                    IBrokerFilter tfilter = device as IBrokerFilter;
                    if (tfilter != null)
                    {
                        if (filter is Array)
                        {
                            Array maRemovedList = filter as Array;
                            for (int index = 0; index < maRemovedList.GetLength(0); index++)
                            {
                                tfilter.Filters<string>().Remove(maRemovedList.GetValue(index) as string);
                            }
                        }
                        else if (filter is String)
                        {
                            tfilter.Filters<String>().Remove(filter as String);
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Returns whatever the device's string filter collection yields, viewed as
        /// IEnumerable&lt;T&gt;. The result is null when the device is null, when it lacks
        /// IBrokerFilter, or when T is a type the string collection cannot be seen as, such as int.
        /// It can also be seen as object thanks to interface covariance.
        /// </summary>
        public IEnumerable<T> ListFilter<T>(IDevice device)
        {
            ICollection<String> collection = null;
            if (device != null)
            {
                IBrokerFilter filter = device as IBrokerFilter;
                if (filter != null)
                {
                    collection = filter.Filters<String>();
                }
            }

            return collection as IEnumerable<T>;
        } 

        public override int GetHashCode()
        {
            // The hash is taken over the concatenated text of m_Name and FQName, so two instances
            // whose combined text is equal hash alike.
            return (m_Name + FQName).GetHashCode();
        }

        public override string ToString()
        {
            return FQName.ToString();
        }

        /// <summary>
        /// Defaults the tenant to "Resources" and builds groups for one given switch configuration.
        /// </summary>
        public IDevice[] CreateDevice(string name, SwitchConfig config, IDevice[] list)
        {
            return CreateDevice(name, "Resources", config, list);
        }

        /// <summary>
        /// Builds composite voice devices for a single switch configuration, passing no channel and
        /// no switch type to GetDeviceList. Name collisions are therefore checked with GetDevices,
        /// across everything the channel service lists. Returns the groups, or null with a warning
        /// when the list does not cover the configuration's device types.
        /// </summary>
        public IDevice[] CreateDevice(string name, string tenant, SwitchConfig config, IDevice[] list)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name", "Name cannot be null");
            }

            if (tenant == null)
            {
                throw new ArgumentNullException("tenant", "Tenant cannot be null");
            }

            if (list == null)
            {
                throw new ArgumentNullException("list", "List of devices cannot be null");
            }

            // Elapsed time comes from the difference of two tick snapshots of the wall clock and
            // is used only in the debug log text.
            TimeSpan tsBefore = new TimeSpan(DateTime.Now.Ticks);

            int group = 0;

            // group starts at 0, so the first group keeps the plain name when it is free, and
            // later collisions produce name_1, name_2 and so on.
            IDevice[] deviceIList = GetDeviceList(name, tenant, null, null, config, list, ref group);

            TimeSpan tsNow;
            // An empty result means not even one group could be formed. It is logged as a warning
            // and turned into null, so callers see null rather than an empty array.
            if ( deviceIList != null && deviceIList.GetLength(0) > 0 )
            {
                tsNow = new TimeSpan(DateTime.Now.Ticks);
                if ( m_Log != null )
                {
                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                        "Creating Virtual Voice Device [Name] {0} [Tenant] {1} [SwitchConfig] {2} in {3} ms", name, tenant, config.ToString(), Convert.ToString((tsNow - tsBefore).TotalMilliseconds)));
                }

                return deviceIList;
            }
            else
            {
                if ( m_Log != null )
                {
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                        "Could not create Virtual Voice Device [Name] {0} [Tenant] {1} [SwitchConfig] {2}", name, tenant, config.ToString()));
                }

                return null;
            }

        }

        /// <summary>
        /// Same defaults as the configuration-based overload, with the tenant set to "Resources".
        /// </summary>
        public IDevice[] CreateDevice(string name, IClientChannel channel, IDevice[] list) 
        {
            return CreateDevice( name, "Resources", channel, list );
        }

        /// <summary>
        /// Chooses by channel protocol. An Interaction Server channel gets one Device holding every
        /// listed device as a member, with events forwarded. Any other channel is treated as voice
        /// and grouped by the switch configurations of the channel's protocol rule. Null arguments
        /// throw ArgumentNullException, and the voice path returns null when no configuration can
        /// be covered.
        /// </summary>
        public IDevice[] CreateDevice(string name, string tenant, IClientChannel channel, IDevice[] list)
        {
            if ( name == null )
            {
                throw new ArgumentNullException("name", "Name cannot be null");
            }

            if (tenant == null)
            {
                throw new ArgumentNullException("tenant", "Tenant cannot be null");
            }

            if ( channel == null )
            {
                throw new ArgumentNullException("channel", "channel cannot be null");
            }

            if (list == null)
            {
                throw new ArgumentNullException("list", "List of devices cannot be null");
            }

            // Multimedia device creation
            if (channel.Protocol is InteractionServerProtocol)
            {
                TimeSpan tsBefore = new TimeSpan(DateTime.Now.Ticks);

                List<IDevice> deviceList = new List<IDevice>();

                // The multimedia Device is built without a tenant id. Members are added in list
                // order, and AddDevice warns and skips a member whose name is already in the
                // group.
                IDevice device = new Device(name, tenant, new DNController());

                foreach (IDevice item in list)
                {
                    AddDevice(item, device, true);
                }

                deviceList.Add(device);

                TimeSpan tsNow = new TimeSpan(DateTime.Now.Ticks);
                if (m_Log != null)
                {
                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                        "Creating Multimedia Virtual Device [Name] {0} [Tenant] {1} [channel] {2} in {3} ms",
                        name, tenant,  channel.Name,
                        Convert.ToString((tsNow - tsBefore).TotalMilliseconds)));
                }

                return deviceList.ToArray();
            }
            else // Voice Device Creation
            {
                TimeSpan tsBefore = new TimeSpan(DateTime.Now.Ticks);

                // GetProtocolRule is read once for the null test and once for the cast. A value
                // that is not an IProtocolRule leads to the warning and a null result.
                IProtocolRule protocolRule = (channel.GetProtocolRule != null) ? channel.GetProtocolRule as IProtocolRule : null;
                if (protocolRule != null)
                {
                    // Configurations are tried in the order returned, and the first one that
                    // yields at least one group is returned without trying the rest. A
                    // configuration that yields nothing has created no devices, because
                    // GetDeviceList builds a group only after every required type has been found.
                    SwitchConfig[] list_config = protocolRule.GetSwitchConfig(protocolRule.SwitchType);
                    if (list_config != null && list_config.GetLength(0) > 0)
                    {
                        int group = 0;

                        foreach (SwitchConfig config in list_config)
                        {
                            // Passing the channel name makes GetDeviceList check name collisions
                            // with GetDevice inside this channel only.
                            IDevice[] deviceIList = GetDeviceList(name, tenant, channel.Name, protocolRule != null ? protocolRule.SwitchType : null, config, list, ref group);

                            if (deviceIList != null && deviceIList.GetLength(0) > 0)
                            {
                                TimeSpan tsNow = new TimeSpan(DateTime.Now.Ticks);
                                if (m_Log != null)
                                {
                                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                                        "Creating Virtual Voice Device [Name] {0} [Tenant] {1} [channel] {2} in {3} ms",
                                        name, tenant, channel.Name,
                                        Convert.ToString((tsNow - tsBefore).TotalMilliseconds)));
                                }

                                return deviceIList;
                            }
                        }
                    }
                }
                if (m_Log != null)
                {
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                        "Could not create Virtual Device [Name] {0} [Tenant] {1} [Channel] {2}",
                        name, tenant, channel.Name));
                }

                return null;
            }
        }


        /// <summary>
        /// Only Interaction Server channels produce a device here: a single Device carrying
        /// tenantID and the given type name in its profile, with no members. Any other protocol
        /// logs a warning and returns null, because this overload has no voice path.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("Use method  IDevice CreateDevice(string name, string tenant, int tenantId, DeviceType deviceType) instead")]
        public IDevice[] CreateDevice(string name, string tenant, int tenantID, IClientChannel channel, DeviceType deviceType)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name", "Name cannot be null");
            }

            if (tenant == null)
            {
                throw new ArgumentNullException("tenant", "Tenant cannot be null");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel cannot be null");
            }

            //	Multimedia device creation:

            if (channel.Protocol is InteractionServerProtocol)
            {
                TimeSpan tsBefore = new TimeSpan(DateTime.Now.Ticks);

                List<IDevice> deviceList = new List<IDevice>();

                IDevice device = new Device(name, tenant, new DNController(), tenantID);

                // The type is stored under its enum name, which CheckDevice compares against for
                // Media and Any.
                device.Attributes[kDeviceProfile].SetElement(kDeviceType, deviceType.ToString());

                deviceList.Add(device);

                TimeSpan tsNow = new TimeSpan(DateTime.Now.Ticks);
                if (m_Log != null)
                {
                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                        "Creating Multimedia virtual Device [Name] {0} [Tenant] {1} [TenantId] {2} [channel] {3} [deviceType] {4} in {5} ms",
                        name,
                        tenant,
                        tenantID.ToString(),
                        channel.Name,
                        deviceType.ToString(), 
                        Convert.ToString((tsNow - tsBefore).TotalMilliseconds) ));
                }

                return deviceList.ToArray();
            }
            else
            {
                if (m_Log != null)
                {
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                        "Could not create Multimedia Virtual Device [Name] {0} [Tenant] {1} [TenantId] {2} [channel] {3} [deviceType] {4}",
                        name,
                        tenant,
                        tenantID.ToString(),
                        channel.Name,
                        deviceType.ToString() 
                        ));
                }

                return null;
            }
        }


        /// <summary>
        /// Maps the switch model to its switch-type name through SimpleSwitchPolicy. It throws
        /// EnterpriseException when the mapping is null or empty, before any argument check of the
        /// string overload runs.
        /// </summary>
        public IDevice[] CreateDevice(string name, string tenant,  SwitchModelType switchModel, IDevice[] list )
        {
            string switchType = SimpleSwitchPolicy.GetSPLSwitchName(switchModel);
            if ( string.IsNullOrEmpty(switchType) )
            {
                throw new EnterpriseException( string.Format(CultureInfo.InvariantCulture, "Switch type '{0}' does not exist for device {1}", switchModel.ToString(), name) );
                
            }

            return CreateDevice(name, tenant, switchType, list); 
        }


        /// <summary>
        /// Builds the switch policy for switchType through Utils and tries its switch
        /// configurations in order, returning the first non-empty set of groups. With no channel
        /// given, GetDeviceList checks collisions across all listed devices. Null arguments throw,
        /// and null is returned with a warning when no configuration is covered by the list.
        /// </summary>
        public IDevice[] CreateDevice(string name, string tenant, string switchType, IDevice[] list)
        {
            if ( name == null )
            {
                throw new ArgumentNullException("name", "Name cannot be null");
            }

            if ( tenant == null )
            {
                throw new ArgumentNullException("tenant", "Tenant cannot be null");
            }

            if ( switchType == null )
            {
                throw new ArgumentNullException("switchType", "Switch Type cannot be null");
            }

            if (list == null)
            {
                throw new ArgumentNullException("list", "List of devices cannot be null");
            }

            //	Voice device creation:

            if ( switchType != null )
            {
                TimeSpan tsBefore = new TimeSpan(DateTime.Now.Ticks);

                // The returned policy is dereferenced straight away, so this path relies on Utils
                // producing a policy for the given switch type.
                IProtocolRule protocolRule = Utils.GetSimpleSwitchPolicy(switchType, m_Log);

                SwitchConfig[] list_config = protocolRule.GetSwitchConfig(protocolRule.SwitchType);
                if (list_config != null && list_config.GetLength(0) > 0)
                {
                    int group = 0;

                    foreach (SwitchConfig config in list_config)
                    {
                        // The channel is null here, so GetDeviceList uses GetDevices for its
                        // collision checks.
                        IDevice[] deviceIList = GetDeviceList(name, tenant, null, switchType, config, list, ref group);

                        if (deviceIList != null && deviceIList.GetLength(0) > 0)
                        {
                            TimeSpan tsNow = new TimeSpan(DateTime.Now.Ticks);
                            if (m_Log != null)
                            {
                                m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                                    "Creating Virtual Voice Device [Name] {0} [Tenant] {1} [switchType] {2} in {3} ms",
                                    name, tenant, switchType,
                                    Convert.ToString((tsNow - tsBefore).TotalMilliseconds)));
                            }

                            return deviceIList;

                        }
                    }
                }
            }

            if ( m_Log != null )
            {
                m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                  "Could not create Virtual Voice Device [Name] {0} [Tenant] {1} [switchType] {2}",
                  name, tenant, switchType));
            }


            return null;

        }

        /// <summary>
        /// Same as the previous overload but for one given configuration instead of every
        /// configuration of the switch policy. config goes to GetDeviceList unchanged, and its
        /// ToString text appears in the log lines.
        /// </summary>
        public IDevice[] CreateDevice(string name, string tenant, string switchType, SwitchConfig config, IDevice[] list)
        {
            if ( name == null )
            {
                throw new ArgumentNullException("name", "Name cannot be null");
            }

            if ( tenant == null )
            {
                throw new ArgumentNullException("tenant", "Tenant cannot be null");
            }

            if ( switchType == null )
            {
                throw new ArgumentNullException("switchType", "Switch Type cannot be null");
            }

            if ( list == null )
            {
                throw new ArgumentNullException("list", "List of devices cannot be null");
            }

            // Voice device creation:

            if (switchType != null)
            {
                TimeSpan tsBefore = new TimeSpan(DateTime.Now.Ticks);

                int group = 0;

                IDevice[] deviceIList = GetDeviceList(name, tenant, null, switchType, config, list, ref group);

                if (deviceIList != null && deviceIList.GetLength(0) > 0)
                {
                    TimeSpan tsNow = new TimeSpan(DateTime.Now.Ticks);
                    if (m_Log != null)
                    {
                        m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                            "Creating Virtual Voice Device [Name] {0} [Tenant] {1} [switchType] {2} [SwitchConfig] {3} in {4} ms",
                            name, tenant, switchType, config.ToString(), Convert.ToString((tsNow - tsBefore).TotalMilliseconds)));
                    }

                    return deviceIList;
                }
            }

            if (m_Log != null)
            {
                m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                    "Could not create Virtual Voice Device [Name] {0} [Tenant] {1} [switchType] {2} [SwitchConfig] {3}",
                    name, tenant, switchType, config.ToString()));
            }

            return null;
        }

        /// <summary>
        /// Switch-model front end for the single-configuration overload. It uses the same mapping
        /// and throws the same EnterpriseException as the list-based model overload.
        /// </summary>
        public IDevice[] CreateDevice(string name, string tenant, SwitchModelType switchModel, SwitchConfig config, IDevice[] list)
        {
            string switchType = SimpleSwitchPolicy.GetSPLSwitchName(switchModel);
            if (string.IsNullOrEmpty(switchType))
            {
                throw new EnterpriseException(string.Format(CultureInfo.InvariantCulture, "Switch type '{0}' does not exist for device {1}", switchModel.ToString(), name));

            }

            return CreateDevice(name, tenant, switchType, config, list); 
        }

        /// <summary>
        /// Resolves to the four-argument overload that takes an object state controller, with
        /// tenant "Resources" and a fresh DNController.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [Obsolete("Use CreateDevice() with tenant parameter instead")]
        public IDevice CreateDevice(string name, DeviceType deviceType)
        {
            return CreateDevice(name, "Resources", deviceType, new DNController());
        } 

        /// <summary>
        /// The tenant defaults to "Resources"; otherwise the arguments pass through unchanged.
        /// </summary>
        public IDevice CreateDevice( string name, DeviceType deviceType, object stateController )
        {
            return CreateDevice(name, "Resources", deviceType, stateController);
        }

        /// <summary>
        /// Supplies a fresh DNController as the state controller and continues through the chain
        /// down to the five-argument overload.
        /// </summary>
        public IDevice CreateDevice( string name, string tenant, DeviceType deviceType )
        {
            return CreateDevice(name, tenant, deviceType, new DNController());
        }

        /// <summary>
        /// Media and Agent types become a multimedia Device carrying tenantId, with the type name
        /// in its profile and no strategies or event wiring. Any other type goes through the
        /// three-argument overload, which builds a voice DN and does not receive tenantId. Null
        /// name or tenant throws ArgumentNullException.
        /// </summary>
        public IDevice CreateDevice(string name, string tenant, int tenantId, DeviceType deviceType)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name", "Name cannot be null");
            }

            if (tenant == null)
            {
                throw new ArgumentNullException("tenant", "Tenant cannot be null");
            }

            //	Multimedia device creation:

            if (deviceType.Equals(DeviceType.Media) || deviceType.Equals(DeviceType.Agent) )
            {
                IDevice device = null;

                TimeSpan tsBefore = new TimeSpan(DateTime.Now.Ticks);

                device = new Device(name, tenant, new DNController(), tenantId);

                TimeSpan tsCreate = new TimeSpan(DateTime.Now.Ticks);

                device.Attributes[kDeviceProfile].SetElement(kDeviceType, deviceType.ToString());

                TimeSpan tsNow = new TimeSpan(DateTime.Now.Ticks);

                // Provider.Evaluate runs on the finished device only when a container is present.
                // Its duration is not part of the logged figures, since tsNow is taken before it.
                if (Provider != null)
                {

                    Provider.Evaluate(device);
                }

                if (m_Log != null)
                {
                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                        "Creating Multimedia Device [Name] {0} [Type] {1} in {2} ms Instrumenting in {3} ms",
                        name, deviceType.ToString(),
                        Convert.ToString((tsCreate - tsBefore).TotalMilliseconds),
                        Convert.ToString((tsNow - tsCreate).TotalMilliseconds)));

                }

                return device;
            }
            else
            {
                return CreateDevice(name, tenant, deviceType);
            }
        }

        /// <summary>
        /// Passes null as the switch argument, which the voice path hands on to
        /// Utils.GetSimpleSwitchPolicy.
        /// </summary>
        public IDevice CreateDevice( string name, string tenant, DeviceType deviceType, object stateController )
        {
            return CreateDevice(name, tenant, deviceType, stateController, null);
        }

        /// <summary>
        /// Switch-model front end for the five-argument overload. A model with no switch-type name
        /// throws EnterpriseException before any device is built.
        /// </summary>
        public IDevice CreateDevice(string name, string tenant, DeviceType deviceType, object stateController, SwitchModelType switchModel)
        {
            string switchType = SimpleSwitchPolicy.GetSPLSwitchName(switchModel);
            if ( string.IsNullOrEmpty(switchType) )
            {
                throw new EnterpriseException(string.Format(CultureInfo.InvariantCulture, "Switch type '{0}' does not exist for device {1}", switchModel.ToString(), name));

            }

            return CreateDevice(name, tenant, deviceType, stateController, switchType );
        }


        /// <summary>
        /// Media builds a plain Device with the given state controller and no tenant id. Every
        /// other type, Agent and Any included, builds a voice DN with the switch policy for
        /// switchType, a profile type entry, the four default strategies and the attribute-declared
        /// event handlers. Both paths end with Provider.Evaluate when a container exists.
        /// </summary>
        public IDevice CreateDevice( string name, string tenant, DeviceType deviceType, object stateController, string switchType )
        {
            if (name == null)
            {
                throw new ArgumentNullException("name", "Name cannot be null");
            }

            if (tenant == null)
            {
                throw new ArgumentNullException("tenant", "Tenant cannot be null");
            }

            IDevice device = null;

            //	Multimedia device creation:

            if (deviceType.Equals(DeviceType.Media))
            {
                TimeSpan tsBefore = new TimeSpan(DateTime.Now.Ticks);

                device = new Core.Device.Device(name, tenant, stateController);

                TimeSpan tsCreate = new TimeSpan(DateTime.Now.Ticks);

                device.Attributes[kDeviceProfile].SetElement(kDeviceType, DeviceType.Media.ToString());

                TimeSpan tsNow = new TimeSpan(DateTime.Now.Ticks);
                if (m_Log != null)
                {
                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                        "Creating Multimedia Device [Name] {0} [Type] {1} in {2} ms Instrumenting in {3} ms",
                        name, deviceType.ToString(),
                        Convert.ToString((tsCreate - tsBefore).TotalMilliseconds),
                        Convert.ToString((tsNow - tsCreate).TotalMilliseconds)));
                }
            }

            // Voice DN
            else
            {
                TimeSpan tsBefore = new TimeSpan(DateTime.Now.Ticks);

                device = new DN(name, tenant, stateController, Utils.GetSimpleSwitchPolicy(switchType, m_Log));

                TimeSpan tsCreate = new TimeSpan(DateTime.Now.Ticks);

                // DeviceID and ACD_Position are stored as the Position and Extension values
                // respectively, matching CheckDevice. Every other type stores its enum name, so a
                // group built with DeviceType.Any records "Any".
                switch (deviceType)
                {
                    case DeviceType.DeviceID:
                        device.Attributes[kDeviceProfile].SetElement(kDeviceType, kPosition);
                        break;

                    case DeviceType.ACD_Position:
                        device.Attributes[kDeviceProfile].SetElement(kDeviceType, kExtention);
                        break;

                    default:
                        device.Attributes[kDeviceProfile].SetElement(kDeviceType, deviceType.ToString());
                        break;
                }

                // The per-DN event filter is bound to this DN's own name. Sync, status and
                // DNFilter then come from the DN's own list or, failing that, from the
                // service-level list. SetStrategy skips a strategy already in the DN's list and
                // throws when GetStrategy found none.
                SetStrategy(device, new DeviceEventFilterStrategy("FilterDnEvents", "ThisDN", device.Name));
                SetStrategy(device, GetStrategy(device, kDnSyncStrategy, StrategyType.Default));
                SetStrategy(device, GetStrategy(device, kDnStatusStrategy, StrategyType.Default));
                SetStrategy(device, GetStrategy(device, "DNFilter", StrategyType.Filter));

                // Subscribes every attribute-declared callback from the container to this DN. The
                // DNFilter lookups made there find the strategy in the DN's own list or in the
                // service-level list.
                WireEvents(device);

                TimeSpan tsNow = new TimeSpan(DateTime.Now.Ticks);
                if (m_Log != null)
                {
                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                        "Creating Voice Device [Name] {0} [Type] {1} in {2} ms Instrumenting in {3} ms",
                        name, deviceType.ToString(),
                        Convert.ToString((tsCreate - tsBefore).TotalMilliseconds),
                        Convert.ToString((tsNow - tsCreate).TotalMilliseconds)));
                }

            }

            if (Provider != null)
            {
                Provider.Evaluate(device);
            }

            return device;
        }

        /// <summary>
        /// Subscribes a handler to an IDN-envelope device through the DNFilter strategy and one
        /// EventFilter naming DN state events such as EventDNDOn or EventOnHook. This gives a
        /// single predicate, and the handler is registered behind it. If DNFilter cannot be found,
        /// the handler is registered with no filter at all. Devices that are not IDN-envelope
        /// subscribers are ignored.
        /// </summary>
        public IDeviceDomain RegisterEvents(IDevice device, Action<IEnvelope<IDN>> handler)
        {
            if (device != null)
            {
                IBrokerSubscriber<IEnvelope<IDN>> subDevice = device as IBrokerSubscriber<IEnvelope<IDN>>;
                if (subDevice != null)
                {
                    RegisterEvents(device, handler, 
                        new string[] { "DNFilter" },
                        new IFilter[]{
                            new EventFilter(null, string.Empty, "EventForwardCancel", "EventForwardSet", "EventDNDOff", "EventDNOutOfService", "EventAddressInfo", "EventDNBackInService", "EventListenReconnected", "EventListenDisconnected",
                                "EventDNDOn", "EventRegistered", "EventUnregistered", "EventMuteOff", "EventMuteOn", "EventOffHook", "EventOnHook", "EventError")
                        });

                }
            }

            return this; 
        }


        /// <summary>
        /// Place counterpart of the DN registration. It uses the PlaceFilter strategy with one
        /// EventFilter listing agent, media and place event and request names, and it only acts on
        /// devices that are IDevice-envelope subscribers.
        /// </summary>
        public IDeviceDomain RegisterEvents(IDevice device, Action<IEnvelope<IDevice>> handler)
        {
            if (device != null)
            {
                IBrokerSubscriber<IEnvelope<IDevice>> subDevice = device as IBrokerSubscriber<IEnvelope<IDevice>>;
                if (subDevice != null)
                {   RegisterEvents(device, handler, new string[] { "PlaceFilter" },
                                                  new IFilter[]{
                                                        new EventFilter( null, string.Empty, "AgentDescription", "EventAck", "EventActivityReport", "EventAgentAvailable", "EventAgentConnectionClosed", "EventAgentInvited", 
                                                            "EventAgentLogin", "EventAgentLogout", "EventAgentNotAvailable", "EventAgentStateReasonChanged", "EventCurrentAgentStatus", 
                                                            "EventCustom", "EventDoNotDisturbOff", "EventDoNotDisturbOn", "EventError", "EventForcedAgentStateChange", "EventForcedDisconnect", 
                                                            "EventMediaAdded", "EventMediaRemoved", "EventMediaStateReasonChanged", "EventMessagePing", "EventNotReadyForMedia", "EventPlaceAgentState", 
                                                            "EventReadyForMedia", "RequestAddMedia", "RequestAgentAvailable", "RequestAgentLogin", "RequestAgentLogout", "RequestAgentNotAvailable", 
                                                            "RequestCancelNotReadyForMedia", "RequestChangeAgentStateReason", "RequestChangeMediaStateReason", "RequestDoNotDisturbOff", 
                                                            "RequestDoNotDisturbOn", "RequestNotReadyForMedia", "RequestPublish", "RequestRemoveMedia", "RequestStartPlaceAgentStateReporting", 
                                                            "RequestStartPlaceAgentStateReportingAll", "RequestStopPlaceAgentStateReporting", "RequestStopPlaceAgentStateReportingAll", 
                                                            "RequestSubscribe", "RequestUnsubscribe", "RequestWorkbinStatistic", "RequestWorkbinTypesInfo", "RequestRegisterClient", "RequestUnregisterClient")
                                                  } 
                        );
                }
            }
            return this; 
        }


        /// <summary>
        /// Removes only the handler from the device's subscription. Filter strings added by
        /// RegisterFilter stay on the device.
        /// </summary>
        public IDeviceDomain UnRegisterEvents(IDevice device, Action<IEnvelope<IDN>> handler)
        {
            if (device != null)
            {
                IBrokerSubscriber<IEnvelope<IDN>> subDevice = device as IBrokerSubscriber<IEnvelope<IDN>>;
                if (subDevice != null)
                {
                    subDevice.EventSubscription.Unregister(handler);
                }
            }
            return this; 
        }


        /// <summary>
        /// IDevice-envelope counterpart of the handler removal. A device that is null or not such a
        /// subscriber is left alone.
        /// </summary>
        public IDeviceDomain UnRegisterEvents(IDevice device, Action<IEnvelope<IDevice>> handler)
        {
            if (device != null)
            {
                IBrokerSubscriber<IEnvelope<IDevice>> subDevice = device as IBrokerSubscriber<IEnvelope<IDevice>>;
                if (subDevice != null)
                {
                    subDevice.EventSubscription.Unregister(handler);
                }
            }
            return this; 
        }


        /// <summary>
        /// Builds one predicate per pair of found strategy and filter, OR-combines them, and
        /// registers the handler behind that combination. Strategy names are resolved with
        /// GetStrategy as Filter type, device list first and then the service list; unknown names
        /// and null entries are skipped. Example: names {"DNFilter","Unknown"} with two filters
        /// give 1 × 2 = 2 predicates, and an event passes if either one accepts it. strategyList
        /// must not be null, since it is iterated directly.
        /// </summary>
        public IDeviceService RegisterEvents(IDevice device, Action<IEnvelope<IDN>> handler,
                                string[] strategyList, IFilter[] filterList)
        {
            if (device != null)
            {
                if (handler != null)
                {
                    IBrokerSubscriber<IEnvelope<IDN>> subDevice = device as IBrokerSubscriber<IEnvelope<IDN>>;
                    if (subDevice != null)
                    {
                        OrPredicate<IEnvelope<IDN>> orPredicate = new OrPredicate<IEnvelope<IDN>>();

                        int filterCount = 0;
                        foreach (string strategy in strategyList)
                        {
                            if (strategy != null)
                            {
                                IStrategy tstrategy = GetStrategy(device, strategy,
                                                                    StrategyType.Filter);
                                if (tstrategy != null)
                                {
                                    if (filterList != null)
                                    {
                                        foreach (IFilter filter in filterList)
                                        {
                                            // A filter's GetFilters result is used only when it is
                                            // a string array. Anything else reaches the wrapper as
                                            // null.
                                            IPredicate<IEnvelope<IDN>> predicate = new FilterStrategyWrapper<IEnvelope<IDN>>(tstrategy, filter.GetFilters() as string[]);
                                            if (predicate != null)
                                            {
                                                orPredicate.AddPredicate(predicate);
                                                filterCount++;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // filterCount shows whether any predicate was added. With zero predicates,
                        // an empty OR is not registered and the handler is subscribed unfiltered
                        // instead.
                        if (filterCount > 0)
                        {
                            subDevice.EventSubscription.Register(handler,
                                                                 new MessageFilterWrapper<IEnvelope<IDN>>(
                                                                     orPredicate));
                        }
                        else
                        {
                            subDevice.EventSubscription.Register(handler);
                        }
                    }
                }
            }
            return this;

        }

        /// <summary>
        /// Same construction as the IDN overload for IDevice-envelope subscribers; the place
        /// registration above uses it.
        /// </summary>
        public IDeviceService RegisterEvents(IDevice device, Action<IEnvelope<IDevice>> handler,
                                        string[] strategyList, IFilter[] filterList)
        {
            if (device != null)
            {
                if (handler != null)
                {
                    IBrokerSubscriber<IEnvelope<IDevice>> subDevice = device as IBrokerSubscriber<IEnvelope<IDevice>>;
                    if (subDevice != null)
                    {
                        OrPredicate<IEnvelope<IDevice>> orPredicate = new OrPredicate<IEnvelope<IDevice>>();

                        int filterCount = 0;
                        foreach (string strategy in strategyList)
                        {
                            if (strategy != null)
                            {
                                IStrategy tstrategy = GetStrategy(device, strategy,
                                                                    StrategyType.Filter);
                                if (tstrategy != null)
                                {
                                    if (filterList != null)
                                    {
                                        foreach (IFilter filter in filterList)
                                        {
                                            IPredicate<IEnvelope<IDevice>> predicate = new FilterStrategyWrapper<IEnvelope<IDevice>>(tstrategy, filter.GetFilters() as string[]);
                                            if (predicate != null)
                                            {
                                                orPredicate.AddPredicate(predicate);
                                                filterCount++;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (filterCount > 0)
                        {
                            subDevice.EventSubscription.Register(handler,
                                                                 new MessageFilterWrapper<IEnvelope<IDevice>>(
                                                                     orPredicate));
                        }
                        else
                        {
                            subDevice.EventSubscription.Register(handler);
                        }
                    }
                }
            }
            return this;

        }


        /// <summary>
        /// Takes strategy objects directly instead of names, so no lookup happens. Each non-null
        /// strategy must have TargetStrategy Filter; otherwise StrategyException is thrown before
        /// the handler is registered. Each strategy is paired with every filter, as in the
        /// name-based overload.
        /// </summary>
        public IDeviceService RegisterEvents(IDevice device, Action<IEnvelope<IDN>> handler,
                                                IStrategy[] strategyList, IFilter[] filterList)
        {
            if (device != null)
            {
                if (handler != null)
                {
                    IBrokerSubscriber<IEnvelope<IDN>> subDevice = device as IBrokerSubscriber<IEnvelope<IDN>>;
                    if (subDevice != null)
                    {
                        OrPredicate<IEnvelope<IDN>> orPredicate = new OrPredicate<IEnvelope<IDN>>();

                        int filterCount = 0;
                        foreach (IStrategy strategy in strategyList)
                        {
                            if (strategy != null)
                            {
                                if ( strategy.TargetStrategy != StrategyType.Filter )
                                {
                                    throw new StrategyException(strategy.Name, (int)StrategyType.Filter, string.Format("Strategy '{0}' must be of filter type", strategy.Name));
                                }
                                if (filterList != null)
                                {
                                    foreach (IFilter filter in filterList)
                                    {
                                        IPredicate<IEnvelope<IDN>> predicate = new FilterStrategyWrapper<IEnvelope<IDN>>(strategy, filter.GetFilters() as string[]);
                                        if (predicate != null)
                                        {
                                            orPredicate.AddPredicate(predicate);
                                            filterCount++;
                                        }
                                    }
                                }
                            }
                        }

                        if (filterCount > 0)
                        {
                            subDevice.EventSubscription.Register(handler,
                                                                 new MessageFilterWrapper<IEnvelope<IDN>>(
                                                                     orPredicate));
                        }
                        else
                        {
                            subDevice.EventSubscription.Register(handler);
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Attribute-driven form used by WireEvents. All filter attributes are flattened once by
        /// Utils.GetFilters into a single string array. Each strategy attribute names a Filter
        /// strategy resolved through GetStrategy, giving one predicate per strategy found. Every
        /// element of strategyList must be an EnterpriseStrategyAttribute, because the foreach
        /// casts each one.
        /// </summary>
        public IDeviceService RegisterEvents(IDevice device, Action<IEnvelope<IDN>> handler,
                                                Attribute[] strategyList, Attribute[] filterList)
        {
            if (device != null)
            {
                if (handler != null)
                {
                    IBrokerSubscriber<IEnvelope<IDN>> subDevice = device as IBrokerSubscriber<IEnvelope<IDN>>;
                    if (subDevice != null)
                    {
                        OrPredicate<IEnvelope<IDN>> orPredicate = new OrPredicate<IEnvelope<IDN>>();

                        int filterCount = 0;

                        string[] filters = Utils.GetFilters(filterList);

                        foreach (EnterpriseStrategyAttribute strategyAttribute in strategyList)
                        {
                            if (strategyAttribute != null)
                            {
                                IStrategy strategy = GetStrategy(device, strategyAttribute.Strategy, StrategyType.Filter);
                                if (strategy != null)
                                {
                                    IPredicate<IEnvelope<IDN>> predicate = new FilterStrategyWrapper<IEnvelope<IDN>>(strategy, filters);
                                    if (predicate != null)
                                    {
                                        orPredicate.AddPredicate(predicate);
                                        filterCount++;
                                    }
                                }
                            }
                        }

                        if (filterCount > 0)
                        {
                            subDevice.EventSubscription.Register(handler,
                                                                 new MessageFilterWrapper<IEnvelope<IDN>>(
                                                                     orPredicate));
                        }
                        else
                        {
                            subDevice.EventSubscription.Register(handler);
                        }
                    }
                }
            }
            return this;
        }


        /// <summary>
        /// IDevice-envelope version of the attribute-driven registration, with the same
        /// one-predicate-per-found-strategy rule and the same unfiltered fallback.
        /// </summary>
        public IDeviceService RegisterEvents(IDevice device, Action<IEnvelope<IDevice>> handler,
                                                Attribute[] strategyList, Attribute[] filterList)
        {
            if (device != null)
            {
                if (handler != null)
                {
                    IBrokerSubscriber<IEnvelope<IDevice>> subDevice = device as IBrokerSubscriber<IEnvelope<IDevice>>;
                    if (subDevice != null)
                    {
                        OrPredicate<IEnvelope<IDevice>> orPredicate = new OrPredicate<IEnvelope<IDevice>>();

                        int filterCount = 0;

                        string[] filters = Utils.GetFilters(filterList);

                        foreach (EnterpriseStrategyAttribute strategyAttribute in strategyList)
                        {
                            if (strategyAttribute != null)
                            {
                                IStrategy strategy = GetStrategy(device, strategyAttribute.Strategy, StrategyType.Filter);
                                if (strategy != null)
                                {
                                    IPredicate<IEnvelope<IDevice>> predicate = new FilterStrategyWrapper<IEnvelope<IDevice>>(strategy, filters);
                                    if (predicate != null)
                                    {
                                        orPredicate.AddPredicate(predicate);
                                        filterCount++;
                                    }
                                }
                            }
                        }

                        if (filterCount > 0)
                        {
                            subDevice.EventSubscription.Register(handler,
                                                                 new MessageFilterWrapper<IEnvelope<IDevice>>(
                                                                     orPredicate));
                        }
                        else
                        {
                            subDevice.EventSubscription.Register(handler);
                        }
                    }
                }
            }
            return this;
        }


        /// <summary>
        /// Makes newDevice a member of group, keyed by its name. The group is marked composite, and
        /// an IDN group has its strategies replaced by a single DefaultEventFilterStrategy and
        /// passes its switch policy down to IDN members. With allowEvents, the group subscribes to
        /// the member's events. A null newDevice does nothing, a null group throws, adding a device
        /// to itself logs and throws, and a name already present only logs a warning.
        /// </summary>
        public IDeviceDomain AddDevice(IDevice newDevice, IDevice group, bool allowEvents )
        {
            if ( group == null )
            {
                throw new ArgumentNullException("group", "No group device specified");
            }

            if ( newDevice != null )
            {
                // This is a reference comparison. A different object with the same name is caught
                // by the key check below instead.
                if (newDevice == group)
                {
                    if (m_Log != null)
                    {
                        m_Log.Error(string.Format(CultureInfo.InvariantCulture,
                            "Cannot add device '{0}' to itself.",
                            newDevice.Name));
                    }

                    throw new ArgumentException("Instance object cannot be identical");
                }

                if ( m_Log != null )
                {
                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                        "AddDevice '{0}' (FQN={1}) to Group '{2}' (FQN={3}) [EventsAllowed] {4}",                        
                        newDevice.Name,
                        newDevice.FQName,
                        group.Name,
                        group.FQName,
                        allowEvents.ToString()));
                }

                if (group.Group != null)
                {

                    // Membership is keyed by Name, so two distinct devices sharing a name cannot
                    // both be members; the second is reported and left out.
                    if (!group.Group.ContainsKey(newDevice.Name))
                    {
                        group.Group.Add(newDevice.Name, newDevice);

                        // ITS META ATTRIBUTE

                        group.Attributes["Composition"].SetElement( new DynamicKeyValue("isComposite", true, false) );

                        // IT HAS TO BE A DN

                        IDN dnGroupDevice = group as IDN;
                        // Clearing drops the per-DN strategies set by CreateDevice, including the
                        // event filter bound to the group's own name. This happens on every
                        // successful add, not only the first, and RemoveDevice adds those
                        // strategies back once the last member leaves.
                        if (dnGroupDevice != null )
                        {
                            // Clear device's strategies and prepare this object for event filter
                            group.Strategy.Clear();
                            group.Strategy.Add( new DefaultEventFilterStrategy());

                            // Assigning switch policy model

                            if (dnGroupDevice.ProtocolRule != null)
                            {
                                if (newDevice is IDN)
                                {
                                    // The member's ProtocolRule is set by reflection with
                                    // non-public binding, so a property with a private setter
                                    // still receives the group's policy. A property with no setter
                                    // only produces a warning.
                                    PropertyInfo pInfo = newDevice.GetType().GetProperty("ProtocolRule", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                                    if (pInfo != null)
                                    {
                                        if (pInfo.CanWrite)
                                        {
                                            if (m_Log != null)
                                            {
                                                m_Log.Debug(string.Format(CultureInfo.InvariantCulture, 
                                                    "[{0}] Assigning switch policy of Virtual Device into sub device {1}", 
                                                    group.Name, newDevice.Name));
                                            }

                                            // TargetException and MethodAccessException are logged
                                            // and the add continues. Other exceptions from
                                            // SetValue, such as an ArgumentException for a policy
                                            // of the wrong type, propagate after the member is
                                            // already in the group.
                                            try
                                            {
                                                pInfo.SetValue( newDevice, dnGroupDevice.ProtocolRule, null );
                                            }
                                            catch( TargetException exc )
                                            {
                                                if ( m_Log != null )
                                                {
                                                    m_Log.Error(string.Format(CultureInfo.InvariantCulture,
                                                        "[{0}] Cannot assign switch policy of Virtual Device into sub device {1} [Reason] {2}", 
                                                        group.Name, newDevice.Name, exc.Message ));
                                                }
                                            } 
                                            catch( MethodAccessException exc )
                                            {
                                                if ( m_Log != null )
                                                {
                                                    m_Log.Error(string.Format(CultureInfo.InvariantCulture,
                                                        "[{0}] Cannot assign switch policy of Virtual Device into sub device {1} [Reason] {2}",
                                                         group.Name, newDevice.Name, exc.Message) );
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if ( m_Log != null )
                                            {
                                                m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                                                    "[{0}] Cannot assign switch policy of Virtual Device into sub device {1}. Sub device is read only !",
                                                    group.Name, newDevice.Name) );
                                            }
                                        }
                                    }
                                }

                            }
                            else
                            {
                                if (m_Log != null)
                                {
                                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                                        "[{0}] No switch polocy defined in Virtual Device",
                                        group.Name));
                                }
                            }
                        }

                        // REGISTERING SUB DEVICE WITH GROUP

                        if ( allowEvents )
                        {
                            // The group is registered as a target on the member's subscription, so
                            // events the member raises are delivered to the group too. Members
                            // that are not IDN-envelope subscribers, and groups that cannot
                            // subscribe, are added without forwarding.
                            IBrokerSubscriber<IEnvelope<IDN>> innerDevice = newDevice as IBrokerSubscriber<IEnvelope<IDN>>;
                            if (innerDevice != null)
                            {
                                ISubscribeable<IEnvelope<IDN>> groupDevice = group as ISubscribeable<IEnvelope<IDN>>;
                                if (groupDevice != null)
                                {
                                    if ( m_Log != null )
                                    {
                                        m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                                            "Registering sub device '{1}' callback with Virtual Device '{0}'",
                                            group.Name, newDevice.Name));
                                    }


                                    innerDevice.EventSubscription.Register(groupDevice);

                                }
                            }
                        }
                    }
                    else
                    {

                        if ( m_Log != null )
                        {
                            m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                                "Sub device '{0}' already registered with Virtual Device '{1}'",
                                newDevice.Name, group.Name));
                        }
                    }
                }
                else
                {
                    if ( m_Log != null )
                    {
                        m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                            "Sub device '{0}' cannot be added to Virtual Device '{1}'. No collection defined",
                            newDevice.Name, group.Name));
                    }
                }
            }
            return this;
        } 

        /// <summary>
        /// Reverses AddDevice by name. It removes the member and unregisters the group from the
        /// member's subscription, whether or not allowEvents registered it. When the group becomes
        /// empty, it reattaches the DN event filter, sync, status and DNFilter strategies. A null
        /// device or a name not in the group only logs a warning, and a group without a collection
        /// changes nothing.
        /// </summary>
        public IDeviceDomain RemoveDevice( IDevice device, IDevice group)
        {
            if ( group == null )
            {
                throw new ArgumentNullException("group", "No source device specified");
            }

            if ( device != null )
            {
                if (group.Group != null)
                {

                    if (group.Group.ContainsKey(device.Name))
                    {

                        // Removal is by name, so whatever entry carries that name in the group is
                        // removed.
                        group.Group.Remove(device.Name);

                        if (m_Log != null)
                        {
                            m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                                "Removing sub device '{0}' from Virtual Device '{1}'",
                                device.Name, group.Name));
                        }

                        // UNREGISTERING SUB DEVICE FROM GROUP
                        IBrokerSubscriber<IEnvelope<IDN>> innerDevice =
                            device as IBrokerSubscriber<IEnvelope<IDN>>;
                        if (innerDevice != null)
                        {
                            ISubscribeable<IEnvelope<IDN>> groupDevice = group as ISubscribeable<IEnvelope<IDN>>;
                            if (groupDevice != null)
                            {
                                if (m_Log != null)
                                {
                                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                                       "Removing sub device '{0}' callback events from Virtual Device '{1}'",
                                       device.Name, group.Name));
                                }

                                innerDevice.EventSubscription.Unregister(groupDevice);

                            }
                        }

                        // IF NO DEVICES, RE-SET this WITH DEFAULT STRATEGY SET
                        if (group.Group.Count <= 0)
                        {
                            // RESETTING STRATEGIES FOR DN OBJECT
                            SetStrategy(group,
                                new DeviceEventFilterStrategy(
                                    "FilterDnEvents", "ThisDN", group.Name));

                            // Set Default sync strategy
                            SetStrategy(group,
                                GetStrategy(group, kDnSyncStrategy, StrategyType.Default));

                            // Set Default status strategy
                            SetStrategy(group,
                                GetStrategy(group, kDnStatusStrategy, StrategyType.Default));

                            // Set default filter strategy
                            SetStrategy(group,
                                GetStrategy(group, "DNFilter", StrategyType.Filter));

                            // AddDevice left only DefaultEventFilterStrategy in the group's own
                            // list, so the sync, status and DNFilter strategies set above come
                            // from the service-level list. isComposite goes back to false only
                            // once the group is empty.
                            group.Attributes["Composition"].SetElement(new DynamicKeyValue("isComposite", false, false));

                            if (m_Log != null)
                            {
                                m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "No more sub devices. Resetting Virtual Device '{0}' with default strategies.", group.Name));
                            }
                        }
                    }
                    else
                    {
                        if (m_Log != null)
                        {
                            m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                                "Sub device '{0}' cannot be removed from Virtual Device '{1}'. Not part of it !",
                                device.Name, group.Name));
                        }

                    }
                }
            }
            else
            {
                if ( m_Log != null )
                {
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                       "No Sub device defined for removal from Virtual Device '{0}'",
                       group.Name ));
                }
            }
            return this;
        }

        /// <summary>
        /// Depth-first search of a device tree for devices named deviceName whose TenantID text
        /// equals tenantDBID. A node that matches both is returned without looking at its members;
        /// any other node is searched through its members. Every node visited must be a Device, or
        /// the cast throws InvalidCastException. Example: with tenantDBID "101", a node with
        /// TenantID 101 and the requested name comes back alone.
        /// </summary>
        private List<IDevice> GetDeviceByName(IDevice device, string tenantDBID, string deviceName)
        {

            List<IDevice> currentDevice = new List<IDevice>();

            // TenantID is compared as its decimal text, so tenantDBID must be the numeric id and
            // not a tenant name.
            if (((Device)device).TenantID.ToString().Equals(tenantDBID))
            {
                if (device.Name.Equals(deviceName))
                {
                    currentDevice.Add(device);
                }
                else if (device.Group != null && device.Group.Count > 0)
                {
                    foreach (IDevice deviceTmp in device.Group.Values)
                    {
                        IDevice subDevice = deviceTmp;
                        currentDevice.AddRange(GetDeviceByName(subDevice, tenantDBID, deviceName));
                    }
                    return currentDevice;
                }
            }
            else if (device.Group != null && device.Group.Count > 0)
            {
                foreach (IDevice deviceTmp in device.Group.Values)
                {
                    IDevice subDevice = deviceTmp;
                    currentDevice.AddRange(GetDeviceByName(subDevice, tenantDBID, deviceName));
                }
                return currentDevice;
            }

            return currentDevice;
        }

        /// <summary>
        /// Finds one device by name and tenant on the named channel. On Interaction Server
        /// channels, tenant is the numeric id compared with TenantID, and each top-level device and
        /// its whole member tree are searched. On other channels, tenant is compared with
        /// IDN.Tenant, first among top-level IDNs and then among each device's members. The first
        /// hit is returned; no hit, or an unknown channel, gives null.
        /// </summary>
        [WebGet(UriTemplate = "/devices/{tenant}/{channel}/{name}")]
        public IDevice GetDevice(string name, string tenant, string channel)
        {
            if ( name == null )
            {
                throw new ArgumentNullException("name", "Name cannot be null");
            }

            if (tenant == null)
            {
                throw new ArgumentNullException("tenant", "Tenant cannot be null");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel cannot be null");
            }

            // The device list is fetched before the channel object is checked; the channel's
            // protocol then decides which matching rule applies.
            IDevice[] idevices = m_ChannelService.ListDevices(channel);

            IClientChannel clientChannel = m_ChannelService.GetChannel(channel);
            
            if (clientChannel != null)
            {
                if (clientChannel.Protocol is InteractionServerProtocol)
                {
                    List<IDevice> deviceList = new List<IDevice>();

                    if ( idevices != null )
                    {
                        foreach (IDevice device in idevices)
                        {
                            if (((Device) device).TenantID.ToString().Equals(tenant))
                            {
                                if (device.Name.Equals(name))
                                {
                                    deviceList.Add(device);
                                }
                            }

                            // A top-level match is also returned by GetDeviceByName, so the list
                            // can hold it twice. Only the first element is returned, so the result
                            // is the same either way.
                            List<IDevice> subList = this.GetDeviceByName(device, tenant, name);
                            if ( subList != null )
                            {
                                deviceList.AddRange(subList);
                            }
                        }
                    }

                    if ( deviceList.Count() > 0 )
                    {
                        return deviceList[0];
                    }
                }
                else
                {
                    if ( idevices != null )
                    {
                        // Here tenant is compared with the IDN's Tenant value, not with the
                        // numeric id used on Interaction Server channels. The is IDN test runs
                        // before the cast, so non-IDN devices are skipped.
                        IDevice[] devIList = idevices.Where(p => p.Name.Equals(name) && p is IDN && ((IDN)p).Tenant.Equals(tenant)).ToArray();
                        if (devIList.Count() > 0)
                        {
                            return devIList[0];
                        }

                        foreach (IDevice device in idevices)
                        {
                            // GetGroupOfDevices supplies the members of each device, which are
                            // matched by the same name and tenant rule.
                            IDevice[] iList = Enterprise.Commons.DeviceHelper.GetGroupOfDevices(device);

                            devIList = iList.Where(p => p.Name.Equals(name) && p is IDN && ((IDN)p).Tenant.Equals(tenant)).ToArray();
                            if (devIList.Count() > 0)
                            {
                                return devIList[0];
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gathers devices from the channel service's full listing. It collects IDNs whose name and
        /// Tenant match, Devices whose TenantID text equals tenant on an Interaction Server
        /// channel, and matching IDN members of each top-level device. Returns null when the
        /// channel service lists nothing.
        /// </summary>
        public IDevice[] GetDevices(string name, string tenant)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name", "Name cannot be null");
            }

            if (tenant == null)
            {
                throw new ArgumentNullException("tenant", "Tenant cannot be null");
            }

            // Null asks the channel service for its device list without naming a channel.
            IDevice[] idevices = m_ChannelService.ListDevices(null);
            if ( idevices != null )
            {
                List<IDevice> deviceList = new List<IDevice>();

                IDevice[] ideviceIList = null;
                // InvalidOperationException and InvalidCastException from this first pass are
                // logged, and the second pass below still runs.
                try
                {
                    ideviceIList = idevices.Where(
                                    m => m.Name.Equals(name) && m is IDN && ((IDN) m).Tenant.Equals(tenant)).ToArray();
                    foreach (IDevice device in idevices)
                    {
                        IClientChannel clientChannel = null;
                        // The first active channel URI that the channel service resolves decides
                        // the device's protocol; later URIs are not consulted.
                        if ( device.ActiveChannels != null && device.ActiveChannels.Count() > 0)
                        {
                            foreach(Uri uri in device.ActiveChannels)
                            {
                                clientChannel = m_ChannelService.GetChannel(uri);
                                if ( clientChannel != null )
                                {
                                    break;
                                }
                            }
                        }
                        if ( clientChannel != null )
                        {
                            if (clientChannel.Protocol is InteractionServerProtocol)
                            {
                                if ( device is Device)
                                {
                                    if (((Device) device).TenantID.ToString().Equals(tenant))
                                    {
                                        deviceList.Add(device);
                                    }
                                }
                            }
                        }

                    }
                }
                catch (InvalidOperationException exc)
                {
                    if (m_Log != null)
                    {
                        m_Log.Error(string.Format(CultureInfo.InvariantCulture,
                            "[GetDevices] [Name] {0} [Tenant] {1} failed [Reason] {2}", name, tenant, exc.Message + (exc.InnerException != null ? " [RootCause] " + exc.InnerException.Message : string.Empty)));
                    }
                }
                catch (InvalidCastException exc)
                {
                    if (m_Log != null)
                    {
                        m_Log.Error(string.Format(CultureInfo.InvariantCulture,
                            "[GetDevices] [Name] {0} [Tenant] {1} failed [Reason] {2}", name, tenant, exc.Message + (exc.InnerException != null ? " [RootCause] " + exc.InnerException.Message : string.Empty)));
                    }
                }

                // Top-level IDN matches are appended after the Interaction Server devices
                // collected in the loop.
                if (ideviceIList != null && ideviceIList.Count() > 0)
                {
                    deviceList.AddRange(ideviceIList);
                }

                // Second pass over the same top-level devices. It adds matching IDN members of
                // each device, and it repeats the Interaction Server tenant check.
                foreach (IDevice device in idevices)
                {
                    IDevice[] iList = Enterprise.Commons.DeviceHelper.GetGroupOfDevices(device);
                    try
                    {
                        ideviceIList = iList.Where(
                                        m => m.Name.Equals(name) && m is IDN && ((IDN) m).Tenant.Equals(tenant)).ToArray();
                    }
                    catch (InvalidCastException)
                    {
                    }

                    IClientChannel clientChannel = null;
                    if ( device.ActiveChannels != null && device.ActiveChannels.Count() > 0)
                    {
                        foreach(Uri uri in device.ActiveChannels)
                        {
                            clientChannel = m_ChannelService.GetChannel(uri);
                            if ( clientChannel != null )
                            {
                                break;
                            }
                        }
                    }
                    if ( clientChannel != null )
                    {
                        if (clientChannel.Protocol is InteractionServerProtocol)
                        {
                            if ( device is Device)
                            {
                                if (((Device) device).TenantID.ToString().Equals(tenant))
                                {
                                    deviceList.Add(device);
                                }
                            }
                        }
                    }

                    if (ideviceIList != null && ideviceIList.Count() > 0)
                    {
                        deviceList.AddRange(ideviceIList);
                    }
                }
                return deviceList.ToArray();
            }
            return null; 
        }

        /// <summary>
        /// Unbinds from the named channel every top-level IDN that carries this name and tenant.
        /// UnbindDevice is the only action taken, and nothing happens when the channel object is
        /// not found.
        /// </summary>
        [WebInvoke(UriTemplate = "/devices/{name}", Method = "DELETE")]
        public void DeleteDevice(string tenant, string name, string channel)
        {
            if ( name == null )
            {
                throw new ArgumentNullException("name", "Name cannot be null");
            }

            if (tenant == null)
            {
                throw new ArgumentNullException("tenant", "Tenant cannot be null");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel", "Channel cannot be null");
            }

            IDevice[] idevices = m_ChannelService.ListDevices(channel);

            // Where is called on the channel's list directly, so the list must not be null.
            IDevice[] devIList = idevices.Where(m => m.Name.Equals(name) && m is IDN && ((IDN)m).Tenant.Equals(tenant)).ToArray();

            IClientChannel clientChannel = m_ChannelService.GetChannel(channel);

            foreach (IDevice d in devIList)
            {
                if (clientChannel != null)
                {
                    m_ChannelService.UnbindDevice(d, clientChannel);
                }
            }
        }


        /// <summary>
        /// Finds every listed device whose FQName equals that of the argument, strips members and
        /// strategies from group devices, and unbinds the argument from its channel. Members leave
        /// through RemoveDevice, which unregisters their event forwarding and resets the group's
        /// default strategies before the strategy removal below. A null device throws
        /// ArgumentNullException.
        /// </summary>
        public IDeviceDomain DeleteDevice( IDevice device )
        {
            if ( device == null )
            {
                throw new ArgumentNullException("device", "device object cannot be null");
            }

            IDevice[] idevices = m_ChannelService.ListDevices(null);

            IDevice[] devIList = idevices.Where(m => m.FQName.Equals(device.FQName)).ToArray();

            foreach ( IDevice devItem in devIList )
            {
                if ( devItem.Group != null )
                {
                    // Members are copied to an array first, so the removals inside RemoveDevice do
                    // not change the collection being walked.
                    foreach ( IDevice subItem in devItem.Group.Values.ToArray() )
                    {
                        // REMOVING SUB DEVICE FROM GROUP
                        this.RemoveDevice( subItem, devItem ); 
                    }
                    // Strategies are removed from the argument device, and ListStrategies returns
                    // a new array, so entries can be removed while looping over it.
                    IEnumerable<IStrategy> list = ListStrategies( device);
                    foreach( IStrategy strategy in list )
                    {
                        RemoveStrategy( device, strategy ); 
                    }
                }
                // GetChannel is given the device object itself; when it reports no channel,
                // nothing is unbound.
                IClientChannel clientChannel = m_ChannelService.GetChannel(device);
                if (clientChannel != null)
                {
                    m_ChannelService.UnbindDevice(device, clientChannel);
                }

            }
            return this;
        }


        /// <summary>
        /// With a device given, returns its members through DeviceHelper and ignores channel.
        /// Without a device, returns the channel service's list for channel.
        /// </summary>
        public IDevice[] ListDevices(IDevice device, string channel)
        {
            if (device == null)
            {
                return m_ChannelService.ListDevices(channel);
            }
            else
            {
                return Enterprise.Commons.DeviceHelper.GetGroupOfDevices(device);
            }
        } 

        /// <summary>
        /// With a device given, returns its members; otherwise returns the channel service's list
        /// for a null channel.
        /// </summary>
        public IDevice[] ListDevices(IDevice device)
        {
            if (device == null)
            {
                return m_ChannelService.ListDevices(null);
            }
            else
            {
                return Enterprise.Commons.DeviceHelper.GetGroupOfDevices(device);
            }
        } 

        /// <summary>
        /// Direct pass-through to the channel service for the named channel.
        /// </summary>
        public IDevice[] ListDevices(string channel)
        {
            return m_ChannelService.ListDevices(channel);
        } 

        /// <summary>
        /// Same as passing a null channel to the channel service.
        /// </summary>
        public IDevice[] ListDevices()
        {
            return m_ChannelService.ListDevices(null);
        } 

        /// <summary>
        /// Looks for a strategy by exact, case-sensitive name and matching target type. The
        /// device's own list is searched first, then the service-level list, and the type check
        /// keeps a Default and a Filter strategy with the same name apart. Example: (dn,
        /// "DNFilter", Filter) returns the DN's own DNFilter if it holds one, otherwise the one
        /// created in the constructor. Returns null when neither list has it.
        /// </summary>
        public IStrategy GetStrategy(IDevice device, string strategyName, StrategyType StrategyType)
        {
            IStrategy[] list = null;

            if ( device != null )
            {
                list = ListStrategies(device);
                if ( list != null )
                {
                    foreach (IStrategy strat in list)
                    {
                        if (StrategyType == strat.TargetStrategy) // Just in case a Default and Filter have common name
                        {
                            if (strat.Name.Equals(strategyName))
                            {
                                return strat;
                            }
                        }
                    }
                }
            }
            
            list = ListStrategies(null);
            if ( list != null )
            {
                foreach (IStrategy strat in list)
                {
                    if (StrategyType == strat.TargetStrategy) // Just in case a Default and Filter have common name
                    {
                        if (strat.Name.Equals(strategyName))
                        {
                            return strat;
                        }
                    }
                }
            }
            return null; 
        }

        /// <summary>
        /// A null target adds to the service-level list with no duplicate check. A device target
        /// gets the strategy only if its list does not already contain it, and a device with no
        /// strategy collection is left unchanged. A null strategy throws.
        /// </summary>
        public IStrategyManager<IDevice> SetStrategy(IDevice targetObject, IStrategy strategy)
        {
            if ( strategy == null )
            {
                throw new ArgumentNullException("strategy", "strategy cannot be a null parameter" );
            }

            if ( targetObject == null )
            {
                if ( m_Log != null )
                {
                    m_Log.Debug("Adding strategy '" + strategy.Name + "' to service " + ServiceName);
                }

                m_Strategies.Add(strategy);
            }
            else
            {
                if ( targetObject.Strategy != null )
                {
                    if (!targetObject.Strategy.Contains(strategy))
                    {
                        if ( m_Log != null )
                        {
                            m_Log.Debug("Adding strategy '" + strategy.Name + "' to device " + targetObject.Name);
                        }

                        targetObject.Strategy.Add(strategy);
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Empties the service-level list by removing each entry from a snapshot array; device
        /// lists are untouched. Afterwards, voice DN creation throws in SetStrategy unless the new
        /// DN already holds the default strategies itself.
        /// </summary>
        public IStrategyManager<IDevice> RemoveAllStrategies()
        {
            if ( m_Log != null )
            {
                m_Log.Debug("Removing all strategies");
            }

            IEnumerable<IStrategy> strategyList = ListStrategies(null);
            foreach(IStrategy item in strategyList)
            {
                RemoveStrategy(null, item);
            }
            return this; 
        }


        /// <summary>
        /// Mirror of SetStrategy. A null target removes from the service-level list, and a device
        /// target loses the strategy only if its list contains it.
        /// </summary>
        public IStrategyManager<IDevice> RemoveStrategy(IDevice targetObject, IStrategy strategy)
        {
            if (strategy == null)
            {
                throw new ArgumentNullException("strategy", "strategy cannot be a null parameter");
            }

            if (targetObject == null)
            {

                if ( m_Log != null )
                {
                    m_Log.Debug("Removing strategy " + strategy.Name + " from service " + ServiceName);
                }
                m_Strategies.Remove(strategy);
            }
            else
            {
                if (targetObject.Strategy != null)
                {
                    if (targetObject.Strategy.Contains(strategy))
                    {

                        if ( m_Log != null )
                        {
                            m_Log.Debug("Removing strategy " + strategy.Name +
                                              " from object " + targetObject.Name);
                        }

                        targetObject.Strategy.Remove(strategy);
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Returns a new array copied from the service-level list (null target) or from the
        /// device's list. The result is null when the device has no strategy collection, so callers
        /// that iterate it must expect null.
        /// </summary>
        public IStrategy[] ListStrategies(IDevice targetObject)
        {
            IStrategy[] strategyIList = null;

            if (targetObject == null)
            {
                strategyIList = new IStrategy[m_Strategies.Count];
                m_Strategies.CopyTo(strategyIList, 0);
            }
            else
            {
                if (targetObject.Strategy != null)
                {
                    strategyIList = new IStrategy[targetObject.Strategy.Count];
                    targetObject.Strategy.CopyTo(strategyIList, 0);
                }
            }
            return strategyIList;
        }

        public override string ServiceName
        {
            get
            {
                return m_Name;
            }
        }

        public override string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        /// <summary>
        /// Tells whether a device's profile type matches itemType, using the same mapping
        /// CreateDevice writes. DeviceID matches Position, ACD_Position matches Extension, and
        /// Media and Any match their enum names. Any other itemType, a null device or a missing
        /// profile section gives false.
        /// </summary>
        bool CheckDevice(IDevice device, DeviceType itemType)
        {
            if (device != null)
            {
                if (device.Attributes[kDeviceProfile] != null)
                {
                    String strDeviceType =
                        device.Attributes[kDeviceProfile].GetElementAsString(kDeviceType);
                    switch (itemType)
                    {
                        case DeviceType.DeviceID:
                            return strDeviceType.Equals(kPosition);
                        case DeviceType.ACD_Position:
                            return strDeviceType.Equals(kExtention);
                        case DeviceType.Media:
                            return strDeviceType.Equals(DeviceType.Media.ToString());
                        case DeviceType.Any:
                            return strDeviceType.Equals(DeviceType.Any.ToString());
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first matching device in list order, so when several qualify, the earlier
        /// ones in the caller's list are grouped first.
        /// </summary>
        private IDevice IsDeviceTypeSet(IEnumerable<IDevice> list, DeviceType itemType)
        {
            foreach (IDevice device in list)
            {
                if (CheckDevice(device, itemType)) return device;
            }
            return null;
        }

        /// <summary>
        /// Splits list into groups that each cover every type in conf.entry, creating one composite
        /// DN per group. Each pass takes, for every entry type in order, the first remaining device
        /// of that type; missing any type stops the split. Example: entry {DeviceID, ACD_Position}
        /// with devices A (Position), B (Extension) and C (Position): the first pass groups A and
        /// B, the second finds no Extension for C and stops, giving one group. GroupCount is passed
        /// by reference, so suffixes keep counting for the caller.
        /// </summary>
        public IDevice[] GetDeviceList(string name, string tenant, string channel, string switchType, SwitchConfig conf, IDevice[] list, ref int GroupCount)
        {
            List<IDevice> deviceIList = new List<IDevice>();

            // copy original device list
            List<IDevice> tmpList = new List<IDevice>(list);

            do
            {
                // begin
                bool match = true;

                // determine all devices in list needed to complement this switch config
                List<IDevice> toAddList = new List<IDevice>();
                foreach (DeviceType itemType in conf.entry)
                {
                    IDevice device = IsDeviceTypeSet(tmpList.ToArray(), itemType);
                    if (device != null)
                    {
                        // A device can satisfy only one entry, because it leaves tmpList once
                        // chosen. The Contains check only keeps the group list free of repeats.
                        if (!toAddList.Contains(device))
                        {
                            toAddList.Add(device);
                        }
                        tmpList.Remove(device);
                    }
                    else
                    {
                        match = false;
                        break;
                    }
                }

                // A failed pass may already have taken some devices out of tmpList, but the loop
                // ends here, so those devices simply stay ungrouped.
                if (!match)
                {
                    break;
                }

                // Create new device for a switch config
                if (toAddList.Count > 0)
                {
                    // calculate new name

                    string fullNewName = name;
                    // Picks a free name. With a channel, each existing device of the current name
                    // on that channel bumps GroupCount and tries name_N; without a channel, every
                    // device GetDevices returns for the current name bumps it. Example: with C2
                    // and C2_1 already on the channel and GroupCount 0, the result is C2_2. On a
                    // channel, a member whose own name equals name also forces a suffix, and the
                    // loop then ends with that suffixed name.
                    IDevice devExist = null;
                    do
                    {
                        // group: C2_1 normally or C2 (is case of 1st group)
                        if (channel != null)
                        {
                            devExist = GetDevice(fullNewName, tenant, channel);
                            if (devExist != null)
                            {
                                GroupCount++;
                                fullNewName = name + "_" + GroupCount.ToString();
                            }
                            else
                            {
                                foreach (IDevice d in toAddList)
                                {
                                    if (name.Equals(d.Name))
                                    {
                                        GroupCount++;
                                        fullNewName = name + "_" + GroupCount.ToString();
                                    }
                                }
                            }
                        }
                        else
                        {
                            devExist = null;
                            IDevice[] iDeviceList = this.GetDevices(fullNewName, tenant);
                            if (iDeviceList != null)
                            {
                                foreach (IDevice item in iDeviceList)
                                {
                                    devExist = item;
                                    GroupCount++;
                                    fullNewName = name + "_" + GroupCount.ToString();
                                }
                            }
                        }
                    } while (devExist != null);

                    // The group is a voice DN of type Any with no state controller, so it first
                    // gets the default strategies and WireEvents. AddDevice then replaces its
                    // strategies with DefaultEventFilterStrategy as each member joins.
                    IDevice newDevice = this.CreateDevice(fullNewName, tenant, DeviceType.Any, null, switchType);
                    foreach (IDevice d in toAddList)
                    {
                        IDevice device = d;
                        this.AddDevice(device, newDevice, true);
                    }

                    // Add device
                    deviceIList.Add(newDevice);
                }
                // redo the switch config with the remainder device list
            } while (tmpList.Count > 0);

            return deviceIList.ToArray();
        }

        /// <summary>
        /// Returns the name of the first top-level device whose IContextable.ClientId equals
        /// proxyID, or null with a warning when none does. Members inside groups are not searched.
        /// </summary>
        public String GetPlace( int proxyID )
        {
            IDevice[] idevices = m_ChannelService.ListDevices(null);

            if (idevices != null)
            {
                foreach(IDevice device in idevices)
                {
                    if ( device is IContextable )
                    {
                        if (((IContextable) device).ClientId == proxyID)
                        {
                            if ( m_Log != null )
                            {
                                m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                                    "Get Place '{0}' for [ProxyId] {1}",
                                    device.Name, proxyID.ToString()));
                            }
                            return device.Name;
                        }
                    }
                }
            }

            if ( m_Log != null )
            {
                m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                    "Could not find Place for [ProxyId] {0}",
                    proxyID.ToString()));
            }

            return null;
        }

        /// <summary>
        /// Same search as GetPlace, limited to Device instances, returning TenantID; -1 means no
        /// device matched.
        /// </summary>
        public int GetTenant( int proxyID )
        {
            IDevice[] idevices = m_ChannelService.ListDevices(null);

            if (idevices != null)
            {
                foreach (IDevice device in idevices)
                {
                    if (device is Device)
                    {
                        if (device is IContextable && ((IContextable)device).ClientId == proxyID)
                        {
                            if (m_Log != null)
                            {
                                m_Log.Debug(string.Format(CultureInfo.InvariantCulture,
                                    "Get Tenant '{0}' for [ProxyId] {1}",
                                    device.Name, proxyID.ToString()));
                            }

                            return ((Device)device).TenantID;
                        }
                    }
                }
            }
            if ( m_Log != null )
            {
                m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                    "Could not find Tenant for [ProxyId] {0}",
                    proxyID.ToString()));
            }

            return -1;
        }

        /// <summary>
        /// Subscribes the device to every container-registered callback marked with
        /// EnterpriseDeviceEventAttribute. For each callback, the attribute's filter strings are
        /// added to the device and the method is bound as an Action over IDN envelopes, to its
        /// object or unbound when there is none. The registration path is then chosen by the number
        /// of strategy attributes. Nothing happens without a container or a "callbacks" entry.
        /// </summary>
        void WireEvents(IDevice d)
        {
            if (d != null)
            {
                if ( Provider != null )
                {
                    // The callback dictionary is resolved by the name "callbacks" on every call,
                    // so callbacks registered later apply to devices created afterwards.
                    SafeIDictionary<Guid, EnterpriseContextCallback> list = Provider.Resolve(typeof(SafeIDictionary<Guid, EnterpriseContextCallback>), "callbacks") as SafeIDictionary<Guid, EnterpriseContextCallback>;
                    if ( list != null )
                    {
                        foreach (KeyValuePair<Guid, EnterpriseContextCallback> item in list)
                        {
                            EnterpriseContextCallback contextCallback = item.Value;

                            if (contextCallback != null)
                            {
                                MethodInfo method = contextCallback.ContextMethod;
                                Object parent = contextCallback.ContextObject;

                                EnterpriseDeviceEventAttribute attribute = contextCallback.ContextAttribute as EnterpriseDeviceEventAttribute;

                                if (attribute != null)
                                {
                                    Delegate handler = null;

                                    object[] maAttributes = contextCallback.ContextAttributeList;

                                    // Strategy and filter attributes are split out of the
                                    // callback's full attribute list by their type.
                                    Attribute[] strategyList = Services.Commons.Utils.GetList(maAttributes,  typeof(EnterpriseStrategyAttribute));
                                    Attribute[] filterList = Services.Commons.Utils.GetList(maAttributes,  typeof(EnterpriseFilterAttribute));


                                    if (attribute.Filter != null)
                                    {
                                        // Passing string[] as T sends the filter through
                                        // RegisterFilter's array branch, which adds each string
                                        // separately.
                                        RegisterFilter<string[]>(d, attribute.Filter);
                                    }

                                    if (parent != null)
                                    {
                                        if (method != null)
                                        {
                                            // throwOnBindFailure is false, so a method whose
                                            // signature does not fit the Action yields null here
                                            // and is reported by the exception below.
                                            handler = Delegate.CreateDelegate(typeof(Action<IEnvelope<IDN>>), parent, method, false);                                            
                                        }
                                    }
                                    else
                                    {
                                        handler = Delegate.CreateDelegate(typeof(Action<IEnvelope<IDN>>), null, method, false);
                                    }

                                    if (handler == null)
                                    {
                                        throw new Exception("Cannot create delegate dynamically for events");
                                    }

                                    // contextType is used only by the single-strategy branch when
                                    // building its filters.
                                    Type contextType = Services.Commons.Utils.GetTargetType(method);

                                    // Two or more strategy attributes use the attribute-driven
                                    // overload, one predicate per strategy with all filters
                                    // flattened. Exactly one uses the name-based overload, with
                                    // filters built by GetFiltersAsFilter from the attributes, the
                                    // method's target type and the event attribute. None falls
                                    // back to the default DNFilter registration with its fixed DN
                                    // event list.
                                    if (strategyList.GetLength(0) > 1)
                                    {
                                        RegisterEvents(d, (Action<IEnvelope<IDN>>)handler, strategyList, filterList);
                                    
                                    }
                                    else if ( strategyList.GetLength(0) == 1 )
                                    {
                                        RegisterEvents(d, (Action<IEnvelope<IDN>>)handler, 
                                            new string[] {((EnterpriseStrategyAttribute)strategyList[0]).Strategy}, 
                                            Services.Commons.Utils.GetFiltersAsFilter(filterList, contextType, attribute));

                                    }
                                    else
                                    {
                                        RegisterEvents(d, (Action<IEnvelope<IDN>>)handler);
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

    }
}

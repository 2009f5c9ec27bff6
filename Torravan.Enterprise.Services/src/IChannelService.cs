using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Core;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// This is an ESDK interface for API to manage the Channel(connection) to OCS.
    /// </summary>
    [EnterpriseServiceAttribute("channelService")]
    public interface IChannelService : IChannelManager,
                                       IStrategyManager<IClientChannel>,
                                       IEventManager<IChannelService, IClientChannel>,
                                       IChannelMonitor<IChannelService>
    {
        /// <summary>
        /// Gets the protocol manager.
        /// </summary>
        /// <value>The protocol manager.</value>
        object ProtocolManager { get;}

        /// <summary>
        /// The file name pattern of the assemblies whose enterprise protocols a new channel is
        /// given ("" gives none).
        /// </summary>
        string Filter { get; set; }
        
        /// <summary>
        /// Binds the device to a channel.
        /// </summary>
        IChannelManager BindDevice(IDevice device,IClientChannel channel);
        /// <summary>
        /// Description: Binds the device to a channel with an extension data structure that carries additional data to the OCS.
        /// </summary>
        /// <param name="extensions">An extension data structure that is a KeyValue collection that allows value types such as int, long, bool, double, decimal, and string, as well as array types of any of the previously defined types.</param>
        IChannelManager BindDevice(IDevice device, IClientChannel channel, KeyValueCollection extensions);
        /// <summary>
        /// Unbinds the device.
        /// </summary>
        IChannelManager UnbindDevice(IDevice device,IClientChannel channel);

    }
}

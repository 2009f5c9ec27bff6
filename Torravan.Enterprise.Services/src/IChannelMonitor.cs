using Torravan.Enterprise.Model.Channel;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Contract for adding and removing channels to watch. Both methods return D so callers can
    /// chain calls on the owning service.
    /// </summary>
    public interface IChannelMonitor<D>
    {
        /// <summary>
        /// Monitors the specified channel.
        /// </summary>
        D AddChannel(IClientChannel channel);
        /// <summary>
        /// Removes the monitor of the channel.
        /// </summary>
        D RemoveChannel(IClientChannel channel);
    }
}

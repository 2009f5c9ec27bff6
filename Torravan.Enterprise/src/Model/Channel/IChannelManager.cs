/*
 * Declares how client channels are created, added, deleted, looked up, connected, disconnected,
 * listed and sent messages through, and extends IStrategyManager<IClientChannel>. Every create,
 * add, delete, connect, disconnect and send method returns IChannelManager, so calls can be
 * chained, while lookups return IClientChannel and listings return arrays.
 */
using System;
using System.ComponentModel;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Protocol;

namespace Torravan.Enterprise.Model.Channel
{
    public interface IChannelManager : IStrategyManager<IClientChannel>
    {
        /// <summary>
        /// The overloads that take ProtocolConfiguration are marked obsolete; the current ones take
        /// a channel name with an IProtocolConfiguration, an IProtocolConfiguration2 or an
        /// IProtocol.
        /// </summary>
        [Obsolete("Since 8.1.4")]
        IChannelManager CreateChannel(ProtocolConfiguration config);

        [Obsolete("Since 8.1.4")]
        IChannelManager CreateChannel(ProtocolConfiguration config, string switchType);

        [Obsolete("Since 8.1.4")]
        IChannelManager CreateChannel(ProtocolConfiguration config, SwitchModelType switchModel);

        [Obsolete("Since 8.1.4")]
        IChannelManager CreateChannel(string name, ProtocolConfiguration config);

        IChannelManager CreateChannel(string name, IProtocolConfiguration protocolConfiguration);

        /// <summary>
        /// A channel kept open on the configuration's endpoints, tried in turn (warm standby).
        /// </summary>
        IChannelManager CreateChannel(string name, IProtocolConfiguration2 protocolConfiguration);

        /// <summary>
        /// EditorBrowsableState.Never hides this overload from IntelliSense, and it is marked for
        /// removal; the plain (name, IProtocol) overload below is not marked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Will be removed in next release")]
        IChannelManager CreateChannel(string name, IProtocol protocol, SwitchModelType switchModel);

        [EditorBrowsable( EditorBrowsableState.Never )]
        [Obsolete("Will be removed in next release")]
        IChannelManager CreateChannel(string name, IProtocol protocol, string switchModel);

        IChannelManager CreateChannel(string name, IProtocol protocol);

        [Obsolete("Since 8.1.4")]
        IChannelManager CreateChannel(string name, ProtocolConfiguration config, string switchModel);

        [Obsolete("Since 8.1.4")]
        IChannelManager CreateChannel(string name, ProtocolConfiguration config, SwitchModelType switchModel);

        /// <summary>
        /// Takes a channel built elsewhere, together with the same ProtocolConfiguration type that
        /// the obsolete creators use.
        /// </summary>
        IChannelManager AddChannel( IClientChannel channel, ProtocolConfiguration config);

        IChannelManager DeleteChannel(string name);
        
        /// <summary>
        /// A channel can be found by Uri, by name string or by an IDevice.
        /// </summary>
        IClientChannel GetChannel( Uri name);

        IClientChannel GetChannel(string channel);

        IClientChannel GetChannel( IDevice device );

        /// <summary>
        /// Connect and Disconnect can target the manager as a whole, one channel object or a
        /// channel name, each optionally with milliseconds; Disconnect has no whole-manager
        /// overload that takes milliseconds.
        /// </summary>
        IChannelManager Connect();

        IChannelManager Connect( int milliseconds );

        IChannelManager Connect(IClientChannel channel);

        IChannelManager Connect(IClientChannel channel, int milliseconds);

        IChannelManager Connect(string channelName);

        IChannelManager Connect(string channelName, int milliseconds);

        IChannelManager Disconnect();

        IChannelManager Disconnect(IClientChannel channel);

        IChannelManager Disconnect(IClientChannel channel, int milliseconds);

        IChannelManager Disconnect(string channelName);

        IChannelManager Disconnect(string channelName, int milliseconds);

        IClientChannel[] ListChannels();

        IClientChannel[] ListChannels<T>( );

        IDevice[] ListDevices(string channelName);

        IChannelManager SendMessage(IClientChannel channel, IMessage msg);
    }
}

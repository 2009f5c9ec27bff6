using System;
using System.Collections;
using System.Collections.Generic;

using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Model.Channel
{
    /// <summary>
    /// A channel offers shallow and deep copies and must be disposed; IsDisposed reports that
    /// state.
    /// </summary>
    public interface IClientChannel : IShallowCopy<IClientChannel>, IDeepCopy<IClientChannel>, IDisposable
    {
        string FQName { get; }
        string Name { get; }
        ChannelState State { get; }
        ChannelModeType Mode { get; }
#pragma warning disable 618
        IProtocol Protocol { get; }
#pragma warning restore 618        
        Uri Endpoint { get; }
        
        event EventHandler Closed;
        event EventHandler Error;
        event EventHandler Opened;
        event EventHandler SwitchedOver;

        /// <summary>
        /// A channel made from endpoints (warm standby) opened on one of them
        /// (<see cref="WSOpenedEventArgs"/>).
        /// </summary>
        event EventHandler ChannelOpened;

        /// <summary>
        /// A channel made from endpoints opened on none of them in a round of tries
        /// (<see cref="WSAllTriedUnsuccessfullyEventArgs"/>); it tries again after the retry delay.
        /// </summary>
        event EventHandler AllEndpointsTriedUnsuccessfully;

        [Obsolete("Since 8.1.4")]
        IMessageReceiver Receiver { get; set; }
        bool IsDisposed { get; }
        IProtocolManager EnterpriseProtocols { get; }
        ICollection<IStrategy> Strategy { get; }
        void Open();
        void OpenStraightWay();
        /// <summary>
        /// Open and Close with an int take a timeout in milliseconds.
        /// </summary>
        void Open(int milliseconds);
        
		void Close();
        void Close(int milliseconds);

        /// <summary>
        /// Moves a channel made from endpoints to the endpoints of the configuration and opens it there.
        /// </summary>
        void DoSwitchover(IProtocolConfiguration2 configuration);

        /// <summary>
        /// Stops keeping the channel open and closes it.
        /// </summary>
        void Stop();
        int Send(IRequest request);
		object GetProtocolRule { get; }
        IRequestManager Requests { get; }
        IServiceSubscriber<IMessage> RawSubscriber {get;}
    }
}

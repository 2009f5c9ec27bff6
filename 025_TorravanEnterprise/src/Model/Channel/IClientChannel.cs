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
        int Send(IRequest request);
		object GetProtocolRule { get; }
        IRequestManager Requests { get; }
        IServiceSubscriber<IMessage> RawSubscriber {get;}
    }
}

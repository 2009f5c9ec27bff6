using System;
using System.Linq;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.ComponentModel;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// This is an ESDK interface for API to manage events. 
    /// A series of DN events are also described in the sub-chapters from the UCS chapter. 
    /// </summary>
    public interface IEventManager<D,T> : IChannelMonitor<D>
    {
        /// <summary>
        /// Description: Registers and IDN event handler.
        /// </summary>
        D RegisterEvents(IClientChannel channel, Action<T> handler);

        /// <summary>
        /// Description: Registers and IDN event handler.
        /// </summary>
        D RegisterEvents(IClientChannel channel, Action<T> handler,
                             string[] strategyList,IFilter[] filterList);

        /// <summary>
        /// Description: Registers and IDN event handler.
        /// </summary>
        D RegisterEvents(IClientChannel channel, Action<T> handler, 
                                IStrategy[] strategyList, IFilter[] filterList);

        /// <summary>
        /// Description: Registers and IDN event handler.
        /// </summary>
        D RegisterEvents(IClientChannel channel, Action<T> handler, 
                         System.Attribute[] strategyList, System.Attribute[] filterList);

        /// <summary>
        /// Description: Unregisters and removes the IDN event handler.
        /// </summary>
        D UnRegisterEvents(IClientChannel channel, Action<T> handler);
    }
}

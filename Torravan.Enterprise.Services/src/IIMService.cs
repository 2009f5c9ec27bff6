using System;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The instant messaging service: IM contexts over the voice interactions of its channels.
    /// </summary>
    [EnterpriseService("IMService")]
    public interface IIMService : IIMDomain, IChannelMonitor<IIMService>, IPersistable<IIMInteraction>
    {
        IIMService RegisterEvents<T>(IIMInteraction context, Action<T> handler);

        IIMService UnRegisterEvents<T>(IIMInteraction context, Action<T> handler);
    }
}

/*
 * Declares the workbin operations of the agent's place. Handlers are registered per channel for
 * workbin envelopes. Workbins are read from configuration, looked up or created by type, name and
 * parameter, and deleted one at a time or all together. Their content is read, searched or watched
 * through notifications, and an interaction can be pulled out of a workbin.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The workbins of the agent's place on the interaction server and their content.
    /// </summary>
    [EnterpriseService("workbinService")]
    public interface IWorkbinService
    {
        IWorkbinService RegisterEvents(IClientChannel channel, Action<IEnvelope<IWorkbin>> handler);
        IWorkbinService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<IWorkbin>> handler);
        /// <summary>
        /// Returns the collection directly, with no envelope.
        /// </summary>
        ICollection<IWorkbin> GetWorkbinsConfiguration(IClientChannel channel, IDevice place, KeyValueCollection extensions);
        /// <summary>
        /// A workbin is identified by place, type, name and parameter together.
        /// </summary>
        IWorkbin GetWorkbin(IDevice place, WorkbinType type, string name, string parameter);
        IWorkbin CreateWorkbin(IDevice place, WorkbinType type, string name, string parameter, string description);
        void DeleteWorkbin(IWorkbin workbin);
        /// <summary>
        /// Takes no arguments, unlike DeleteWorkbin.
        /// </summary>
        void DeleteWorkbins();
        /// <summary>
        /// The timeout defaults to Timeout.Infinite, so the call waits without limit.
        /// </summary>
        IEnvelope<IWorkbin> GetWorkbinContent(IClientChannel channel, IDevice place, IWorkbin workbin, KeyValueCollection reasons, KeyValueCollection extensions, int timeout = Timeout.Infinite);
        /// <summary>
        /// The search takes a condition and an order. maxResult defaults to 0 when not given.
        /// </summary>
        IEnvelope<IWorkbin> SearchWorkbinContent(IClientChannel channel, IDevice place, IWorkbin workbin, KeyValueCollection reasons, KeyValueCollection extensions,
            string condition, string order, int maxResult = 0);
        IEnvelope<IWorkbin> RegisterNotifications(IClientChannel channel, IDevice place, IWorkbin workbin);
        /// <summary>
        /// Pulls the interaction by id out of the given workbin, on the channel and for the place.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> Pull(IClientChannel channel, IDevice place, IWorkbin workbin, string interactionId, KeyValueCollection reasons,
            KeyValueCollection extensions, string correlatorData);
    }
}

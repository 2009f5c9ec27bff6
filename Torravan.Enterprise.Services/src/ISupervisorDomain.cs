/*
 * Defines supervisor monitoring. A service starts and stops monitoring of a target device by a
 * supervisor device over a client channel, and domain queries tell whether an interaction,
 * identity or device is monitored. A serializable info record is what the event envelopes and the
 * results carry. ISupervisorService joins event management, channel monitoring and the domain, and
 * keys its typed filters by an ISupervisorInfo context.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;
using System.Runtime.Serialization;

namespace Torravan.Enterprise.Services
{
    public enum SupervisorModeType
    {
        Single,
        All,
    }

    public enum SupervisorObjectType
    {
        Agent,
        Device,
        Interaction
    }

    /// <summary>
    /// Unknown is declared first, so it is the default zero value of any field of this type before
    /// a state is set.
    /// </summary>
    public enum SupervisorStateType 
    { 
        Unknown,
        On,
        Off
    }

    [EnterpriseService("supervisorService")]
    public interface ISupervisorService:
        IEventManager<ISupervisorService, Model.Envelope.IEnvelope<ISupervisorInfo>>,
        IChannelMonitor<ISupervisorService>, 
        ISupervisorDomain
    {
        ISupervisorService RegisterFilter<T>(ISupervisorInfo context, T filter);
        ISupervisorService UnRegisterFilter<T>(ISupervisorInfo context, T filter);

        IEnumerable<T> ListFilter<T>(ISupervisorInfo context);

        // The supervisor's DN monitors the calls of the target (its next call or all of them,
        // as the mode says) until stopped; each waits for the telephony server's answer.
        Model.Envelope.IEnvelope<ISupervisorInfo> StartMonitoring(Model.Channel.IClientChannel channel, IDevice supervisor, IDevice target, SupervisorModeType mode,
            Platform.Commons.Collections.KeyValueCollection reasons, Platform.Commons.Collections.KeyValueCollection extensions);
        /// <summary>
        /// Unlike StartMonitoring it takes no mode; reasons and extensions are passed as key-value
        /// collections in both.
        /// </summary>
        Model.Envelope.IEnvelope<ISupervisorInfo> StopMonitoring(Model.Channel.IClientChannel channel, IDevice supervisor, IDevice target,
            Platform.Commons.Collections.KeyValueCollection reasons, Platform.Commons.Collections.KeyValueCollection extensions);
    }

    public interface ISupervisorDomain : IStrategyManager<ISupervisorInfo>
    {
        bool IsMonitored(IInteraction interaction);
        bool IsMonitored(IIdentity identity);
        bool IsMonitored(IDevice device);
    }

    /// <summary>
    /// ISerializable makes implementers write their fields in GetObjectData, and deserialization
    /// needs a matching constructor taking SerializationInfo and StreamingContext.
    /// </summary>
    public interface ISupervisorInfo : ISerializable
    {
        SupervisorObjectType MonitorObject { get; }
        SupervisorStateType MonitorState { get; }

        string Id { get; }

        Model.Protocol.MediaType Media { get; }
    }
}

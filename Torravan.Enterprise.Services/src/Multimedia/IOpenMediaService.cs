/*
 * Declares the open media operations of places on the interaction server. A channel is first added
 * with the places it serves; ChannelOf later finds the channel of a place. Calls on interactions
 * return the server's answer as envelopes, and attached data is read, set, removed and saved per
 * interaction. A supervisor registers its place, starts or stops reporting on other places, may
 * intrude on their interactions, and registers handlers for monitored interactions and monitored
 * info. The IEventManager base carries event subscription for interactions.
 */
using System;
using System.Threading;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The open media service: the interactions the interaction server offers to places.
    /// </summary>
    [EnterpriseService("openmediaService")]
    public interface IOpenMediaService : IEventManager<IOpenMediaService, IEnvelope<IInteraction>>
    {
        /// <summary>
        /// All interactions known for the place, as an array.
        /// </summary>
        IOpenMediaInteraction[] GetInteractions(IDevice place);

        /// <summary>
        /// The interaction of that id (none or one).
        /// </summary>
        IOpenMediaInteraction[] GetInteractions(string interactionId);

        /// <summary>
        /// Takes any number of places for the one channel, and returns the service so calls can be
        /// chained.
        /// </summary>
        IOpenMediaService AddChannel(IClientChannel channel, params IDevice[] places);
        /// <summary>
        /// Gives the channel a place was added with through AddChannel.
        /// </summary>
        IClientChannel ChannelOf(IDevice place);

        // The requests wait up to the timeout (milliseconds, -1: no limit) for the server's answer;
        // null when none came. An error answer has a Failed context and the error code as state.
        IEnvelope<IOpenMediaInteraction> AcceptInteraction(IOpenMediaInteraction interaction, KeyValueCollection extension, int timeout, string correlatorData = null);
        /// <summary>
        /// Unlike the calls below, DeclineInteraction has no default timeout and no correlator
        /// data.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> DeclineInteraction(IOpenMediaInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions, int timeout);
        /// <summary>
        /// With the defaults, LeaveInteraction and StopProcessing wait without limit and pass no
        /// correlator data.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> LeaveInteraction(IOpenMediaInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions, int timeout = Timeout.Infinite, string correlatorData = null);
        IEnvelope<IOpenMediaInteraction> StopProcessing(IOpenMediaInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions, int timeout = Timeout.Infinite, string correlatorData = null);
        /// <summary>
        /// Places the interaction in the named queue, with reasons and extensions.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> PlaceInQueue(IOpenMediaInteraction interaction, string queue, KeyValueCollection reasons, KeyValueCollection extensions, int timeout = Timeout.Infinite, string correlatorData = null);
        /// <summary>
        /// Transfer and conference name a destination. A conference also sets the joining party's
        /// visibility.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> TransferAgent(IOpenMediaInteraction interaction, string destination, KeyValueCollection reasons, KeyValueCollection extensions, int timeout, string correlatorData);
        IEnvelope<IOpenMediaInteraction> ConferenceAgent(IOpenMediaInteraction interaction, string destination, Visibility visibility, KeyValueCollection extensions, int timeout);
        /// <summary>
        /// Pull fetches an interaction by id for a place on a channel and blocks for up to the
        /// timeout.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> Pull(IClientChannel channel, IDevice place, string interactionId, KeyValueCollection reasons, KeyValueCollection extensions, int timeout, string correlatorData);
        /// <summary>
        /// BeginPull and EndPull follow the .NET asynchronous pattern. The callback and state go to
        /// BeginPull. Each IAsyncResult it returns must be passed to EndPull to obtain the
        /// envelope.
        /// </summary>
        IAsyncResult BeginPull(IClientChannel channel, IDevice place, string interactionId, KeyValueCollection reasons, KeyValueCollection extensions, int timeout, AsyncCallback callback, object state, string correlatorData);
        IEnvelope<IOpenMediaInteraction> EndPull(IAsyncResult result);
        /// <summary>
        /// The timeout defaults to Timeout.Infinite, so the call waits without limit.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> GetInteractionProperties(IClientChannel channel, IDevice place, string interactionId, KeyValueCollection extensions, int timeout = Timeout.Infinite);
        /// <summary>
        /// Returns the attached data itself, not an envelope.
        /// </summary>
        KeyValueCollection GetAttachedData(IOpenMediaInteraction interaction);
        /// <summary>
        /// SetAttachedData takes either a whole collection or a single key and value.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> SetAttachedData(IOpenMediaInteraction interaction, KeyValueCollection data, int timeout = Timeout.Infinite, string correlatorData = null);
        IEnvelope<IOpenMediaInteraction> SetAttachedData(IOpenMediaInteraction interaction, string key, object value, int timeout = Timeout.Infinite);
        /// <summary>
        /// Removing, saving and deleting take only the interaction, with no timeout parameter.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> RemoveAttachedData(IOpenMediaInteraction interaction, string key);
        IEnvelope<IOpenMediaInteraction> SaveAttachedData(IOpenMediaInteraction interaction);
        IEnvelope<IOpenMediaInteraction> DeleteInteraction(IOpenMediaInteraction interaction);
        /// <summary>
        /// Creates an interaction for a place, given its id, media type, direction, subtype, parent
        /// and queue. It carries message, action and user data plus extensions.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> MakeInteraction(IClientChannel channel, IDevice place, string interactionId, string mediaType, MediaDirectionType direction, string subtype,
            string parentInteractionId, string queue, KeyValueCollection messageParameters, KeyValueCollection actionsParameters, KeyValueCollection userData, KeyValueCollection extensions,
            int timeout, string correlatorData);

        // A supervisor: registered on the server for its place, it has the server report the
        // interactions and agent states of the places it monitors, and may intrude on them.
        IEnvelope<IInteraction> RegisterClientAsSupervisor(IClientChannel channel, IDevice place, KeyValueCollection extensions);
        /// <summary>
        /// Takes the same channel and place as the registration above.
        /// </summary>
        IEnvelope<IInteraction> UnregisterClientAsSupervisor(IClientChannel channel, IDevice place, KeyValueCollection extensions);
        /// <summary>
        /// reportedPlace is the monitored place, while place is the supervisor's own.
        /// </summary>
        IEnvelope<IInteraction> StartPlaceReporting(IClientChannel channel, IDevice place, IDevice reportedPlace, KeyValueCollection extensions, string correlatorData);
        IEnvelope<IInteraction> StopPlaceReporting(IClientChannel channel, IDevice place, IDevice reportedPlace, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// Intrudes by interaction id with the chosen visibility.
        /// </summary>
        IEnvelope<IOpenMediaInteraction> IntrudeInteraction(IClientChannel channel, IDevice place, string interactionId, Visibility visibility, KeyValueCollection extensions, int timeout);
        /// <summary>
        /// The two RegisterEvents overloads differ only in the handler's payload: monitored
        /// interactions or monitored info.
        /// </summary>
        IOpenMediaService RegisterEvents(IClientChannel channel, Action<IEnvelope<IMonitoredInteraction>> handler);
        IOpenMediaService RegisterEvents(IClientChannel channel, Action<IEnvelope<IMonitoredInfo>> handler);
    }
}

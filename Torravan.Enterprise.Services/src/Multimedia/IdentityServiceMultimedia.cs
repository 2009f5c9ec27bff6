/*
 * Adds multimedia login, logout, do not disturb, ready, not ready and reason changes to the
 * identity service as extension methods. Every call goes through Ask, which sends the request on
 * the channel and wraps the answer. Only on a successful answer does Ask write the agent's channel
 * state and per-media attributes under "Media:" plus the device name, then publish one update per
 * media device. The media are the group of the agent's place, found by Place. Ready, not ready and
 * reason changes use the channel stored on the media device itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The agent on an interaction server channel: login on its place with the place's media,
    /// ready / not ready for a media, do not disturb, logout. An answer that is no error sets the
    /// agent's state on the channel (IAgent.State(channel)).
    /// </summary>
    public static class IdentityServiceMultimedia
    {
        /// <summary>
        /// Source name stamped on every request and published envelope.
        /// </summary>
        private const string kSource = "identityService";

        /// <summary>The agent's place: its device that holds media.</summary>
        internal static IDevice Place(IAgent agent)
        {
            // Prefers the first device whose group holds any media, otherwise takes the first
            // device at all. Returns null when the agent has no devices.
            return agent.Devices.Values.FirstOrDefault(d => d.Group.Count > 0) ?? agent.Devices.Values.FirstOrDefault();
        }

        /// <summary>
        /// Sends the request; once the server took it, the agent has the state on the channel
        /// and the value under the key on each of the media.
        /// </summary>
        private static IEnvelope<IAgent> Ask(IAgent agent, IClientChannel channel, IMessage request, AgentStateType state, int timeout, string correlatorData,
            IEnumerable<IDevice> media, string key, string value)
        {
            // When no answer comes within the timeout, the envelope below is null and the agent is
            // left untouched.
            var answer = MultimediaRequest.Ask(channel, request, timeout, correlatorData, kSource);
            var envelope = MultimediaRequest.Envelope<IAgent>(agent, answer, kSource);
            // A nonzero state is an error code, so the agent's attributes change only on success.
            if (envelope == null || envelope.Header.State != 0) return envelope;
            // Unknown means the channel state is left as is. The DND and reason-change calls use
            // this, since they do not change the agent's state.
            if (state != AgentStateType.Unknown) agent.Attributes[channel.Name].SetElement("State", state.ToString());
            foreach (var device in media) agent.Attributes["Media:" + device.Name].SetElement(key, value);
            // Publishing comes only after every media's attribute is set, so each update already
            // sees all media in their new state.
            foreach (var device in media) Publish(agent, envelope, device);
            return envelope;
        }

        /// <summary>The agent's subscribers are told of its new state on the media (the envelope resolves the media's device).</summary>
        internal static void Publish<T>(IAgent agent, IEnvelope<T> answer, IDevice media)
        {
            // An agent that cannot publish is skipped silently.
            var publisher = agent as IPublishable<IEnvelope<IAgent>>;
            if (publisher == null) return;
            var context = answer.Header.CurrentContext;
            // Reuses the answer's message and raw request but marks the context Updated with
            // reason ObjectState. The caller's correlator data is kept, and the envelope is tied
            // to the one media device.
            publisher.Publish(new DeviceEnvelope<IAgent>(agent, new Header(new PayLoadContext(context.msg, context.RawRequest, ContextStateType.Updated, ReasonTypes.ObjectState),
                kSource, null, answer.Header.CorrelatorData), media));
        }

        /// <summary>
        /// Returns an empty array when the agent has no place, so Ask then sets and publishes
        /// nothing.
        /// </summary>
        private static IEnumerable<IDevice> Media(IAgent agent)
        {
            var place = Place(agent);
            return place != null ? place.Group.Values.ToArray() : new IDevice[0];
        }

        public static IEnvelope<IAgent> LoginMultimedia(this IIdentityService service, IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions,
            bool dndOn, string correlatorData)
        {
            var place = Place(agent);
            // Each media of the place is listed by name with the value 0 for the login request.
            var media = new KeyValueCollection();
            if (place != null) foreach (var device in place.Group.Values) media.Add(device.Name, 0);
            var devicePlace = place as Core.Device.Device;
            // The tenant comes from the concrete device type. Any other place type sends tenant 0.
            var tenant = devicePlace != null ? devicePlace.TenantID : 0;
            // media.Count > 0 only when a place was found, so place.Group is read only then. With
            // no place, the place name is null and no media are updated.
            var answer = Ask(agent, channel, RequestAgentLogin.Create(0, extensions, tenant, place != null ? place.Name : null, agent.Name, dndOn, media, OpenMediaService.Reason(reasons)),
                AgentStateType.LoggedOn, Timeout.Infinite, correlatorData, media.Count > 0 ? place.Group.Values.ToArray() : new IDevice[0], "State", AgentStateType.LoginSucceeded.ToString());
            // The place is marked logged on for this channel only after the server accepted the
            // login.
            if (answer != null && answer.Header.State == 0 && place != null) place.Attributes[channel.Name].SetElement("LoggedOn", "true");
            return answer;
        }

        public static IEnvelope<IAgent> LogoutMultimedia(this IIdentityService service, IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            var place = Place(agent);
            // The place is marked logged off before the request is sent, so it stays marked even
            // if the logout fails or gets no answer.
            if (place != null) place.Attributes[channel.Name].SetElement("LoggedOn", "false");
            return Ask(agent, channel, RequestAgentLogout.Create(0, extensions, OpenMediaService.Reason(reasons)), AgentStateType.LoggedOff, Timeout.Infinite, null,
                Media(agent), "State", AgentStateType.LogoutEnded.ToString());
        }

        public static IEnvelope<IAgent> SetDNDOnMultimedia(this IIdentityService service, IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // DND changes only the DndState of each media, not the agent's channel state.
            return Ask(agent, channel, RequestDoNotDisturbOn.Create(0, extensions, OpenMediaService.Reason(reasons)), AgentStateType.Unknown, Timeout.Infinite, null,
                Media(agent), "DndState", "On");
        }

        public static IEnvelope<IAgent> SetDNDOffMultimedia(this IIdentityService service, IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return Ask(agent, channel, RequestDoNotDisturbOff.Create(0, extensions, OpenMediaService.Reason(reasons)), AgentStateType.Unknown, Timeout.Infinite, null,
                Media(agent), "DndState", "Off");
        }

        /// <summary>Ready for the media the device names, on the channel of the agent's place.</summary>
        public static IEnvelope<IAgent> ReadyMultimedia(this IIdentityService service, IAgent agent, IDevice device, KeyValueCollection reasons, KeyValueCollection extensions,
            int timeout, string correlatorData)
        {
            // The request cancels not-ready for this one media. On success, the channel state
            // becomes Ready and the media state Available. A null channel from Channel is passed
            // on as is.
            return Ask(agent, Channel(device), RequestCancelNotReadyForMedia.Create(0, extensions, device.Name, OpenMediaService.Reason(reasons)), AgentStateType.Ready, timeout, correlatorData,
                new[] { device }, "State", AgentStateType.Available.ToString());
        }

        public static IEnvelope<IAgent> NotReadyMultimedia(this IIdentityService service, IAgent agent, IDevice device, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            var answer = Ask(agent, Channel(device), RequestNotReadyForMedia.Create(0, extensions, device.Name, OpenMediaService.Reason(reasons)), AgentStateType.NotReady, Timeout.Infinite, null,
                new[] { device }, "State", AgentStateType.NotReady.ToString());
            // The reason is stored only after a successful answer. It is null when no reason name
            // can be found.
            if (answer != null && answer.Header.State == 0) agent.Attributes["Media:" + device.Name].SetElement("Reason", ReasonName(reasons));
            return answer;
        }

        public static IEnvelope<IAgent> ChangeMediaStateReason(this IIdentityService service, IAgent agent, IDevice device, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Only the media's Reason attribute changes, to the name ReasonName picks.
            return Ask(agent, Channel(device), RequestChangeMediaStateReason.Create(0, extensions, device.Name, OpenMediaService.Reason(reasons)), AgentStateType.Unknown, Timeout.Infinite, null,
                new[] { device }, "Reason", ReasonName(reasons));
        }

        private static string ReasonName(KeyValueCollection reasons)
        {
            // ReasonSystemName wins when it is a string. Otherwise ReasonDescription is used, and
            // null results when neither is a string or reasons is null. For example,
            // {ReasonSystemName: "Break"} gives "Break", while {ReasonSystemName: 5,
            // ReasonDescription: "Lunch"} gives "Lunch".
            return reasons == null ? null : reasons["ReasonSystemName"] as string ?? reasons["ReasonDescription"] as string;
        }

        /// <summary>The channel a media device was added on (DeviceServiceMultimedia.AddDeviceMultimedia).</summary>
        private static IClientChannel Channel(IDevice device)
        {
            // Null when the device has no such element or it is not a channel.
            return device.Attributes["Multimedia"].GetElementAsObject("Channel") as IClientChannel;
        }
    }
}

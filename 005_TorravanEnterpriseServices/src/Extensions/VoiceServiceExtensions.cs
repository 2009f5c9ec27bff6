using System;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Exceptions.Protocol;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Extensions
{
    /// <summary>
    /// Call control through the voice service: each request goes out on the channel's device
    /// protocol and the call ends with the interaction envelope its answer gives (null when none
    /// comes within a minute).
    /// </summary>
    public static class VoiceService
    {
        private const int Timeout = 60000;

        public static IEnvelope<IInteraction> MakeCall(this IVoiceService service, IAgent agent, IClientChannel channel, string destination, MakeCallType makeCallType,
            string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData)
        {
            return Call(service, channel, "MakeCall", correlatorData, agent, destination, makeCallType, location, userData, reasons, extensions);
        }

        public static IEnvelope<IInteraction> ReleaseCall(this IVoiceService service, IInteraction interaction, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            if (interaction == null) throw new ArgumentNullException("interaction");
            return Call(service, interaction.ActiveChannel, "ReleaseCall", null, interaction, reasons, extensions);
        }

        private static IEnvelope<IInteraction> Call(IVoiceService service, IClientChannel channel, string name, string correlatorData, params object[] parameters)
        {
            if (channel == null) throw new ArgumentNullException("channel");
            var protocol = channel.EnterpriseProtocols["device"];
            var request = protocol != null ? protocol.GetProtocolRequest(name) : null;
            if (request == null) throw new ProtocolException("No device protocol for " + name + " on channel " + channel.Name);
            var proxy = new Proxy<IInteraction>(Timeout);
            service.RegisterEvents(channel, proxy.OnNewEnvelope);
            try
            {
                var result = proxy.BeginInvoke(null, list => request.With(list).To(channel, correlatorData), null, null, correlatorData, parameters);
                return proxy.EndInvoke(result) as IEnvelope<IInteraction>;
            }
            finally
            {
                service.UnRegisterEvents(channel, proxy.OnNewEnvelope);
            }
        }
    }
}

/*
 * Extension methods that let an identity service drive agent state changes directly. Each one
 * wraps the service in a new AgentService and forwards its arguments, adding the fixed timeout and
 * a null final argument. The methods keep no state of their own, so calls are independent of each
 * other and of their order.
 */
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Extensions
{
    /// <summary>
    /// The agent requests through the identity service: each goes out through an AgentService over
    /// it and ends with the agent envelope its answer gives (null when none comes within a minute).
    /// </summary>
    public static class AgentServiceExtensions
    {
        /// <summary>
        /// Shared by every method here, so all of them wait the same length of time.
        /// </summary>
        private const int Timeout = 60000;

        /// <summary>
        /// A new AgentService per call means nothing held in an instance carries over from one
        /// login to the next; the queue, work mode, password, reasons and extensions pass through
        /// unchanged.
        /// </summary>
        public static IEnvelope<IAgent> Login(this IIdentityService service, IAgent agent, IClientChannel channel, string queue, WorkMode workMode, string password,
            KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return new AgentService(service).Login(agent, channel, queue, workMode, password, reasons, extensions, Timeout, null);
        }

        /// <summary>
        /// Same shape as Login, without a work mode.
        /// </summary>
        public static IEnvelope<IAgent> Logout(this IIdentityService service, IAgent agent, IClientChannel channel, string queue, string password,
            KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return new AgentService(service).Logout(agent, channel, queue, password, reasons, extensions, Timeout, null);
        }

        /// <summary>
        /// Ready and NotReady differ only in the AgentService method they call.
        /// </summary>
        public static IEnvelope<IAgent> Ready(this IIdentityService service, IAgent agent, IClientChannel channel, string queue, WorkMode workMode,
            KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return new AgentService(service).Ready(agent, channel, queue, workMode, reasons, extensions, Timeout, null);
        }

        public static IEnvelope<IAgent> NotReady(this IIdentityService service, IAgent agent, IClientChannel channel, string queue, WorkMode workMode,
            KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return new AgentService(service).NotReady(agent, channel, queue, workMode, reasons, extensions, Timeout, null);
        }

        /// <summary>
        /// The do-not-disturb pair takes no queue or work mode, only reasons and extensions.
        /// </summary>
        public static IEnvelope<IAgent> SetDNDOn(this IIdentityService service, IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return new AgentService(service).SetDNDOn(agent, channel, reasons, extensions, Timeout, null);
        }

        public static IEnvelope<IAgent> SetDNDOff(this IIdentityService service, IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return new AgentService(service).SetDNDOff(agent, channel, reasons, extensions, Timeout, null);
        }

        /// <summary>
        /// number and forwardMode go to AgentService unchanged; CallForwardCancel below sends the
        /// mode without a number.
        /// </summary>
        public static IEnvelope<IAgent> CallForwardSet(this IIdentityService service, IAgent agent, IClientChannel channel, string number, ForwardModeType forwardMode,
            KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return new AgentService(service).CallForwardSet(agent, channel, number, forwardMode, reasons, extensions, Timeout, null);
        }

        public static IEnvelope<IAgent> CallForwardCancel(this IIdentityService service, IAgent agent, IClientChannel channel, ForwardModeType forwardMode,
            KeyValueCollection reasons, KeyValueCollection extensions)
        {
            return new AgentService(service).CallForwardCancel(agent, channel, forwardMode, reasons, extensions, Timeout, null);
        }
    }
}

/*
 * Holds configuration key names: one switches presence evaluation, three name the queue,
 * interaction-queue and routing-point metrics sections; PresenceOptions reads these same keys.
 */
namespace Torravan.Desktop.Modules.Core.SDK.Presence
{
	public abstract class OptionName
	{
		public const string PresenceEvaluatePresence = "presence.evaluate-presence";
		public const string QueuePresenceMetrics = "teamcommunicator.queue-presence-metrics";
		public const string InteractionQueuePresenceMetrics = "teamcommunicator.interaction-queue-presence-metrics";
		public const string RoutingPointPresenceMetrics = "teamcommunicator.routing-point-presence-metrics";
	}
}

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;

namespace Torravan.Desktop.Modules.Core.SDK.Presence
{
	/// <summary>
	/// Singleton Options for Presence Settings
	/// </summary>
	public class PresenceOptions : Options
	{
		/// <summary>
		/// Gets the Singleton of the Options
		/// </summary>
		/// <value>The default.</value>
		public static PresenceOptions Default { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PresenceOptions"/> class.
		/// </summary>
		/// <param name="configManager">The configuration manager.</param>
		private PresenceOptions(IConfigManager configManager) : base(configManager) { }

		/// <summary>Creates the instance.</summary>
		/// <param name="theConfigManager">The config manager.</param>
		public static void CreateInstance(IConfigManager theConfigManager)
		{
			// Replaces any earlier instance; Default stays null until this runs, so every reader
			// of Default must come after it.
			Default = new PresenceOptions(theConfigManager);
		}

		/// <summary>
		/// Gets boolean value of whether or not a presence should be evaluated.
		/// </summary>
		public bool EvaluatePresence
		{
			// Presence is evaluated unless the option is set to false; a missing key counts as
			// true.
			get { return configManager.GetValueAsBoolean("presence.evaluate-presence", true); }
		}
		/// <summary>
		/// Gets statistic-name value of a queue presence
		/// </summary>
		public string queuePresenceStatisticName
		{
			// The same bare key serves all three object kinds, so queue, interaction queue and
			// routing point get the same value here; per-kind values are read through
			// PresenceSection.
			get { return configManager.GetValueAsString("statistic-name", ""); }
		}
		/// <summary>
		/// Gets statistic-text value of a queue presence
		/// </summary>
		/// <value>The queue presence statistic text.</value>
		public string queuePresenceStatisticText
		{
			get { return configManager.GetValueAsString("statistic-text", ""); }
		}
		/// <summary>
		/// Gets warning-level value of a queue presence
		/// </summary>
		/// <value>The queue presence statistic warning level.</value>
		public double queuePresenceStatisticWarningLevel
		{
			// Read as an int and widened to double, so a fractional warning level is not kept
			// here, while the error level below is read as a double.
			get { return configManager.GetValueAsInt("warning-level", 5); }
		}
		/// <summary>
		/// Gets error-level of a queue presence
		/// </summary>
		/// <value>The queue presence statistic error level.</value>
		public double queuePresenceStatisticErrorLevel
		{
			// Default 10 sits above the warning default of 5, so an unset pair keeps warning below
			// error.
			get { return configManager.GetValueAsDouble("error-level", 10); }
		}
		/// <summary>
		/// Gets statistic-name of interaction queue
		/// </summary>
		/// <value>The interaction queue presence name of the statistic.</value>
		public string interactionQueuePresenceStatisticName
		{
			// Same key as the queue statistic name, so the two always match.
			get { return configManager.GetValueAsString("statistic-name", ""); }
		}
		/// <summary>
		/// Gets statistic-text of interaction queue
		/// </summary>
		/// <value>The interaction queue presence statistic text.</value>
		public string interactionQueuePresenceStatisticText
		{
			get { return configManager.GetValueAsString("statistic-text", ""); }
		}
		/// <summary>
		/// Gets warning-level of interaction queue
		/// </summary>
		/// <value>The interaction queue presence warning level.</value>
		public double interactionQueuePresenceWarningLevel
		{
			// Int read widened to double, as for the queue warning level.
			get { return configManager.GetValueAsInt("warning-level", 5); }
		}
		/// <summary>
		/// Gets error-level of interaction queue
		/// </summary>
		/// <value>The interaction queue presence error level.</value>
		public double interactionQueuePresenceErrorLevel
		{
			// Default 10 keeps the error threshold above the default warning of 5.
			get { return configManager.GetValueAsDouble("error-level", 10); }
		}
		/// <summary>
		/// Gets statistic-name of routing point
		/// </summary>
		/// <value>The routing point presence name of the statistic.</value>
		public string routingPointPresenceStatisticName
		{
			// Same key as the queue and interaction queue statistic names.
			get { return configManager.GetValueAsString("statistic-name", ""); }
		}
		/// <summary>
		/// Gets statistic-text of routing point
		/// </summary>
		/// <value>The routing point presence statistic text.</value>
		public string routingPointPresenceStatisticText
		{
			get { return configManager.GetValueAsString("statistic-text", ""); }
		}
		/// <summary>
		/// Gets warning-level of routing point
		/// </summary>
		/// <value>The routing point presence statistic warning level.</value>
		public double routingPointPresenceStatisticWarningLevel
		{
			// Int read widened to double, as for the other warning levels.
			get { return configManager.GetValueAsInt("warning-level", 5); }
		}
		/// <summary>
		/// Gets error-level of routing point
		/// </summary>
		/// <value>The routing point presence statistic error level.</value>
		public double routingPointPresenceStatisticErrorLevel
		{
			get { return configManager.GetValueAsDouble("error-level", 10); }
		}

		/// <summary>
		/// Gets the queue presence metrics section name, "queue-presence" by default
		/// </summary>
		/// <value>The queue presence metrics.</value>
		public string QueuePresenceMetrics
		{
			// The value names a configuration section to load, not a statistic; the key matches
			// OptionName.QueuePresenceMetrics.
			get { return configManager.GetValueAsString("teamcommunicator.queue-presence-metrics", "queue-presence"); }
		}
		/// <summary>
		/// Gets the interaction queue presence metrics section name, "interaction-queue-presence" by default
		/// </summary>
		/// <value>The interaction queue presence metrics.</value>
		public string InteractionQueuePresenceMetrics
		{
			// Key matches OptionName.InteractionQueuePresenceMetrics.
			get { return configManager.GetValueAsString("teamcommunicator.interaction-queue-presence-metrics", "interaction-queue-presence"); }
		}
		/// <summary>
		/// Gets the routing point presence metrics section name, "routing-point-presence" by default
		/// </summary>
		/// <value>The routing point presence metrics.</value>
		public string RoutingPointPresenceMetrics
		{
			// Key matches OptionName.RoutingPointPresenceMetrics.
			get { return configManager.GetValueAsString("teamcommunicator.routing-point-presence-metrics", "routing-point-presence"); }
		}
	}
}

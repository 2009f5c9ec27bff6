using System;

using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging.Internal.Targets
{
	/// <summary>
	/// Represents trace target inside the logger.
	/// </summary>
	internal sealed class TraceTarget : BaseTarget
	{
		/// <summary>
		/// Creates new instance of <see cref="TraceTarget"/>.
		/// </summary>
		/// <param name="level">Specifies verbosity level of the target.</param>
		public TraceTarget(VerboseLevel level)
			: base(level, new Formatter(TimeFormat.Time, MessageHeaderFormat.Short))
		{}	

		/// <summary>
		/// Gets name of the target.
		/// </summary>
		protected override string TargetName
		{
			get { return "Trace target"; }
		}

		/// <summary>
		/// Prepares target to work.
		/// </summary>
		protected override void DoActivate()
		{
			// No external setup is needed, so activation only enables the target.
			this.IsEnabled = true;
		}

		/// <summary>
		/// Performs real writing to log target.
		/// </summary>
		/// <param name="entry">Log message entry.</param>
		protected override void DoWrite(LogEntry entry)
		{
			// Null entries are not filtered out here; they are passed to the formatter as they
			// are. Empty results are still written as blank trace lines.
			string message = this.Formatter.Format(entry);
			System.Diagnostics.Trace.WriteLine(message);
		}

		/// <summary>
		/// Applies configuration to the target. Target should be deactivated first.
		/// </summary>
		/// <param name="configuration">Configuration to apply.</param>
		protected override void DoApplyConfiguration(ILogConfiguration configuration)
		{
			if (null == configuration)
				throw new ArgumentNullException("configuration");

			base.DoApplyConfiguration(configuration);
			// The configured level is used as is, without the Trace floor the system log target
			// applies.
			this.Verbose = configuration.Targets.Trace.Verbose;
			this.Filter = configuration.Targets.Trace.Filter;
			this.Formatter.MessageHeaderFormat = configuration.Targets.Trace.MessageHeaderFormat;
			// The delimiter changes only when the configuration implements ITargetConfigurationEx.
			if (configuration.Targets.Trace is ITargetConfigurationEx)
				this.Formatter.MessageHeaderDelimiter = (configuration.Targets.Trace as ITargetConfigurationEx).MessageHeaderDelimiter;

			// Settings are applied before stopping, so a disabled target still holds the new
			// configuration.
			if (!configuration.Targets.Trace.IsEnabled)
				this.Stop();
		}

		/// <summary>
		/// Deactivates the target.
		/// </summary>
		protected override void DoStop()
		{
			this.IsEnabled = false;
		}
	}
}

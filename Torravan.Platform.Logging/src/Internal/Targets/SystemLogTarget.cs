using System;
using System.Diagnostics;

using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Management.Protocols.MessageServer;

namespace Torravan.Platform.Logging.Internal.Targets
{
	/// <summary>
	/// Represents the target that allows to send log messages to the system event log.
	/// </summary>
	internal sealed class SystemLogTarget : BaseTarget
	{
		private const string logName = "Application";
		
		private const string machineName = ".";

		/// <summary>
		/// Longer formatted messages are truncated to this many characters in DoWrite rather than
		/// rejected.
		/// </summary>
		private const int maxMessageLengthAllowed = 32000; // 32K

		/// <summary>
		/// Creates new instance of <see cref="SystemLogTarget"/>.
		/// </summary>
		/// <param name="level">Specifies verbosity level of the target.</param>
		/// <param name="applicationName">Specifies progamm's name.</param>
		public SystemLogTarget(VerboseLevel level, string applicationName)
			: base(level, new Formatter(TimeFormat.Time, MessageHeaderFormat.Short))
		{
			if (string.IsNullOrEmpty(applicationName))
				throw new ArgumentNullException("applicationName");

			this.ApplicationName = applicationName;
		}

		/// <summary>
		/// Gets name of the event log.
		/// </summary>
		public static string LogName
		{
			get { return logName; }
		}

		/// <summary>
		/// Gets or Sets application name.
		/// </summary>
		public string ApplicationName { get; set; }
		
		/// <summary>
		/// Gets name of the target.
		/// </summary>
		protected override string TargetName
		{
			get { return "System Log Target"; }
		}

		/// <summary>
		/// Prepares target to work.
		/// </summary>
		protected override void DoActivate()
		{
			try
			{
				// An event source can belong to only one log. A source registered under another
				// log is deleted and re-created under Application. Registration needs rights that
				// the process may lack. Any failure is wrapped in LoggerException and leaves
				// IsEnabled unchanged.
				bool exists = EventLog.SourceExists(ApplicationName);
				string logNameFromSource = null;
				if (exists)
					logNameFromSource = EventLog.LogNameFromSourceName(ApplicationName, machineName);
				if (exists && logNameFromSource != LogName)
				{
					EventLog.DeleteEventSource(ApplicationName, machineName);
					CreateEventSource(ApplicationName, LogName, machineName);
				}
				else if (!exists)
					CreateEventSource(ApplicationName, LogName, machineName);

				// Set only after the source is known to map to Application.
				this.IsEnabled = true;
			}
			catch (Exception ex)
			{
				throw new LoggerException("Error activating system log target ", ex);
			}
		}
		 
		/// <summary>
		/// Applies configuration to the target. Target should be deactivated first.
		/// </summary>
		/// <param name="configuration">Configuration to apply.</param>
		protected override void DoApplyConfiguration(ILogConfiguration configuration)
		{
			if (null == configuration)
				throw new ArgumentNullException("configuration");

			this.ApplicationName = configuration.ApplicationName ?? string.Empty;
			base.DoApplyConfiguration(configuration);
			// Configured levels below Trace are raised to Trace, so this target never runs below
			// Trace.
			this.Verbose = (configuration.Targets.System.Verbose < VerboseLevel.Trace) ? VerboseLevel.Trace : configuration.Targets.System.Verbose;
			this.Filter = configuration.Targets.System.Filter;
			this.Formatter.MessageHeaderFormat = configuration.Targets.System.MessageHeaderFormat;
			// The delimiter is applied only when the configuration also implements
			// ITargetConfigurationEx. Otherwise the formatter keeps its current delimiter.
			if (configuration.Targets.System is ITargetConfigurationEx)
				this.Formatter.MessageHeaderDelimiter = (configuration.Targets.System as ITargetConfigurationEx).MessageHeaderDelimiter;

			// All settings are applied first, even for a disabled target. The target is then
			// stopped.
			if (!configuration.Targets.System.IsEnabled)
				this.Stop();
		}

		private static void CreateEventSource(string source, string argLogName, string argMachineName)
		{
			// Create an EventSourceCreationData object associating the event source with the server's system log

			EventSourceCreationData sourceData = new EventSourceCreationData(source, argLogName);
			// "." means the local machine.
			sourceData.MachineName = argMachineName;

			// Use the EventSourceCreationData object to create the event source.

			EventLog.CreateEventSource(sourceData);
		}

		/// <summary>
		/// Performs writing log message to the target.
		/// </summary>
		/// <param name="entry">Log message entry.</param>
		protected override void DoWrite(LogEntry entry)
		{
			// A null entry is ignored without writing anything.
			if (null == entry)
				return;

			string message = this.Formatter.Format(entry);
			// Formatting runs outside this try, so formatter exceptions are not wrapped in
			// LoggerException.
			try
			{
				// An empty formatted message writes nothing to the event log.
				if (string.IsNullOrEmpty(message))
					return;

				if (message.Length > maxMessageLengthAllowed)
					message = message.Substring(0, maxMessageLengthAllowed);

				EventLogEntryType type = GetEntryType(entry.Level);
				EventLog.WriteEntry(this.ApplicationName, message, type);
			}
			catch (Exception ex)
			{
				throw new LoggerException("Error writing message [" + entry + "] to system log ", ex);
			}
		}

		/// <summary>
		/// Alarm and Standard become Error, and Interaction becomes Warning. Every other level,
		/// including ones added later, becomes Information.
		/// </summary>
		private static EventLogEntryType GetEntryType(LogLevel level)
		{
			switch (level)
			{
				case LogLevel.Alarm:
				case LogLevel.Standard:
					return EventLogEntryType.Error;
				case LogLevel.Interaction:
					return EventLogEntryType.Warning;
				default:
					return EventLogEntryType.Information;
			}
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

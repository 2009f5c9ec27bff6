namespace Torravan.Platform.Logging.Configuration
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;

	using Torravan.Platform.Logging.Internal;

	/// <summary>
	/// Container for logging targets configuration.
	/// </summary>
	public sealed class TargetsConfiguration : ITargetsConfiguration
	{
		/// <summary>
		/// Collection of file logging targets configurations.
		/// </summary>
		public ICollection<IFileConfiguration> Files { get { return this.fileOutputCfgs; } }

		/// <summary>
		/// Configuration of the console output target.
		/// </summary>
		public ITargetConfiguration Console
		{
			// The returned instance is the one owned by this container. Callers change its
			// settings in place and cannot replace it.
			get
			{
				return this.console;
			}
		}

		/// <summary>
		/// Configuration of the system log target.
		/// </summary>
		public ITargetConfiguration System
		{
			get
			{
				return this.systemEventsLog;
			}
		}

		/// <summary>
		/// Configuration of the network output target.
		/// </summary>
		public INetworkTargetConfiguration Network
		{
			get
			{
				return this.network;
			}
		}

		/// <summary>
		/// Configuration of the trace log output target.
		/// </summary>
		public ITargetConfiguration Trace
		{
			get
			{
				return this.trace;
			}
		}

		/// <summary>
		/// Information about the configuration.
		/// </summary>
		/// <returns>A string with information presented in a human-readable form.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat(CultureInfo.InvariantCulture, "TargetsConfiguartion: [Console:{0}]{1}", this.console, Environment.NewLine);
			sb.AppendFormat(CultureInfo.InvariantCulture, "\t [System: {0}]{1}", this.systemEventsLog, Environment.NewLine);
			sb.AppendFormat(CultureInfo.InvariantCulture, "\t [Network: {0}]{1}", this.network, Environment.NewLine);
			sb.AppendFormat(CultureInfo.InvariantCulture, "\t [Trace: {0}]{1}", this.trace, Environment.NewLine);
			sb.AppendFormat(CultureInfo.InvariantCulture, "Files: count = {0}{1}", this.fileOutputCfgs.Count, Environment.NewLine);

			foreach (var item in this.fileOutputCfgs)
			{
				sb.AppendLine(item.ToString());
			}

			return sb.ToString();
		}

		#region Private members

		/// <summary>
		/// Every target starts disabled with no verbosity. Parsing enables only the outputs that
		/// are listed.
		/// </summary>
		private readonly TargetConfiguration console = new TargetConfiguration(false, VerboseLevel.None, string.Empty, MessageHeaderFormat.Short);
		private readonly TargetConfiguration systemEventsLog = new TargetConfiguration(false, VerboseLevel.None, string.Empty, MessageHeaderFormat.Short);
		private readonly NetworkTargetConfiguration network = new NetworkTargetConfiguration(false, VerboseLevel.None, string.Empty);
		private readonly TargetConfiguration trace = new TargetConfiguration(false, VerboseLevel.None, string.Empty, MessageHeaderFormat.Short);

		/// <summary>
		/// The list is exposed directly through Files, so callers add and clear entries on this
		/// same instance.
		/// </summary>
		private readonly List<IFileConfiguration> fileOutputCfgs = new List<IFileConfiguration>();

		#endregion
	}
}

/*
 * Read-only container for the full set of output targets: console, system log, network, trace and
 * a list of file targets. The constructor validates the source and wraps each target in its
 * matching read-only view. Each non-null file configuration is wrapped in a
 * FileConfigurationReadOnly. The file list is exposed as a ReadOnlyCollection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging.Internal.Configuration
{
	internal class TargetsConfigurationReadOnly : ITargetsConfiguration
	{
		private readonly TargetConfigurationReadOnly console;
		private readonly TargetConfigurationReadOnly systemEventsLog;
		private readonly NetworkTargetConfigurationReadOnly network;
		private readonly TargetConfigurationReadOnly trace;
		private readonly ReadOnlyCollection<IFileConfiguration> fileOutputCfgs;

		public TargetsConfigurationReadOnly(ITargetsConfiguration sourceConfig)
		{
			if (sourceConfig == null)
			{
				throw new ArgumentNullException("sourceConfig");
			}
			// Console, System, Network and Files must be non-null, or a LoggerException names the
			// missing one. Trace is not checked here; a null Trace reaches the
			// TargetConfigurationReadOnly constructor, which throws ArgumentNullException.
			if (sourceConfig.Console == null)
			{
				throw new LoggerException("Error in passed configuration: Console target configuration is null");
			}
			if (sourceConfig.System == null)
			{
				throw new LoggerException("Error in passed configuration: System log target configuration is null");
			}
			if (sourceConfig.Network == null)
			{
				throw new LoggerException("Error in passed configuration: Network target configuration is null");
			}
			if (sourceConfig.Files == null)
			{
				throw new LoggerException("Error in passed configuration: Files target configuration is null");
			}

			console = new TargetConfigurationReadOnly(sourceConfig.Console);
			systemEventsLog = new TargetConfigurationReadOnly(sourceConfig.System);
			network = new NetworkTargetConfigurationReadOnly(sourceConfig.Network);
			trace = new TargetConfigurationReadOnly(sourceConfig.Trace);
			fileOutputCfgs = DuplicateFilesConfig(sourceConfig.Files);
		}

		/// <summary>
		/// Null entries are dropped rather than rejected, so the result can be shorter than the
		/// source; for example, [f1, null, f2] yields two views.
		/// </summary>
		private static ReadOnlyCollection<IFileConfiguration> DuplicateFilesConfig(IEnumerable<IFileConfiguration> fileConfigurations)
		{
			var res = new List<IFileConfiguration>();
			foreach (IFileConfiguration source in fileConfigurations)
			{
				if (source != null)
				{
					res.Add(new FileConfigurationReadOnly(source));
				}
			}

			// calling ctor of ReadOnlyCollection<>(IList<>) that means that we are passing our own local list of records
			// so it's safe to pass an internal list object of into it
			return res.AsReadOnly(); 
		}

		#region ITargetsConfiguration Members

		/// <summary>
		/// Through ICollection, Add, Remove and Clear on this ReadOnlyCollection throw
		/// NotSupportedException.
		/// </summary>
		public ICollection<IFileConfiguration> Files
		{
			get { return fileOutputCfgs; }
		}

		public ITargetConfiguration Console
		{
			get { return console; }
		}

		public ITargetConfiguration System
		{
			get { return systemEventsLog; }
		}

		public INetworkTargetConfiguration Network
		{
			get { return network; }
		}

		public ITargetConfiguration Trace
		{
			get { return trace; }
		}

		#endregion

		/// <summary>
		/// Writes each fixed target on its own line, then the file count, then one block per file.
		/// </summary>
		public override string ToString()
		{
			var res = new StringBuilder();
			res.AppendFormat(CultureInfo.InvariantCulture, "TargetsConfiguartion: [Console:{0}]{1}", console, Environment.NewLine)
				.AppendFormat(CultureInfo.InvariantCulture, "\t [System: {0}]{1}", systemEventsLog, Environment.NewLine)
				.AppendFormat(CultureInfo.InvariantCulture, "\t [Network: {0}]{1}", network, Environment.NewLine)
				.AppendFormat(CultureInfo.InvariantCulture, "\t [Trace: {0}]{1}", trace, Environment.NewLine);
			res.AppendFormat(CultureInfo.InvariantCulture, "Files: count = {0}{1}", fileOutputCfgs.Count, Environment.NewLine);
			foreach (var fileConfiguration in fileOutputCfgs)
			{
				res.AppendLine(fileConfiguration.ToString());
			}

			return res.ToString();
		}
	}
}

/*
 * Immutable snapshot of a whole logging configuration. The constructor reads each scalar setting
 * from the source once into readonly fields and wraps the targets in a
 * TargetsConfigurationReadOnly. When the source also implements ILogConfigurationExt, it takes the
 * level-reassignment settings as well. The reassignment map is copied both when taken and when
 * handed out publicly, so neither the source nor outside callers can change the stored map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Management.Protocols.MessageServer;

namespace Torravan.Platform.Logging.Internal.Configuration
{
	internal class LogConfigurationReadOnly: ILogConfiguration, ILogConfigurationExt
	{
		#region Main properties

		private readonly string applicationName;
		private readonly string applicationHost;
		private readonly int applicationType;
		private readonly int applicationId;
		private readonly TimeUsage timeUsage;
		private readonly VerboseLevel verbose;
		private readonly string messageFile;
		private readonly TargetsConfigurationReadOnly targets;

		#endregion

		public LogConfigurationReadOnly(ILogConfiguration sourceConfig)
		{
			// A null source throws ArgumentNullException. A source with null Targets throws
			// LoggerException before TargetsConfigurationReadOnly is built from it.
			if (sourceConfig == null)
			{
				throw new ArgumentNullException("sourceConfig");
			}
			if (sourceConfig.Targets == null)
			{
				throw new LoggerException("Error in passed configuration: Targets can not be null");
			}

			applicationName = sourceConfig.ApplicationName;
			applicationHost = sourceConfig.ApplicationHost;
			applicationType = sourceConfig.ApplicationType;
            applicationId = sourceConfig.ApplicationId;
			timeUsage = sourceConfig.TimeUsage;
			verbose = sourceConfig.Verbose;
			messageFile = sourceConfig.MessageFile;
			targets = new TargetsConfigurationReadOnly(sourceConfig.Targets);

			// Both extension settings stay null when the source lacks ILogConfigurationExt. The
			// map is copied, so later edits to the source's dictionary do not reach this snapshot.
			var ext = sourceConfig as ILogConfigurationExt;
			if (ext != null)
			{
				_levelsReassignmentDisabled = ext.LevelsReassignmentDisabled;
				_levelsReassignment = ext.LevelsReassignment;
				if (_levelsReassignment != null)
				    _levelsReassignment = new Dictionary<int, LogLevel>(_levelsReassignment);
			}
		}

		#region ILogConfiguration Members
	
		public string ApplicationName
		{
			get { return applicationName; }
		}

		public string ApplicationHost
		{
			get { return applicationHost; }
		}

		public int ApplicationType
		{
			get { return applicationType; }
		}

	    public int ApplicationId
	    {
	        get { return applicationId; }
	    }

		public TimeUsage TimeUsage
		{
			get { return timeUsage; }
		}

		public VerboseLevel Verbose
		{
			get { return verbose; }
		}

		public string MessageFile
		{
			get { return messageFile; }
		}

		public ITargetsConfiguration Targets
		{
			get { return targets; }
		}

		#endregion

		#region Implementation of ILogConfigurationExt

		/// <summary>
		/// Null means the source did not specify the flag.
		/// </summary>
		private readonly bool? _levelsReassignmentDisabled;
		private readonly Dictionary<int, LogLevel> _levelsReassignment;

		public bool? LevelsReassignmentDisabled
		{
			get { return _levelsReassignmentDisabled; }
		}

		/// <summary>
		/// Returns read-only dictionary of "from->to" value
		/// </summary>
		public Dictionary<int, LogLevel> LevelsReassignment
		{
			// Returns a fresh copy on each call, so editing the result leaves this object
			// unchanged. Returns null when no map was given.
			get
			{
				if (_levelsReassignment != null)
					return new Dictionary<int, LogLevel>(_levelsReassignment);

				return null;
			}
		}

		/// <summary>
		/// Hands out the stored dictionary itself, without copying, to code inside the assembly;
		/// such callers must not modify it.
		/// </summary>
		internal Dictionary<int, LogLevel> LevelsReassignmentInternal
		{
			get { return _levelsReassignment; }
		}

		#endregion // Implementation of ILogConfigurationExt

		#region some Stuff

		/// <summary>
		/// The reassignment flag and map lines appear only when those values are set. Each map
		/// entry is written as key-&gt;level, so a map with the single key 5 prints as
		/// "[LevelsReassignment: 5-&gt;" followed by that level and "]".
		/// </summary>
		public override string ToString()
		{
			var builder = new StringBuilder();
			builder.AppendFormat( CultureInfo.InvariantCulture, 
				"LogConfiguration: [ApplicationName {0}] [ApplicationHost {1}] [ApplicationType {2}] [ApplicationId {3} ]",
				ApplicationName, ApplicationHost, ApplicationType, ApplicationId).AppendLine();
			builder.AppendFormat( CultureInfo.InvariantCulture, "[TimeUsage {0}] [Verbose {1}] [MessageFile {2}]",
				TimeUsage, Verbose, MessageFile ?? "<NULL>").AppendLine();
			if (LevelsReassignmentDisabled != null)
				builder.Append("[LevelsReassignmentDisabled ").Append(LevelsReassignmentDisabled.Value).AppendLine("]");
			if (_levelsReassignment != null)
			{
				builder.Append("[LevelsReassignment:");
				foreach (KeyValuePair<int, LogLevel> pair in _levelsReassignment)
				{
					builder.Append(' ').Append(pair.Key.ToString(CultureInfo.InvariantCulture)).Append("->").Append(pair.Value);
				}
				builder.AppendLine("]");
			}

			builder.Append("Targets:").AppendLine().AppendLine(Targets.ToString());

			return builder.ToString();
		}

		#endregion // some Stuff
	}
}

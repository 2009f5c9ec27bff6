using static Torravan.Platform.Logging.Internal.OptionsDescriptions;
using Torravan.Platform.Management.Protocols.MessageServer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Torravan.Platform.Logging.Configuration
{
    /// <summary>
	/// Contains the logger application configuration.
	/// </summary>
	public sealed class LogConfiguration : ILogConfiguration, ILogConfigurationExt
    {
        /// <summary>
        /// Created once and never replaced, so Targets always returns this same instance.
        /// </summary>
        private readonly TargetsConfiguration targets = new TargetsConfiguration();

        /// <summary>
        /// Default Initialisation values.
        /// </summary>
        public LogConfiguration()
        {
            ApplicationName = ApplicationNameDefault.DefaultValue;
            ApplicationHost = ApplicationHostDefault.DefaultValue;
            ApplicationType = ApplicationTypeDefault.DefaultValue;
            ApplicationId = ApplicationtIdDefault.DefaultValue;
            TimeUsage = TimeConvertOption.DefaultValue;
            Verbose = LoggerVerboseOption.DefaultValue;
            MessageFile = LmsFileName.DefaultValue;
            // Null means neither reassignment option was given, which is distinct from an explicit
            // false or an empty dictionary.
            LevelsReassignmentDisabled = null;
            LevelsReassignment = null;
        }

        #region Properties

        /// <summary>
        /// Gets the application name.
        /// </summary>
        /// <value>The application name.</value>
        public string ApplicationName { get; set; }

        /// <summary>
        /// Gets the application host.
        /// </summary>
        /// <value>The application host.</value>
        public string ApplicationHost { get; set; }

        /// <summary>
        /// Gets the type of the application.
        /// </summary>
        /// <value>The type of the application.</value>
        public int ApplicationType { get; set; }

        /// <summary>
        /// Gets the application id.
        /// </summary>
        /// <value>The application id.</value>
        public int ApplicationId { get; set; }

        /// <summary>
        /// Gets the time usage.
        /// </summary>
        /// <value>The time usage.</value>
        public TimeUsage TimeUsage { get; set; }

        /// <summary>
        /// Gets the verbose level.
        /// </summary>
        /// <value>The verbose.</value>
        public VerboseLevel Verbose { get; set; }

        /// <summary>
        /// Gets the name of the message file.
        /// </summary>
        /// <value>The name of the message file.</value>
        public string MessageFile { get; set; }

        /// <summary>
        /// Gets a value indicating whether reassignment is disabled.
        /// </summary>
        public bool? LevelsReassignmentDisabled { get; set; }

        /// <summary>
        /// Gets a value indicating levels reassignment rules.
        /// </summary>
        public Dictionary<int, LogLevel> LevelsReassignment { get; set; }

        /// <summary>
        /// Gets the log targets configuration.
        /// </summary>
        /// <value>The targets.</value>
        public ITargetsConfiguration Targets
        {
            get { return targets; }
        }

#endregion Properties 

#region Public methods 


		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat(CultureInfo.InvariantCulture,
				"LogConfiguration: [ApplicationName {0}] [ApplicationHost {1}] [ApplicationType {2}] [ApplicationId {3} ]",
				this.ApplicationName, this.ApplicationHost, this.ApplicationType, this.ApplicationId).AppendLine();
			sb.AppendFormat(CultureInfo.InvariantCulture,
				"[TimeUsage {0}] [Verbose {1}] [MessageFile {2}]",
				this.TimeUsage,
				this.Verbose, this.MessageFile ?? "<NULL>").AppendLine();
			// The nullable flag is printed only when it has been set, so an unset value leaves no
			// line in the output.
			if (LevelsReassignmentDisabled != null)
			{
				sb.Append("[LevelsReassignmentDisabled ").Append(this.LevelsReassignmentDisabled.Value).AppendLine("]");
			}

			// Each rule prints as " key->level", e.g. " 3->Error", in the dictionary's enumeration
			// order.
			if (LevelsReassignment!=null)
			{
				sb.Append("[LevelsReassignment:");
				foreach (KeyValuePair<int, LogLevel> e in LevelsReassignment)
				{
					sb.Append(' ').Append(e.Key.ToString(CultureInfo.InvariantCulture)).Append("->").Append(e.Value);
				}
				sb.AppendLine("]");
			}
			// The targets' own text is appended last, after a "Targets:" line.
			sb.Append("Targets:").AppendLine().AppendLine(this.Targets.ToString());
			return sb.ToString();
        }
        #endregion methods 


    }
}

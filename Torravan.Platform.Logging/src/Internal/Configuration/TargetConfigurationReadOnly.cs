/*
 * Read-only wrapper for the settings shared by every output target, and the base of the file and
 * network views. The constructor builds a private TargetConfiguration from the source's enabled
 * flag, verbosity, filter and header format. Setters throw NotSupportedException, and IsReadOnly
 * always reports true.
 */
using System;
using System.Globalization;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging.Internal.Configuration
{
	internal class TargetConfigurationReadOnly : ITargetConfiguration, ITargetConfigurationEx
	{
		private readonly TargetConfiguration config;

		public TargetConfigurationReadOnly(ITargetConfiguration configuration)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}

			// The delimiter starts at the option's default and is replaced only when the source
			// implements ITargetConfigurationEx.
			this.config = new TargetConfiguration(configuration.IsEnabled, configuration.Verbose, configuration.Filter,
				configuration.MessageHeaderFormat, OptionsDescriptions.MessageHeaderDelimiterOption.DefaultValue);

			var ext = configuration as ITargetConfigurationEx;
			if (ext != null)
			{
				config.MessageHeaderDelimiter = ext.MessageHeaderDelimiter;
			}
		}

		public bool IsEnabled
		{
			get { return config.IsEnabled; }
			set { throw new NotSupportedException(); }
		}

		public VerboseLevel Verbose
		{
			get { return config.Verbose; }
			set { throw new NotSupportedException(); }
		}

		public bool IsReadOnly
		{
			get { return true; }
		}

		public MessageHeaderFormat MessageHeaderFormat
		{
			get { return config.MessageHeaderFormat; }
			set { throw new NotSupportedException(); }
		}

		public string MessageHeaderDelimiter
		{
			get { return config.MessageHeaderDelimiter; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Lists only the common fields; the file and network views override this with their own
		/// text.
		/// </summary>
		public override string ToString()
		{
			return string.Format( CultureInfo.InvariantCulture, 
				"TargetConfiguration: [IsEnabled = {0}] [Verbose = {1}] [IsReadOnly = {2}] [Filter = {3}]",
				IsEnabled, Verbose, IsReadOnly, Filter);
		}

		public string Filter
		{
			get { return config.Filter; }
			set { throw new NotSupportedException(); }
		}
	}
}

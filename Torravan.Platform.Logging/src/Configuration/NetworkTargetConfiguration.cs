namespace Torravan.Platform.Logging.Configuration
{
	using System;
	using System.Globalization;
	using System.Text;

	using Torravan.Platform.Logging.Internal;

	/// <summary>
	/// Configuration of the network log target.
	/// </summary>
	public sealed class NetworkTargetConfiguration : TargetConfiguration, INetworkTargetConfiguration
	{
		/// <summary>
		/// Creates an instance of the configuration.
		/// </summary>
		/// <param name="isEnabled">Indicates whether the target is enabled.</param>
		/// <param name="verbose">Provides information about filtration by logging levels.</param>
		/// <param name="filter">Message filter.</param>
		public NetworkTargetConfiguration(bool isEnabled, VerboseLevel verbose, string filter)
			: this(
			isEnabled,
			verbose,
			OptionsDescriptions.NetworkBuffering.DefaultValue,
			OptionsDescriptions.NetworkBufferMinimalCapacity.DefaultValue,
			OptionsDescriptions.NetworkSpoolFileName.DefaultValue,
			OptionsDescriptions.NetworkExpireTerm.DefaultValue,
			filter,
			OptionsDescriptions.MessageHeaderFormatOption.DefaultValue)
		{
		}

		/// <summary>
		/// Creates an instance of the configuration.
		/// </summary>
		/// <param name="isEnabled">Indicates whether the target is enabled.</param>
		/// <param name="verbose">Provides information about filtration by logging levels.</param>
		/// <param name="buffering">Provides information about messages buffering.</param>
		/// <param name="bufferCapacity">Capacity of the messages buffer.</param>
		/// <param name="spoolFile">name of a file for writing buffered messages (if any)</param>
		/// <param name="expire">Expiration term.</param>
		/// <param name="filter">Message filter.</param>
		/// <param name="fmt">Format of the message header.</param>
		public NetworkTargetConfiguration(
			bool isEnabled,
			VerboseLevel verbose,
			Buffering buffering,
			int bufferCapacity,
			string spoolFile,
			TimeSpan expire,
			string filter,
			MessageHeaderFormat fmt) :
				this(isEnabled, verbose, buffering, bufferCapacity, spoolFile, expire, filter, fmt, OptionsDescriptions.MessageHeaderDelimiterOption.DefaultValue)
		{
		}


		/// <summary>
		/// Creates an instance of the configuration.
		/// </summary>
		/// <param name="isEnabled">Indicates whether the target is enabled.</param>
		/// <param name="verbose">Provides information about filtration by logging levels.</param>
		/// <param name="buffering">Provides information about messages buffering.</param>
		/// <param name="bufferCapacity">Capacity of the messages buffer.</param>
		/// <param name="spoolFile">name of a file for writing buffered messages (if any)</param>
		/// <param name="expire">Expiration term.</param>
		/// <param name="filter">Message filter.</param>
		/// <param name="fmt">Format of the message header.</param>
		/// <param name="delimiter">Delimiter of the message header.</param>
		public NetworkTargetConfiguration(
			bool isEnabled,
			VerboseLevel verbose,
			Buffering buffering,
			int bufferCapacity,
			string spoolFile,
			TimeSpan expire,
			string filter,
			MessageHeaderFormat fmt,
			string delimiter)
			: base(isEnabled, verbose, filter, fmt, delimiter)
		{
			// Only the values are stored here. Capacity, spool file and expire term are not
			// checked against each other or for range.
			this.Buffering = buffering;
			this.InMemoryBufferCapacity = bufferCapacity;
			this.SpoolFile = spoolFile;
			this.Expire = expire;
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="configuration">The configuration to copy from.</param>
		internal NetworkTargetConfiguration(INetworkTargetConfiguration configuration) 
			: this(
			configuration.IsEnabled,
			configuration.Verbose,
			configuration.Buffering,
			configuration.InMemoryBufferCapacity,
			configuration.SpoolFile,
			configuration.Expire,
			configuration.Filter,
			configuration.MessageHeaderFormat,
			configuration is ITargetConfigurationEx ? ((ITargetConfigurationEx)configuration).MessageHeaderDelimiter : OptionsDescriptions.MessageHeaderDelimiterOption.DefaultValue)
		{
		}

		#region INetworkConfiguration Members

		/// <summary>
		/// Provides information about messages buffering.
		/// </summary>
		public Buffering Buffering { get; set; }

		/// <summary>
		/// Capacity of a buffer for messages sent from a client to a Message Server while connection is lost.
		/// </summary>
		public int InMemoryBufferCapacity { get; set; }

		/// <summary>
		/// Full name of a file for writing buffered messages (if any).
		/// </summary>
		public string SpoolFile { get; set; }

		/// <summary>
		/// Setting for message file expiration.
		/// </summary>
		public TimeSpan Expire { get; set; }
		#endregion


		/// <summary>
		/// Information about the configuration.
		/// </summary>
		/// <returns>A string with information presented in a human-readable form.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Only the fields shown are printed. Header format and delimiter are left out of this
			// text.
			sb.AppendFormat(CultureInfo.InvariantCulture, "NetworkTargetConfiguration: [IsEnabled = {0}] [Verbose = {1}] [IsReadOnly = {2}] [Filter = {3}] {4}", this.IsEnabled, this.Verbose, this.IsReadOnly, this.Filter, Environment.NewLine);
			sb.AppendFormat(CultureInfo.InvariantCulture, "[Buffering: {0}] [In-Memory-Buffer capacity: {1}] [Spooling file {2}] [Expire term {3}]{4}", this.Buffering, this.InMemoryBufferCapacity, this.SpoolFile, this.Expire, Environment.NewLine);

			return sb.ToString();
		}
	}
}

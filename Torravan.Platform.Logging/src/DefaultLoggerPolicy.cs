using Torravan.Platform.Management.Protocols.MessageServer;

namespace Torravan.Platform.Logging
{
	/// <summary>
	///     Represents the default implementation of the ILoggerPolicy interface.
	/// </summary>
	public sealed class DefaultLoggerPolicy : ILoggerPolicy
	{
		#region private fields

		/// <summary>
		/// Set only in the constructor and readonly, so one instance gives the same answers for its
		/// whole lifetime.
		/// </summary>
		private readonly int defaultEntryId;
		private readonly LogCategory defaultCategory;
		private readonly LogLevel defaultLevel;
		private readonly bool overwriteNetworkProtocolProperties;

		#endregion private fields

		#region constructors

		/// <summary>
		///     Initializes a new instance of the <see cref="DefaultLoggerPolicy" /> class with predefined parameters.
		/// </summary>
		public DefaultLoggerPolicy() : this(LogLevel.Info, LogCategory.Default, 9900, true)
		{
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="DefaultLoggerPolicy" /> class.
		/// </summary>
		/// <param name="level">Setting to specify log level.</param>
		/// <param name="category">Setting to specify the category to use for log filter.</param>
		/// <param name="entryId">Setting to specify the entry Id.</param>
		/// <param name="overwriteNetworkProtocolProperties">Whether to overwrite network protocol properties.</param>
		public DefaultLoggerPolicy(LogLevel level, LogCategory category, int entryId, bool overwriteNetworkProtocolProperties)
		{
			defaultLevel = level;
			this.overwriteNetworkProtocolProperties = overwriteNetworkProtocolProperties;
			defaultCategory = category;
			defaultEntryId = entryId;
		}

		#endregion constructors

		#region ILoggerPolicy implementation

		/// <summary>
		///     Retrieve the Entry ID given the vector in which a certain logging entry was invoked.
		///     <param name="level">The log level currently being used.</param>
		///     <param name="message">The log message.</param>
		/// </summary>
		/// <returns>The Entry Id corresponding to the log message.</returns>
		public int GetEntryId(LogLevel level, string message)
		{
			// Neither the level nor the message is read: every entry gets this id, which is 9900
			// with the parameterless constructor.
			return defaultEntryId;
		}

		/// <summary>
		///     Retrieve the log category.
		///     <param name="message">The log message.</param>
		/// </summary>
		/// <returns>The log category as defined in LogCategory.</returns>
		public LogCategory GetCategory(string message)
		{
			// The message is not inspected, so all messages share one category; filtering by
			// category sees a single value.
			return defaultCategory;
		}

		/// <summary>
		///     Retrieve the log level.
		///     <param name="message">The log message.</param>
		/// </summary>
		/// <returns>The log level corresponding to the log message.</returns>
		public LogLevel GetLevel(string message)
		{
			// Always the configured level, whatever the message says; Info with the parameterless
			// constructor.
			return defaultLevel;
		}

		/// <summary>
		///     Wether to overwrite network protocol properties(correlationId, EntryId..).
		/// </summary>
		public bool OverwriteNetworkProtocolProperties
		{
			// True with the parameterless constructor.
			get { return overwriteNetworkProtocolProperties; }
		}

		#endregion ILoggerPolicy implementation
	}
}

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Torravan.Platform.Management.Protocols.MessageServer;

namespace Torravan.Platform.Logging
{
	/// <summary>
	/// Represents message that is composed for writing to the log.
	/// </summary>
	public sealed class LogEntry
	{
		/// <summary>
		/// Never null; every constructor substitutes an empty array.
		/// </summary>
		private readonly object[] args;

		/// <summary>
		/// Creates new instance of <see cref="LogEntry"/>.
		/// </summary>
		/// <param name="id">Message id.</param>
		/// <param name="args">Argumentts to compose the message.</param>
		internal LogEntry(int id, params object[] args)
			: this(id, string.Empty, DateTime.Now, default(LogLevel), default(LogCategory), args)
		{}

		/// <summary>
		/// Creates new instance of <see cref="LogEntry"/>.
		/// </summary>
		/// <param name="id">Message id.</param>
		/// <param name="message">Message to log.</param>
		/// <param name="time">Message generation time.</param>
		/// <param name="level">Log level of the message.</param>
		/// <param name="category">Log category of the message.</param>
		/// <param name="args">Argumentts to compose the message.</param>
		public LogEntry(int id, string message, DateTime time, LogLevel level, LogCategory category, params object[] args)
			: this(id, message, time, level, category, null, args)
		{ }

		/// <summary>
		/// Creates new instance of <see cref="LogEntry"/>.
		/// </summary>
		/// <param name="id">Message id.</param>
		/// <param name="message">Message to log.</param>
		/// <param name="time">Message generation time.</param>
		/// <param name="level">Log level of the message.</param>
		/// <param name="category">Log category of the message.</param>
		/// <param name="attributes">Used to collect all LMS attributes.</param>
		/// <param name="args">Argumentts to compose the message.</param>
		public LogEntry(int id, string message, DateTime time, LogLevel level, LogCategory category, AttributeList attributes, params object[] args)
		{
			this.Id = id;
			this.Message = message;
			this.Time = time;
			this.Level = level;
			this.Category = category;
			this.Attributes = attributes;
			// An explicit null passed for params becomes an empty array.
			this.args = args ?? new object[0];
		}

		/// <summary>
		/// Entries built from plain text get Id -1, the current local time, and default level and
		/// category.
		/// </summary>
		internal LogEntry(string message)
			: this(-1, message, DateTime.Now, default(LogLevel), default(LogCategory), new object[0])
		{ }

		/// <summary>
		/// Gets message's Id.
		/// </summary>
		public int Id { get; internal set; }

		/// <summary>
		/// Gets name of log source.
		/// </summary>
		public string SourceName { get; internal set; }

		/// <summary>
		/// Gets message text.
		/// </summary>
		public string Message { get; internal set; }

		/// <summary>
		/// Gets message generation time.
		/// </summary>
		public DateTime Time { get; internal set; }

		/// <summary>
		/// Gets message log level.
		/// </summary>
		public LogLevel Level { get; internal set; }

		/// <summary>
		/// Gets message log category.
		/// </summary>
		public LogCategory Category { get; internal set; }

		/// <summary>
		/// Used to collect all LMS attributes.
		/// </summary>
		public AttributeList Attributes { get; set; }

		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal object[] Args
		{
			get { return args; }
		}

		/// <summary>
		/// The args array is cloned, but its elements, Attributes and the other references are
		/// shared with the source entry. No other constructor sets SourceName, so it stays null
		/// there.
		/// </summary>
		internal LogEntry(LogEntry entry)
		{
			this.Id = entry.Id;
			this.SourceName = entry.SourceName;
			this.Level = entry.Level;
			this.Message = entry.Message;
			this.Time = entry.Time;
			this.Category = entry.Category;
			this.Attributes = entry.Attributes;
			if (null == entry.args)
			{
				this.args = new object[0];
				return;
			}

			this.args = (object[]) entry.args.Clone();
		}

		/// <summary>
		/// Returns string representation of the current <see cref="LogEntry"/> instance.
		/// </summary>
		/// <returns>String representation of the current <see cref="LogEntry"/> instance.</returns>
		public override string ToString()
		{
			// Id is zero-padded to at least five digits, and Message prints last even though it is
			// argument {1}. For example, Id 42, Level Alarm and message "x" give "00042 [Alarm]
			// x", and Id -1 gives "-00001".
			return string.Format(CultureInfo.InvariantCulture, "{0:D5} [{2}] {1}", Id, Message ?? string.Empty, Level);
		}

		internal string ToStringExtended()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("LogEntry ").AppendFormat(CultureInfo.InvariantCulture, "Id = [{0}] Message = [{1}] Level = [{2}] Category = [{3}] ", Id, Message, Level, Category);
			// An entry with no args gets a fixed marker instead of a count.
			if (null == this.args || this.args.Length == 0)
			{
				sb.Append("Args - empty");
				return sb.ToString();
			}

			sb.AppendFormat(CultureInfo.InvariantCulture, "Args[{0}]: ", this.args.Length);
			for (int i = 0; i < this.args.Length; i++)
			{
				// Each argument is bracketed, so a null argument appears as "[]".
				sb.AppendFormat(CultureInfo.InvariantCulture, "[{0}] ", this.args[i]);
			}

			return sb.ToString();
		}
	}
}

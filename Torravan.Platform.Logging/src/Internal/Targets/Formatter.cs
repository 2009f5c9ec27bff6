/*
 * Turns a LogEntry into one text line made of a header followed by the message, with the header
 * layout chosen by MessageHeaderFormat. Construction fixes the time format, header format and
 * delimiter. ApplyConfiguration later fills in the application name, type and host, which only the
 * Full header uses. Format builds the header through GetFormattedHeader, which renders the time
 * via Helpers and the level via GetLevelRepresent. It then joins the header to the message with
 * the separator that matches the format. All formatting uses the invariant culture, so numbers do
 * not vary with locale.
 */
using System;
using System.Globalization;

using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Management.Protocols.MessageServer;

namespace Torravan.Platform.Logging.Internal.Targets
{
    internal sealed class Formatter
    {
        #region private fields and properties

        /// <summary>
        /// Fixed text placed before the application type and the entry id in the Full header.
        /// </summary>
        private const string gctiPrefix = "GCTI";

        private string ApplicationName { get; set; }

        private int ApplicationType { get; set; }

        private string ApplicationHost { get; set; }

        internal TimeFormat TimeFormat { get; set; }

        /// <summary>
        /// This can change after construction: the network target sets it and the delimiter when
        /// configuration is applied, and the next Format call uses the new values.
        /// </summary>
        internal MessageHeaderFormat MessageHeaderFormat { get; set; }

        /// <summary>
        /// Used only by the ShortDSV layout, both between header fields and before the message.
        /// </summary>
        internal string MessageHeaderDelimiter { get; set; }

        #endregion

        internal void ApplyConfiguration(ILogConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // A null name or host is stored as an empty string, so these properties stay non-null,
            // as the constructor leaves them.
            ApplicationName = configuration.ApplicationName ?? string.Empty;
            ApplicationType = configuration.ApplicationType;
            ApplicationHost = configuration.ApplicationHost ?? string.Empty;
        }

        /// <summary>
        /// Uses "|" as the delimiter, so ShortDSV output looks like "&lt;time&gt;|Std|00042|text".
        /// </summary>
        internal Formatter(TimeFormat timeFormat, MessageHeaderFormat messageHeaderFormat)
            : this(timeFormat, messageHeaderFormat, "|")
        {
        }

        internal Formatter(TimeFormat timeFormat, MessageHeaderFormat messageHeaderFormat, string delimiter)
        {
            TimeFormat = timeFormat;
            MessageHeaderDelimiter = delimiter;
            MessageHeaderFormat = messageHeaderFormat;
            ApplicationName = string.Empty;
            ApplicationHost = string.Empty;
            ApplicationType = 0;
        }

        /// <summary>
        /// Expects a non-null entry; Format checks for null before calling it.
        /// </summary>
        internal string GetFormattedHeader(LogEntry entry)
        {
            var time = Helpers.GetStringRepresentationOfTime(entry.Time, TimeFormat);
            var level = GetLevelRepresent(entry.Level);

            if (MessageHeaderFormat == MessageHeaderFormat.Full)
            {
                // Example: level Standard, host h1, name app, type 9, id 42 and source src give
                // "<time> Standard h1 app GCTI-09-00042 src". D2 and D5 pad with zeros but never
                // truncate, so type 123 prints as 123.
                var formattedMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1} {6} {2} {3}-{4:D2}-{5:D5} {7}"
                    , time
                    , level
                    , ApplicationName
                    , gctiPrefix
                    , ApplicationType
                    , entry.Id
                    , ApplicationHost
                    , entry.SourceName);

                return formattedMessage;
            }

            if (MessageHeaderFormat == MessageHeaderFormat.Medium)
            {
                // Medium drops the application fields but keeps the source name, for example
                // "<time> Std 00042 src".
                var formattedMessage =
                    string.Format(CultureInfo.InvariantCulture, "{0} {1} {2:D5} {3}", time, level, entry.Id, entry.SourceName);

                return formattedMessage;
            }

            if (MessageHeaderFormat == MessageHeaderFormat.ShortCSV)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2:D5}", time, level, entry.Id);
            }

            if (MessageHeaderFormat == MessageHeaderFormat.ShortTSV)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2:D5}", time, level, entry.Id);
            }

            if (MessageHeaderFormat == MessageHeaderFormat.ShortDSV)
            {
                // Index 0 is the delimiter, reused between the fields; with ";" and id 7 this
                // gives "<time>;Dbg;00007".
                return string.Format(CultureInfo.InvariantCulture, "{1}{0}{2}{0}{3:D5}", MessageHeaderDelimiter, time, level, entry.Id);
            }

            // Any other format value, including Short, gets the space-separated time, the
            // abbreviated level and the five-digit id.
            var defaultFormattedMessage =
                string.Format(CultureInfo.InvariantCulture, "{0} {1} {2:D5}", time, level, entry.Id);

            return defaultFormattedMessage;
        }

        internal string Format(LogEntry entry)
        {
            // A null entry yields an empty string rather than an exception.
            if (entry == null)
            {
                return string.Empty;
            }

            string formattedHeader = GetFormattedHeader(entry);

            // The delimited layouts join header and message with their own separator, so a CSV
            // line reads "<time>,Std,00042,text". A null message leaves a trailing separator.
            if (MessageHeaderFormat == MessageHeaderFormat.ShortCSV)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0},{1}", formattedHeader, entry.Message ?? string.Empty);
            }

            if (MessageHeaderFormat == MessageHeaderFormat.ShortTSV)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}\t{1}", formattedHeader, entry.Message ?? string.Empty);
            }

            if (MessageHeaderFormat == MessageHeaderFormat.ShortDSV)
            {
                return string.Format(CultureInfo.InvariantCulture, "{1}{0}{2}", MessageHeaderDelimiter, formattedHeader, entry.Message ?? string.Empty);
            }

            // Full, Medium and the fallback layout put a single space between header and message.
            var formattedMessage =
                string.Format(CultureInfo.InvariantCulture, "{0} {1}", formattedHeader, entry.Message ?? string.Empty);

            return formattedMessage;
        }

        #region private and internal methods

        /// <summary>
        /// Full uses whole level names, while every other format uses three-letter forms. A value
        /// outside the five known levels prints "Unknown" in both cases.
        /// </summary>
        private string GetLevelRepresent(LogLevel arg)
        {
            if (MessageHeaderFormat == MessageHeaderFormat.Full)
            {
                switch (arg)
                {
                    case LogLevel.Alarm:
                        return "Alarm";
                    case LogLevel.Debug:
                        return "Debug";
                    case LogLevel.Standard:
                        return "Standard";
                    case LogLevel.Trace:
                        return "Trace";
                    case LogLevel.Interaction:
                        return "Interaction";
                    default:
                        return "Unknown";
                }
            }

            switch (arg)
            {
                case LogLevel.Alarm:
                    return "Alr";
                case LogLevel.Debug:
                    return "Dbg";
                case LogLevel.Standard:
                    return "Std";
                case LogLevel.Trace:
                    return "Trc";
                case LogLevel.Interaction:
                    return "Int";
                default:
                    return "Unknown";
            }
        }

        #endregion
    }
}

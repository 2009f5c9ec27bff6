/*
 * Central registry of option descriptors. Each descriptor is held in a static readonly field,
 * created once when the class is first used and exposed through a getter. Descriptors with aliases
 * list the spellings accepted for a key, mostly underscore, camel-case, hyphen and run-together
 * variants of one name. Descriptors built with null aliases only carry a default value and a name.
 * Other code reads DefaultValue from these, as Helpers does for the file path key.
 */
using System;
using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Logging.Utilities;

namespace Torravan.Platform.Logging.Internal
{
    internal static class OptionsDescriptions
    {
        /// <summary>
        /// Returns a field declared further down. Static initialisers run in textual order, but all
        /// of them finish before outside code can call this getter, so the value is already set
        /// then.
        /// </summary>
        internal static OptionDescriptor<int> NumOfAttemptsToOpenFile
        {
            get { return numOfAttemptsToOpenFile; }
        }

        /// <summary>
        /// Accepts four spellings of the same key, from event_log_host to eventloghost.
        /// </summary>
        private static readonly OptionDescriptor<string> eventLogHostName = new OptionDescriptor<string>(new[] { "event_log_host", "EventLogHost", "event-log-host", "eventloghost" }, ".", "EventLogHostName");
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static OptionDescriptor<string> EventLogHostName
        {
            get
            {
                return eventLogHostName;
            }
        }

        /// <summary>
        /// Its default is null, so code reading DefaultValue must allow for a missing message file
        /// name.
        /// </summary>
        private static readonly OptionDescriptor<string> lmsFileName = new OptionDescriptor<string>(new[] { "message_file", "MessageFile", "message-file", "messagefile"}, null, "LmsFileName" );
        public static OptionDescriptor<string> LmsFileName
        {
            get
            {
                return lmsFileName;
            }
        }

        /// <summary>
        /// Has no aliases and carries only the default extension ".log".
        /// </summary>
        private static readonly OptionDescriptor<string> logfileExtension = new OptionDescriptor<string>(null, ".log", "LogfileExtension");
        public static OptionDescriptor<string> LogfileExtension
        {
            get
            {
                return logfileExtension;
            }
        }

        /// <summary>
        /// Its default value is not a setting. It is the key under which
        /// Helpers.CreateOutputDescriptorFromString stores a file target's full path in
        /// TargetDescriptor.AdditionalInfo, so changing it changes that key.
        /// </summary>
        private static readonly OptionDescriptor<string> fileLoggerPathOptionName = new OptionDescriptor<string>(null, "FileLoggerPathOptionName", "FileLoggerPathOptionName");
        public static OptionDescriptor<string> FileLoggerPathOptionName
        {
            get { return fileLoggerPathOptionName; }
        }

        /// <summary>
        /// Only the single alias "verbose" is accepted, and the default is VerboseLevel.All.
        /// </summary>
        private static readonly OptionDescriptor<VerboseLevel> loggerVerboseOption = new OptionDescriptor<VerboseLevel>(new[] { "verbose" },
            VerboseLevel.All, "Verbose");
        public static OptionDescriptor<VerboseLevel> LoggerVerboseOption
        {
            get { return loggerVerboseOption; }
        }

        /// <summary>
        /// Defaults to no segmentation. The -1 segment is never range-checked, because
        /// Helpers.SetupSegmentation checks Segment only for the time and size strategies.
        /// </summary>
        private static readonly OptionDescriptor<SegmentationConfiguration> segmentOption = new OptionDescriptor<SegmentationConfiguration>(new[] { "segment" }, new SegmentationConfiguration(SegmentationStrategy.Off,-1), "Segmentation");
        public static OptionDescriptor<SegmentationConfiguration> SegmentOption
        {
            get { return segmentOption; }
        }

        /// <summary>
        /// The default matches what Helpers.SetupExpiration installs for Off: strategy Off with -1.
        /// </summary>
        private static readonly OptionDescriptor<ExpirationConfiguration> expireOption = new OptionDescriptor<ExpirationConfiguration>(new[] { "expire" }, new ExpirationConfiguration(ExpirationStrategy.Off, -1), "Expiration");
        public static OptionDescriptor<ExpirationConfiguration> ExpireOption
        {
            get { return expireOption; }
        }

        private static readonly OptionDescriptor<TimeUsage> timeConvertOption = new OptionDescriptor<TimeUsage>(new[] { "time_convert", "time-convert", "timeconvert" }, TimeUsage.Local, "TimeUsage");
        public static OptionDescriptor<TimeUsage> TimeConvertOption
        {
            get
            {
                return timeConvertOption;
            }
        }

        /// <summary>
        /// The default TimeFormat.Time is one of the values Helpers.GetStringRepresentationOfTime
        /// renders as time of day only.
        /// </summary>
        private static readonly OptionDescriptor<TimeFormat> timeFormatOption = new OptionDescriptor<TimeFormat>(new[] { "time_format", "time-format", "timeformat" }, TimeFormat.Time, "TimeFormat");
        public static OptionDescriptor<TimeFormat> TimeFormatOption
        {
            get
            {
                return timeFormatOption;
            }
        }

        private static readonly OptionDescriptor<MessageHeaderFormat> messageHeaderFormatOption = new OptionDescriptor<MessageHeaderFormat>(new[] { "message_format", "message-format", "messageformat" }, MessageHeaderFormat.Short, "MsgHeaderFormat");
        public static OptionDescriptor<MessageHeaderFormat> MessageHeaderFormatOption
        {
            get
            {
                return messageHeaderFormatOption;
            }
        }

        private static readonly OptionDescriptor<string> messageHeaderDelimiterOption = new OptionDescriptor<string>(new[] { "message_header_delimiter", "message-header-delimiter", "messageheaderdelimiter" }, "|","MsgHeaderDelimiter");
        public static OptionDescriptor<string> MessageHeaderDelimiterOption
        {
            get
            {
                return messageHeaderDelimiterOption;
            }
        }

        /// <summary>
        /// Environment.MachineName is read once, when the class is initialised, so a rename while
        /// running is not reflected.
        /// </summary>
        private static readonly OptionDescriptor<string> applicationHostDefault = new OptionDescriptor<string>(null, Environment.MachineName, "ApplicationHostDefault");
        public static OptionDescriptor<string> ApplicationHostDefault
        {
            get { return applicationHostDefault; }
        }

        private static readonly OptionDescriptor<string> applicationNameDefault = new OptionDescriptor<string>(null, "AppName", "ApplicationNameDefault");
        public static OptionDescriptor<string> ApplicationNameDefault
        {
            get { return applicationNameDefault; }
        }

        private static readonly OptionDescriptor<int> applicationTypeDefault = new OptionDescriptor<int>(null, 0, "ApplicationTypeDefault");
        public static OptionDescriptor<int> ApplicationTypeDefault
        {
            get { return applicationTypeDefault; }
        }

        private static readonly OptionDescriptor<int> applicationtIdDefault = new OptionDescriptor<int>(null, 0, "ApplicationtIdDefault");
        public static OptionDescriptor<int> ApplicationtIdDefault
        {
            get { return applicationtIdDefault; }
        }
        /// <summary>
        /// Has no aliases and carries only its default of 10.
        /// </summary>
        private static readonly OptionDescriptor<int> numOfAttemptsToOpenFile = new OptionDescriptor<int>(null, 10, "NumOfAttemptsToOpenFile");

        private static readonly OptionDescriptor<Buffering> networkBuffering = new OptionDescriptor<Buffering>(null, Buffering.None, "NetworkBuffering");
        public static OptionDescriptor<Buffering> NetworkBuffering
        {
            get { return networkBuffering; }
        }

        /// <summary>
        /// The property and the option name differ in wording, but both refer to this one
        /// descriptor, whose default is 1000.
        /// </summary>
        private static readonly OptionDescriptor<int> networkBufferMinimalCapacity = new OptionDescriptor<int>(null, 1000, "NetworkInMemoryBufferCapacity");
        public static OptionDescriptor<int> NetworkBufferMinimalCapacity
        {
            get { return networkBufferMinimalCapacity; }
        }

        private static readonly OptionDescriptor<string> networkSpoolFileName = new OptionDescriptor<string>(null, null, "NetworkSpoolFileName");
        public static OptionDescriptor<string> NetworkSpoolFileName
        {
            get { return networkSpoolFileName; }
        }

        /// <summary>
        /// Defaults: NetworkExpireTerm is 24 hours and NetworkExpireMinimal is 1 hour.
        /// </summary>
        private static readonly OptionDescriptor<TimeSpan> networkExpireTerm = new OptionDescriptor<TimeSpan>(null, TimeSpan.FromHours(24), "NetworkExpireTerm");
        public static OptionDescriptor<TimeSpan> NetworkExpireTerm
        {
            get { return networkExpireTerm; }
        }

        private static readonly OptionDescriptor<TimeSpan> networkExpireMinimal = new OptionDescriptor<TimeSpan>(null, TimeSpan.FromHours(1), "NetworkExpireMinimal");
        public static OptionDescriptor<TimeSpan> NetworkExpireMinimal
        {
            get { return networkExpireMinimal; }
        }

        /// <summary>
        /// The single alias is camel-case only, unlike most descriptors here, and the default is
        /// null.
        /// </summary>
        private static readonly OptionDescriptor<string> fileEncoding = new OptionDescriptor<string>(new[] { "fileEncoding" }, null, "FileEncoding");
        public static OptionDescriptor<string> FileEncoding
        {
            get { return fileEncoding; }
        }
    }
}

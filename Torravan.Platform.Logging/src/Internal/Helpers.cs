/*
 * Static conversion and validation routines used while turning configuration values into logging
 * targets. The level helpers translate between the message-file, log and verbosity enums, and any
 * unmatched value falls to a fixed default. The string helpers parse target keywords, file paths,
 * on/off flags and token lists. The Setup methods check an expiration or segmentation section and
 * copy it onto a FileTarget, throwing LoggerException for out-of-range numbers. No method keeps
 * state, so they can be called in any order.
 */
using System;
using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Logging.Internal;
using Torravan.Platform.Management.Protocols.MessageServer;
using Torravan.Platform.Logging.Utilities;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Torravan.Platform.Logging.Internal.Targets;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Logging.Internal
{
    internal static class Helpers
    {
        /// <summary>
        /// Maps each of the five named message-file levels to the LogLevel of the same name. Any
        /// other value, such as an undefined numeric cast, yields LogLevel.Unknown rather than
        /// throwing.
        /// </summary>
        internal static LogLevel GetLogLevel(LmsBasedLogLevel lmsBasedLogLevel)
        {
            switch(lmsBasedLogLevel)
            {
                case LmsBasedLogLevel.Alarm:
                    return LogLevel.Alarm;
                case LmsBasedLogLevel.Debug:
                    return LogLevel.Debug;
                case LmsBasedLogLevel.Standard:
                    return LogLevel.Standard;
                case LmsBasedLogLevel.Trace:
                    return LogLevel.Trace;
                case LmsBasedLogLevel.Interaction:
                    return LogLevel.Interaction;
            }

            return LogLevel.Unknown;
        }

        /// <summary>
        /// Maps a LogLevel onto the verbosity scale that BaseTarget.Write compares against a
        /// target's threshold. Debug, Unknown and any unlisted value all fall through to
        /// VerboseLevel.Debug, so they are treated as debug output.
        /// </summary>
        internal static VerboseLevel GetVerboseLevelFromLog(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Alarm:
                    return VerboseLevel.Alarm;
                case LogLevel.Standard:
                    return VerboseLevel.Standard;
                case LogLevel.Interaction:
                    return VerboseLevel.Interaction;
                case LogLevel.Trace:
                    return VerboseLevel.Trace;
            }
            return VerboseLevel.Debug;

        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal static string FormErrorDefaults(string prefix, params object[] args)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(prefix);
            sb.Append(' ');

            if (args != null)
                foreach (object arg in args)
                {
                    if (arg == null)
                        continue;
                    sb.Append('[');
                    string str = string.Empty;
                    // An argument whose ToString throws is described by its type and the exception
                    // message instead, so building an error text does not fail on a bad argument.
                    try
                    {
                        str = arg.ToString();
                    }
                    catch (Exception e)
                    {
                        str = string.Format(CultureInfo.InvariantCulture, "Error calling ToString() method on object of type {0}: {1}", arg.GetType(), e.Message);
                    }
                    sb.Append(str);
                    sb.Append(']');
                    sb.Append(' ');
                }
            return sb.ToString();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        internal static TargetDescriptor CreateOutputDescriptorFromString(string value2Parse, VerboseLevel level)
        {
            switch (value2Parse.ToLowerInvariant())
            {
                case "stdout":
                    return new TargetDescriptor(TargetType.Console, level);
                case "syseventslog":
                    return new TargetDescriptor(TargetType.SysEventLog, level);
                case "network":
                    return new TargetDescriptor(TargetType.MessageServer, level);
                case "trace":
                    return new TargetDescriptor(TargetType.Trace, level);
            }

            // Anything that is not a keyword is taken as a file path. A name whose file part is
            // empty after trimming, such as ".log" or a path ending in a separator, yields null.
            // So does a path that makes the path APIs throw ArgumentException; other exceptions
            // from those calls propagate.
            try
            {
                string fileName = Path.GetFileNameWithoutExtension(value2Parse).Trim();
                if (string.IsNullOrEmpty(fileName))
                    return null;
                // A relative path is resolved against the process's current directory at this
                // moment, so later directory changes do not move the file.
                string fullPath = Path.GetFullPath(value2Parse);

                // The full path is stored under the key taken from FileLoggerPathOptionName's
                // default value, the string "FileLoggerPathOptionName".
                return new TargetDescriptor(TargetType.FileLogger, level)
                {
                    AdditionalInfo =
                        {
                            {OptionsDescriptions.FileLoggerPathOptionName.DefaultValue, fullPath}
                        }
                };
            }
            catch(ArgumentException)
            {}
            return null;
        }

        /// <summary>
        /// Cleans a list of raw tokens. Each item loses leading and trailing spaces, double quotes
        /// and commas, and items left empty are dropped: a quoted "a b" with a trailing comma
        /// becomes a b, while " , " disappears. arg and its items must be non-null. An empty input
        /// list is returned as the same instance; any other input gives a new list.
        /// </summary>
        internal static List<string> PackStrings(List<string> arg)
        {
            if (arg.Count == 0)
                return arg;
            var result = new List<string>();
            const char charsToTrim = ' ';
            const char charsToTrim2 = '"';
            const char charsToTrim3 = ',';

            foreach (string streTrim in arg)
            {
                string strTrim = streTrim.Trim(charsToTrim, charsToTrim2, charsToTrim3);
                if (!string.IsNullOrEmpty(strTrim))
                    result.Add(strTrim);
            }
            return result;
        }

        /// <summary>
        /// Resolves path to an absolute one against the current directory. An empty path and any
        /// failure of Path.GetFullPath become LoggerException, and a failure keeps the original
        /// exception as the inner one.
        /// </summary>
        internal static string ConvertToFullPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new LoggerException("Error deducing file path for empty path");
            }
            try
            {
                return Path.GetFullPath(path);
            }
            catch (Exception ex)
            {
                throw new LoggerException("Error deducing file path for path: " + path, ex);
            }
        }

        /// <summary>
        /// Formats a timestamp for a log line. ISO8601 gives date, 'T', time and milliseconds with
        /// no offset suffix. Locale uses the current culture's default format. Every other value,
        /// including TimeFormat.Time, gives only hours, minutes, seconds and milliseconds in
        /// 24-hour form. The DateTime is formatted as given, without any conversion of its Kind.
        /// </summary>
        internal static string GetStringRepresentationOfTime(DateTime arg, TimeFormat timeFormat)
        {
            switch (timeFormat)
            {
                case TimeFormat.ISO8601:
                    return arg.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture);
                case TimeFormat.Locale:
                    return arg.ToString();
            }

            return arg.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Lists every value of an enum type in the order Enum.GetValues returns them, which is
        /// sorted by the values' unsigned magnitude. Because the type parameter carries no
        /// constraint, a non-enum type argument is rejected at run time with ArgumentException.
        /// </summary>
        internal static List<EnumType> GetSupportedVals<EnumType>()
        {
            var enT = typeof (EnumType);
            if (enT.IsEnum == false)
                throw new ArgumentException("Can process enum types only");
            var res = new List<EnumType>();
            foreach (EnumType val in Enum.GetValues(enT) )
            {
                res.Add(val);
            }
            return res;
        }

        /// <summary>
        /// Only "false" or "off", in any case and with surrounding whitespace, give true. Null,
        /// empty and any other text, such as "0" or "no", give false, so unrecognised text does not
        /// count as off.
        /// </summary>
        internal static bool StringIsFALSE(string arg)
        {
            if (string.IsNullOrEmpty(arg))
                return false;
            string trimmed = arg.Trim();
            return string.Equals("false", trimmed, StringComparison.OrdinalIgnoreCase) ||
                   string.Equals("off", trimmed, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Validates an expiration section and installs a freshly built ExpirationConfiguration on
        /// the target instead of the instance passed in. All three arguments must be non-null.
        /// TimeBased and NumberOfFiles need Expire of at least 1. Off stores -1 whatever Expire
        /// held, and any other strategy value throws LoggerException.
        /// </summary>
        internal static void SetupExpiration(FileTarget target, ExpirationConfiguration expiration,ILogger logger)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            if (expiration == null)
                throw new ArgumentNullException("expiration");
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            switch (expiration.Strategy)
            {
                case ExpirationStrategy.TimeBased:
                    if (expiration.Expire < 1)
                    {
                        throw new LoggerException("Error in config: With ExpirationStrategy.Timebased set Expire numeric part can not be: " +
                            expiration.Expire);
                    }
                    target.Expiration = new ExpirationConfiguration(ExpirationStrategy.TimeBased, expiration.Expire);
                    break;
                case ExpirationStrategy.NumberOfFiles:
                    if (expiration.Expire < 1)
                    {
                        throw new LoggerException("Error in config: With ExpirationStrategy.NumberOfFiles set Expire numeric part can not be: " +
                            expiration.Expire);
                    }
                    target.Expiration = new ExpirationConfiguration(ExpirationStrategy.NumberOfFiles, expiration.Expire);
                    break;
                case ExpirationStrategy.Off:
                    target.Expiration = new ExpirationConfiguration(ExpirationStrategy.Off, -1);
                    break;
                default:
                    throw new LoggerException("Error in config: unknown value passed as ExpirationStrategy: " + expiration.Strategy);
            }
        }

        /// <summary>
        /// Translates a segmentation section into the file target's rolling settings. Off rolls
        /// once. TimeBased rolls by date every Segment hours, so 6 gives a six-hour interval.
        /// SizeKB needs at least 100 and SizeMB at least 1. RollingStyle is set before the range
        /// check, so a rejected Segment still leaves the target's style changed when
        /// LoggerException is thrown.
        /// </summary>
        internal static void SetupSegmentation(FileTarget fileTarget, SegmentationConfiguration segmentation, ILogger logger)
        {
            if (fileTarget == null)
                throw new ArgumentNullException("fileTarget");
            if (segmentation == null)
                throw new ArgumentNullException("segmentation");
            switch (segmentation.Strategy)
            {
                case SegmentationStrategy.Off:
                    fileTarget.RollingStyle = FileTarget.RollingMode.Once;
                    break;
                case SegmentationStrategy.TimeBased:
                    {
                        fileTarget.RollingStyle = FileTarget.RollingMode.Date;
                        if (segmentation.Segment <= 0)
                        {
                            throw new LoggerException("Error in config:With SegmentationStrategy.TimeBased set Segment numeric part can not be: " +
                                segmentation.Segment);
                        }
                        fileTarget.TimeRollInterval = TimeSpan.FromHours(segmentation.Segment);
                        break;
                    }
                case SegmentationStrategy.SizeKB:
                    {
                        fileTarget.RollingStyle = FileTarget.RollingMode.Size;
                        if (segmentation.Segment < 100)
                        {
                            throw new LoggerException("Error in config:With SegmentationStrategy.SizeKB set Segment numeric part can not be: " +
                                segmentation.Segment);
                        }
                        // The L suffix makes the product 64-bit: 100 KB gives 102400 bytes.
                        fileTarget.MaxFileSize = segmentation.Segment*1024L;
                        break;
                    }
                case SegmentationStrategy.SizeMB:
                    {
                        fileTarget.RollingStyle = FileTarget.RollingMode.Size;
                        if (segmentation.Segment < 1)
                        {
                            throw new LoggerException("Error in config:With SegmentationStrategy.SizeMB set Segment numeric part can not be: " +
                                segmentation.Segment);
                        }
                        // For example, 5 MB gives 5 * 1024 * 1024 = 5242880 bytes, computed in
                        // long arithmetic.
                        fileTarget.MaxFileSize = segmentation.Segment*1024L*1024L;
                        break;
                    }
                // Reached for enum values outside the four named strategies. The file name is
                // included so the offending section can be located.
                default:
                    string message = string.Format(CultureInfo.InvariantCulture,
                                                   "Unexpected value of fileConfiguration.Segment.Strategy: [{0}] for file [{1}]",
                                                   segmentation.Strategy, fileTarget.FileName);
                    throw new LoggerException(message);
           }
        }
    }
}

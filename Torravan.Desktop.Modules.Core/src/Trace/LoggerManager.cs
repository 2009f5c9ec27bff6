/*
 * Configures log4net at run time from configuration keys that start with "log.". It sets the root
 * level, the rolling "DebugFileAppender" (path, size and backup count), the level of each named
 * category, and the key/value filter used when log entries print data pairs. The constructor
 * subscribes to the config manager's change event, so each later change to a "log." key re-runs
 * only the part it affects. UpdateLog re-applies everything and then starts a background sweep
 * that deletes old log files. File paths are template strings, expanded by the format manager
 * after folder values are written into the agent's user data. The filter state lives in a static
 * collection and in KeyValuePrinter.DefaultPrinter, so every caller of KeyValueFormat shares it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Filters;
using Torravan.Platform.Commons.Collections.Processor;
using Torravan.Platform.Commons.Logging;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Trace
{
    /// <summary>
    /// Each construction replaces ILoggerExtension.LoggerManager and the static filter collection,
    /// so the most recently built instance owns both.
    /// </summary>
    internal class LoggerManager : ILoggerManager
    {
        /// <summary>
        /// Path template used when the current verbosity has no path key, or an empty one; the
        /// $...$ placeholder is expanded in Target through the format manager.
        /// </summary>
        private const string InteractionWorkspace = "$Application.RootApplicationData$\\log\\InteractionWorkspace";
        /// <summary>
        /// Prefix shared by every key this class reacts to. The text after it is a verbosity name
        /// (a path key), part of a filter key, or a log4net category name.
        /// </summary>
        private const string LogKey = "log.";
        /// <summary>
        /// Appended to the target's file name and rendered by log4net's PatternString, so each
        /// switch of file gets a timestamp suffix, e.g. a target ending in "InteractionWorkspace"
        /// becomes "InteractionWorkspace.&lt;timestamp&gt;.log".
        /// </summary>
        private const string FormatFile = ".%date{yyyyMMdd_HHmmss_fff}.log";
        private const string DateParttern = "{0:yyyyMMdd_HHmmss_fff}";
        private const string DotLog = ".log";
        /// <summary>
        /// Used on every Target read to resolve the folder manager, agent, format manager and
        /// environment object, so those registrations must exist before UpdateLogFile runs.
        /// </summary>
        private readonly IUnityContainer container;

        private readonly IConfigManager configManager;

        private ILogger log;

        private string keyValueOptions = "copy";

        /// <summary>
        /// Target path last applied to the appender; UpdateLogFile compares Target against it
        /// ordinally to decide whether the log must move to a new file.
        /// </summary>
        private string debugFileName;
        /// <summary>
        /// Conversion pattern of the file name last applied; the IOException fallback in
        /// UpdateLogFile compares against it to skip the content copy when the base name did not
        /// change.
        /// </summary>
        private string oldPattern;

        #region ILoggerManager Members

        /// <summary>
        /// Resolves IFolderManager at once to build the starting path, so the container must
        /// already hold that registration.
        /// </summary>
        public LoggerManager(IConfigManager configManager, ILogger log, IUnityContainer container)
        {
            this.log = log.CreateChildLogger("LoggerManager");
            this.configManager = configManager;
            this.container = container;
            debugFileName = Path.Combine(container.Resolve<IFolderManager>().GetRootApplicationDataFolder(),
                                         "log\\InteractionWorkspace");
            // From here on, each change to a "log." key is applied synchronously on whatever
            // thread raises the event.
            this.configManager.DictionaryChanged += configManager_DictionaryChanged;

            // Matches the pattern that the default name "InteractionWorkspace" produces with
            // FormatFile, so a first fallback to that same name is recognised as no change.
            oldPattern = "InteractionWorkspace.%date{yyyyMMdd_HHmmss_fff}.log";
            ILoggerExtension.LoggerManager = this;
            // The field is static, so this replaces the collection seen by every instance and by
            // the printer built next.
            keyValueData = new KeyValueCollection();
        }

        /// <summary>
        /// The order of tests matters. File keys are checked first, then filter keys, and any other
        /// "log." key is taken as a category name. For example, "log.Debug" updates the file, while
        /// "log.MyCategory" sets the level of logger "MyCategory".
        /// </summary>
        private void configManager_DictionaryChanged(object sender, DynamicCollectionEventArgs e)
        {
            // This prefix test is case-sensitive, so "Log.X" is ignored here even though the
            // reserved-key tests below ignore case.
            if (e.Key.StartsWith(LogKey, StringComparison.InvariantCulture))
            {
                if (IsLogFileReservedKey(e.Key))
                {
                    UpdateLogFile();
                }
                else if (IsKeyValueCollectionFilterReservedKey(e.Key))
                {
                    SetKeyValueCollectionFilter();
                }
                else
                {
                    SetLevel(e.Key);
                }
            }
        }

        /// <summary>
        /// Wraps log4net's named logger; log4net keeps one underlying logger per name, so a level
        /// set by SetLevel applies to loggers handed out here.
        /// </summary>
        public ILogger GetLogger(string name)
        {
            return Log4NetLogger.GetLog4NetLogger(LogManager.GetLogger(name), name);
        }

        /// <summary>
        /// UpdateLogFile runs first so the appender and its File exist before CleanUp reads
        /// LogFilePath. Category levels are applied after the root level has been set.
        /// </summary>
        public void UpdateLog()
        {
            UpdateLogFile();
            SetKeyValueCollectionFilter();
            // Applies the same routing as the change handler: only "log." keys that are neither
            // file nor filter keys reach SetLevel.
            foreach (var item in configManager.AllKeys)
            {
                if (item.StartsWith(LogKey, StringComparison.InvariantCulture) && !IsLogFileReservedKey(item) &&
                    !IsKeyValueCollectionFilterReservedKey(item))
                {
                    SetLevel(item);
                }
            }
            // Cleanup goes last so it scans the directory of the file just chosen.
            CleanUp();
        }
        #endregion

        /// <summary>
        /// Does nothing when LogMaxAge is zero or negative, or when no DebugFileAppender exists
        /// (LogFilePath is null). Only the directory of the active file is swept.
        /// </summary>
        private void CleanUp()
        {
            if (CoreOptions.Default.LogMaxAge > 0)
            {
                log.Info("CleanUp log files");
                var fullName = LogFilePath;
                if (!string.IsNullOrEmpty(fullName))
                {
                    try
                    {
                        var fileInfo = new FileInfo(fullName);
                        if (fileInfo.Directory.Exists)
                        {
                            // Deletion runs on a background thread so UpdateLog returns without
                            // waiting on the disk, and the thread does not keep the process alive
                            // at exit.
                            var thread = new Thread(() => { CleanUpDirectory(fileInfo.Directory); });
                            thread.IsBackground = true;
                            thread.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches errors in building the FileInfo or checking the directory;
                        // errors inside the thread are handled in CleanUpDirectory.
                        log.Error("CleanUp Directory, Exception", ex);
                    }
                }
            }
        }
        /// <summary>
        /// Scans once per pattern in filters, so both active "*.log" files and numbered rolled
        /// backups such as "name.log.1" are aged. A failure while listing stops the scan and is
        /// logged, while a failure on a single file is handled in CleanUpFile.
        /// </summary>
        private void CleanUpDirectory(DirectoryInfo directoryInfo)
        {
            try
            {
                if (directoryInfo != null && directoryInfo.Exists)
                {
                    log.DebugFormat("CleanUp Directory :'{0}'", directoryInfo.FullName);

                    foreach (var si in filters)
                    {
                        var ress = directoryInfo.GetFileSystemInfos(si);
                        if (ress != null)
                            foreach (var res in ress)
                                CleanUpFile(res);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("CleanUpDirectory file:" + (directoryInfo == null ? "null" : directoryInfo.FullName)
                          + ", Exception", ex);
            }
        }

        /// <summary>
        /// Age is counted in whole days since the last write and must be strictly greater than
        /// LogMaxAge. With LogMaxAge 7, a file untouched for 7 days 20 hours (Days = 7) is kept,
        /// and one untouched for 8 days is deleted.
        /// </summary>
        private void CleanUpFile(FileSystemInfo fileSystemInfo)
        {
            if (fileSystemInfo != null)
            {
                var diff = DateTime.Now.Subtract(fileSystemInfo.LastWriteTime);
                // The catch is per file, so one locked or protected file does not stop the rest of
                // the sweep.
                try
                {
                    if (diff.Days > CoreOptions.Default.LogMaxAge)
                    {
                        log.DebugFormat("CleanUp file: '{0}'", fileSystemInfo.FullName);
                        fileSystemInfo.Delete();
                    }
                }
                catch (Exception ex)
                {
                    log.Error("CleanUpFile file:" + (fileSystemInfo == null ? "null" : fileSystemInfo.FullName)
                              + ", Exception", ex);
                }
            }
        }


        /// <summary>
        /// Applies verbosity, size and backup count to the root logger and to the
        /// DebugFileAppender, and creates the appender when it is missing and the level is not Off.
        /// When the resolved Target differs from the path last applied, the appender is pointed at
        /// a new timestamped file in the target directory. After ActivateOptions opens that file,
        /// the old file's content is copied into it and the old file is deleted, so the history
        /// follows the move.
        /// </summary>
        private void UpdateLogFile()
        {
            var hier = LogManager.GetRepository() as Hierarchy;
            if (hier != null)
            {
                // The root level filters every appender, so it limits output even where an
                // appender's own threshold is lower.
                hier.Root.Level = Log4NetLevel;
                var fileAppender = hier.Root.GetAppender("DebugFileAppender") as RollingFileAppender;
                if (fileAppender != null)
                {
                    // With verbosity None the threshold becomes Off, which silences the appender
                    // but leaves it attached.
                    fileAppender.Threshold = Log4NetLevel;
                    fileAppender.MaximumFileSize = Segment;
                    fileAppender.MaxSizeRollBackups = Expire;
                    var changeFileName = false;
                    // Captured before File changes, so the copy step below can read the file being
                    // left behind.
                    System.IO.FileInfo oldFileInfo = new System.IO.FileInfo(fileAppender.File);
                    // With verbosity None the path is not recomputed and no move happens.
                    if (Log4NetLevel != log4net.Core.Level.Off)
                    {
                        string val = Target;
                        // If Target expands to the same full path the constructor started with, no
                        // move happens on the first update.
                        if (!debugFileName.Equals(val, StringComparison.Ordinal))
                        {
                            changeFileName = true;
                            try
                            {
                                var fileInfo = new System.IO.FileInfo(val);

                                // A target "<dir>\\App" gives the pattern "App" + FormatFile,
                                // which PatternString renders as "App.<timestamp>.log" inside
                                // "<dir>".
                                var conversionPattern = fileInfo.Name +
                                                        FormatFile;
                                var patternString = new log4net.Util.PatternString(conversionPattern);
                                if (fileInfo.Directory.Exists)
                                {
                                    // debugFileName is updated only after File is set, so a
                                    // failure earlier leaves the old path to be compared again
                                    // next time.
                                    fileAppender.File = fileInfo.Directory + "\\" + patternString.Format();
                                    debugFileName = val;
                                }
                                else
                                {
                                    try
                                    {
                                        // A missing directory is created. If that throws
                                        // IOException, the new name is placed in the directory of
                                        // the current file instead.
                                        fileInfo.Directory.Create();
                                        fileAppender.File = fileInfo.Directory + "\\" + patternString.Format();
                                        debugFileName = val;
                                    }
                                    catch (IOException ioe)
                                    {
                                        log.Error("Exception UpdateLog Path:'" + fileInfo.FullName + "'", ioe);
                                        var xfileInfo =
                                            new System.IO.FileInfo(fileAppender.File);
                                        fileAppender.File = xfileInfo.Directory + "\\" + patternString.Format();
                                        // Only the file name is stored here, not the full path, so
                                        // the next comparison with Target differs and another move
                                        // is attempted.
                                        debugFileName = fileInfo.Name;
                                        // If the base name is unchanged, the copy and delete below
                                        // are skipped and the previous file stays where it was.
                                        if (patternString.ConversionPattern == oldPattern)
                                            changeFileName = false;
                                    }
                                }
                                // Recorded after either branch so the next fallback compares
                                // against the latest pattern.
                                oldPattern = patternString.ConversionPattern;
                            }
                            catch (Exception ex)
                            {
                                log.Error("Exception UpdateLog " + ex.Message, ex);
                            }
                        }
                    }
                    // Applies threshold, size, backup count and any new File. For a file appender
                    // this closes the current file and opens the one now named, which the copy
                    // below writes into.
                    fileAppender.ActivateOptions();
                    if (changeFileName)
                    {
                        try
                        {
                            // The locking model returns the stream of the newly opened file, so
                            // the old bytes are appended through the appender's own stream in
                            // 1024-byte chunks.
                            var ostream = fileAppender.LockingModel.AcquireLock();
                            var istream = oldFileInfo.OpenRead();
                            var buffer = new byte[1024];
                            int read;

                            while ((read = istream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                ostream.Write(buffer, 0, read);
                            }


                            istream.Close();
                            // The old file is deleted only after the whole copy succeeds. Any
                            // exception skips the delete, and the lock is released in finally
                            // either way.
                            oldFileInfo.Delete();
                        }
                        catch (Exception ex)
                        {
                            log.Error("Exception UpdateLog ", ex);
                        }
                        finally
                        {
                            fileAppender.LockingModel.ReleaseLock();
                        }
                    }

                    // Logged through this class's own child logger, so with a level that passes
                    // Info the summary lands in the new file.
                    var stringBuilder = new StringBuilder();
                    stringBuilder.AppendLine("\n\t\tPath'" + fileAppender.File + "'");
                    stringBuilder.AppendLine("\t\tLevel:'" + LogLevel + "'");
                    stringBuilder.AppendLine("\t\tSegement:'" + fileAppender.MaximumFileSize + "'");
                    stringBuilder.AppendLine("\t\tExpire:'" + fileAppender.MaxSizeRollBackups + "'");
                    stringBuilder.AppendLine("\t\told Path'" + oldFileInfo.FullName + "'");
                    log.Info("Change log file information: " + stringBuilder);
                }
                else
                {
                    // With no appender and verbosity None, nothing is created, so no log file is
                    // opened.
                    if (Log4NetLevel != log4net.Core.Level.Off)
                    {
                        fileAppender = new RollingFileAppender();
                        fileAppender.Name = "DebugFileAppender";
                        // The new appender's threshold is fixed at Debug while the root level
                        // follows verbosity. On the next UpdateLogFile the appender exists, so its
                        // threshold is then set from verbosity.
                        fileAppender.Threshold = log4net.Core.Level.Debug;
                        fileAppender.MaximumFileSize = Segment;
                        fileAppender.MaxSizeRollBackups = Expire;
                        fileAppender.AppendToFile = true;
                        // Rolls by size: when the file exceeds Segment it is rolled, keeping at
                        // most Expire numbered backups.
                        fileAppender.StaticLogFileName = false;
                        fileAppender.RollingStyle = RollingFileAppender.RollingMode.Size;
                        var patternLayout = new PatternLayout();
                        patternLayout.ConversionPattern =
                            "%date{yy-MM-dd HH:mm:ss.fff} [%14.14thread] %-5level %20.20logger - %message%newline";
                        patternLayout.ActivateOptions();
                        fileAppender.Layout = patternLayout;

                        try
                        {
                            var val = Target;
                            var fileInfo = new System.IO.FileInfo(val);
                            var conversionPattern = fileInfo.Name + FormatFile;
                            var patternString =
                                new log4net.Util.PatternString(conversionPattern);
                            if (fileInfo.Directory.Exists)
                            {
                                fileAppender.File = fileInfo.Directory + "\\" + patternString.Format();
                                debugFileName = val;
                            }
                            else
                            {
                                try
                                {
                                    fileInfo.Directory.Create();
                                    fileAppender.File = fileInfo.Directory + "\\" + patternString.Format();
                                    debugFileName = val;
                                }
                                catch (IOException ioe)
                                {
                                    log.Error("Exception UpdateLog Path:'" + fileInfo.FullName + "'", ioe);
                                    var xfileInfo =
                                        new System.IO.FileInfo(fileAppender.File);
                                    fileAppender.File = xfileInfo.Directory + "\\" + patternString.Format();
                                    debugFileName = fileInfo.Name;
                                }
                            }
                            // Recorded so a later fallback in the existing-appender branch can
                            // compare against this name.
                            oldPattern = patternString.ConversionPattern;
                        }
                        catch (Exception ex)
                        {
                            log.Error("Exception UpdateLog new RollingFileAppender " + ex.Message, ex);
                        }
                        // Options are activated before the appender is attached, so the root
                        // logger never writes to an unopened appender.
                        fileAppender.ActivateOptions();
                        hier.Root.AddAppender(fileAppender);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the appender's full file name, including the timestamp, or null when the
        /// repository is not a log4net Hierarchy or has no DebugFileAppender.
        /// </summary>
        public string LogFilePath
        {
            get
            {
                var hier = LogManager.GetRepository() as Hierarchy;

                if (hier != null)
                {
                    var fileAppender = hier.Root.GetAppender("DebugFileAppender") as RollingFileAppender;
                    if (fileAppender != null)
                        return fileAppender.File;
                }
                return null;
            }
        }

        /// <summary>
        /// "log." plus each verbosity name holds the file path for that verbosity (read in Target).
        /// The segment, expire and verbose keys also change the appender, so all of these route to
        /// UpdateLogFile. Comparisons ignore case, so "LOG.debug" matches.
        /// </summary>
        private bool IsLogFileReservedKey(string key)
        {
            if (key.Equals(LogKey + LoggerLevel.All.ToString(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (key.Equals(LogKey + LoggerLevel.Debug.ToString(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (key.Equals(LogKey + LoggerLevel.Trace.ToString(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (key.Equals(LogKey + LoggerLevel.Interaction.ToString(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (key.Equals(LogKey + LoggerLevel.Standard.ToString(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (key.Equals(LogKey + LoggerLevel.Alarm.ToString(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (key.Equals(LogKey + LoggerLevel.None.ToString(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (key.Equals(CoreOptions.LogSegmentConst, StringComparison.OrdinalIgnoreCase))
                return true;
            if (key.Equals(CoreOptions.LogExpireConst, StringComparison.OrdinalIgnoreCase))
                return true;
            if (key.Equals(CoreOptions.LogVerboseConst, StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }

        /// <summary>
        /// A filter key is either the default filter type key exactly, or any key beginning with
        /// the data-filter prefix, one per filtered data key.
        /// </summary>
        private bool IsKeyValueCollectionFilterReservedKey(string key)
        {
            if (key.Equals(CoreOptions.LogDefaultFilterTypeConst, StringComparison.OrdinalIgnoreCase))
                return true;
            if (key.StartsWith(CoreOptions.LogDataFilterDataConst, StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }

        /// <summary>
        /// Returns the canonical spelling of the LogVerbose option, which builds the path key in
        /// Target, so "debug" and "DEBUG" both read "log.Debug". An unmatched value falls back to
        /// Trace, consistent with Log4NetLevel's Info fallback.
        /// </summary>
        private string LogLevel
        {
            get
            {
                var verbose = CoreOptions.Default.LogVerbose;
                if (verbose.Equals(LoggerLevel.All.ToString(), StringComparison.OrdinalIgnoreCase))
                    return LoggerLevel.All.ToString();
                if (verbose.Equals(LoggerLevel.Debug.ToString(), StringComparison.OrdinalIgnoreCase))
                    return LoggerLevel.Debug.ToString();
                if (verbose.Equals(LoggerLevel.Trace.ToString(), StringComparison.OrdinalIgnoreCase))
                    return LoggerLevel.Trace.ToString();
                if (verbose.Equals(LoggerLevel.Interaction.ToString(), StringComparison.OrdinalIgnoreCase))
                    return LoggerLevel.Interaction.ToString();
                if (verbose.Equals(LoggerLevel.Standard.ToString(), StringComparison.OrdinalIgnoreCase))
                    return LoggerLevel.Standard.ToString();
                if (verbose.Equals(LoggerLevel.Alarm.ToString(), StringComparison.OrdinalIgnoreCase))
                    return LoggerLevel.Alarm.ToString();
                if (verbose.Equals(LoggerLevel.None.ToString(), StringComparison.OrdinalIgnoreCase))
                    return LoggerLevel.None.ToString();

                return LoggerLevel.Trace.ToString();
            }
        }

        /// <summary>
        /// Maps verbosity to log4net as All→All, Debug→Debug, Trace→Info, Interaction→Warn,
        /// Standard→Error, Alarm→Fatal and None→Off; any other text gives Info. GetLog4NetLevel
        /// uses the same table.
        /// </summary>
        private log4net.Core.Level Log4NetLevel
        {
            get
            {
                var verbose = CoreOptions.Default.LogVerbose;
                if (verbose.Equals(LoggerLevel.All.ToString(), StringComparison.OrdinalIgnoreCase))
                    return log4net.Core.Level.All;
                if (verbose.Equals(LoggerLevel.Debug.ToString(), StringComparison.OrdinalIgnoreCase))
                    return log4net.Core.Level.Debug;
                if (verbose.Equals(LoggerLevel.Trace.ToString(), StringComparison.OrdinalIgnoreCase))
                    return log4net.Core.Level.Info;
                if (verbose.Equals(LoggerLevel.Interaction.ToString(), StringComparison.OrdinalIgnoreCase))
                    return log4net.Core.Level.Warn;
                if (verbose.Equals(LoggerLevel.Standard.ToString(), StringComparison.OrdinalIgnoreCase))
                    return log4net.Core.Level.Error;
                if (verbose.Equals(LoggerLevel.Alarm.ToString(), StringComparison.OrdinalIgnoreCase))
                    return log4net.Core.Level.Fatal;
                if (verbose.Equals(LoggerLevel.None.ToString(), StringComparison.OrdinalIgnoreCase))
                    return log4net.Core.Level.Off;

                return log4net.Core.Level.Info;
            }
        }

        /// <summary>
        /// Passed as text to RollingFileAppender.MaximumFileSize, which log4net parses with size
        /// suffixes such as "10MB".
        /// </summary>
        private string Segment
        {
            get
            {
                return CoreOptions.Default.LogSegment;
            }
        }

        /// <summary>
        /// Maximum number of rolled backup files the appender keeps.
        /// </summary>
        private int Expire
        {
            get
            {
                return CoreOptions.Default.LogExpire;
            }
        }

        /// <summary>
        /// Reads the path stored for the current verbosity; for example, verbosity Debug reads
        /// "log.Debug", and an empty value falls back to the default template. Before expanding it,
        /// the method writes three folder values into the agent's UserData, replacing or adding
        /// each one. The template's placeholders then resolve to the current folders. This changes
        /// the shared agent's data on every read.
        /// </summary>
        private string Target
        {
            get
            {
                var val = configManager.GetValueAsString(LogKey + LogLevel, InteractionWorkspace);
                if (string.IsNullOrEmpty(val))
                    val = InteractionWorkspace;
                var agent = container.Resolve<IAgent>();
                var formatManager = container.Resolve<IFormatManager>();
                if (agent.FormattedAgent.UserData.ContainsKey("Application.ApplicationData"))
                    agent.FormattedAgent.UserData["Application.ApplicationData"] =
                            container.Resolve<IFolderManager>().GetApplicationDataFolder();
                else
                    agent.FormattedAgent.UserData.Add("Application.ApplicationData",
                                                             container.Resolve<IFolderManager>().GetApplicationDataFolder());
                if (agent.FormattedAgent.UserData.ContainsKey("Application.Exe"))
                    agent.FormattedAgent.UserData["Application.Exe"] =
                            container.Resolve<IFolderManager>().GetExeFolder();
                else
                    agent.FormattedAgent.UserData.Add("Application.Exe",
                                                             container.Resolve<IFolderManager>().GetExeFolder());
                if (agent.FormattedAgent.UserData.ContainsKey("Application.RootApplicationData"))
                    agent.FormattedAgent.UserData["Application.RootApplicationData"] =
                            container.Resolve<IFolderManager>().GetRootApplicationDataFolder();
                else
                    agent.FormattedAgent.UserData.Add("Application.RootApplicationData",
                                                             container.Resolve<IFolderManager>().
                                                                 GetRootApplicationDataFolder());
                // Both the agent's formatted data and the resolved environment object are given to
                // the format manager to expand the template.
                val =
                    formatManager.GetFormattedString(
                        new IFormattedObject[] { agent.FormattedAgent, container.Resolve<IFormattedEnv>() },
                        val);
                return val;
            }
        }

        /// <summary>
        /// Builds the two inputs for a new KeyValuePrinter: options, giving the default treatment
        /// of any key, and keyValueData, giving the treatment for each key that has a data-filter
        /// entry. Accepted forms are "copy", "skip" and "hide"; text starting with "hide-first",
        /// "hide-last", "unhide-first" or "unhide-last", which is passed through whole; and
        /// "custom-filter,keyPrefix,keyPostfix,valuePrefix,valuePostfix". Anything else becomes
        /// "copy".
        /// </summary>
        public void SetKeyValueCollectionFilter()
        {
            var options = new KeyValueCollection();
            // This local hides the field of the same name; only the local is read and written in
            // this method.
            var keyValueOptions = "";
            var isCustomFilter = false;
            // Lowercased, so for the default option both the switch and the prefix tests ignore
            // case.
            var val = CoreOptions.Default.LogDefaultFilterType.ToLowerInvariant();

            switch (val)
            {
                case "copy":
                    keyValueOptions = "copy";
                    break;
                case "skip":
                    keyValueOptions = "skip";
                    break;
                case "hide":
                    keyValueOptions = "hide";
                    break;
                case "custom-filter":
                    isCustomFilter = true;
                    keyValueOptions = val;
                    break;
                default:
                    if (val.StartsWith("hide-first") || val.StartsWith("hide-last") || val.StartsWith("unhide-first") || val.StartsWith("unhide-last"))
                    {
                        keyValueOptions = val;
                    }
                    else if (val.StartsWith("custom-filter"))
                    {
                        isCustomFilter = true;
                        keyValueOptions = val;
                    }
                    else
                    {
                        keyValueOptions = "copy";
                    }
                    break;
            }
            if (!isCustomFilter)
            {
                options["default-filter-type"] = keyValueOptions;
            }
            else
            {
                // "custom-filter,[,],<,>" splits into 5 parts: part 0 is the "custom-filter" token
                // itself, and parts 1 to 4 fill the four strings. None of them can contain a
                // comma. A bare "custom-filter" gives one part and is rejected, leaving options
                // without a default-filter-type entry.
                var values = keyValueOptions.Split(',');

                if (values != null)
                {
                    if (values.Count() == 5)
                    {
                        options["custom-filter-type"] = typeof(PrefixPostfixFilter).FullName;
                        var prefixPostfix = new KeyValueCollection();
                        prefixPostfix["key-prefix-string"] = values[1];
                        prefixPostfix["key-postfix-string"] = values[2];
                        prefixPostfix["value-prefix-string"] = values[3];
                        prefixPostfix["value-postfix-string"] = values[4];
                        options["custom-filter-options"] = prefixPostfix;
                        options["default-filter-type"] = "custom-filter";
                    }
                    else
                    {
                        log.ErrorFormat("Bad configuration {0} for the option, configuration:'{1}'",
                            "custom-filter", keyValueOptions);
                    }
                }
                else
                {
                    log.ErrorFormat("Bad configuration {0} for the option, configuration:'{1}'",
                            "custom-filter", keyValueOptions);
                }                
            }

            // The collection is static, so the lock makes clearing and refilling it one step
            // across calls and instances.
            lock (keyValueData.SyncRoot)
            {
                keyValueData.Clear();
                // A snapshot of the keys, taken so the loop works on a fixed list.
                var keys = configManager.AllKeys.ToArray();
                if (keys != null)
                {
                    foreach (var key in keys)
                    {
                        // This prefix test is case-sensitive, unlike the ignore-case test that
                        // routes changes to this method.
                        if (key.StartsWith(CoreOptions.LogDataFilterDataConst))
                        {
                            // The text after the prefix names the data key being filtered, e.g.
                            // prefix + "X" filters key "X".
                            var data = key.Substring(CoreOptions.LogDataFilterDataConst.Length);
                            // The bare prefix and the literal "<keyName>" entry are skipped.
                            if (!string.IsNullOrEmpty(data) && data != "<keyName>")
                            {
                                // A missing value reads as "Copy".
                                var value = configManager.GetValueAsString(key, "Copy");
                                var isKeyCustomFilter = false;

                                if (!string.IsNullOrEmpty(value))
                                {
                                    // The switch compares lowercase, but the prefix tests below
                                    // run on the value as written, so they match only lowercase
                                    // prefixes; "Hide-First..." ends up as "copy".
                                    switch (value.ToLowerInvariant())
                                    {
                                        case "copy":
                                            keyValueOptions = "copy";
                                            break;
                                        case "skip":
                                            keyValueOptions = "skip";
                                            break;
                                        case "hide":
                                            keyValueOptions = "hide";
                                            break;
                                        default:
                                            if (value.StartsWith("hide-first") || value.StartsWith("hide-last") || value.StartsWith("unhide-first") || value.StartsWith("unhide-last"))
                                            {
                                                keyValueOptions = value;
                                            }
                                            else if (value.StartsWith("custom-filter"))
                                            {
                                                // A per-key custom filter stores the same filter
                                                // type and four strings as the default option, but
                                                // without a default-filter-type entry.
                                                isKeyCustomFilter = true;
                                            }
                                            else
                                            {
                                                keyValueOptions = "copy";
                                            }
                                            break;
                                    }
                                    if (!isKeyCustomFilter)
                                    {
                                        // keyValueOptions is reused across iterations, but every
                                        // non-custom branch assigns it before this write.
                                        keyValueData[data] = keyValueOptions;
                                    }
                                    else
                                    {
                                        var values = value.Split(',');

                                        if (values != null)
                                        {
                                            if (values.Count() == 5)
                                            {
                                                var dataOptions = new KeyValueCollection();
                                                dataOptions["custom-filter-type"] =
                                                    typeof(PrefixPostfixFilter).
                                                        FullName;
                                                var prefixPostfix = new KeyValueCollection();
                                                prefixPostfix["key-prefix-string"] = values[1];
                                                prefixPostfix["key-postfix-string"] = values[2];
                                                prefixPostfix["value-prefix-string"] = values[3];
                                                prefixPostfix["value-postfix-string"] = values[4];
                                                dataOptions["custom-filter-options"] = prefixPostfix;
                                                keyValueData[data] = dataOptions;
                                            }
                                            else
                                            {
                                                log.ErrorFormat(
                                                    "Bad configuration {0} for the data:'{1}', configuration:'{2}'",
                                                    "custom-filter", data, value);
                                            }
                                        }
                                        else
                                        {
                                            log.ErrorFormat(
                                                "Bad configuration {0} for the data:'{1}', configuration:'{2}'",
                                                "custom-filter", data, value);
                                        }                                        
                                    }
                                }
                            }
                        }
                    }
                }
            }
            try
            {
                // The printer is replaced as a whole. If its constructor throws, the previous
                // printer stays in use and the error is logged.
                KeyValuePrinter.DefaultPrinter = new KeyValuePrinter(options, keyValueData);
            }
            catch (Exception ex)
            {
                log.Error("Bad initialization of Hide Selected Data in Log,\nSetKeyValueCollectionFilter , Exception", ex);
            }
        }

        /// <summary>
        /// Shared by all instances, recreated by each constructor, and locked on its SyncRoot while
        /// SetKeyValueCollectionFilter rebuilds it.
        /// </summary>
        private static KeyValueCollection keyValueData;

        /// <summary>
        /// Glob patterns for the cleanup sweep: active files and numbered rolled backups.
        /// </summary>
        private string[] filters = new[]
                                         {
                                            "*.log", "*.log.*"
                                         };
        /// <summary>
        /// With a printer set, the format receives one argument, the printer's rendering of the
        /// pair. Without one, it receives the key as {0} and the value as {1}. A null key becomes
        /// "".
        /// </summary>
        public string KeyValueFormat(string format, string key, object value)
        {
            if (key == null)
                key = "";
            if (KeyValuePrinter.DefaultPrinter != null)
                return string.Format(format, KeyValuePrinter.DefaultPrinter.ToString(key, value));
            return string.Format(format, key, value);
        }

        /// <summary>
        /// The category is the key minus "log.", e.g. "log.Network" sets logger "Network". An empty
        /// value or an unrecognised level name sets the logger to the repository threshold.
        /// </summary>
        private void SetLevel(string key)
        {
            var hier = LogManager.GetRepository() as Hierarchy;
            var name = key.Substring(LogKey.Length);
            var logger = hier.GetLogger(name);
            if (logger == null)
            {
                log.WarnFormat("No found the category '{0}'", name);
                return;
            }
            var val = configManager.GetValueAsString(key, "");
            var logLevel = logger.Repository.Threshold;
            if (!string.IsNullOrEmpty(val))
                logLevel = GetLog4NetLevel(val, logger.Repository.Threshold);
            ((Logger)logger).Level = logLevel;
            log.InfoFormat("Set Level {0} to category '{1}'", ConvertLog4NetLevelToLoggerLevel(logLevel).ToString(), logger.Name);
        }

        /// <summary>
        /// Reverse of GetLog4NetLevel; it only names the level in SetLevel's info message.
        /// </summary>
        private LoggerLevel ConvertLog4NetLevelToLoggerLevel(log4net.Core.Level level)
        {
            if (level.Equals(log4net.Core.Level.All))
                return LoggerLevel.All;
            if (level.Equals(log4net.Core.Level.Debug))
                return LoggerLevel.Debug;
            if (level.Equals(log4net.Core.Level.Info))
                return LoggerLevel.Trace;
            if (level.Equals(log4net.Core.Level.Warn))
                return LoggerLevel.Interaction;
            if (level.Equals(log4net.Core.Level.Error))
                return LoggerLevel.Standard;
            if (level.Equals(log4net.Core.Level.Fatal))
                return LoggerLevel.Alarm;
            if (level.Equals(log4net.Core.Level.Off))
                return LoggerLevel.None;
            // Any unmapped level is reported as All; this affects only the info message.
            return LoggerLevel.All;
        }
        /// <summary>
        /// Comparisons ignore case. Text that names no level returns defaultLevel, so in SetLevel a
        /// value such as "verbose" yields the repository threshold.
        /// </summary>
        private log4net.Core.Level GetLog4NetLevel(string level, log4net.Core.Level defaultLevel)
        {
            if (level.Equals(LoggerLevel.All.ToString(), StringComparison.OrdinalIgnoreCase))
                return log4net.Core.Level.All;
            if (level.Equals(LoggerLevel.Debug.ToString(), StringComparison.OrdinalIgnoreCase))
                return log4net.Core.Level.Debug;
            if (level.Equals(LoggerLevel.Trace.ToString(), StringComparison.OrdinalIgnoreCase))
                return log4net.Core.Level.Info;
            if (level.Equals(LoggerLevel.Interaction.ToString(), StringComparison.OrdinalIgnoreCase))
                return log4net.Core.Level.Warn;
            if (level.Equals(LoggerLevel.Standard.ToString(), StringComparison.OrdinalIgnoreCase))
                return log4net.Core.Level.Error;
            if (level.Equals(LoggerLevel.Alarm.ToString(), StringComparison.OrdinalIgnoreCase))
                return log4net.Core.Level.Fatal;
            if (level.Equals(LoggerLevel.None.ToString(), StringComparison.OrdinalIgnoreCase))
                return log4net.Core.Level.Off;
            return defaultLevel;
        }
    }
}

/*
 * Configures and runs a root logger that formats messages by numeric id from lms template files,
 * or takes free text, and sends each entry to network, console, system-log, trace and file
 * targets. The nested Configurator turns a supplied ILogConfiguration into a validated, normalized
 * copy. It then applies it in a fixed order: protocol properties, the time provider, the
 * templates, the verbose threshold with level reassignments, and finally the targets, reusing live
 * network and file targets where the new settings allow. Logger.ApplyConfiguration runs all of
 * this under the write lock of a ReaderWriterLockSlim and rolls back to the previous settings on a
 * LoggerException. Every write path checks the active and disposed flags once without the lock and
 * again under the read lock, builds a LogEntry, and hands it to Publish, which applies
 * reassignment and the verbose threshold before writing to each target. Close and Dispose stop
 * every target and drop the stored settings.
 */
namespace Torravan.Platform.Logging
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;

    using Torravan.Platform.Commons.Logging;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Logging.Configuration;
    using Torravan.Platform.Logging.Internal;
    using Torravan.Platform.Logging.Internal.Configuration;
    using Torravan.Platform.Logging.Internal.Targets;
    using Torravan.Platform.Logging.Utilities;
    using Torravan.Platform.Management.Protocols;
    using Torravan.Platform.Management.Protocols.MessageServer;
    using Torravan.Utilities;

    using LogLevel = Torravan.Platform.Management.Protocols.MessageServer.LogLevel;

    /// <summary>
    /// Owns every output target, the template manager, the time provider and the stored settings.
    /// Any change to these holds the write lock, and formatting and publishing hold the read lock,
    /// so an entry being published never sees a half-applied configuration.
    /// </summary>
    internal sealed class Logger : AbstractLogger, IInternalRootLogger, IDisposable
    {
        private const string expectedSdkName = "Management";

        private const string expectedProtocolName = "MessageServer";

        /// <summary>
        /// Applies one ILogConfiguration to the Logger it was built for by writing straight into
        /// that Logger's private fields. It takes no lock itself; Logger.ApplyConfiguration calls
        /// it under the write lock and creates a new instance for each apply and for each rollback.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Distinct and Union creates a new object in memory")]
        private sealed class Configurator
        {        
            /// <summary>
            /// Target of every configuration step; never null after the constructor below.
            /// </summary>
            private readonly Logger _logger2Configurate;

            /// <summary>
            /// Creates all targets; it is handed the Logger's internal logger, or a NullLogger when
            /// none is set.
            /// </summary>
            private readonly ITargetFactory _targetFactory;

            public Configurator(Logger logger2Configurate)
            {
                if (logger2Configurate == null)
                {
                    throw new ArgumentNullException("logger2Configurate");
                }

                _logger2Configurate = logger2Configurate;               
                _targetFactory = new DefaultTargetFactory(logger2Configurate.Logger ?? new NullLogger());
            }

            /// <summary>
            /// Deactivates the Logger, stores the normalized settings, then runs the configuration
            /// steps. Any step may throw LoggerException, which leaves isActive false and the
            /// Logger partly reconfigured; Logger.ApplyConfiguration handles that case by rolling
            /// back.
            /// </summary>
            public void ApplyConfiguration(ILogConfiguration configuration)
            {
                if (configuration == null)
                {
                    throw new ArgumentNullException("configuration");
                }

                // Cleared first so writes that check without the lock are refused by
                // CheckWriteAllowed until Logger.ApplyConfiguration sets the flag again after
                // every step has succeeded.
                _logger2Configurate.isActive = false;

                // The currently stored settings are passed so the network section can keep a
                // running target's buffering options; on the first apply they are null.
                LogConfiguration normalized = NormalizeConfiguration(configuration, _logger2Configurate._configuration);

                // Stored before the steps run, and each step below is given this stored read-only
                // object. It is also what Configuration returns and what Publish reads
                // reassignments from.
                _logger2Configurate._configuration = new LogConfigurationReadOnly(normalized);

                _logger2Configurate.Logger.DebugFormat(
                    "Applying normalized configuration:{0}{1}", Environment.NewLine, normalized);

                _logger2Configurate.Logger.DebugFormat("Configuring FileHeaderProvider");

                try
                {
                    // A failure here is wrapped in LoggerException so Logger.ApplyConfiguration
                    // treats it like any other configuration error and rolls back.
                    _logger2Configurate.FileHeaderProvider.ApplyConfiguration(_logger2Configurate._configuration);
                    _logger2Configurate.Logger.DebugFormat("FileHeaderProvider configured");
                }
                catch (Exception e)
                {
                    throw new LoggerException("Error applying new configuration to FileHeaderProvider", e);
                }

                // Order matters here. Properties and time come first, then the templates are
                // loaded, because the level-reassignment pass inside ConfigureVerboseLevel reads
                // lmsfileManager and must see the templates of this apply.
                ConfigureProperties(_logger2Configurate._configuration);
                ConfigureTimeProvider(_logger2Configurate._configuration);
                // Templates are reloaded from scratch here, before ConfigureVerboseLevel uses
                // the manager to compute PotentiallyEnabledLevels.
                ActivateLmsFileManager(_logger2Configurate._configuration);
                ConfigureVerboseLevel(_logger2Configurate._configuration);
                ActivateTargets(_logger2Configurate._configuration);
            }

            /// <summary>
            /// Rejects settings whose names or target sections are missing before anything is
            /// copied. After this check, the copy code below can read every target section without
            /// null checks.
            /// </summary>
            private static void ValidateNotNullProps(ILogConfiguration configuration)
            {
                if (string.IsNullOrEmpty(configuration.ApplicationHost))
                {
                    throw new LoggerException("Error in passed configuration: ApplicationHost null or empty");
                }

                if (string.IsNullOrEmpty(configuration.ApplicationName))
                {
                    throw new LoggerException("Error in passed configuration: ApplicationName null or empty");
                }

                if (configuration.Targets == null)
                {
                    throw new LoggerException("Error in passed configuration: Targets property is null");
                }

                if (configuration.Targets.Console == null)
                {
                    throw new LoggerException("Error in passed configuration: Targets.Console property is null");
                }

                if (configuration.Targets.Network == null)
                {
                    throw new LoggerException("Error in passed configuration: Targets.Network property is null");
                }

                if (configuration.Targets.System == null)
                {
                    throw new LoggerException("Error in passed configuration: Targets.System property is null");
                }

                if (configuration.Targets.Trace == null)
                {
                    throw new LoggerException("Error in passed configuration: Targets.Trace property is null");
                }

                if (configuration.Targets.Files == null)
                {
                    throw new LoggerException("Error in passed configuration: Targets.Files property is null");
                }
            }

            /// <summary>
            /// Copies the header delimiter only when both sides implement the extended interface. A
            /// NotSupportedException from the setter is ignored, so the target keeps the delimiter
            /// it already had.
            /// </summary>
            private static void SetTargetDelimiter(ITargetConfigurationEx source, ITargetConfigurationEx target)
            {
                if (source == null || target == null)
                {
                    return;
                }

                try
                {
                    target.MessageHeaderDelimiter = source.MessageHeaderDelimiter;
                }
                catch (NotSupportedException)
                {

                }
            }

            /// <summary>
            /// Copies the enable flag, verbose level, filter, header format and delimiter for the
            /// trace, console and system sections. The network and file sections are copied
            /// separately because they depend on the old settings and on path handling.
            /// </summary>
            private static void CopySimpleTargetsSettings(ILogConfiguration source, LogConfiguration target)
            {
                target.Targets.Trace.IsEnabled = source.Targets.Trace.IsEnabled;
                target.Targets.Console.IsEnabled = source.Targets.Console.IsEnabled;
                target.Targets.System.IsEnabled = source.Targets.System.IsEnabled;                

                target.Targets.System.Verbose = source.Targets.System.Verbose;
                target.Targets.Console.Verbose = source.Targets.Console.Verbose;
                target.Targets.Trace.Verbose = source.Targets.Trace.Verbose;
                target.Targets.Trace.Filter = source.Targets.Trace.Filter;               
                target.Targets.Console.Filter = source.Targets.Console.Filter;               
                target.Targets.System.Filter = source.Targets.System.Filter;               
                target.Targets.Trace.MessageHeaderFormat = source.Targets.Trace.MessageHeaderFormat;
                target.Targets.Console.MessageHeaderFormat = source.Targets.Console.MessageHeaderFormat;
                target.Targets.System.MessageHeaderFormat = source.Targets.System.MessageHeaderFormat;       

                SetTargetDelimiter(source.Targets.Trace as ITargetConfigurationEx, target.Targets.Trace as ITargetConfigurationEx);
                SetTargetDelimiter(source.Targets.Console as ITargetConfigurationEx, target.Targets.Console as ITargetConfigurationEx);
                SetTargetDelimiter(source.Targets.System as ITargetConfigurationEx, target.Targets.System as ITargetConfigurationEx);
            }

            /// <summary>
            /// Builds a new LogConfiguration from the supplied one. Validation comes first, then
            /// plain fields, then reassignment data when the source is an ILogConfigurationExt,
            /// then the target sections. File entries are rebuilt as FileConfiguration copies
            /// carrying full paths, and their encodings are checked last.
            /// </summary>
            private LogConfiguration NormalizeConfiguration(ILogConfiguration configuration, ILogConfiguration oldConfig)
            {
                ILogger logger = _logger2Configurate.Logger;
                logger.Debug("Normalizing configuration");

                ValidateNotNullProps(configuration);
                ValidateNetworkProps(configuration);

                LogConfiguration result = new LogConfiguration
                {
                    ApplicationHost = configuration.ApplicationHost,
                    ApplicationId = configuration.ApplicationId,
                    ApplicationName = configuration.ApplicationName,
                    ApplicationType = configuration.ApplicationType,
                    TimeUsage = configuration.TimeUsage,
                    MessageFile = configuration.MessageFile,
                    Verbose = configuration.Verbose,
                };

                // Sources without the extended interface leave both reassignment properties at
                // whatever a new LogConfiguration starts with; ConfigureVerboseLevel and Publish
                // later read those values.
                ILogConfigurationExt configurationExt = configuration as ILogConfigurationExt;
                if (configurationExt != null)
                {
                    result.LevelsReassignmentDisabled = configurationExt.LevelsReassignmentDisabled;
                    result.LevelsReassignment = configurationExt.LevelsReassignment;
                }

                CopySimpleTargetsSettings(configuration, result);

                CopyNetworkTargetsSettings(configuration, oldConfig, result);

                CopyFilesTargetSettings(configuration, result);

                // Runs over the consolidated file entries in the result. These are the
                // FileConfiguration copies, so trimming changes the copies and not the caller's
                // objects.
                ValidateAndNormalizeFileEncoding(result);

                logger.DebugFormat("Normalized configuration:{0}{1}", Environment.NewLine, result);

                return result;
            }

            /// <summary>
            /// Trims each file target's encoding name. A blank name becomes null; a non-blank name
            /// must be accepted by EncodingUtil.GetEncoding, or the whole apply fails. Example: "
            /// utf-8 " is stored as "utf-8" before it is checked.
            /// </summary>
            private void ValidateAndNormalizeFileEncoding(LogConfiguration result)
            {
                foreach (IFileConfiguration config in result.Targets.Files)
                {
                    string strEncoding = config.Encoding;
                    if (strEncoding != null)
                    {
                        // A whitespace-only name becomes null and skips validation, so the target
                        // falls back to whatever it does with no encoding.
                        if (strEncoding.Trim().Length == 0)
                        {
                            config.Encoding = null;
                            continue;
                        }
                        config.Encoding = strEncoding.Trim();

                        try
                        {
                            EncodingUtil.GetEncoding(config.Encoding);
                        }
                        catch (ArgumentException e)
                        {
                            // The message shows the name as it was given, before trimming.
                            throw new LoggerException("Illegal encoding name " + strEncoding, e);
                        }
                    }                   
                }
            }

            /// <summary>
            /// Buffering limits are checked only when the network target is enabled and its
            /// Buffering flags include On. A disabled or unbuffered target passes whatever its
            /// spool file, capacity or expiry.
            /// </summary>
            private static void ValidateNetworkProps(ILogConfiguration configuration)
            {
                if (!configuration.Targets.Network.IsEnabled)
                {
                    return;
                }

                // Buffering is a flag set, so the On bit is tested by itself and other bits may be
                // set alongside it.
                if ((configuration.Targets.Network.Buffering & Buffering.On) == 0)
                {
                    return;
                }

                if (string.IsNullOrEmpty(configuration.Targets.Network.SpoolFile))
                {
                    throw new LoggerException(
                        "error in passed config: buffering for network target is enabled but spoolfile is null or empty");
                }

                // Both minimums are the DefaultValue of option descriptors. A capacity or expiry
                // exactly equal to its minimum is accepted; only smaller values fail.
                if (configuration.Targets.Network.InMemoryBufferCapacity < OptionsDescriptions.NetworkBufferMinimalCapacity.DefaultValue)
                {
                    throw new LoggerException(
                        "error in passed config: buffering for network target is enabled but InMemoryBufferCapacity is less tha minimal allowed: " +
                        OptionsDescriptions.NetworkBufferMinimalCapacity.DefaultValue);
                }

                if (configuration.Targets.Network.Expire < OptionsDescriptions.NetworkExpireMinimal.DefaultValue)
                {
                    throw new LoggerException(
                        "error in passed config: buffering for network target is enabled but Expire term is less tha minimal allowed: " +
                        OptionsDescriptions.NetworkExpireMinimal.DefaultValue);
                }
            }

            /// <summary>
            /// oldConfig is the Logger's currently stored normalized settings, not the caller's
            /// previous input. Example: the running target uses spool file A, and the new settings
            /// ask for spool file B with the target still enabled; the else branch keeps A and logs
            /// a warning.
            /// </summary>
            private void CopyNetworkTargetsSettings(
                ILogConfiguration configuration, ILogConfiguration oldConfig, LogConfiguration result)
            {
                // Buffering options are taken from the new settings only when there is no previous
                // settings object, the network target was previously off, or it is being turned
                // off. Otherwise a running network target keeps its buffering, capacity, expiry
                // and spool file, and only IsEnabled, Verbose and Filter change.
                if (oldConfig == null || !oldConfig.Targets.Network.IsEnabled
                    || !configuration.Targets.Network.IsEnabled)
                {
                    result.Targets.Network.IsEnabled = configuration.Targets.Network.IsEnabled;
                    result.Targets.Network.Verbose = configuration.Targets.Network.Verbose;
                    result.Targets.Network.Buffering = configuration.Targets.Network.Buffering;
                    result.Targets.Network.InMemoryBufferCapacity =
                        configuration.Targets.Network.InMemoryBufferCapacity;
                    result.Targets.Network.Expire = configuration.Targets.Network.Expire;
                    result.Targets.Network.SpoolFile = configuration.Targets.Network.SpoolFile;
                    result.Targets.Network.Filter = configuration.Targets.Network.Filter;
                }
                else
                {
                    // Filter is taken from the new settings in this branch as well.
                    result.Targets.Network.IsEnabled = configuration.Targets.Network.IsEnabled;
                    result.Targets.Network.Verbose = configuration.Targets.Network.Verbose;
                    result.Targets.Network.Filter = configuration.Targets.Network.Filter;
                    // Kept from the running settings so ActivateNetworkTarget can pass the live
                    // target the same buffering values through its ApplyConfiguration.
                    result.Targets.Network.Buffering = oldConfig.Targets.Network.Buffering;
                    result.Targets.Network.InMemoryBufferCapacity = oldConfig.Targets.Network.InMemoryBufferCapacity;
                    result.Targets.Network.Expire = oldConfig.Targets.Network.Expire;
                    result.Targets.Network.SpoolFile = oldConfig.Targets.Network.SpoolFile;

                    _logger2Configurate.Logger.WarnFormat("Normalizing Network Configuration: Only IsEnabled, Verbose and Filter will be affected: buffering options will not be changed");
                }
            }

            /// <summary>
            /// Replaces the result's file list with the consolidated, normalized copies. A null
            /// source list counts as empty and leaves no file targets.
            /// </summary>
            private void CopyFilesTargetSettings(ILogConfiguration source, LogConfiguration result)
            {                
                ICollection<FileConfiguration> fileConfigurations =
                    FileTargetsConfigsConsolidated(
                        source.Targets.Files ?? new List<IFileConfiguration>());

                foreach (FileConfiguration config in fileConfigurations)
                {
                    NormalizeFileConfig(config);
                }

                // Cleared first so any file entries already present in a new LogConfiguration do
                // not mix with the supplied ones.
                result.Targets.Files.Clear();                
                foreach (FileConfiguration config in fileConfigurations)
                {
                    result.Targets.Files.Add(config);
                }
            }

            /// <summary>
            /// Segmentation is normalized before expiration. Each step replaces a missing,
            /// too-small or unknown setting with a fixed value and logs a warning rather than
            /// failing.
            /// </summary>
            private void NormalizeFileConfig(FileConfiguration config)
            {
                NormalizeFileSegmentation(config);
                NormalizeFileExpiration(config);
            }

            /// <summary>
            /// A null or unrecognized expiration becomes Off with -1, and NumberOfFiles or
            /// TimeBased values below 1 are raised to 1. Example: NumberOfFiles with Expire 0
            /// becomes NumberOfFiles 1; Off passes through unchanged.
            /// </summary>
            private void NormalizeFileExpiration(FileConfiguration config)
            {
                if (config.Expiration == null)
                {
                    _logger2Configurate.Logger.WarnFormat(
                        "Segmentation for file {0} is null. Considered no expiration", config.File);
                    config.Expiration = new ExpirationConfiguration(ExpirationStrategy.Off, -1);
                    return;
                }

                ExpirationStrategy strategy = config.Expiration.Strategy;
                switch (strategy)
                {
                    case ExpirationStrategy.NumberOfFiles:
                    {
                        if (config.Expiration.Expire < 1)
                        {
                            _logger2Configurate.Logger.WarnFormat(
                                "Expiration for file {0} was set to [NumberOfFiles:{1}], set to default: [NumberOfFiles: 1]",
                                config.File, config.Expiration.Expire);
                            config.Expiration = new ExpirationConfiguration(ExpirationStrategy.NumberOfFiles, 1);
                        }
                    }

                     break;

                    case ExpirationStrategy.TimeBased:
                    {
                        if (config.Expiration.Expire < 1)
                        {
                            _logger2Configurate.Logger.WarnFormat(
                                "Expiration for file {0} was set to [TimeBased:{1}], set to default: [TimeBased: 1]",
                                config.File, config.Expiration.Expire);
                            config.Expiration = new ExpirationConfiguration(ExpirationStrategy.TimeBased, 1);
                        }
                    }
                     break;

                    case ExpirationStrategy.Off:
                     break;

                    default:
                     _logger2Configurate.Logger.WarnFormat(
                         "Expiration strategy for file {0} not recognized. Expiration is OFF", config.File);
                     config.Expiration = new ExpirationConfiguration(ExpirationStrategy.Off, -1);
                     break;
                }
            }

            /// <summary>
            /// The minimums are SizeKB 100, SizeMB 1 and TimeBased 1. Off stays as it is, and a
            /// null or unknown strategy becomes Off with -1. Example: SizeKB with Segment 40 is
            /// replaced by SizeKB 100, while SizeKB 250 is left alone.
            /// </summary>
            private void NormalizeFileSegmentation(FileConfiguration config)
            {
                if (config.Segmentation == null)
                {
                    _logger2Configurate.Logger.WarnFormat(
                        "Segmentation for file {0} is null. Considered no segmentation", config.File);
                    config.Segmentation = new SegmentationConfiguration(SegmentationStrategy.Off, -1);
                    return;
                }

                SegmentationStrategy strategy = config.Segmentation.Strategy;
                switch (strategy)
                {
                    case SegmentationStrategy.SizeKB:
                    {
                        if (config.Segmentation.Segment < 100)
                        {
                            _logger2Configurate.Logger.WarnFormat(
                                "Segmentation for file {0} was set to [{1}KB]. Set to [100KB]", config.File,
                                config.Segmentation.Segment);
                            config.Segmentation = new SegmentationConfiguration(SegmentationStrategy.SizeKB, 100);
                        }
                    }

                     break;

                    case SegmentationStrategy.SizeMB:
                    {
                        if (config.Segmentation.Segment < 1)
                        {
                            _logger2Configurate.Logger.WarnFormat(
                                "Segmentation for file {0} was set to [{1}MB]. Set to [1MB]", config.File,
                                config.Segmentation.Segment);
                            config.Segmentation = new SegmentationConfiguration(SegmentationStrategy.SizeMB, 1);
                        }
                    }

                     break;

                    case SegmentationStrategy.TimeBased:
                    {
                        if (config.Segmentation.Segment < 1)
                        {
                            _logger2Configurate.Logger.WarnFormat(
                                "Segmentation for file {0} was set to [{1} HR]. Set to [1 HR]", config.File,
                                config.Segmentation.Segment);
                            config.Segmentation = new SegmentationConfiguration(SegmentationStrategy.TimeBased, 1);
                        }
                    }

                     break;

                    case SegmentationStrategy.Off:
                     break;

                    default:
                     _logger2Configurate.Logger.WarnFormat(
                         "Segmentation strategy for file {0} not recognized. Segmentation is OFF", config.File);
                     config.Segmentation = new SegmentationConfiguration(SegmentationStrategy.Off, -1);
                     break;
                }
            }

            /// <summary>
            /// Merges file entries that resolve to the same full path, compared ignoring case, into
            /// one entry. Disabled entries and entries without a usable file name are dropped. An
            /// entry whose path cannot be resolved is logged and skipped instead of failing the
            /// apply.
            /// </summary>
            private ICollection<FileConfiguration> FileTargetsConfigsConsolidated(
                ICollection<IFileConfiguration> sourceFileTargets)
            {
                if (sourceFileTargets == null || sourceFileTargets.Count == 0)
                {
                    return new List<FileConfiguration>();
                }

                // The key is the absolute path from CreateCopyFileConfigWithFullFileName. Example:
                // logs/app.log and LOGS/APP.LOG, relative to the same directory, land on one key.
                Dictionary<string, FileConfiguration> result =
                    new Dictionary<string, FileConfiguration>(StringComparer.OrdinalIgnoreCase);

                FileConfiguration temp;
                FileConfiguration existed;
                foreach (IFileConfiguration sourceFile in sourceFileTargets)
                {
                    try
                    {
                        temp = CreateCopyFileConfigWithFullFileName(sourceFile);

                        if (temp == null)
                        {
                            continue;
                        }

                        if (!temp.IsEnabled)
                        {
                            continue;
                        }

                        // For a duplicate path the first entry is kept, and only its Verbose is
                        // lowered to the smaller of the two values. The later entry's other
                        // settings are discarded.
                        if (result.TryGetValue(temp.File, out existed))
                        {
                            if (existed.Verbose > temp.Verbose)
                            {
                                existed.Verbose = temp.Verbose;
                            }
                        }
                        else
                        {
                            result[temp.File] = temp;
                        }
                    }
                    catch (LoggerException e)
                    {
                        _logger2Configurate.Logger.Error(e.ToString());
                    }
                }

                return result.Values;
            }

            /// <summary>
            /// Returns a FileConfiguration copy whose File holds the absolute path. It returns null
            /// when the source or its file name is null or empty, and turns path errors into
            /// LoggerException.
            /// </summary>
            private static FileConfiguration CreateCopyFileConfigWithFullFileName(IFileConfiguration configuration)
            {
                if (configuration == null)
                {
                    return null;
                }

                string fileName = null;
                try
                {
                    fileName = GetFullPath(configuration.File);
                }
                catch (Exception e)
                {
                    throw new LoggerException(
                        "Error with filename " + (configuration.File ?? "<NULL FILE NAME>"), e);
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    return null;
                }

                FileConfiguration result = new FileConfiguration(configuration) { File = fileName };               
                return result;
            }

            /// <summary>
            /// Resolves relative names against the process's current directory through
            /// FileInfo.FullName. A null or empty name maps to the empty string, which the caller
            /// treats as no file.
            /// </summary>
            private static string GetFullPath(string fileName)
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return string.Empty;
                }

                try
                {
                    FileInfo file = new FileInfo(fileName);
                    return file.FullName;
                }
                catch (Exception e)
                {
                    throw new LoggerException("Error with fileName " + fileName, e);
                }
            }

            /// <summary>
            /// Replaces the time provider; entries created after this take their timestamps from it
            /// according to TimeUsage.
            /// </summary>
            private void ConfigureTimeProvider(ILogConfiguration configuration)
            {
                _logger2Configurate.Logger.DebugFormat("Configuring TimeUsage");
                _logger2Configurate.dtProvider = new DateTimeProvider(configuration.TimeUsage);
                _logger2Configurate.Logger.DebugFormat("TimeUsage configured");
            }

            /// <summary>
            /// Rebuilds the template set from scratch on every apply. The old manager is cleared
            /// and a new one receives first the common templates, then the application's templates,
            /// so no template from an earlier apply survives.
            /// </summary>
            private void ActivateLmsFileManager(ILogConfiguration configuration)
            {
                _logger2Configurate.Logger.DebugFormat("Configuring Lms templates");


                if (_logger2Configurate.lmsfileManager != null)
                {
                    _logger2Configurate.lmsfileManager.Clear();
                }

                _logger2Configurate.lmsfileManager = new MessageTemplateManager();

                // common.lms is looked up relative to the current directory. When present, it is
                // loaded instead of the precompiled common templates, not in addition to them.
                if (File.Exists("common.lms"))
                {
                    _logger2Configurate.Logger.InfoFormat(
                        "Loading [{0}] file. If its version is earlier than version [{1}] of precompiled file, "
                        + "some message id from CommonMessage enum can be unrecognized by Logger",
                        Path.GetFullPath("common.lms"),
                        CommonMessageTemplates.Header.Version);
                    LoadLmsFile(_logger2Configurate.lmsfileManager, "common.lms");
                }
                else
                {
                    _logger2Configurate.Logger.Warn(
                           "file 'commom.lms' not found. Loading common messages templates from precompiled lms file: "
                           + CommonMessageTemplates.Header);
                    LoadLmsFromPrecompiled();
                }

                // A null, empty or blank message file name falls back to the application name plus
                // ".lms". Example: ApplicationName "Router" with no message file loads Router.lms;
                // if that file is absent, only a warning is logged.
                string msgFileName = configuration.MessageFile ?? string.Empty;                
                if (string.IsNullOrEmpty(msgFileName.Trim()))
                {
                    msgFileName = configuration.ApplicationName + ".lms";
                    _logger2Configurate.Logger.InfoFormat(
                        "mesage_file option not found. Use default [{0}]", msgFileName);
                }

                _logger2Configurate.Logger.DebugFormat(
                    "Loading Lms templates from application-specific lms file {0}", msgFileName);
                LoadLmsFile(_logger2Configurate.lmsfileManager, msgFileName);

                _logger2Configurate.Logger.DebugFormat("Lms templates configured");
            }

            /// <summary>
            /// Adds the precompiled header and each precompiled template whose id is not yet
            /// present, so a repeated id keeps the first template added. An empty precompiled set
            /// adds nothing, not even the header.
            /// </summary>
            private void LoadLmsFromPrecompiled()
            {
                if (CommonMessageTemplates.MessageTemplates.Count <= 0)
                {
                    _logger2Configurate.WarnFormat(
                        "no message template loaded from precompiled lms file {0}",
                        CommonMessageTemplates.Header);
                    return;
                }

                _logger2Configurate.lmsfileManager.LoadedHeaders.Add(CommonMessageTemplates.Header);
                int loaded = 0;
                foreach (LmsMessageTemplate template in CommonMessageTemplates.MessageTemplates)
                {
                    if (!_logger2Configurate.lmsfileManager.ContainsTemplate(template.Id))
                    {
                        _logger2Configurate.lmsfileManager.Add(template);
                        loaded++;
                    }
                }

                _logger2Configurate.Logger.DebugFormat(
                    "{0} message templates loaded from precompiled lms file {1}",
                    loaded, CommonMessageTemplates.Header);
            }

            /// <summary>
            /// Loads one lms file into the given manager. An empty name or null manager returns
            /// quietly, and a missing file only logs a warning. Load errors and the listed access
            /// errors are logged rather than thrown, so these failures do not fail the apply; other
            /// exception types still propagate.
            /// </summary>
            private void LoadLmsFile(MessageTemplateManager lmsmanager, string lmsfilename)
            {
                ILogger logger = _logger2Configurate.Logger;

                if (string.IsNullOrEmpty(lmsfilename))
                {
                    return;
                }

                if (lmsmanager == null)
                {
                    return;
                }

                if (!File.Exists(lmsfilename))
                {
                    logger.WarnFormat("The lms file [{0}] not found", lmsfilename);
                    return;
                }
                try
                {
                    FileInfo fileInfo = new FileInfo(lmsfilename);
                    logger.DebugFormat("Loading file [{0}]", fileInfo.FullName);

                    try
                    {
                        lmsmanager.LoadFrom(fileInfo.FullName);
                    }
                    catch (LoggerException e)
                    {
                        logger.ErrorFormat("Error loading lms file [{0}]: {1}", lmsfilename, e.Message);
                    }
                }
                catch (ArgumentException e)
                {
                    logger.ErrorFormat("Can not access lms file [{0}]: {1}", lmsfilename, e.Message);
                }
                catch (PathTooLongException e)
                {
                    logger.ErrorFormat("Can not access lms file [{0}]: {1}", lmsfilename, e.Message);
                }
                catch (System.Security.SecurityException e)
                {
                    logger.ErrorFormat("Can not access lms file [{0}]: {1}", lmsfilename, e.Message);
                }
                catch (UnauthorizedAccessException e)
                {
                    logger.ErrorFormat("Can not access lms file [{0}]: {1}", lmsfilename, e.Message);
                }
            }

            /// <summary>
            /// Checks the names again. Only when the current protocol is a MessageServerProtocol
            /// and the policy allows it does it copy the application identity into the protocol's
            /// client properties. The NetworkProtocol setter does the same copy when a protocol is
            /// set later.
            /// </summary>
            private void ConfigureProperties(ILogConfiguration configuration)
            {
                if (string.IsNullOrEmpty(configuration.ApplicationName))
                {
                    throw new LoggerException("ApplicationName can be neither null nor empty");
                }

                if (string.IsNullOrEmpty(configuration.ApplicationHost))
                {
                    throw new LoggerException("ApplicationHost can be neither null nor empty");
                }

                // During construction networkProtocol is still null, so on that first apply this
                // step only validates.
                MessageServerProtocol protocol = _logger2Configurate.networkProtocol as MessageServerProtocol;
                if (protocol == null)
                {
                    return;
                }

                if (!_logger2Configurate.LoggerPolicy.OverwriteNetworkProtocolProperties)
                {
                    return;
                }

                _logger2Configurate.Logger.DebugFormat("Overwriting network protocol properties");

                protocol.ClientHost = configuration.ApplicationHost;
                protocol.ClientId = configuration.ApplicationId;
                protocol.ClientName = configuration.ApplicationName;
                protocol.ClientType = configuration.ApplicationType;

                _logger2Configurate.Logger.DebugFormat("Network protocol properties are overwritten");
            }

            /// <summary>
            /// Stores the threshold, then computes PotentiallyEnabledLevels: template levels that
            /// the threshold rejects but that at least one reassignment raises to a level it
            /// accepts.
            /// </summary>
            private void ConfigureVerboseLevel(ILogConfiguration configuration)
            {
                _logger2Configurate.Logger.DebugFormat("Configuring Logger.Verbose");
                _logger2Configurate.verboseLevel = configuration.Verbose;
                _logger2Configurate.Logger.DebugFormat("Logger.Verbose configured");

                Dictionary<int, LogLevel> reassignments = null;
                HashSet<LogLevel> potentiallyEnabledLevels = null;

                ILogConfigurationExt configurationExt = configuration as ILogConfigurationExt;
                if (configurationExt != null)
                {
                    // Reassignments are used unless LevelsReassignmentDisabled is explicitly true;
                    // null counts as enabled.
                    bool? disabled = configurationExt.LevelsReassignmentDisabled;
                    if ((disabled == null || disabled == false))
                    {
                        // When called from ApplyConfiguration, configuration is the stored
                        // LogConfigurationReadOnly, so its internal dictionary is read directly.
                        LogConfigurationReadOnly configReadonly = configuration as LogConfigurationReadOnly;
                        if (configReadonly != null)
                        {
                            reassignments = configReadonly.LevelsReassignmentInternal;
                        }
                        else
                        {
                            reassignments = configurationExt.LevelsReassignment;
                        }
                    }
                }

                if (reassignments != null)
                {
                    MessageTemplateManager lms = _logger2Configurate.lmsfileManager;

                    if (lms != null)
                    {
                        // Cleared first so the CanLogMessage calls below judge levels by the new
                        // threshold alone, and not by the set left over from the previous apply.
                        _logger2Configurate.PotentiallyEnabledLevels = null;

                        foreach (KeyValuePair<int, LogLevel> reassignment in reassignments)
                        {
                            LmsMessageTemplate template = lms.GetTemplate(reassignment.Key);
                            if (template != null)
                            {
                                LogLevel lmsLevel = Helpers.GetLogLevel(template.Level);
                                // Example: template 42 has level A, which the new threshold
                                // rejects, and a reassignment maps 42 to level B, which it
                                // accepts. A is added to the set, so CanLogMessage(A) returns true
                                // and such calls reach Publish. There, 42 becomes B, while other
                                // level-A entries still fail the strict verbose check.
                                if (_logger2Configurate.CanLogMessage(reassignment.Value)
                                    && !_logger2Configurate.CanLogMessage(lmsLevel))
                                {
                                    if (potentiallyEnabledLevels == null)
                                    {
                                        potentiallyEnabledLevels = new HashSet<LogLevel>();
                                    }

                                    potentiallyEnabledLevels.Add(lmsLevel);
                                }
                            }
                        }
                    }
                }

                // Stays null when there are no reassignments, none of them names a loaded
                // template, or none lifts a rejected level; CanLogMessage then uses the threshold
                // alone.
                _logger2Configurate.PotentiallyEnabledLevels = potentiallyEnabledLevels;
            }

            /// <summary>
            /// Rebuilds or reconfigures each target in turn. The console, network, system and trace
            /// steps catch their own LoggerException and replace the failed target with a
            /// NullTarget or a new SpooledNetworkTarget, so one failure does not stop the others.
            /// </summary>
            private void ActivateTargets(ILogConfiguration configuration)
            {
                if (configuration.Targets == null)
                {
                    throw new LoggerException(
                        "Error: the 'Targets' property of passed ILogConfiguration can not be null");
                }

                _logger2Configurate.Logger.DebugFormat("Configuring logger targets");

                ActivateConsoleTarget(configuration);
                ActivateNetworkTarget(configuration);
                ActivateSystemTarget(configuration);
                ActivateTraceTarget(configuration);
                ActivateFileTarget(configuration);

                _logger2Configurate.Logger.DebugFormat("Logger Targets configured");
            }

            /// <summary>
            /// Stops the current trace target before the factory is called. If creation fails, the
            /// slot gets a NullTarget rather than keeping the old target with the old settings.
            /// </summary>
            private void ActivateTraceTarget(ILogConfiguration configuration)
            {
                _logger2Configurate.Logger.Debug("Configuring Trace target");
                try
                {
                    if (_logger2Configurate.traceTarget != null)
                    {
                        _logger2Configurate.traceTarget.Stop();
                    }

                    _logger2Configurate.traceTarget = _targetFactory.CreateTraceTarget(configuration);
                }
                catch (LoggerException e)
                {
                    _logger2Configurate.traceTarget = new NullTarget();
                    _logger2Configurate.Logger.ErrorFormat(
                        "Erorr activating trace output: {0}\n trace output will be disabled", e);
                }
            }

            /// <summary>
            /// Same stop-then-recreate pattern as the trace step. Because the old console target is
            /// stopped first, a failed creation leaves console output off.
            /// </summary>
            private void ActivateConsoleTarget(ILogConfiguration configuration)
            {
                try
                {
                    _logger2Configurate.Logger.DebugFormat("Configuring Console output target");
                    if (_logger2Configurate.consoleTarget != null)
                    {
                        _logger2Configurate.consoleTarget.Stop();
                    }

                    _logger2Configurate.consoleTarget = _targetFactory.CreateConsoleTarget(configuration);
                    _logger2Configurate.Logger.DebugFormat("Console output target configured");
                }
                catch (LoggerException e)
                {
                    _logger2Configurate.consoleTarget = new NullTarget();
                    _logger2Configurate.Logger.ErrorFormat(
                        "Erorr activating console output: {0}\n output to Console disabled", e);
                }
            }

            /// <summary>
            /// Same stop-then-recreate pattern for the system log target; only LoggerException is
            /// caught here.
            /// </summary>
            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catching everything to not to fail in Windows/Linux specific things")]
            private void ActivateSystemTarget(ILogConfiguration configuration)
            {
                _logger2Configurate.Logger.Debug("Configuring System log target");
                try
                {
                    if (_logger2Configurate.sysEventsTarget != null)
                    {
                        _logger2Configurate.sysEventsTarget.Stop();
                    }

                    _logger2Configurate.sysEventsTarget = _targetFactory.CreateSystemLogTarget(configuration);
                    _logger2Configurate.Logger.Debug("System log target configured");
                }
                catch (LoggerException e)
                {
                    _logger2Configurate.sysEventsTarget = new NullTarget();
                    _logger2Configurate.Logger.ErrorFormat(
                        "Error activating system log output: {0}\n output to system log will bwe disabled", e);
                }
            }

            /// <summary>
            /// Keeps a running network target whenever it can. A new target is built when none
            /// exists, when the new settings disable it, or when the current one is not enabled.
            /// Otherwise the live target receives the new settings through ApplyConfiguration,
            /// together with the buffering values CopyNetworkTargetsSettings preserved.
            /// </summary>
            private void ActivateNetworkTarget(ILogConfiguration configuration)
            {
                _logger2Configurate.Logger.Debug("Configuring network output target");

                try
                {
                    if (_logger2Configurate.networkTarget == null)
                    {
                        _logger2Configurate.networkTarget =
                            _targetFactory.CreateNetworkTarget(configuration, _logger2Configurate.NetworkProtocol);
                        _logger2Configurate.Logger.Debug("Network output target configured");
                        return;
                    }

                    if (!configuration.Targets.Network.IsEnabled || !_logger2Configurate.networkTarget.IsEnabled)
                    {
                        _logger2Configurate.networkTarget.Dispose();
                        _logger2Configurate.networkTarget =
                            _targetFactory.CreateNetworkTarget(configuration, _logger2Configurate.NetworkProtocol);
                        _logger2Configurate.Logger.Debug("Network output target configured");
                        return;
                    }

                    _logger2Configurate.networkTarget.ApplyConfiguration(configuration);
                    _logger2Configurate.Logger.Debug("Network output target configured");
                }
                catch (LoggerException e)
                {
                    // On failure the target is disposed and replaced by a parameterless
                    // SpooledNetworkTarget, the same kind the field starts with; NetworkProtocol
                    // is not passed to it.
                    if (_logger2Configurate.networkTarget != null)
                    {
                        _logger2Configurate.networkTarget.Dispose();
                    }

                    _logger2Configurate.networkTarget = new SpooledNetworkTarget();

                    _logger2Configurate.Logger.ErrorFormat(
                        "Error activating network output: {0}\n network output will be disabled", e);
                    return;
                }
            }

            /// <summary>
            /// Compares the current file targets with the new file entries by name, ignoring case.
            /// Targets whose file is gone are stopped, matching targets are reconfigured, and only
            /// new names get new targets. All three lists are computed before fileTargets is
            /// cleared, because each of them reads the current list.
            /// </summary>
            private void ActivateFileTarget(ILogConfiguration configuration)
            {
                if (configuration == null)
                {
                    throw new ArgumentNullException("configuration");
                }

                _logger2Configurate.Logger.Debug("Configuring File targets");

                // With a null list every current target is stopped and none is created.
                ICollection<IFileConfiguration> newTargetConfigurations = configuration.Targets.Files ??
                                                                 new List<IFileConfiguration>();


                List<FileTarget> targets2StopAndDisable = TargetsNotNeededInNewConfig(newTargetConfigurations);
                List<IFileConfiguration> configs4newTargetRequired = Configs4NewTargetsInNewConfig(newTargetConfigurations);
                List<KeyValuePair<FileTarget, IFileConfiguration>> targets2Reconfigure = TargetsToReconfigure(newTargetConfigurations);

                foreach (FileTarget fileTarget in targets2StopAndDisable)
                {
                    // Stopped targets leave the Logger simply because they are not copied into the
                    // rebuilt list below.
                    fileTarget.Stop();
                    _logger2Configurate.Logger.DebugFormat(
                        "Output to file {0} disabled", fileTarget.FileName);
                }

                foreach (KeyValuePair<FileTarget, IFileConfiguration> pair in targets2Reconfigure)
                {
                    _logger2Configurate.Logger.DebugFormat(
                        "Reconfiguring file {0} target due to new configuration {1}", pair.Key.FileName,
                        pair.Value);

                    // This call has no try around it, so a LoggerException while reconfiguring a
                    // file ends the whole apply and triggers rollback in
                    // Logger.ApplyConfiguration.
                    pair.Key.ApplyConfiguration(
                        configuration, pair.Value);
                    _logger2Configurate.Logger.DebugFormat("File {0} target reconfigured", pair.Key.FileName);
                }

                // The rebuilt list starts with the reconfigured targets, in the order of the new
                // file entries.
                List<FileTarget> fileTargets =
                    new List<FileTarget>(targets2Reconfigure.Select((keyValuePair) =>
                    {
                        return keyValuePair.Key;
                    }));

                // Cleared only now, after the comparison lists are built. The write lock held by
                // ApplyConfiguration keeps Publish from seeing the list while it is empty.
                _logger2Configurate.fileTargets.Clear();
                foreach (IFileConfiguration fileConfiguration in configs4newTargetRequired)
                {
                    // Null or disabled entries are skipped. Normalized settings have already had
                    // disabled entries removed by FileTargetsConfigsConsolidated.
                    if (fileConfiguration == null || !fileConfiguration.IsEnabled)
                    {
                        continue;
                    }

                    try
                    {
                        _logger2Configurate.Logger.DebugFormat(
                            "Creating new file target with configuration {0}", fileConfiguration);
                        
                        // The new target is given the Logger's current header provider, the same
                        // instance that the FileHeaderProvider setter later replaces on every file
                        // target.
                        FileTarget target =
                            _targetFactory.CreateFileTarget(
                                fileConfiguration, configuration, _logger2Configurate.FileHeaderProvider);

                        if (target == null)
                        {
                            _logger2Configurate.Logger.WarnFormat(
                                "File [{0}] target creation failed", fileConfiguration.File);
                            continue;
                        }

                        fileTargets.Add(target);
                       
                        _logger2Configurate.Logger.DebugFormat("File {0} target activated", target.FileName);
                    }
                    catch (LoggerException e)
                    {
                        _logger2Configurate.Logger.ErrorFormat(
                            "Error activating file output: {0}", e);
                        continue;
                    }
                }

                // Final order: reconfigured targets first, then the newly created ones in creation
                // order; Publish writes to files in this order.
                _logger2Configurate.fileTargets.AddRange(fileTargets);

                _logger2Configurate.Logger.Debug("File targets configured");
            }

            /// <summary>
            /// Collects current targets that have an empty name, or whose upper-cased name is used
            /// by no new entry.
            /// </summary>
            private List<FileTarget> TargetsNotNeededInNewConfig(IEnumerable<IFileConfiguration> newFileConfig)
            {
                List<FileTarget> targets2StopAndDisable = new List<FileTarget>();

                IEnumerable<string> newFileNames = from fileConfiguration in newFileConfig where fileConfiguration != null && !string.IsNullOrEmpty(fileConfiguration.File) select fileConfiguration.File.ToUpperInvariant();

                string upperCaseFileName;
                foreach (FileTarget fileTarget in _logger2Configurate.fileTargets)
                {
                    if (fileTarget == null)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(fileTarget.FileName))
                    {
                        targets2StopAndDisable.Add(fileTarget);
                    }
                    else
                    {
                        upperCaseFileName = fileTarget.FileName.ToUpperInvariant();                        
                        if (!newFileNames.Contains(upperCaseFileName))
                        {                            
                            targets2StopAndDisable.Add(fileTarget);
                        }
                    }
                }

                return targets2StopAndDisable;
            }

            /// <summary>
            /// Returns new entries whose upper-cased file name matches no current target. Entries
            /// with null or empty names are left out, so they get no target on this path.
            /// </summary>
            private List<IFileConfiguration> Configs4NewTargetsInNewConfig(IEnumerable<IFileConfiguration> newFileConfig)
            {
                List<IFileConfiguration> configs4newTargetRequired = new List<IFileConfiguration>();

                IEnumerable<string> existingFileTargetsNames =
                    from fileTarget in _logger2Configurate.fileTargets
                    where fileTarget != null && !string.IsNullOrEmpty(fileTarget.FileName)
                    select fileTarget.FileName.ToUpperInvariant();

                foreach (IFileConfiguration newFileConfiguration in newFileConfig)
                {
                    if (newFileConfiguration != null
                        && !string.IsNullOrEmpty(newFileConfiguration.File)
                        && !existingFileTargetsNames.Contains(newFileConfiguration.File.ToUpperInvariant()))
                    {
                        configs4newTargetRequired.Add(newFileConfiguration);
                    }
                }

                return configs4newTargetRequired;
            }

            /// <summary>
            /// Pairs each new entry with the first current target of the same name, ignoring case.
            /// If a name appears twice in the entries, the same target is paired twice;
            /// consolidated settings hold each path only once.
            /// </summary>
            private List<KeyValuePair<FileTarget, IFileConfiguration>> TargetsToReconfigure(IEnumerable<IFileConfiguration> newFileConfig)
            {
                List<KeyValuePair<FileTarget, IFileConfiguration>> targets2Reconfigure =
                    new List<KeyValuePair<FileTarget, IFileConfiguration>>();

                foreach (IFileConfiguration newFileConfiguration in newFileConfig)
                {
                    if (newFileConfiguration != null && !string.IsNullOrEmpty(newFileConfiguration.File))
                    {
                        string searchName = newFileConfiguration.File.ToUpperInvariant();
                        int index = _logger2Configurate.fileTargets.FindIndex(fTarget => (fTarget != null && searchName.Equals(fTarget.FileName, StringComparison.OrdinalIgnoreCase)));
                        if (index >= 0)
                        {
                            targets2Reconfigure.Add(
                                new KeyValuePair<FileTarget, IFileConfiguration>(
                                    _logger2Configurate.fileTargets[index], newFileConfiguration));
                        }
                    }
                }

                return targets2Reconfigure;
            }
        }

        /// <summary>
        /// False while a configuration is being applied, after a failed apply that was not rolled
        /// back, and after Close or Dispose. Writes check it both with and without the lock.
        /// </summary>
        private volatile bool isActive;

        /// <summary>
        /// Supplies level, category and entry id from message text for entries without a usable
        /// template id, and decides whether protocol client properties are overwritten.
        /// </summary>
        private ILoggerPolicy loggerPolicy = new DefaultLoggerPolicy();

        /// <summary>
        /// Configuration, protocol, policy, header provider, close and dispose take the write lock.
        /// Formatting and publishing take the read lock, so many messages can be published at once.
        /// </summary>
        private readonly ReaderWriterLockSlim loggerLock = new ReaderWriterLockSlim();

        /// <summary>
        /// Set by ConfigureTimeProvider on each apply; it stamps and formats entry times.
        /// </summary>
        private DateTimeProvider dtProvider;

        /// <summary>
        /// Replaced as a whole by ConfigureVerboseLevel. CanLogMessage reads it without the lock,
        /// copying the reference first.
        /// </summary>
        private HashSet<LogLevel> _potentiallyEnabledLevels;

        /// <summary>
        /// Logger-wide threshold; None makes CheckWriteAllowed refuse every write.
        /// </summary>
        private volatile VerboseLevel verboseLevel = VerboseLevel.None;

        private IProtocol networkProtocol = null;

        /// <summary>
        /// Rebuilt on every apply; DoClose clears it but keeps the object.
        /// </summary>
        private MessageTemplateManager lmsfileManager = null;

        /// <summary>
        /// Starts as a parameterless SpooledNetworkTarget, so the NetworkProtocol setter and
        /// Publish have an object before the first network apply.
        /// </summary>
        private SpooledNetworkTarget networkTarget = new SpooledNetworkTarget();

        /// <summary>
        /// The console, system and trace targets start as NullTarget so Publish has an object to
        /// write to before an apply replaces them.
        /// </summary>
        private BaseTarget consoleTarget = new NullTarget();

        private BaseTarget sysEventsTarget = new NullTarget();

        private BaseTarget traceTarget = new NullTarget();

        /// <summary>
        /// A readonly list changed in place; ActivateFileTarget clears and refills it under the
        /// write lock, and DoClose empties it.
        /// </summary>
        private readonly List<FileTarget> fileTargets = new List<FileTarget>();

        /// <summary>
        /// Given to each new file target; the setter swaps in a clone and pushes it to every
        /// existing file target.
        /// </summary>
        private IFileHeaderProvider headerProvider = new DefaultFileHeaderProvider();

        /// <summary>
        /// Null before the first apply and after DoClose. Publish copies the reference to a local
        /// before reading it.
        /// </summary>
        private LogConfigurationReadOnly _configuration;

        /// <summary>
        /// Set only in Dispose's finally block; Close leaves it false.
        /// </summary>
        private volatile bool isDisposed;

        /// <summary>
        /// Applies a console-only startup configuration at Trace level immediately, so the logger
        /// is active and writes reach the console until real settings are applied. With no previous
        /// settings, a failure here is thrown out of the constructor.
        /// </summary>
        public Logger(string name) : base(name)
        {
            ILogConfiguration startupLoggerConfig = GetStartupConfiguration();

            ApplyConfiguration(startupLoggerConfig);           
        }

        protected override IInternalRootLogger InternalLogger => this;

        /// <summary>
        /// Write-only; set by the Configurator and read by CanLogMessage(LogLevel).
        /// </summary>
        public HashSet<LogLevel> PotentiallyEnabledLevels
        {
            set { _potentiallyEnabledLevels = value; }
        }

        /// <summary>
        /// Rejects a null logger and the Logger itself. It updates the base class first, then
        /// passes the new internal logger to the template manager and to every target.
        /// </summary>
        protected override void OnEnableLogging(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (ReferenceEquals(this, logger))
            {
                throw new LoggerException("Logger can not use itself as internal logger");
            }

            base.OnEnableLogging(logger);


            // A read lock is enough here because only the targets' internal loggers change, not
            // which targets the Logger holds.
            this.loggerLock.EnterReadLock();
            try
            {
                if (this.lmsfileManager != null)
                {
                    this.lmsfileManager.EnableLogging(logger);
                }

                EnableTargetLogging(logger);
            }
            finally
            {
                this.loggerLock.ExitReadLock();
            }
        }

        private void EnableTargetLogging(ILogger logger)
        {
            if (this.consoleTarget != null)
            {
                this.consoleTarget.EnableLogging(logger);
            }

            if (this.sysEventsTarget != null)
            {
                this.sysEventsTarget.EnableLogging(logger);
            }

            if (this.traceTarget != null)
            {
                this.traceTarget.EnableLogging(logger);
            }

            if (this.networkTarget != null)
            {
                this.networkTarget.EnableLogging(logger);
            }

            if (this.fileTargets != null)
            {
                foreach (FileTarget target in fileTargets)
                {
                    if (target != null)
                    {
                        target.EnableLogging(logger);
                    }
                }
            }
        }


        /// <summary>
        /// Accepts null, or a protocol whose type carries the MessageServer ProtocolDescription.
        /// The disposed check is repeated under the lock because Dispose may run between the first
        /// check and taking the lock.
        /// </summary>
        public IProtocol NetworkProtocol
        {
            get { return this.networkProtocol; }
            set
            {
                if (isDisposed)
                {
                    throw new ObjectDisposedException("Logger");
                }

                if (value != null)
                {
                    CheckProtocolAttribute(value);
                }

                MessageServerProtocol msgProtocol = value as MessageServerProtocol;

                this.loggerLock.EnterWriteLock();
                try
                {
                    if (isDisposed)
                    {
                        throw new ObjectDisposedException("Logger");
                    }

                    // Runs even when the same protocol is set again, so setting it a second time
                    // refreshes its client properties from the stored settings.
                    if (this.loggerPolicy.OverwriteNetworkProtocolProperties
                        && _configuration != null && msgProtocol != null)
                    {
                        msgProtocol.ClientId = this.Configuration.ApplicationId;
                        msgProtocol.ClientName = this.Configuration.ApplicationName;
                        msgProtocol.ClientType = this.Configuration.ApplicationType;
                        msgProtocol.ClientHost = this.Configuration.ApplicationHost;
                    }

                    if (ReferenceEquals(value, this.networkProtocol))
                    {
                        return;
                    }

                    this.networkProtocol = value;
                    // The live network target is handed the new protocol, including null; the
                    // target itself is not rebuilt here.
                    this.networkTarget.ReplaceCarryingProtocol(this.networkProtocol);
                }
                finally
                {
                    this.loggerLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Compares the ProtocolDescriptionAttribute on the protocol's runtime type with the
        /// description reported by a new MessageServerProtocolFactory. A missing or different
        /// description raises ArgumentException.
        /// </summary>
        private static void CheckProtocolAttribute(IProtocol protocol)
        {
            if (protocol == null)
            {
                throw new ArgumentNullException("protocol");
            }

            ProtocolDescriptionAttribute descr =
                Attribute.GetCustomAttribute(protocol.GetType(), typeof(ProtocolDescriptionAttribute)) as
                ProtocolDescriptionAttribute;

            if (descr == null)
            {
                throw new ArgumentException("The passed IProtocol instance does not have valid ProtocolDescription");
            }

            ProtocolDescription expected = new MessageServerProtocolFactory().ProtocolDescription;
            if (!descr.ProtocolDescription.Equals(expected))
            {
                throw new ArgumentException("The passed IProtocol instance has invalid ProtocolDescription");
            }
        }

        /// <summary>
        /// The setter stores a clone of the given provider, so later changes to the caller's object
        /// do not reach the logger. The clone receives the current settings and is shared by the
        /// Logger and every file target.
        /// </summary>
        public IFileHeaderProvider FileHeaderProvider
        {
            get { return this.headerProvider; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                IFileHeaderProvider cloned;
                try
                {
                    cloned = (value.Clone() as IFileHeaderProvider);
                }
                catch (Exception e)
                {
                    throw new LoggerException("Error cloning FileHeaderProvider ", e);
                }

                if (cloned == null)
                {
                    throw new LoggerException(
                        "The Clone method of passed IFileHeaderProvider did not return valid IFileHeaderProvider instance");
                }

                this.loggerLock.EnterWriteLock();
                try
                {
                    this.headerProvider = cloned;
                    // Not inside a try. A LoggerException here propagates after headerProvider has
                    // already been replaced, whereas errors for individual targets below are only
                    // logged.
                    this.headerProvider.ApplyConfiguration(this.Configuration);

                    foreach (FileTarget item in fileTargets)
                    {
                        if (!ReferenceEquals(item, null))
                        {
                            try
                            {
                                item.FileHeaderProvider = cloned;
                                item.FileHeaderProvider.ApplyConfiguration(this.Configuration);
                            }
                            catch (LoggerException e)
                            {
                                this.Logger.ErrorFormat(
                                    "Error applying new IFileHeaderProvider to targert for file {0}: {1}",
                                    item.FileName,
                                    e);
                            }
                        }
                    }
                }
                finally
                {
                    this.loggerLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Returns the read-only snapshot stored by the last apply, or null after Close or Dispose.
        /// </summary>
        public ILogConfiguration Configuration
        {
            get { return this._configuration; }           
        }

        /// <summary>
        /// The policy is replaced under the write lock, so no write that holds the read lock sees
        /// it change partway through.
        /// </summary>
        public ILoggerPolicy LoggerPolicy
        {
            get { return loggerPolicy; }
            set
            {
                if (isDisposed)
                {
                    throw new ObjectDisposedException("Logger");
                }

                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                loggerLock.EnterWriteLock();
                try
                {
                    if (isDisposed)
                    {
                        throw new ObjectDisposedException("Logger");
                    }

                    loggerPolicy = value;
                }
                finally
                {
                    loggerLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// True only between a successful apply and Close or Dispose.
        /// </summary>
        public bool IsEnabled { get { return isActive && !isDisposed; } }

        /// <summary>
        /// Turns the console on, sets Trace for both the logger and the console, and turns off the
        /// network and system targets; all other fields keep LogConfiguration defaults.
        /// </summary>
        private static ILogConfiguration GetStartupConfiguration()
        {
            LogConfiguration result = new LogConfiguration();
            result.Targets.Console.IsEnabled = true;
            result.Targets.Console.Verbose = VerboseLevel.Trace;
            result.Verbose = VerboseLevel.Trace;
            result.Targets.Files.Clear();//eliminate default
            result.Targets.Network.IsEnabled = false;
            result.Targets.System.IsEnabled = false;
            return result;
        }

        /// <summary>
        /// Applies new settings under the write lock. After a LoggerException, if earlier settings
        /// exist, a new Configurator reapplies them and the original exception is still rethrown.
        /// If that rollback also throws, everything is closed and the rollback's exception is
        /// rethrown. With no earlier settings, the exception is rethrown at once and the logger
        /// stays inactive.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "ApplicationName", Justification = "Variable name is correct - user can not set it directly")]
        public void ApplyConfiguration(ILogConfiguration configuration)
        {            
            if (isDisposed)
            {
                throw new ObjectDisposedException("Logger");
            }

            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            Configurator configurator = new Configurator(this);

            // Read before the Configurator overwrites _configuration, so the rollback uses the
            // settings in force before this call.
            LogConfigurationReadOnly oldConfig = _configuration;

            this.loggerLock.EnterWriteLock();
            try
            {
                if (isDisposed)
                {
                    throw new ObjectDisposedException("Logger");
                }

                isActive = false;
                if (this.Logger.IsDebugEnabled)
                {
                    this.Logger.DebugFormat(
                        "Logger:Applying new configuration:\n {0}", configuration);
                }

                configurator.ApplyConfiguration(configuration);
                // Set only after every Configurator step has succeeded.
                isActive = true;
                this.Logger.Debug("Logger configured");
            }
            catch (LoggerException e)
            {
                this.Logger.ErrorFormat(
                    "Logger: Error applying new configuration\n {0}\n: exception {1}", configuration, e);
                if (oldConfig == null)
                {
                    throw;
                }

                // The rollback normalizes oldConfig again through a new Configurator. Its
                // "previous settings" are whatever the failed apply managed to store, which
                // affects which network buffering values are kept.
                Configurator rWlConfigurator = new Configurator(this);
                this.Logger.ErrorFormat(
                    "Logger: rolling back to previous configuration:\n{0}", oldConfig);

                try
                {
                    rWlConfigurator.ApplyConfiguration(oldConfig);
                    isActive = true;
                    this.Logger.Error("Logger: Successfull roll back to previous configuration");
                }
                catch (Exception error)
                {
                    isActive = false;
                    this.Logger.FatalError("Logger: Error while rolling back to previous configuration", error);
                    // Both the new and the old settings failed, so every target is stopped and
                    // _configuration becomes null; a later apply then has nothing to roll back to.
                    DoClose();
                    throw;
                }
                // Rethrows the original error even after a successful rollback, so the caller
                // still learns that the new settings were rejected.
                throw;
            }
            finally
            {
                this.loggerLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Stops and releases every target under the write lock but does not mark the object
        /// disposed, so ApplyConfiguration can activate it again. Because _configuration is then
        /// null, a failure in that later apply is not rolled back.
        /// </summary>
        public void Close()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException("Logger");
            }

            Logger.Debug("Closing logger");
            this.loggerLock.EnterWriteLock();
            try
            {
                if (isDisposed)
                {
                    throw new ObjectDisposedException("Logger");
                }

                this.DoClose();
                Logger.Debug("Logger closed");
            }
            finally
            {
                this.loggerLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Only LoggerException is logged; any other exception from Stop propagates out of DoClose.
        /// </summary>
        private void StopTarget(ITarget target, string errorPrefix)
        {
            try
            {
                target.Stop();
            }
            catch (LoggerException e)
            {
                this.Logger.ErrorFormat("{0} {1}", errorPrefix, e);
            }
        }

        /// <summary>
        /// Expects the caller to hold the write lock. The network target is disposed and replaced,
        /// the console, system and trace targets are stopped and replaced by NullTarget, and file
        /// targets are stopped and removed. The template manager is cleared but kept.
        /// </summary>
        private void DoClose()
        {
            isActive = false;
            if (this.lmsfileManager != null)
            {
                this.lmsfileManager.Clear();
            }

            if (null != this.networkTarget)
            {
                this.Logger.Debug("Disposing network target");
                this.networkTarget.Dispose();
                this.networkTarget = new SpooledNetworkTarget();
                this.Logger.Debug("Network target disposed");
            }

            if (this.consoleTarget != null)
            {
                StopTarget(this.consoleTarget, "Error closing console target");
                this.consoleTarget = new NullTarget();
            }

            if (this.sysEventsTarget != null)
            {
                StopTarget(this.sysEventsTarget, "Error closing system log target");
                this.sysEventsTarget = new NullTarget();
            }

            if (this.traceTarget != null)
            {
                StopTarget(this.traceTarget, "Error closing trace target");
                this.traceTarget = new NullTarget();
            }

            if (this.fileTargets != null && this.fileTargets.Count != 0)
            {
                foreach (FileTarget target in this.fileTargets)
                {
                    StopTarget(target, "Error stopping file target");
                }

                this.fileTargets.Clear();
            }

            this._configuration = null;
        }

        /// <summary>
        /// Throws on a disposed logger, logs an error and returns false when inactive, and
        /// otherwise returns false only when the threshold is None. Filtering by level happens
        /// later.
        /// </summary>
        private bool CheckWriteAllowed()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException("Logger");
            }

            if (!isActive)
            {
                this.Logger.Error("Error: attempt to write message, but logger is  not activated");
                return false;
            }

            return !(VerboseLevel.None == this.verboseLevel);
        }

        /// <summary>
        /// Writes a template message by id. The checks run once without the lock for a cheap exit
        /// and again under the read lock, because an apply or close may have run in between. A bad
        /// id or a template failure produces a fallback entry instead of nothing, though Publish
        /// may still drop it by level.
        /// </summary>
        public void DoWrite(string srcName, int messageId, params object[] args)
        {
#pragma warning disable 768
            if (!CheckWriteAllowed())
            {
                return;
            }

            if (this.Logger.IsDebugEnabled)
            {
                string msg = Helpers.FormErrorDefaults("Writing message with id=" + messageId, args);
                this.Logger.Debug(msg);
            }

            this.loggerLock.EnterReadLock();
            try
            {
                if (!CheckWriteAllowed())
                {
                    return;
                }

                // An id of zero or less cannot name a template, so the fallback entry is published
                // directly.
                if (messageId <= 0)
                {
                    LogEntry entryMsgWithWrongId = CreateFailedFormatEntry(messageId, args);
                    this.Logger.ErrorFormat(
                        "Error formatting message with id<=0: [{0}]\n, sending info message: [{1}] instead", messageId,
                        entryMsgWithWrongId.ToStringExtended());
                    Publish(entryMsgWithWrongId);
                    return;
                }

                LogEntry entry;
                try
                {
                    entry = CreateLogEntry(srcName, messageId, args);
                    if (this.Logger.IsDebugEnabled)
                    {
                        this.Logger.DebugFormat("Entry created: {0}", entry.ToStringExtended());
                    }
                }
                catch (LoggerException e)
                {
                    // The fallback keeps the arguments in its text, so the caller's values still
                    // appear in the output.
                    entry = CreateFailedFormatEntry(messageId, args);
                    this.Logger.ErrorFormat(
                        "Error formatting message with id [{0}]: {1}\n, sending info message: {2}", messageId, e.Message,
                        entry.ToStringExtended());
                }

                Publish(entry);
            }
            finally
            {
                this.loggerLock.ExitReadLock();
            }
#pragma warning restore 768
        }

        /// <summary>
        /// Builds a fallback entry whose text names the id and arguments. Level, category and id
        /// all come from the policy applied to that text, so the passed id is replaced by the
        /// policy's id.
        /// </summary>
        private LogEntry CreateFailedFormatEntry(int id, params object[] args)
        {
            string message = Helpers.FormErrorDefaults("Failed to format message: id = " + id, args);

            LogEntry entry = new LogEntry(id, args)
            {
                Message = message,
                SourceName = this.Name,
                Category = this.LoggerPolicy.GetCategory(message),
                Level = this.LoggerPolicy.GetLevel(message),
                Time = this.dtProvider.Now
            };

            entry.Id = this.LoggerPolicy.GetEntryId(entry.Level, entry.Message);

            return entry;
        }

        /// <summary>
        /// Keeps the entry's own level: LogReceivedEntry is told not to overwrite it, so the
        /// LogLevel.None argument has no effect.
        /// </summary>
        public void DoWrite(LogEntry entry)
        {
            if (entry == null)
            {
                this.Logger.Error("Attempt to write null log message");
                return;
            }

            this.LogReceivedEntry(entry, LogLevel.None, false);
        }


        /// <summary>
        /// Passes the entry's time through the provider's Format. The message is filled from the
        /// template only when it is empty and arguments are present, and the entry keeps its own
        /// level rather than the template's.
        /// </summary>
        private void FormatLogEntryWithValidId(LogEntry entry)
        {
            entry.Time = this.dtProvider.Format(entry.Time);
            if (string.IsNullOrEmpty(entry.Message) && entry.Args != null && entry.Args.Length > 0)
            {
                try
                {
                    LogLevel level;
                    string message;
                    FormatMessageById(entry.Id, entry.Args, out message, out level);
                    entry.Message = message;
                }
                catch (LoggerException)
                {
                    string msg = Helpers.FormErrorDefaults("Error formatting message: id = " + entry.Id, entry.Args);
                    entry.Message = msg;
                    this.Logger.ErrorFormat(
                        "Error formatting message for id = [{0}], sendind [{0}] istead", entry.Id, entry);
                }
            }
        }

        /// <summary>
        /// For entries without a template id, the time is set to now, and level, category and id
        /// come from the policy applied to the message text.
        /// </summary>
        private void FormatLogEntryWithInvalidId(LogEntry entry)
        {
            entry.Time = this.dtProvider.Now;
            entry.Level = this.loggerPolicy.GetLevel(entry.Message);
            entry.Category = this.loggerPolicy.GetCategory(entry.Message);
            entry.Id = loggerPolicy.GetEntryId(entry.Level, entry.Message);
        }

        /// <summary>
        /// Same as above, except the caller's level is used both for the entry and for the policy's
        /// id.
        /// </summary>
        private void FormatLogEntryWithInvalidId(LogEntry entry, LogLevel level)
        {
            entry.Time = this.dtProvider.Now;
            entry.Level = level;
            entry.Category = this.loggerPolicy.GetCategory(entry.Message);
            entry.Id = loggerPolicy.GetEntryId(level, entry.Message);
        }

        /// <summary>
        /// Null args become an empty array before formatting and are stored on the entry. The level
        /// comes from the template and the category from the policy applied to the formatted text.
        /// </summary>
        private LogEntry CreateLogEntry(string srcName, int messageId, object[] args)
        {
            string formattedString;
            LogLevel level;
            object[] argsNotNull = args ?? new object[0];
            FormatMessageById(messageId, argsNotNull, out formattedString, out level);

            LogEntry result = new LogEntry(messageId, argsNotNull)
            {
                Message = formattedString,                
                Category = this.loggerPolicy.GetCategory(formattedString),
                Level = level,
                Time = this.dtProvider.Now,
                SourceName = srcName
            };

            return result;
        }

        /// <summary>
        /// Looks up the template by id and formats its Format string with the arguments through
        /// CppFormatter. Every failure is turned into LoggerException, with the id and arguments in
        /// the message.
        /// </summary>
        private void FormatMessageById(int messageId, object[] args, out string formatedText, out LogLevel extractredLevel)
        {
            if (messageId <= 0)
            {
                throw new LoggerException("Can not format message with ID = " + messageId);
            }

            // An empty template set, for example when no lms file loaded and the precompiled set
            // is empty, fails before lookup so the message names the cause.
            if (this.lmsfileManager.Templates.Count == 0)
            {
                string msg = Helpers.FormErrorDefaults("no lms message template is loaded, can neither format nor publish message with id " + messageId + " and next args: ", args);
                throw new LoggerException(msg);
            }

            LmsMessageTemplate templ;
            try
            {
                templ = this.lmsfileManager.GetTemplate(messageId);
                // An ArgumentException from the lookup or from the level conversion is reported as
                // an extraction error.
                extractredLevel = Helpers.GetLogLevel(templ.Level);
            }
            catch (ArgumentException)
            {
                string msg = Helpers.FormErrorDefaults(
                    "error extracing template for id = " + messageId + " while publishing message with next args: ", args);
                throw new LoggerException(msg);
            }

            try
            {
                formatedText = CppFormatter.FormatString(templ.Format, args);
            }
            catch (Exception e)
            {
                string msg = Helpers.FormErrorDefaults(
                    "error formatting message for id = " + messageId + e.Message + " while publishing message with next args: ", args);
                throw new LoggerException(msg, e);
            }
        }

        /// <summary>
        /// Ids above zero go through the template path; all other entries go through the policy
        /// path.
        /// </summary>
        private void FormatLogEntry(LogEntry entry)
        {
            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.DebugFormat("Formatting entry {0}", entry.ToStringExtended());
            }

            if (entry.Id > 0)
            {
                FormatLogEntryWithValidId(entry);
            }
            else
            {
                FormatLogEntryWithInvalidId(entry);
            }

            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.DebugFormat("Entry formatted: {0}", entry.ToStringExtended());
            }
        }

        /// <summary>
        /// Writes to one target. Only LoggerException is caught and logged, so a failing target
        /// does not stop the entry from reaching the targets after it.
        /// </summary>
        private void Publish(LogEntry entry, ITarget target)
        {
            try
            {
                target.Write(entry);
            }
            catch (LoggerException e)
            {
                string msg = string.Format(CultureInfo.InvariantCulture, "error publishing message [{0} {1}] \n{2}", entry.Id,
                                           entry.Message, e);

                this.Logger.Error(msg);
            }
        }

        /// <summary>
        /// Final filter and distribution for every entry; its callers run it under the read lock.
        /// It applies reassignment by id, then the verbose threshold on the resulting level, then
        /// writes to the network, console, system and trace targets and to the files in list order.
        /// </summary>
        private void Publish(LogEntry entry)
        {
            if (entry == null)
            {
                return;
            }

            Dictionary<int, LogLevel> reasgns = null;

            // Read once into a local so every check below uses the same snapshot.
            var config = _configuration;

            if (config != null)
            {
                bool? disabled = config.LevelsReassignmentDisabled;

                if (disabled == null || disabled == false)
                {
                    reasgns = config.LevelsReassignmentInternal;                    
                }
            }

            LogEntry newLevelEntry = entry;

            LogLevel newLevel;

            if (reasgns != null)
            {
                if (reasgns.TryGetValue(entry.Id, out newLevel))
                {
                    // A reassignment to None drops the entry entirely.
                    if (newLevel == LogLevel.None)
                    {
                        return;
                    }


                    if (!newLevel.Equals(entry.Level))
                    {
                        // A copy carries the new level, so the caller's entry keeps its original
                        // one. Example: an entry with id 42 at level A, where 42 is mapped to B,
                        // is published as a copy at level B and filtered by B.
                        newLevelEntry = new LogEntry(entry) { Level = newLevel };
                    }
                }
            }

            // Uses the threshold only, not PotentiallyEnabledLevels, so an entry admitted early
            // because its level was potentially enabled is still dropped unless its final level
            // passes.
            if (!CanLogMessage(Helpers.GetVerboseLevelFromLog(newLevelEntry.Level)))
            {
                return;
            }

            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.DebugFormat("Publishing entry {0}", entry.ToStringExtended());
            }

            this.Publish(newLevelEntry, this.networkTarget);
            this.Publish(newLevelEntry, this.consoleTarget);
            this.Publish(newLevelEntry, this.sysEventsTarget);
            this.Publish(newLevelEntry, this.traceTarget);

            foreach (FileTarget target in this.fileTargets)
            {
                this.Publish(newLevelEntry, target);
            }

            if (this.Logger.IsDebugEnabled)
            {
                this.Logger.DebugFormat("Finished publishing entry {0}", newLevelEntry.ToStringExtended());
            }
        }

        /// <summary>
        /// Formats with the invariant culture and treats null args as none. A null format or bad
        /// placeholders become LoggerException, the latter without the inner exception. Example:
        /// "{0}-{1}" with args 1 and 2 gives "1-2".
        /// </summary>
        private static string Format(string format, object[] args)
        {
            if (format == null)
            {
                throw new LoggerException("error: format string can not be null");
            }

            try
            {
                return string.Format(CultureInfo.InvariantCulture, format, args ?? new object[0]);
            }
            catch (FormatException e)
            {
                string msg = string.Format(CultureInfo.InvariantCulture, "error formatting string: {0}", e.Message);
                throw new LoggerException(msg);
            }
        }

        /// <summary>
        /// Joins message and exception with one space, and a null part formats as empty text.
        /// Example: message "x" with no exception gives "x ". Both null is an error.
        /// </summary>
        private static string Format(object message, System.Exception exception)
        {
            if (message == null && exception == null)
            {
                throw new LoggerException("error: empty message and no exception");
            }

            try
            {
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", message, exception);
            }
            catch (FormatException e)
            {
                string msg = string.Format(CultureInfo.InvariantCulture, "error formatting string: {0}", e.Message);
                throw new LoggerException(msg);
            }
        }

        /// <summary>
        /// Publishes a copy of the given entry. An entry with id zero or less and no message is
        /// replaced by a fallback entry. Otherwise the copy is formatted; a formatting
        /// LoggerException is logged and the copy published as is. The finally block applies the
        /// forced level and publishes even when formatting throws another exception type, which
        /// propagates after publishing.
        /// </summary>
        private void LogReceivedEntry(
            LogEntry entry, LogLevel level, bool overwriteEntryLevel)
        {
#pragma warning disable 768
            if (!CheckWriteAllowed())
            {
                return;
            }

            // Copied before the lock, so formatting writes time, message, level and id to the copy
            // rather than to the caller's entry.
            LogEntry publishedEntry = new LogEntry(entry);
            this.loggerLock.EnterReadLock();
            try
            {
                if (!CheckWriteAllowed())
                {
                    return;
                }

                if (this.Logger.IsDebugEnabled)
                {
                    this.Logger.DebugFormat("Logging entry {0}", entry.ToStringExtended());
                }

                if (entry.Id <= 0 && string.IsNullOrEmpty(entry.Message))
                {
                    publishedEntry = CreateFailedFormatEntry(entry.Id, entry.Args ?? new object[0]);
                    Logger.ErrorFormat(
                        "Can not write entry with incorrect id<0: {0} and null or empty message: entry [{1}], send [{2}] instead",
                        entry.Id, entry.ToStringExtended(), publishedEntry);
                    Publish(publishedEntry);
                    return;
                }

                try
                {
                    try
                    {
                        FormatLogEntry(publishedEntry);
                    }
                    catch (LoggerException e)
                    {
                        Logger.ErrorFormat(
                            "Attempt to format LogEntry-typed message [{1}] failed: {0}\n, Publishing message as is", e,
                            entry.ToStringExtended());
                    }
                }
                finally
                {
                    // Applied after formatting, so the forced level wins over any level that
                    // formatting set.
                    if (overwriteEntryLevel)
                    {
                        publishedEntry.Level = level;
                    }

                    Publish(publishedEntry);
                }
            }
            finally
            {
                this.loggerLock.ExitReadLock();
            }

            return;
#pragma warning restore 768
        }

        /// <summary>
        /// Entry point for ILogger-style calls. The level check uses CanLogMessage(LogLevel), which
        /// also admits potentially enabled levels. A LogEntry message has its SourceName
        /// overwritten on the caller's object and is routed with its level forced to the given one;
        /// any other object is logged by its ToString text.
        /// </summary>
        public void LogMessage(string srcName, object message, LogLevel level)
        {
#pragma warning disable 768
            if (!CheckWriteAllowed())
            {
                return;
            }

            if (!CanLogMessage(level))
            {
                return;
            }

            if (message == null)
            {
                this.Logger.Error("Attempt to write null log message");
                return;
            }

            try
            {
                LogEntry entry = message as LogEntry;
                if (entry != null)
                {
                    entry.SourceName = srcName;
                    LogReceivedEntry(entry, level, true);
                    return;
                }

                LogMsgFromILogger(srcName, message.ToString(), level);
            }
            catch (LoggerException e)
            {
                this.Logger.ErrorFormat("error logging message received from ILogger method: {0}", e);
            }
#pragma warning restore 768
        }

        /// <summary>
        /// Logs a message with an exception as one text line. Formatting errors are caught and
        /// logged, not thrown to the caller.
        /// </summary>
        public void LogMessage(string srcName, object message, System.Exception exception, LogLevel level)
        {
#pragma warning disable 768
            if (!CheckWriteAllowed())
            {
                return;
            }

            if (!CanLogMessage(level))
            {
                return;
            }

            try
            {
                string msg = Format(message, exception);
                LogMsgFromILogger(srcName, msg, level);
            }
            catch (LoggerException e)
            {
                this.Logger.ErrorFormat("error logging message received from ILogger method: {0}", e);
            }
        }
#pragma warning restore 768

        /// <summary>
        /// Logs an invariant-culture formatted string; a bad format is logged to the internal
        /// logger, not thrown to the caller.
        /// </summary>
        public void LogMessage(string srcName, string formatString, object[] args, LogLevel level)
        {
#pragma warning disable 768
            if (!CheckWriteAllowed())
            {
                return;
            }

            if (!CanLogMessage(level))
            {
                return;
            }

            try
            {
                string msg = Format(formatString, args);
                LogMsgFromILogger(srcName, msg, level);
            }
            catch (LoggerException e)
            {
                this.Logger.ErrorFormat("error logging message received from ILogger method: {0}", e);
            }
        }
#pragma warning restore 768

        /// <summary>
        /// Wraps plain text in an entry with the given level, whose id, category and time come from
        /// the policy and the clock, and publishes it under the read lock.
        /// </summary>
        private void LogMsgFromILogger(string srcName, string message, LogLevel level)
        {
#pragma warning disable 768
            if (!CheckWriteAllowed())
            {
                return;
            }

            LogEntry entry = new LogEntry(message) { SourceName = srcName };
            this.loggerLock.EnterReadLock();
            Logger.DebugFormat(
                "Logging message [{0}] of level [{1}] received from ILogger interface methods", message, level);
            try
            {
                if (!CheckWriteAllowed())
                {
                    return;
                }

                FormatLogEntryWithInvalidId(entry, level);

                if (this.Logger.IsDebugEnabled)
                {
                    this.Logger.DebugFormat("LogEntry created: {0}", entry.ToStringExtended());
                }

                Publish(entry);
            }
            finally
            {
                this.loggerLock.ExitReadLock();
            }

            return;
#pragma warning restore 768
        }

        /// <summary>
        /// Accepts a level when its verbose equivalent passes the threshold, or when it is in
        /// PotentiallyEnabledLevels. The set is copied to a local because this runs without the
        /// lock while an apply may replace it.
        /// </summary>
        public override bool CanLogMessage(LogLevel level)
        {
            if (CanLogMessage(Helpers.GetVerboseLevelFromLog(level)))
            {
                return true;
            }

            HashSet<LogLevel> potentiallyAvailableLevels = _potentiallyEnabledLevels;

            return (potentiallyAvailableLevels == null) ? false : potentiallyAvailableLevels.Contains(level);
        }

        /// <summary>
        /// A level passes when the configured threshold is less than or equal to it, so a lower
        /// threshold admits more levels.
        /// </summary>
        private bool CanLogMessage(VerboseLevel level)
        {
            return this.verboseLevel <= level;
        }

        /// <summary>
        /// Can be called repeatedly. isDisposed is set in finally, so the object counts as disposed
        /// even if DoClose throws; after that, Close, ApplyConfiguration, the NetworkProtocol and
        /// LoggerPolicy setters and writes throw ObjectDisposedException.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Uses DoClose")]
        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }

            loggerLock.EnterWriteLock();
            try
            {
                // Checked again under the lock because two callers may both pass the first check.
                if (isDisposed)
                {
                    return;
                }

                DoClose();
            }
            finally
            {
                isDisposed = true;
                loggerLock.ExitWriteLock();
            }
        }
    }
}

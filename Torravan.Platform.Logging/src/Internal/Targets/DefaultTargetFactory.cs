/*
 * Builds the log targets (console, trace, system log, network and file outputs) from a log
 * configuration and hands each target the factory's own Logger for its diagnostic messages. Each
 * Create method validates its section of the configuration and, when that section is disabled,
 * returns a placeholder: a NullTarget, a SpooledNetworkTarget from its parameterless constructor,
 * or null for files. Otherwise the method constructs, enables logging on, configures and activates
 * the target. File targets go through a longer chain: CreateFileTarget checks arguments, the first
 * InnerCreateFileTarget checks the file name and builds a formatter, and the second overload
 * builds the FileTarget with its segmentation and expiration. A network or file target that fails
 * partway through setup is disposed or stopped before the exception reaches the caller.
 */
using System;
using System.Text;
using Torravan.Platform.Logging.Configuration;
using Torravan.Utilities;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Platform.Logging.Internal.Targets
{
	/// <summary>
	/// Class that incapsulates logic for creating Logger outputs
	/// </summary>
	internal sealed class DefaultTargetFactory : AbstractLogEnabled, ITargetFactory
	{
        /// <summary>
        /// Rejects a null logger before handing it to the base implementation; every Create method
        /// below passes this Logger on to the targets it builds.
        /// </summary>
        protected override void OnEnableLogging(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            base.OnEnableLogging(logger);
        }

        /// <summary>
        /// Creates the instance of the DefaultTargetFactory class.
        /// </summary>
        /// <param name="logger">not null instance of ILogger</param>
        /// <exception cref="System.ArgumentNullException"><c>logger</c> equals null.</exception>
        internal DefaultTargetFactory(ILogger logger)
        {
            // Checked before EnableLogging so that construction fails with an
            // ArgumentNullException naming the parameter.
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            EnableLogging(logger);
        }

        /// <summary>
		/// Create ConsoleTarget using specified configuration
		/// </summary>
		/// <param name="configuration"> The <see cref="Torravan.Platform.Logging.Configuration.ILogConfiguration"/> that holds configuration of this logger </param>
		/// <returns>non-active console output</returns>
		public BaseTarget CreateConsoleTarget(ILogConfiguration configuration)
		{
            // Each missing level of the configuration (root, Targets, Console) raises
            // LoggerException rather than ArgumentNullException, unlike CreateNetworkTarget.
            if (configuration == null)
            {
                throw new LoggerException("configuration is null");
            }
            if (configuration.Targets == null)
            {
                throw new LoggerException("targets configuration is null");
            }
			if (configuration.Targets.Console == null)
			{
				throw new LoggerException("console target configuration is null");
			}
			// A disabled console section yields a NullTarget instead of null, so this method's
			// result is never null.
			if (!configuration.Targets.Console.IsEnabled)
			{
                return new NullTarget();
			}

            // Logging is enabled first, then the target is activated, and only after that is the
            // full configuration applied; CreateSystemLogTarget and CreateNetworkTarget instead
            // apply configuration before activating.
            var consoleTarget = new ConsoleTarget(configuration.Verbose);
            consoleTarget.EnableLogging(Logger);
            consoleTarget.Activate();

			consoleTarget.ApplyConfiguration(configuration);
			return consoleTarget;
		}

		/// <summary>
		/// Create TraceTarget using specified configuration
		/// </summary>
		/// <param name="configuration"> The <see cref="Torravan.Platform.Logging.Configuration.ILogConfiguration"/> that holds configuration of this logger </param>
		/// <returns>non-active Trace output</returns>
		public BaseTarget CreateTraceTarget(ILogConfiguration configuration)
		{
            if (configuration == null)
            {
                throw new LoggerException("configuration is null");
            }
            if (configuration.Targets == null)
            {
                throw new LoggerException("targets configuration is null");
            }
			if (configuration.Targets.Trace == null)
			{
				throw new LoggerException("trace target configuration is null");
			}
			if (!configuration.Targets.Trace.IsEnabled)
			{
                return new NullTarget();
			}


            // Same sequence as the console target: enable logging, activate, then apply the
            // configuration.
            var trace = new TraceTarget(configuration.Verbose);
            trace.EnableLogging(Logger);
            trace.Activate();
            trace.ApplyConfiguration(configuration);

			return trace;
		}

        /// <summary>
        /// Unlike the console and trace factories, a missing application name does not throw. It is
        /// logged as an error and a NullTarget is returned, as happens for any LoggerException
        /// raised while the target is built, configured or activated.
        /// </summary>
        public BaseTarget CreateSystemLogTarget(ILogConfiguration configuration)
        {
            var systemConfiguration = configuration.Targets.System;
            if (systemConfiguration == null)
            {
                throw new LoggerException("system log target configuration is null");
            }

            if (!systemConfiguration.IsEnabled)
            {
                return new NullTarget();
            }

            if (string.IsNullOrEmpty(configuration.ApplicationName))
            {
                Logger.Error("Error creating system events log target: null or empty ApplicationName. No logging to system log will be posiible");
                return new NullTarget();
            }

            // The system log never uses a verbosity below Standard: a configured level that
            // compares lower than Standard is raised to Standard, and any level at or above it is
            // kept as is.
            var systemLogVerboseLevel = (VerboseLevel)(systemConfiguration.Verbose >= VerboseLevel.Standard ? systemConfiguration.Verbose : VerboseLevel.Standard);
            try
            {
                // Configuration is applied before Activate here, so the target is activated with
                // its final settings.
                var systemLogTarget = new SystemLogTarget(systemLogVerboseLevel, configuration.ApplicationName);
                systemLogTarget.EnableLogging(Logger);
                systemLogTarget.ApplyConfiguration(configuration);
                systemLogTarget.Activate();

                return systemLogTarget;
            }
            catch(LoggerException e)
            {
                // Only LoggerException is absorbed here; any other exception type from the
                // constructor, configuration or activation propagates to the caller.
                Logger.Error("Error activating logging to system log. No logging to system log will be posiible " + e);
                return new NullTarget();
            }
        }

        /// <summary>
        /// Creates the network target.
        /// </summary>
        /// <param name="configuration">not null instance of ILogConfiguration</param>
        /// <returns>SpooledNetworkTarget</returns>
        /// <exception cref="System.ArgumentNullException"><c>configuration</c> equals null.</exception>
        /// <exception cref="LoggerException">network configuration is wrong</exception>
        /// <remarks><c>configuration</c> Mustn't be null</remarks>
        public SpooledNetworkTarget CreateNetworkTarget(ILogConfiguration configuration, IProtocol networkProtocol)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }
            if (configuration.Targets == null)
            {
                throw new LoggerException("targets configuration is null");
            }
            if (configuration.Targets.Network == null)
            {
                throw new LoggerException("network target configuration is null");
            }

            // The network section is read once and used both for the enabled check and as the
            // SpooledNetworkTarget constructor argument.
            var emailConfiguration = configuration.Targets.Network;
            var isEnabled = emailConfiguration.IsEnabled;

            if (!isEnabled)
            {
                // When disabled, the result is a SpooledNetworkTarget from the parameterless
                // constructor, with no configuration, logger or activation applied; the declared
                // return type rules out a NullTarget.
                return new SpooledNetworkTarget();
            }

            SpooledNetworkTarget res = null;
            try
            {
                res = new SpooledNetworkTarget(emailConfiguration, networkProtocol);
                // A null ApplicationHost becomes an empty string, so ClientHost is never assigned
                // null.
                res.ClientHost = configuration.ApplicationHost ?? string.Empty;
                res.EnableLogging(Logger);
                res.ApplyConfiguration(configuration);
                res.Activate();
                // A null protocol is accepted: the target is still built, configured and
                // activated, and only a warning is logged.
                if (networkProtocol == null)
                {
                   Logger.Warn("the instance of MessageServerProtocol is needed but is null. Supposed to be set later??"); 
                }
            }
            catch (Exception)
            {
                // res is still null only if the constructor itself threw; otherwise the partly set
                // up target is disposed before the original exception is rethrown unchanged.
                if (res != null)
                {
                    res.Dispose();
                }
                throw;
            }

            return res;
        }

        /// <summary>
        /// Creates the new  FileTarget using specified configuration and header provider.
        /// </summary>
        /// <param name="fileConfiguration">The <see cref="Torravan.Platform.Logging.Configuration.IFileConfiguration"/>
        /// that specifies configuration of the FileTarget being created</param>
        /// <param name="globalConfig">The <see cref="Torravan.Platform.Logging.Configuration.ILogConfiguration"/>  that specifies configuration of the Logger whose target is being created</param>
        /// <param name="headerProvider">The <see cref="Torravan.Platform.Logging.Internal.Targets.IFileHeaderProvider"/> 
        /// instance that is used as template to supply the FileTarget with file headers</param>
        /// <returns><i>The new instance of the <seealso cref="Torravan.Platform.Logging.Internal.Targets.FileTarget"/> class configured by s specified configuration</i></returns>
        
        public FileTarget CreateFileTarget(IFileConfiguration fileConfiguration,
				      ILogConfiguration globalConfig,
				      IFileHeaderProvider headerProvider)
		{
            // All three arguments are checked up front. A disabled file configuration then returns
            // null, unlike the other Create methods, which return a placeholder target.
            if (headerProvider == null) throw new ArgumentNullException("headerProvider");
            if (fileConfiguration == null) throw new ArgumentNullException("fileConfiguration");
            if (globalConfig == null) throw new ArgumentNullException("globalConfig");

		    if (!fileConfiguration.IsEnabled)
		        return null;

		    // The target returned here already has its encoding, filter, segmentation and
		    // expiration set up and holds a clone of headerProvider, but it is not yet active.
		    FileTarget newLogger = InnerCreateFileTarget(fileConfiguration, globalConfig, headerProvider);            

            // This second EnableLogging call comes after InnerCreateFileTarget replaced the header
            // provider with a clone; the earlier call was made before that clone existed.
            newLogger.EnableLogging(Logger);

            try
            {
                // Reapplies verbosity, filter, formats, segmentation and expiration from
                // fileConfiguration, then gives both header providers the global configuration,
                // all before activation.
                newLogger.ApplyConfiguration(globalConfig, fileConfiguration);
                newLogger.FileHeaderProvider.ApplyConfiguration(globalConfig);                
                newLogger.DefaultFileHeaderProvider.ApplyConfiguration(globalConfig);

                newLogger.Activate();

                return newLogger;
            }
            catch (Exception e)
            {
                // A LoggerException from Stop is swallowed so that the activation failure is the
                // error reported; the original exception is kept as the inner exception.
                try
                {
                    newLogger.Stop();
                }
                catch (LoggerException)
                {
                }
                throw new LoggerException("Error activating output to file " + fileConfiguration.File, e);
            }  
        }


        /// <summary>
        /// Creates the instance of the <seealso cref="Torravan.Platform.Logging.Internal.Targets.FileTarget"/> class.
        /// </summary>
        /// <param name="fileConfiguration">The <see cref="Torravan.Platform.Logging.Configuration.IFileConfiguration"/>
        /// that specifies configuration of the FileTarget being created</param>
        /// <param name="globalConfig">The <see cref="Torravan.Platform.Logging.Configuration.ILogConfiguration"/>  that specifies configuration of the Logger whose target is being created</param>
        /// <param name="headerProvider">The <see cref="Torravan.Platform.Logging.Internal.Targets.IFileHeaderProvider"/> 
        /// instance that is used as template to produce different instances of <see cref="Torravan.Platform.Logging.Internal.Targets.FileTarget"/>objects </param>
        /// <returns><i>The new instance of the <seealso cref="Torravan.Platform.Logging.Internal.Targets.FileTarget"/> class configured by s specified configuration</i></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
        private FileTarget InnerCreateFileTarget(IFileConfiguration fileConfiguration,
				      ILogConfiguration globalConfig,
				      IFileHeaderProvider headerProvider)
		{
            if (headerProvider == null) throw new ArgumentNullException("headerProvider");

            // The file name must be non-empty both as given and after trimming, so a name made
            // only of spaces is rejected.
            string fileName = fileConfiguration.File;
            if (string.IsNullOrEmpty(fileName)) throw new LoggerException("Error value of file name - empty");
            fileName = fileName.Trim();
            if (string.IsNullOrEmpty(fileName)) throw new LoggerException("Error value of file name - empty");
            try
            {
                // The FileInfo is created only so that its constructor validates the path. The
                // trimmed name is used only for this check; the FileTarget receives
                // fileConfiguration.File as given and trims it itself during activation.
                new System.IO.FileInfo(fileName);
            }
            catch (Exception e)
            {
                throw new LoggerException(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                    "Error with file name {0}", fileName), e);
            }

            // The formatter starts from the file's own time and header formats, and the global
            // configuration is applied on top of them.
            var formatter = CreateFormatter(fileConfiguration, globalConfig);
			var fileAppender = InnerCreateFileTarget(fileConfiguration, formatter);
			// The setter stores a clone of headerProvider, so the caller's instance serves only as
			// a template and each target gets its own provider.
			fileAppender.FileHeaderProvider = headerProvider;
            
            return fileAppender;
		}

		private static Formatter CreateFormatter(
            IFileConfiguration fileConfiguration,
            ILogConfiguration globalConfig)
		{
            if (fileConfiguration == null) throw new ArgumentNullException("fileConfiguration");
            if (globalConfig == null) throw new ArgumentNullException("globalConfig");
			var formatter = new Formatter(fileConfiguration.TimeFormat, fileConfiguration.MessageHeaderFormat);
            formatter.ApplyConfiguration(globalConfig);
			return formatter;
		}

        private FileTarget InnerCreateFileTarget(IFileConfiguration fileConfiguration,
				      Formatter formatter)
		{
            // Declared outside the try so that the catch can dispose a target whose constructor
            // succeeded but whose later setup failed.
            FileTarget fileAppender = null;
		    try
			{
                fileAppender = new FileTarget(fileConfiguration.File,fileConfiguration.Verbose,formatter);
                fileAppender.Encoding = EncodingFromString(fileConfiguration.Encoding);
                // Encoding, FlushWriter and the other settings are assigned while the target is
                // still inactive; their setters throw LoggerException on an active target.
                fileAppender.FlushWriter = true;
                fileAppender.Filter = fileConfiguration.Filter;
                fileAppender.EnableLogging(Logger);
                
                // A missing segmentation or expiration section is reported with the target's file
                // name, and the catch below disposes the target built so far.
                SegmentationConfiguration segmentationConfigunration = fileConfiguration.Segmentation;
                if (segmentationConfigunration == null) throw new LoggerException("The Segmentation option for file [" + fileAppender.FileName + "] is null");
                Helpers.SetupSegmentation(fileAppender,segmentationConfigunration,Logger);

                ExpirationConfiguration expirationConfigunration = fileConfiguration.Expiration;
                if (expirationConfigunration == null) throw new LoggerException("The Expiration option for file [" + fileAppender.FileName + "] is null");
                Helpers.SetupExpiration(fileAppender, expirationConfigunration, Logger);
			}
			catch (Exception)
			{
                if (fileAppender != null) fileAppender.Dispose();
                throw;
			}
            return fileAppender;
		}

        /// <summary>
        /// A null, empty or whitespace-only name selects Encoding.Default. Any other name is
        /// trimmed before the EncodingUtil lookup (" utf-8 " is looked up as "utf-8"), and an
        /// ArgumentException from that lookup becomes a LoggerException.
        /// </summary>
        private static Encoding EncodingFromString(string encoding)
        {
            if (string.IsNullOrEmpty(encoding) || string.IsNullOrEmpty(encoding.Trim()))
            {
                return Encoding.Default;
            }

            try
            {
                return EncodingUtil.GetEncoding(encoding.Trim());
            }
            catch (ArgumentException e)
            {
                throw new LoggerException("Wrong encoding name " + encoding, e);
            }
        }
	}
}

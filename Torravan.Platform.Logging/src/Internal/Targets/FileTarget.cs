/*
 * Writes formatted log entries to a series of timestamped files derived from one base name. It
 * starts a new file when a time interval passes or the current file reaches a size limit, and
 * deletes old files by count or by age. Properties that shape the output can be set only while the
 * target is inactive. ActivateOptions turns the base name into a full path, opens the first file
 * and marks the target active. Each write takes writerGuard, rolls the file if needed through
 * AdjustFileBeforeAppend and appends the formatted entry; rolling closes the current FileWriter,
 * runs the expiration policy and opens a new file that starts with a header from the header
 * provider.
 */
using System;
using System.Text;
using System.Security;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging.Internal.Targets
{
	/// <summary>
	/// isActive and isDisposed are volatile and are checked both outside and inside writerGuard, so
	/// a write to an inactive target returns early without locking.
	/// </summary>
	internal sealed class FileTarget : BaseTarget, IDisposable
	{
        /// <summary>
        /// Specifies how log file are rolled.
        /// </summary>
        public enum RollingMode
        {
            /// <summary>
            /// Once is enabled - no rolling
            /// </summary>
            Once = 0,
            
            /// <summary>
            /// Rolling filesize is enabled
            /// </summary>
            Size = 1,

            /// <summary>
            /// Roll daily is enabled
            /// </summary>
            Date = 2,
        };

        /// <summary>
        /// The default segment limit is 10 * 1024 * 1024 = 10,485,760 bytes; the MaxFileSize setter
        /// refuses anything under 100 * 1024 = 102,400 bytes.
        /// </summary>
        private long maxFileSize = 10*1024*1024L;
        /// <summary>
        /// Only the stored mode. The rollDate and rollSize flags set by RollingStyle drive the
        /// actual rolling, and both start true, so until RollingStyle is set a file rolls on both
        /// time and size.
        /// </summary>
        private RollingMode rollingStyle = RollingMode.Size;

        /// <summary>
        /// Gets the default header provider
        /// </summary>
        internal IFileHeaderProvider DefaultFileHeaderProvider
        {
            get { return defaultFileHeaderProvider; }
        }

        private System.Text.Encoding encoding;
        private bool               flushWriter;
        private string             baseFileName;
        private volatile bool         isActive;
        private volatile bool         isDisposed;
        private FileWriter         fileWriter;
        /// <summary>
        /// Default period for date rolling; the TimeRollInterval setter rejects anything shorter
        /// than one minute.
        /// </summary>
        private System.TimeSpan    timeRollInterval = TimeSpan.FromHours(1);
        /// <summary>
        /// fileHeaderProvider is replaced by a clone whenever FileHeaderProvider is set.
        /// defaultFileHeaderProvider never changes and is the fallback when the configured provider
        /// throws or its header is too long for the size limit.
        /// </summary>
        private IFileHeaderProvider fileHeaderProvider = new DefaultFileHeaderProvider();
        private readonly IFileHeaderProvider defaultFileHeaderProvider = new DefaultFileHeaderProvider();
        private ExpirationConfiguration expiration;
		private string targetName = "File target";


		#region BaseTarget members and properties
		/// <summary>
		/// Serializes writes, rolling, activation and closing of fileWriter.
		/// </summary>
		private readonly object writerGuard = new Object();
        /// <summary>
        /// Local time drives both the rolling deadlines and the timestamps in generated file names.
        /// </summary>
        private readonly DateTimeProvider dateTimeProvider = new DateTimeProvider(TimeUsage.Local);

        /// <summary>
        /// Gets or sets whether this target is active
        /// </summary>
        protected internal override bool IsEnabled
        {
            // Reads isActive directly; ApplyConfiguration clears it while reconfiguring and then
            // restores the previous value.
            get
            {
                return isActive;
            }
            protected set
            {
                isActive = value;
            }
        }

        /// <summary>
        /// Gets the name of this target for logging purpose
        /// </summary>
        protected override string TargetName
        {
            get
            {
                return targetName;
            }
        }

        protected override void DoActivate()
        {
            ActivateOptions();
        }

        /// <summary>
        /// Finds this file's entry in the global configuration by comparing full paths, and
        /// requires that entry to be enabled before applying it.
        /// </summary>
        protected override void DoApplyConfiguration(ILogConfiguration configuration)
        {
            if (configuration == null)   throw new ArgumentNullException("configuration");
            var fileConfig = GetThisFileConfiguration(configuration);
            if (!fileConfig.IsEnabled)
                throw new InvalidOperationException("the file configuration for file " + FileName + " should have IsEnabled property set to TRUE, actual - FALSE ");
            ApplyConfiguration(configuration, fileConfig);
        }

        /// <summary>
        /// Configures this target with the specified configurations
        /// </summary>
        /// <param name="configuration">not null global configuration</param>
        /// <param name="fileConfiguration">not null file specific configuration</param>
        /// <remarks><c>configuration</c> and <c>fileConfiguration</c> should all be not null and valid.    
        /// <br /><i><c>fileConfiguration</c> must be an instance of 
        /// <see cref="Torravan.Platform.Logging.Configuration.IFileConfiguration"/> 
        /// interface and have the same file name</i></br></remarks>
        public void ApplyConfiguration(ILogConfiguration configuration, IFileConfiguration fileConfiguration)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");
            if (fileConfiguration == null) throw new ArgumentNullException("fileConfiguration");
            if (!fileConfiguration.IsEnabled)
                throw new InvalidOperationException("the file configuration for file " + FileName + " should have IsEnabled property set to TRUE, actual - FALSE ");
       
            // The active flag is saved and cleared, so setters guarded by CheckState(false) accept
            // changes and DoWrite returns early while settings change. It is restored only at the
            // end, so if a step before that throws, the flag stays false.
            bool loggerActive = IsEnabled;
            IsEnabled = false;
            Verbose = fileConfiguration.Verbose;
            Filter = fileConfiguration.Filter;      
            base.DoApplyConfiguration(configuration);

            Formatter.MessageHeaderFormat = fileConfiguration.MessageHeaderFormat;
            Formatter.TimeFormat = fileConfiguration.TimeFormat;
            // The header delimiter is taken only when the configuration also implements
            // ITargetConfigurationEx; otherwise the formatter keeps its current delimiter.
            var ex = fileConfiguration as ITargetConfigurationEx;
            if (ex != null)
            {
                Formatter.MessageHeaderDelimiter = ex.MessageHeaderDelimiter;
            }
            //docs: The File option value cannot be changed during runtime.
            if (!fileConfiguration.IsEnabled)
                throw new InvalidOperationException("the file configuration for file " + FileName + " should have IsEnabled property set to TRUE, actual - FALSE ");

            Helpers.SetupSegmentation(this, fileConfiguration.Segmentation, Logger);
            Helpers.SetupExpiration(this, fileConfiguration.Expiration, Logger);

            try
            {
                // Reconciles the file that is already open with the new settings; a failure is
                // logged and does not stop the reconfiguration.
                ProcessOldOpenedFile();
            }
            catch (LoggerException e)
            {
                Logger.ErrorFormat("Error processing old file for target file {0}: {1} ",
                                   FileName ?? "<NULL FILENAME>", e);
            }
            IsEnabled = loggerActive;
        }

        /// <summary>
        /// Does nothing before the first activation, when there is no writer, or when the open file
        /// no longer exists on disk.
        /// </summary>
        private void ProcessOldOpenedFile()
        {
            if (fileWriter == null)
                return;
            if (!File.Exists(fileWriter.FileName))
                return;

            DateTime fileCreationTime;
            try
            {
                fileCreationTime = File.GetCreationTimeUtc(fileWriter.FileName);
            }
            catch (Exception e)
            {
                throw new LoggerException("Error processing current file " + fileWriter.FileName, e);
            }

            //docs: when logger is switched from inactive to active state:    
            //        If the date-based rolling is enabled, the last-modified date 
            //        of the existing(not the newly created) open file is checked against the current date: 
            //        when these two dates are in the same span (day or hour), the file is not rolled over,
            //        and messages are appended to the existing opened log file.
            if (rollDate)
            {
                // With date rolling, the next roll time is recomputed from the open file's age
                // instead of from now. Example: with a 1-hour interval and a file created 20
                // minutes ago, the deadline becomes now - 20 min + 60 min, so 40 minutes ahead.
                nextCheckTime = dateTimeProvider.Now - (DateTime.UtcNow - fileCreationTime) + timeRollInterval;
            }
            // Rolls immediately if the recomputed deadline has already passed or the open file is
            // over the size limit.
            AdjustFileBeforeAppend();
        }


        private IFileConfiguration GetThisFileConfiguration(ILogConfiguration configuration)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");
            // Matches by full path ignoring case, so relative and absolute spellings of the same
            // file compare equal; null entries are skipped.
            IEnumerable<IFileConfiguration> fileConfigs = configuration.Targets.Files.Where(fileConfiguration =>
                                          fileConfiguration != null &&
                                          Path.GetFullPath(FileName).Equals(
                                                            Path.GetFullPath(fileConfiguration.File),
                                                            StringComparison.OrdinalIgnoreCase));
            // Both zero matches and several matches are errors; Count and First each enumerate the
            // filtered sequence again.
            int filesCount = fileConfigs.Count();
            if (filesCount != 1)
            {
                throw new InvalidOperationException("there should be stricltly 1 file configuration for file " + FileName + " actual number is " + filesCount);
            }
    	    return fileConfigs.First();
        }

		protected override void DoWrite(LogEntry entry)
		{
			if (entry == null)
			{
				return;
			}

		    // The first check avoids taking the lock when the target is inactive. The second
		    // check, made under the lock, catches a stop or reconfiguration that happened in
		    // between. After Dispose, both checks throw ObjectDisposedException.
		    if (!CheckState(true)) 
                return;
			

			try
			{
                lock (writerGuard)
                {
                    if (!CheckState(true))
                    {
                        return;
                    }
                    AdjustFileBeforeAppend();
                    fileWriter.Write(Format(entry));
                }
			}
            catch (LoggerException)
            {
                // A LoggerException passes through unchanged; any other exception is wrapped with
                // the entry and the file name.
                throw;
            }
			catch (Exception e)
			{
				throw new LoggerException(string.Format(CultureInfo.InvariantCulture, "Error writing entry [{0}] to file [{1}]", entry, FileName ?? "<NULL FILENAME>"), e);
			}
		}

		protected override void DoStop()
		{
            // Stopping an inactive target does nothing. Otherwise the target is disposed, so any
            // later activation or guarded property set throws ObjectDisposedException.
            if (!isActive)
                return;
		    isActive = false;
            Dispose();
		}
        protected override void OnEnableLogging(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // Each header provider that derives from AbstractLogEnabled receives the logger; for
            // the configured provider, that is whichever clone FileHeaderProvider holds at the
            // time.
            if (fileHeaderProvider is AbstractLogEnabled)
            {
                ((AbstractLogEnabled) fileHeaderProvider).EnableLogging(logger);
            }

            if (defaultFileHeaderProvider is AbstractLogEnabled)
            {
                ((AbstractLogEnabled) defaultFileHeaderProvider).EnableLogging(logger);
            }
            base.OnEnableLogging(logger);
        }
		#endregion

    	/// <summary>
		/// Gets the encoding for LogFile
		/// </summary>		
		public System.Text.Encoding Encoding
		{
			get
			{
				return encoding;
			}
			set
			{
                // Like the other configuration setters, this works only while the target is
                // inactive, and it throws ObjectDisposedException after Dispose.
                if (!CheckState(false)) { throw new LoggerException("Can not set the 'Encoding' property for active FileTarget"); }
                if (value == null) throw new ArgumentNullException("value");
				encoding = value;
			}
		}

    	/// <summary>
        /// If <c>true</c> then disables output buffering - messages will be immediately written to log file
    	/// </summary>
		public bool FlushWriter
		{
			get
			{
				return flushWriter;
			}
			set
			{
                if (!CheckState(false)) { throw new LoggerException("Can not set the 'FlushWriter' property for active FileTarget"); }
				flushWriter = value;
			}
		}

    	/// <summary>
    	/// Gets and sets the provider of the header of each rolled file
    	/// </summary>
		public IFileHeaderProvider FileHeaderProvider
		{
			get
			{
				return fileHeaderProvider;
			}
			set
			{
				// Unlike the other setters, this one does not require the target to be inactive;
				// only disposal blocks it.
				if (isDisposed) throw new ObjectDisposedException("FileTarget");
				if (value == null) throw new ArgumentNullException("value");
                IFileHeaderProvider fp;
                try
                {
                    // A Clone call that throws, or that returns something other than an
                    // IFileHeaderProvider, is reported as a LoggerException and leaves the current
                    // provider in place.
                    fp = value.Clone() as IFileHeaderProvider;
                }
                catch (Exception e)
                {
                    throw new LoggerException("Error cloning IFileHeaderProvider", e);
                }
                if (fp == null)
                    throw new LoggerException("call of IFileHeaderProvider.Clone() on passed " + value +
                                  " did not return valid IFileHeaderProvider");
                fileHeaderProvider = fp;
			}
		}

    	/// <summary>
        /// Gets and sets the base name (directory and file name without extention)of the logger.
    	/// </summary>                
    	public string FileName
    	{
			get
			{
				return baseFileName;
			}
			set
			{  
                // Changing the name also changes targetName, which is used in log messages about
                // this target; ActivateOptions later replaces the value with its trimmed full
                // path.
                if (!CheckState(false)) { throw new LoggerException("Can not set the 'FileName' property for active FileTarget"); }
                if (string.IsNullOrEmpty(value)) { throw new ArgumentNullException("value"); }
				baseFileName = value;
				targetName = string.Format(CultureInfo.InvariantCulture, "File target {0}", value);
			}
    	}

		/// <summary>
		/// Gets and sets expiration policy of old files
		/// </summary>
		public ExpirationConfiguration Expiration
		{
			get
			{
				return expiration;
			}
			set
			{
                if (!CheckState(false)) { throw new LoggerException("Can not set the 'Expiration' property for active FileTarget"); }
				if (value == null) throw new ArgumentNullException("value");
			    expiration = new ExpirationConfiguration(value);                
			}
		}

    	/// <summary>
        /// The interval at which logger rolls output files
    	/// </summary>
    	public System.TimeSpan TimeRollInterval
    	{
			get
			{
				return timeRollInterval;
			}
			set
			{
                if (!CheckState(false)) { throw new LoggerException("Can not set the 'TimeRollInterval' property for active FileTarget"); }
                // One minute is the minimum interval, so for example 30 seconds is rejected.
                if (value < TimeSpan.FromMinutes(1)) { throw new LoggerException("Error: attempt to set TimeRollInterval less than 1 minute: " + value); }
				timeRollInterval = value;
			}
    	}

    	/// <summary>
    	/// The limit on a size of one log segment in bytes. Real size might be a bit more than this limit 
    	/// since file header also counts. If the header is huge - length of one segment might significally exceed this limit
    	/// and only one message is written to the file
    	/// </summary>
    	public long MaxFileSize
    	{
    		get
    		{
    			return maxFileSize;
    		}
    		set
    		{
                if (!CheckState(false)) { throw new LoggerException("Can not set the 'MaxFileSize' property for active FileTarget"); }
                // 100 * 1024 = 102,400 bytes is the floor, so for example a 50,000-byte limit
                // throws.
                if (value < 100*1024) { throw new LoggerException("MaxFileSize can not be less than 100Kb: " + value); }
    			maxFileSize = value;
    		}
    	}

		/// <summary>
		/// Sets if rolling progress is enabled and the type of rolling to perform
		/// </summary>
        public RollingMode RollingStyle
		{
			set
			{
                if (!CheckState(false)) { throw new LoggerException("Can not set the 'RollingStyle' property for active FileTarget"); }
				rollingStyle = value;
				// Maps the mode to the two flags read by AdjustFileBeforeAppend: Once clears both,
				// Size enables size rolling only, and Date enables time rolling only. A value
				// outside the enum leaves both flags unchanged.
				switch (rollingStyle)
				{
					case RollingMode.Once:
						rollDate = false;
						rollSize = false;
						break;
                	

					case RollingMode.Size:
						rollDate = false;
						rollSize = true;
						break;

					case RollingMode.Date:
						rollDate = true;
						rollSize = false;
						break;               
				}
			}
		}

    	#region Private methods
    	/// <summary>
    	/// Both flags start true and nextCheckTime starts at DateTime.MaxValue; ActivateOptions
    	/// sets the first real deadline when date rolling is on.
    	/// </summary>
    	private bool rollDate = true;
        private bool rollSize = true;
        private DateTime nextCheckTime = DateTime.MaxValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileTarget"/> class 
        /// </summary>
        /// <param name="filename">the name of the file where messages sent to this logger should be written</param>
        /// <param name="level">the verbosity level</param>
        /// <param name="formatter">value that defines the format of the output</param>
        /// <exception cref="ArgumentNullException">formatter equals null or filename equals null
        /// </exception>
        internal FileTarget(string filename, VerboseLevel level, Formatter formatter)
            : base(level,formatter)
        {
            if (formatter == null) throw new ArgumentNullException("formatter");
            if (string.IsNullOrEmpty(filename)) throw new ArgumentNullException("filename");

			// These assignments go through the property setters while isActive is still false, so
			// their CheckState(false) guards pass.
			this.FileName = filename;
			Encoding = System.Text.Encoding.Default;
			FlushWriter = true;
			isActive = false;
            // Expiration defaults to Off, so no old files are deleted unless it is configured.
            expiration = new ExpirationConfiguration(ExpirationStrategy.Off, -1);
        }

		/// <summary>
		/// Activates this logger
		/// </summary>
		/// <exception cref="LoggerException">if ths logger is already active, if file specified by 
		/// configuration can't be opeened</exception>
		private void ActivateOptions()
        {
            // Activating an active target throws. The check is repeated under the lock, where a
            // caller that lost a race with another activation simply returns.
            if (!CheckState(false)) throw new LoggerException("Can not activate the active logger");

            try
            {
                lock (writerGuard)
                {
                    if (!CheckState(false))
                    {
                        return;
                    }

                    // The base name is stored as a trimmed full path, so later path comparisons
                    // and file searches use a single spelling.
                    FileName = Helpers.ConvertToFullPath(FileName.Trim());
                    if (rollDate)
                    {
                        // The first deadline is one interval from now.
                        nextCheckTime = NextCheckDate(dateTimeProvider.Now);
                    }

                    // The writer is opened before isActive is set, so no write can reach the
                    // target before its file is open.
                    ActivateNewFileWriter();
                    isActive = true;
                }
            }
            catch (LoggerException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new LoggerException("Error activating FileTarget for file " + FileName ?? "<NULL FILENAME>", e);
            }
        }

        private static bool FileExists(string path)
        {
            return System.IO.File.Exists(path);
        }

        /// <summary>
        /// Returns whether the active state matches the expected one; after Dispose it throws
        /// instead of returning false.
        /// </summary>
        private bool CheckState(bool avaitedActive)
        {
            if (isDisposed) {throw new ObjectDisposedException("FileTarget");}
            return avaitedActive == isActive;
        }

        /// <summary>
        /// Determines when to produce next rolling
        /// </summary>
        /// <param name="currentDateTime">current date time which provider may want to use for calculation</param>
        /// <returns>the date time when next rolling session should start</returns>
        private DateTime NextCheckDate(DateTime currentDateTime)
        {
            // Example: at 10:15 with a one-hour interval the result is 11:15; deadlines are not
            // aligned to hour or day boundaries.
            var res = currentDateTime;
            return res+TimeRollInterval;
        }

		private string Format(LogEntry entry)
		{
            return Formatter.Format(entry);
		}               

		private void AdjustFileBeforeAppend()
		{

			// Both checks can fire in one call; in that case the size check reads the counter of
			// the file that was just opened.
			if (rollDate)
			{
				DateTime n = dateTimeProvider.Now;
                if (n >= nextCheckTime)
				{
                    // The next deadline counts from the moment of the roll, not from the missed
                    // deadline. Example: deadline 11:00, first write at 11:40, one-hour interval
                    // gives a next deadline of 12:40.
                    nextCheckTime = NextCheckDate(n);
					DeactivateFileWriter();
					ActivateNewFileWriter();
				}
			}

            if (rollSize && FileName != null && fileWriter.CountingWriter.Count >= MaxFileSize)
			{
				DeactivateFileWriter();
				ActivateNewFileWriter();
			}
		}

        private void ProcessExpiredFiles(string fileName)
        {
            // Runs each time a new file is about to be opened.
            if (Expiration.Strategy == ExpirationStrategy.Off)
            {
                return;
            }

            try
            {
                var fi = new FileInfo(fileName);
                DirectoryInfo fiDirectory = fi.Directory;
                if (fiDirectory == null || !fiDirectory.Exists)
                {
                    return;
                }

                // Matches names made of the base file name, a dot, anything, and the log file
                // extension, which is the shape FormFileNameChecked produces.
                string pattern = string.Format(CultureInfo.InvariantCulture,
                                               "{0}.*{1}", fi.Name, OptionsDescriptions.LogfileExtension.DefaultValue);
                var ageSortedFilesToProcess = GetAgeSortedFileList(pattern, fiDirectory);

                // Count-based expiry keeps the newest files, while age-based expiry deletes each
                // matched file whose last write is older than Expire days.
                if (Expiration.Strategy == ExpirationStrategy.NumberOfFiles)
                {
                    //We subtract 1 as current file (the one with the base name only) doesn't count and isn't included into sortedArray 
                    ProcessExpiredFilesByFilesNumber(ageSortedFilesToProcess, Math.Max(0,Expiration.Expire-1));
                }
                else
                {
                    ProcessExpiredFilesByFileAge(ageSortedFilesToProcess);
                }
            }
            catch (Exception e)
            {
                throw new LoggerException("Error processing the expired files for filename = " + fileName ?? "<NULL>", e);
            }
        }

        /// <summary>
        /// The list is ordered oldest first, so deleting the first Count - maxFilesAllowed entries
        /// keeps the newest ones. Example: with 7 matching files and 4 allowed, the 3 oldest are
        /// deleted.
        /// </summary>
        private void ProcessExpiredFilesByFilesNumber(IList<FileInfo> ageSortedFilesToprocess, int maxFilesAllowed)
        {
            if (ageSortedFilesToprocess == null) throw new ArgumentNullException("ageSortedFilesToprocess");
            if (maxFilesAllowed < 0) throw new ArgumentOutOfRangeException("maxFilesAllowed", maxFilesAllowed, "value can not be less than 0");

            if (ageSortedFilesToprocess.Count<=maxFilesAllowed)
            {
                return;
            }

            for (int ii = 0; ii < ageSortedFilesToprocess.Count - maxFilesAllowed; ++ii)
            {
                FileInfo fi = ageSortedFilesToprocess[ii];
                if (fi == null)
                    continue;
                Logger.DebugFormat("Deleting file [{0}] due to expiration policy",
                                   fi.FullName);
                try
                {
                    // Attributes are reset to Normal so that a read-only file can still be
                    // deleted; a deletion failure is logged and the loop moves on.
                    fi.Attributes = FileAttributes.Normal;
                    fi.Delete();
                }
                catch (IOException e)
                {
                    Logger.ErrorFormat(
                        "Error deleting file [{0}]. Error: {1}",
                        fi.FullName,
                        e);
                }
                catch (SecurityException e)
                {
                    Logger.ErrorFormat(
                        "Error deleting file [{0}]. Error: {1}",
                        fi.FullName,
                        e);
                }
                catch (UnauthorizedAccessException e)
                {
                    Logger.ErrorFormat(
                        "Error deleting file [{0}]. Error: {1}",
                        fi.FullName,
                        e);
                }
            }
        }

        private void ProcessExpiredFilesByFileAge(IEnumerable<FileInfo> ageSortedFilesToprocess)
        {
            // An Expire value below one counts as one day. Example: with Expire 7, files last
            // written at or before 7 days before the current UTC time are deleted.
            var lastAllowedWriteDateInUtc = DateTime.UtcNow - TimeSpan.FromDays(Math.Max(Expiration.Expire,1));
            if (ageSortedFilesToprocess == null)           throw new ArgumentNullException("ageSortedFilesToprocess");
            foreach (FileInfo fi in ageSortedFilesToprocess)
            {
                if (fi == null)
                    continue;
                if (fi.LastWriteTimeUtc > lastAllowedWriteDateInUtc)
                    continue;
                Logger.DebugFormat("Deleting file [{0}] due to expiration policy: Last write time (UTC) = [{1}]",
                                   fi.FullName, Helpers.GetStringRepresentationOfTime(fi.LastWriteTimeUtc, Formatter.TimeFormat));
                try
                {
                    fi.Attributes = FileAttributes.Normal;
                    fi.Delete();
                }
                catch (IOException e)
                {
                    Logger.ErrorFormat(
                        "Error deleting file [{0}]. Error: {1}",
                        fi.FullName,
                        e);
                }
                catch (SecurityException e)
                {
                    Logger.ErrorFormat(
                        "Error deleting file [{0}]. Error: {1}",
                        fi.FullName,
                        e);
                }
                catch (UnauthorizedAccessException e)
                {
                    Logger.ErrorFormat(
                        "Error deleting file [{0}]. Error: {1}",
                        fi.FullName,
                        e);
                }
            }
        }

        private static List<FileInfo> GetAgeSortedFileList(string pattern, DirectoryInfo directory)
        {
            if (string.IsNullOrEmpty(pattern)) throw new ArgumentNullException("pattern");
            if (directory == null) throw new ArgumentNullException("directory");

            var ret = new List<FileInfo>(directory.GetFiles(pattern));
            // Sorted by last write time, oldest first.
            ret.Sort((x,y) => x.LastWriteTimeUtc.CompareTo(y.LastWriteTimeUtc) );
            return ret;
        }

        private void ActivateNewFileWriter()
        {
            try
            {
                 // A failure during expiry processing is logged and does not stop the new file
                 // from being opened.
                 ProcessExpiredFiles(FileName);
            }
            catch (LoggerException e)
            {
                Logger.ErrorFormat("Error processing expired files for filename = [{0}], [{1}]", FileName ?? "<NULL>", e);
            }

            // At least one attempt is made, even if the configured default is zero or negative.
            var attemptsCount = Math.Max(OptionsDescriptions.NumOfAttemptsToOpenFile.DefaultValue, 1);
			bool success = false;
			while(attemptsCount>0 && !success)
			{
				try
				{
					attemptsCount--;
					success = false;
                    // A fresh timestamped name is chosen on every attempt.
                    var realFileName = FormFileNameChecked(FileName);

					Logger.DebugFormat("Activating file {0}", realFileName);
                    // AppendToFile is false because each name is new; the writer uses the target's
                    // encoding and flush setting.
                    fileWriter = new FileWriter
                    {
                        AppendToFile = false,
                        FileName = realFileName,
                        Encoding = Encoding,
                        FlushWriter = FlushWriter,
                    };
					fileWriter.ActivateOptions();
                    var fileHeader = FormFileHeader(realFileName);
                    int headerSize = Encoding.GetByteCount(fileHeader);
					// With size rolling, a header longer than MaxFileSize - 1024 bytes is replaced
					// by the default provider's header. Example: with a 102,400-byte limit the
					// threshold is 101,376 bytes, so a 110,000-byte header falls back to the
					// default.
					if (rollSize && Encoding.GetByteCount(fileHeader) > (MaxFileSize-1024))
                    {
						Logger.WarnFormat("the header is too long: {0} bytes, use default", headerSize);
                        fileHeader = FormFileHeaderDefault(FileName);
                    }

					fileWriter.Write(fileHeader);					
					success = true;
					Logger.DebugFormat("Activated file {0}", realFileName);
				}
				catch (LoggerException e)
				{
					// Only LoggerException triggers a retry. On the last failure the writer is
					// closed, the target is marked inactive and a new LoggerException is thrown;
					// other exception types leave the loop at once.
					if (attemptsCount > 0)
					{
						Logger.ErrorFormat("Error activating file output to file [{0}], [{1}] attempts left, error:{2}"
							, FileName
							, attemptsCount, e);
						continue;
					}
					string errorMessage = string.Format(CultureInfo.InvariantCulture,
						"Error activating file output to file [{0}], error:{1}", FileName
						, e);
					DeactivateFileWriter();
					IsEnabled = false;
					throw new LoggerException(errorMessage, e);
				}
			}
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private string FormFileHeader(string filename)
        {
            try
            {
                // A null header becomes an empty string, and any exception from the configured
                // provider falls back to the default provider.
                return this.fileHeaderProvider.GetFileHeader(filename) ?? string.Empty;

            }
            catch (Exception e)
            {
                Logger.ErrorFormat("Error obtaining header for file using [{0}] :{1}\n. Try use DefaultFileHeaderProvider",
                    this.fileHeaderProvider.GetType(), e);
				return FormFileHeaderDefault(filename);
            }
        }

        private string FormFileHeaderDefault(string filename)
        {
            try
            {
                // If the default provider also throws LoggerException, the header is just the file
                // name followed by a newline.
                return this.defaultFileHeaderProvider.GetFileHeader(filename) ?? string.Empty;
            }
            catch (LoggerException e)
            {
                Logger.ErrorFormat("Error obtaining header for file using DefaultFileHeaderProvider :{0}\n. Use default: name of file", e);
                return filename + "\n";
            }
        }


		private string FormFileNameChecked(string name)
		{
			string fileNameCandidate;
			// The name is built from the base name, a dot, the local time down to microseconds and
			// the log extension; it is regenerated until no file with that name exists, relying on
			// the clock advancing between tries.
			do
			{
				fileNameCandidate = string.Format(CultureInfo.InvariantCulture,
					"{0}.{1}{2}", name,
					dateTimeProvider.Now.ToString("yyyyMMdd_HHmmss_ffffff", CultureInfo.InvariantCulture),
					OptionsDescriptions.LogfileExtension.DefaultValue);
			}
			while (FileExists(fileNameCandidate));

			return fileNameCandidate;
		}

        private void DeactivateFileWriter()
        {
            // Returns at once when no writer is open; the finally block clears fileWriter even if
            // disposing it throws.
            if (fileWriter == null)
            {
                return;
            }
            try
            {
                string fileName = fileWriter.FileName;
                Logger.DebugFormat("closing file {0}", fileName);

                fileWriter.Dispose();

                Logger.DebugFormat("closed file {0}", fileName);
            }
            catch (LoggerException e)
            {
                Logger.ErrorFormat("Error stopping file writer {0}", e);
            }
            finally
            {
                fileWriter = null;
            }
        }

    	#endregion
		#region IDisposable Members

		/// <summary>
        /// Performs cleanup activities for this logger, such as closing the open
        /// file handle. 
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
		public void Dispose()
		{
            // Later calls return immediately. The flags are set before the lock is taken, so
            // writes checking state outside the lock stop early, while a write already inside the
            // lock finishes before the writer is closed.
            if (isDisposed) { return; }

            isDisposed = true;
            isActive = false;
            lock (writerGuard)
            {
                DeactivateFileWriter();
            }
		}

		#endregion
	}
}

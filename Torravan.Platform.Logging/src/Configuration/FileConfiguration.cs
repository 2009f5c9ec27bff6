using static Torravan.Platform.Logging.Internal.OptionsDescriptions;
using System;
using System.Globalization;
using System.Text;

namespace Torravan.Platform.Logging.Configuration
{
    /// <summary>
    /// Defines the configuration for a file log target.
    /// </summary>
    public sealed class FileConfiguration : TargetConfiguration, IFileConfiguration
    {
        #region Constructors (2) 

		/// <summary>
		/// Initializes a new instance of the FileConfiguration class.
		/// </summary>
		/// <param name="isEnabled">Value indicating whether target is enabled.</param>
		/// <param name="verbose">The verbose level.</param>
		/// <param name="file">The filename.</param>
		public FileConfiguration(bool isEnabled, VerboseLevel verbose, string file)
			: this(isEnabled, verbose, file, string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the FileConfiguration class.
		/// </summary>
		/// <param name="isEnabled">Value indicating whether target is enabled.</param>
		/// <param name="verbose">The verbose level.</param>
		/// <param name="file">The filename.</param>
		/// <param name="filter">Filter mask.</param>
		public FileConfiguration(bool isEnabled, VerboseLevel verbose, string file, string filter)
            : base(isEnabled, verbose, filter, MessageHeaderFormatOption.DefaultValue, MessageHeaderDelimiterOption.DefaultValue)
		{
			File = file;
			TimeFormat = TimeFormatOption.DefaultValue;
			// Defaults are cloned so each file configuration owns its own segmentation and
			// expiration objects.
			Segmentation = (SegmentationConfiguration)SegmentOption.DefaultValue.Clone();
			Expiration = (ExpirationConfiguration)ExpireOption.DefaultValue.Clone();
		}

        internal FileConfiguration(IFileConfiguration configuration)
			:base(configuration.IsEnabled, configuration.Verbose, configuration.Filter,
			      configuration.MessageHeaderFormat,
			      (configuration as ITargetConfigurationEx)==null?null:(configuration as ITargetConfigurationEx).MessageHeaderDelimiter)
        {
            File = configuration.File;
            TimeFormat = configuration.TimeFormat;
            // Segmentation and Expiration are cloned so that later edits to the copy do not reach
            // the source; a null on the source throws here.
            Segmentation = (SegmentationConfiguration)configuration.Segmentation.Clone();
            Expiration = (ExpirationConfiguration)configuration.Expiration.Clone();
            // Encoding is only set by this copy constructor; the public constructors leave it
            // null, which ToString shows as "null".
            Encoding = configuration.Encoding;
        }

        #endregion Constructors 

        #region Properties (6) 

        /// <summary>
        /// Gets the filename.
        /// </summary>
        public string File { get; set; }

		/// <summary>
		/// Gets the time format.
		/// </summary>
		public TimeFormat TimeFormat { get; set; }

        /// <summary>
        /// Gets the file's segmentation configuration.
        /// </summary>
        public SegmentationConfiguration Segmentation { get; set; }

		/// <summary>
		/// Gets the file's expiration configuration.
		/// </summary>
		public ExpirationConfiguration Expiration { get; set; }

        /// <summary>
        /// Gets or sets a value specifying the encoding of the file.
        /// </summary>
        public string Encoding { get; set; }

        #endregion Properties 

        #region Public methods

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture,
                "FileConfiguration: [IsEnabled = {0}] [Verbose = {1}] [IsReadOnly = {2}] [Filter = {3}] [Encoding = {4}] {5}",
                this.IsEnabled, this.Verbose, this.IsReadOnly, this.Filter, this.Encoding ?? "null", Environment.NewLine);
			sb.AppendFormat(CultureInfo.InvariantCulture, "File: [{0}]{1}", this.File, Environment.NewLine);
			sb.AppendFormat(CultureInfo.InvariantCulture,
				"[MessageHeaderFormat {0}] [Segmentation {1}] [Expiration {2}]",
				MessageHeaderFormat, this.Segmentation,
				this.Expiration);

            return sb.ToString();
        }


	#endregion methods
	}
}

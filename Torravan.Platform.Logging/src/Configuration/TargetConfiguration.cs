using static Torravan.Platform.Logging.Internal.OptionsDescriptions;
using System;
using System.Globalization;


namespace Torravan.Platform.Logging.Configuration
{
    /// <summary>
    /// Base class for the log targets' configurations.
    /// </summary>
    public class TargetConfiguration : ITargetConfiguration, ITargetConfigurationEx
    {
        #region Constructors (2) 

        /// <summary>
        /// Initializes a new instance of the TargetConfiguration class.
        /// </summary>
        /// <param name="isEnabled">A value indicating whether the target is enabled.</param>
        /// <param name="verbose">The verbose level.</param>
        /// <param name="filter">The filter mask.</param>
        /// <param name="msgHdrformat">The message header format</param>
        public TargetConfiguration(bool isEnabled, VerboseLevel verbose, string filter, MessageHeaderFormat msgHdrformat)
		{
            IsEnabled = isEnabled;
            Verbose = verbose;
			Filter = filter;
			MessageHeaderFormat = msgHdrformat;
			// This constructor always uses "|" as the header delimiter; use the overload taking a
			// delimiter to set another.
			MessageHeaderDelimiter = "|";
        }
        /// <summary>
        /// Initializes a new instance of the TargetConfiguration class.
        /// </summary>
        /// <param name="isEnabled">A value indicating whether the target is enabled.</param>
        /// <param name="verbose">The verbose level.</param>
        /// <param name="filter">The filter mask.</param>
        /// <param name="msgHdrformat">The message header format</param>
        /// <param name="delimiter">The Message header delimiter</param>
		public TargetConfiguration(bool isEnabled, VerboseLevel verbose, string filter, MessageHeaderFormat msgHdrformat, string delimiter)
		{
			IsEnabled = isEnabled;
			Verbose = verbose;
			Filter = filter;
			MessageHeaderFormat = msgHdrformat;
			// The delimiter is stored as given, including null.
			MessageHeaderDelimiter = delimiter;
		}

        #endregion Constructors 

        #region Properties (5) 

        /// <summary>
        /// Gets or sets a value that indicates whether the target is enabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the verbose level.
        /// </summary>
        public VerboseLevel Verbose { get; set; }

        /// <summary>
        /// Gets a value indicating whether this configuration is read only.
        /// </summary>
        public bool IsReadOnly
        {
            // Always false, so every property of this class stays settable after construction.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating the format of the message header.
        /// </summary>
        public MessageHeaderFormat MessageHeaderFormat { get; set; }

        /// <summary>
        /// Gets a delimiter of the message header's elements.
        /// </summary>
        public string MessageHeaderDelimiter { get; set; }

        #endregion Properties 

        #region Public methods 

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// MessageHeaderFormat and MessageHeaderDelimiter are not included in this text.
			return String.Format(CultureInfo.InvariantCulture,
				"TargetConfiguration: [IsEnabled = {0}] [Verbose = {1}] [IsReadOnly = {2}] [Filter = {3}]",
				this.IsEnabled, this.Verbose, this.IsReadOnly, this.Filter);
        }
        #endregion methods 

        #region Additional Properties (1) 

        /// <summary>
        /// Gets or sets the filter mask.
        /// </summary>
        public string Filter { get; set; }

        #endregion Additional Properties 
    }
}

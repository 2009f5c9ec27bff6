namespace Torravan.Platform.Logging.Configuration
{
    /// <summary>
    /// Off is zero, so an unset value means no expiration.
    /// </summary>
    public enum ExpirationStrategy
    {
        /// <summary>
        /// Do not limit file size.
        /// </summary>
        Off = 0,

        /// <summary>
        /// Limit file to a number of files in log file folder 
        /// </summary>
        NumberOfFiles,

        /// <summary>
        /// Maximum file time infinite retention is not allowed.
        /// </summary>
        TimeBased
    }
}

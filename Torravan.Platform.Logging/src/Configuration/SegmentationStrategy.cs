namespace Torravan.Platform.Logging.Configuration
{
    /// <summary>
    /// Off is zero, so an unset value means one unbounded file.
    /// </summary>
    public enum SegmentationStrategy
    {
        /// <summary>
        /// Do not limit file size.
        /// </summary>
        Off = 0,

        /// <summary>
        /// Maximum file size in Kb.
        /// </summary>
        SizeKB,

        /// <summary>
        /// Maximum file size in Mb.
        /// </summary>
        SizeMB,

        /// <summary>
        /// Maximum file time infinite retention is not allowed.
        /// </summary>
        TimeBased
    }
}

namespace Torravan.Desktop.Infrastructure.ImageSize
{
    /// <summary>
    /// Manager to handle the application Image Size.
    /// </summary>
    public interface IImageSizeManager
    {
        /// <summary>
        /// Change the Image Size by modifying by the specified ratio the Image Size defined in source code.
        /// </summary>
        /// <param name="ratio">The ratio to apply to the Image Size.</param>
        /// <returns>True if succeed.</returns>
        bool ApplyImageSizeRatio(double ratio);

        /// <summary>
        /// Get the current ratio compared to the original value. This value will also be stored in the user configuration.
        /// </summary>
        double CurrentImageSizeRatio { get; }
    }
}

namespace Torravan.Desktop.Infrastructure.FontSize
{
    /// <summary>
    /// Manager to handle the application Font Size.
    /// </summary>
    public interface IFontSizeManager
    {
        /// <summary>
        /// Get the default Font Size for this application.
        /// </summary>
        double InitialFontSize { get; }

        /// <summary>
        /// Get the current Font Size that is being used by the application.
        /// </summary>
        double CurrentFontSize { get; }

        /// <summary>
        /// Get the current ratio compared to the original value. This value will also be stored in the user configuration.
        /// </summary>
        double CurrentFontSizeRatio { get; }

        /// <summary>
        /// Change the Font Size by modifying by the specified ratio the Font Size defined in source code.
        /// </summary>
        /// <param name="ratio">The ratio to apply to the Font Size.</param>
        /// <returns>True if succeed.</returns>
        bool ApplyFontSizeRatio(double ratio);
    }
}

namespace Torravan.Desktop.Modules.Core.Model.Configuration
{
    /// <summary>
    /// Reads a configuration string as a three-way value, so a missing option stays apart from an
    /// explicit false.
    /// </summary>
    public interface IConfigurationHelper
    {
        /// <summary>
        /// Gets the boolean.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        State GetBoolean(string value);
    }
}

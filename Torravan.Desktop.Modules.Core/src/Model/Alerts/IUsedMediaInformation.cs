namespace Torravan.Desktop.Modules.Core.Model.Alerts
{
    /// <summary>
    /// Define an interface for the class handling the media erros and exceptions
    /// </summary>
    public interface IUsedMediaInformation
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }
    }

}

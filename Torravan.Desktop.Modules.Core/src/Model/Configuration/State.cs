namespace Torravan.Desktop.Modules.Core.Model.Configuration
{
    /// <summary>
    /// NotDefined is first and so is the default value; an unset option is never read as False.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Not defined
        /// </summary>
        NotDefined,

        /// <summary>
        /// False
        /// </summary>
        False,

        /// <summary>
        /// True
        /// </summary>
        True
    }
}

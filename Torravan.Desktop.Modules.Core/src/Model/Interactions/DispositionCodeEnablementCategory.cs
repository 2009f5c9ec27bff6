namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    /// <summary>
    /// Define the category of the Disposition Code Enablement
    /// </summary>
    public enum DispositionCodeEnablementCategory
    {
        /// <summary>
        /// Enablement rules that apply by default.
        /// </summary>
        DEFAULT,

        /// <summary>
        /// Enablement rules tied to a media type.
        /// </summary>
        MEDIA,

        /// <summary>
        /// Custom enablement rules.
        /// </summary>
        CUSTOM,
    }
}

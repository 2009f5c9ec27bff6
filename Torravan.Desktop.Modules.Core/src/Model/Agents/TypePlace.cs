namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Defines whether a place comes from the configuration server or is a place group.
    /// </summary>
    public enum TypePlace
    {
        /// <summary>
        /// Unknown type.
        /// </summary>
        Unknown,

        /// <summary>
        /// A place.
        /// </summary>
        Place,

        /// <summary>
        /// A place group.
        /// </summary>
        PlaceGroup,
        Switch,
        MediaLess,
    }
}

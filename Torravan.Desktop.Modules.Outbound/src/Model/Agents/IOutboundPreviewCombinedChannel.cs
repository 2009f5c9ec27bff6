namespace Torravan.Desktop.Modules.Outbound.Model.Agents
{
    /// <summary>
    /// Only a lifecycle: Initialize before use, Release when done.
    /// </summary>
    public interface IOutboundPreviewCombinedChannel
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases this instance.
        /// </summary>
        void Release();
    };
}

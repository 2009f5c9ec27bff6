namespace Torravan.Desktop.Modules.OpenMedia.Windows
{
    /// <summary>
    /// Interface for managing debug input events
    /// </summary>
    interface IDebugInput
    {
        /// <summary>
        /// Enable the debug input
        /// </summary>
        void SetUpHook();
    }
}

namespace Torravan.Desktop.Modules.InteractionSearch.Views
{
    /// <summary>
    /// <para>
    /// This module allows to manage InteractionSearch output.
    /// </para>
    /// <para>
    /// It's possible to:<br/>
    /// -> open Interaction.<br/>
    /// -> sort InteractionSearch output.<br/>
    /// -> add/remove custom attributes in InteractionSearch output.<br/>
    /// </para>
    /// </summary>
    public interface IInteractionSearchViewModel
    {
        /// <summary>
        /// Gets InteractionSearch header.
        /// </summary>
        string Header { get; }

        /// <summary>
        /// [Initialize] Initialize InteractionSearch.
        /// </summary>
        void Initialize();

        /// <summary>
        /// [Release] Release.
        /// </summary>
        void Release();
    }
}

using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundDisposition
{
    /// <summary>
    /// Interface for outbound disposition
    /// </summary>
    public interface IOutboundDispositionViewModel
    {
        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        string Header { get; }
        /// <summary>
        /// Gets the call results array.
        /// </summary>
        /// <value>The call results array.</value>
        string[] CallResultsStringValues { get; }
        /// <summary>
        /// Gets or sets the selected call result.
        /// </summary>
        /// <value>The selected call result.</value>
        CallResult? SelectedCallResult { get; set; }
        /// <summary>
        /// Gets or sets the selected index of the call result.
        /// </summary>
        /// <value>The selected index of the call result.</value>
        int SelectedIndexCallResult { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [do not call].
        /// </summary>
        /// <value><c>true</c> if [do not call]; otherwise, <c>false</c>.</value>
        bool DoNotCall { get; set; }

        /// <summary>
        /// Gets or sets the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        IInteraction Interaction { get; set; }
        /// <summary>
        /// Gets or sets the outbound record.
        /// </summary>
        /// <value>The outbound record.</value>
        IRecord OutboundRecord { get; set; }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        void Load();

        /// <summary>
        /// Unloads this instance.
        /// </summary>
        void Unload();

        /// <summary>
        /// Sets the call result to record.
        /// </summary>
        void SetCallResultToRecord();
    }
}

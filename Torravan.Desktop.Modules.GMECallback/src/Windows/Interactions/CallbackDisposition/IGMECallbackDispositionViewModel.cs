/*
 * Declares the disposition view model: a header, call result labels with a selected index, the
 * target interaction, Load and Unload, and calls to initialize and set the disposition, the latter
 * returning a boolean.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackDisposition
{
    public interface IGMECallbackDispositionViewModel
    {
        string Header { get; }
        string[] CallResultsStringValues { get; }
        int SelectedIndexCallResult { get; set; }
        IInteraction Interaction { get; set; }

        void Load();
        void Unload();

		void InitializeGMEDisposition();
		bool SetGMECallbackDisposition();
    }
}

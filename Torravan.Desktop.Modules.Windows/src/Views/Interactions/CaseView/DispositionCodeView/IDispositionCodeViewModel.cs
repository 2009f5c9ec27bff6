/*
 * Declares the disposition code model for one interaction, with a read-only header and Load and
 * Unload calls.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
    public interface IDispositionCodeViewModel
    {
        string Header { get; }
        IInteraction Interaction { get; set; }
        void Load();
        void Unload();
    }
}

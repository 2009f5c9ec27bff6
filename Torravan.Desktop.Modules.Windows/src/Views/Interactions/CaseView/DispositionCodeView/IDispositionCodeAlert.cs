/*
 * Declares a disposition code alert for one interaction id, with a flag for expanding the view.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
    public interface IDispositionCodeAlert
    {
        string InteractionId { get; set; }
        bool ExpandView { get; set; }
    }
}

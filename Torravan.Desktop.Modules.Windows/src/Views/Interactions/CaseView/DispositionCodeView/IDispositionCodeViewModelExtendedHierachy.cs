/*
 * Declares a SelectionChanged event typed with PropertyChangedEventHandler, so listeners receive
 * the changed property's name.
 */
using System.ComponentModel;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView
{
    public interface IDispositionCodeViewModelExtendedHierachy
    {
        event PropertyChangedEventHandler SelectionChanged;
    }
}

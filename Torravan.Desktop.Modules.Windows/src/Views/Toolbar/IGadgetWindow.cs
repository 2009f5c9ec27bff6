/*
 * Gadget window bound to IApplicationCore, with a visibility query and show and hide calls.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface IGadgetWindow : IView
    {
        IApplicationCore Model { get; set; }

        bool IsGadgetVisible { get; }

        void HideGadget();

        void ShowGadget();

    }
}

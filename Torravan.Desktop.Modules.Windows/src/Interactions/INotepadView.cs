/*
 * Notepad view holding a settable INotepadViewModel as its model.
 */
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface INotepadView : IView 
    {
        INotepadViewModel Model { get; set; }
    }
}

/*
 * Lets a view dim its content and report its dimmed state, content visibility and visible view
 * name.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface IDim
    {
        void Dim(bool enable);
        bool IsDimmed();
        bool IsVisibleContent();
        string VisibleViewName();
    }
}

/*
 * Composite event whose payload is a view name string.
 */
using Microsoft.Practices.Composite.Wpf.Events;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace
{
    public class MyWorkplaceButtonViewEvent : CompositeWpfEvent<string>
    {
    }
}

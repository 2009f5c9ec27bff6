using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.ChangePasswordMenuItem
{
    /// <summary>
    /// Change password item of the gadget menus.
    /// </summary>
    public interface IChangePasswordMenuItem : IView
    {
    }
}

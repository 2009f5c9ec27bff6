using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.MainButtonMenu
{
    /// <summary>
    /// Main button of My Workplace; the view manager hands it its context and creates it.
    /// </summary>
    public interface IMainButtonView : IView
    {
    }
}

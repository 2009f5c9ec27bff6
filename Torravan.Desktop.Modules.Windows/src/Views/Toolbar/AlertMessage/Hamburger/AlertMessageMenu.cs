using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.AlertMessage.Hamburger
{
    public interface IAlertMessageMenu : IView
    {
    }

    /// <summary>
    /// Item of the hamburger menu showing the alert messages.
    /// </summary>
    public class AlertMessageMenu : SortedMenuItem, IAlertMessageMenu
    {
        private readonly IAlertMessageView alertMessageView;

        public AlertMessageMenu(IAlertMessageView alertMessageView)
        {
            this.alertMessageView = alertMessageView;
            Header = alertMessageView;
        }

        public object Context { get; set; }

        public void Create()
        {
            alertMessageView.Context = Context;
            alertMessageView.Create();
        }

        public void Destroy()
        {
            alertMessageView.Destroy();
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetNotifyBullet
{
    public interface IGadgetNotifyBullet : IView
    {
    }

    /// <summary>
    /// Bullet in the tray of the gadget with the count the modules give to the overlay bullet,
    /// shown while that count is not zero.
    /// </summary>
    public class GadgetNotifyBullet : Border, IGadgetNotifyBullet
    {
        public GadgetNotifyBullet(IHamburgerOverlyBulletController bulletController)
        {
            DataContext = bulletController;
            var count = new TextBlock();
            count.SetBinding(TextBlock.TextProperty, "TotalCounter");
            Child = count;
            SetBinding(VisibilityProperty, new Binding("IsVisible") { Converter = new BooleanToVisibilityConverter() });
        }

        public object Context { get; set; }

        public void Create()
        {
        }

        public void Destroy()
        {
        }
    }
}

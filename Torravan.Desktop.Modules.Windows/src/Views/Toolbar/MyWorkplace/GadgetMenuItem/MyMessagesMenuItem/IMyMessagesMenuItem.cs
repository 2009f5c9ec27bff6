
/*
 * Lets the my messages menu item receive its sort position.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MyMessagesMenuItem
{
    public interface IMyMessagesMenuItem
    {
        void SetSortIndex(int iSortIndex);
    }
}

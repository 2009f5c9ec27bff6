namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetMenuItem.MyMessagesMenuItem
{
    public class MyMessagesMenuItem : SortedMenuItem, IMyMessagesMenuItem
    {
    }
}

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.Broadcast
{
    /// <summary>
    /// My messages item of the gadget menu.
    /// </summary>
    public interface IGadgetMyMessageMenuView
    {
    }
}

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus
{
    /// <summary>
    /// My channels item of the gadget menu.
    /// </summary>
    public interface IGadgetMyChannelMenuView
    {
    }
}

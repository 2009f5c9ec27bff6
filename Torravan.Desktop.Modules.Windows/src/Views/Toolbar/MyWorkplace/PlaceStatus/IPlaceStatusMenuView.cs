namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus
{
    /// <summary>
    /// Place status item of the main menu.
    /// </summary>
    public interface IPlaceStatusMenuView
    {
    }
}

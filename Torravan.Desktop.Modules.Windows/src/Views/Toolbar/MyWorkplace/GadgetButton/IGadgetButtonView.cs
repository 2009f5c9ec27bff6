namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.GadgetButton
{
    /// <summary>
    /// Button of the gadget view.
    /// </summary>
    public interface IGadgetButtonView
    {
    }
}

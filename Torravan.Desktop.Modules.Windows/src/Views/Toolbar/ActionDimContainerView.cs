/*
 * Shares the "ActionDim" string as a constant on an abstract holder.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public abstract class ActionDimContainerView
    {
        public const string ActionDim = "ActionDim";
    }
}

/*
 * Lists interaction context commands; None, value zero, is the default.
 */
namespace Torravan.Desktop.Modules.Core.Model.Interactions
{
    public enum InteractionContextCommand
    {
        None,

        GetParentBundleId,
    }
}

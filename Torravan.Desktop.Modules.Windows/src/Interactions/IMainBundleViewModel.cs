/*
 * Holds the settable main IInteractionsBundle.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IMainBundleViewModel
    {
        IInteractionsBundle MainBundle { get; set; }
    }
}

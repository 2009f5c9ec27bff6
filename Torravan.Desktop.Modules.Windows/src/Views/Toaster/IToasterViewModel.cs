using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;

namespace Torravan.Desktop.Modules.Windows.Views.Toaster
{
    /// <summary>The data part in the MVP used to show new messages to the user.</summary>
    public interface IToasterViewModel
    {
        /// <summary>Gets or sets the interaction of the toaster message..</summary>
        /// <value>The interaction.</value>
        IInteraction Interaction { get; set; }

        /// <summary>
        /// Shared application core the toaster reads from.
        /// </summary>
        IApplicationCore ApplicationCore { get; }

        ICaseDataViewModel CaseDataPresentationModel { get; set; }
    }
}

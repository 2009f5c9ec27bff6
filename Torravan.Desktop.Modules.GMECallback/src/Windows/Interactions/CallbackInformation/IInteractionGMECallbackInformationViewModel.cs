/*
 * Declares the callback information view model: a generic data view model bound to one
 * interaction, with a read-only HasGMECallbackInformation flag and Initialize and Release calls.
 */
using System.Windows;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Interactions.CallbackInformation
{
    public interface IInteractionGMECallbackInformationViewModel : IGenericDataViewModel
    {
        IInteraction Interaction { get; set; }

        bool HasGMECallbackInformation { get; }

        void Initialize();
        void Release();
    }
}

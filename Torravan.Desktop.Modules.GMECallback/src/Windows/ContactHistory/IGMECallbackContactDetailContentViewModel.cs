/*
 * Declares the view model behind that detail view: a read-only InteractionDetails string,
 * CreateDetailDocument taking interaction content, and paired Load and Unload calls.
 */
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;

namespace Torravan.Desktop.Modules.GMECallback.Windows.ContactHistory
{
    public interface IGMECallbackContactDetailContentViewModel : IGenericDataViewModel
    {
        string InteractionDetails { get; }

        void CreateDetailDocument(IIWInteractionContent interactionContent);

        void Load();
        void Unload();
    }
}

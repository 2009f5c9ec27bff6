/*
 * Contract for anything that receives interaction lifecycle notifications: creation, intermediate
 * events and closing of an interaction, each wrapped in EventArgs<IInteraction>, plus the closing
 * of a case, and the DisplayMode the receiver reports.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public interface IBroadCastInteractionEventController
    {
        void OnInteractionCreated(EventArgs<IInteraction> e);
        void OnInteractionEvent(EventArgs<IInteraction> e);
        void OnInteractionClosed(EventArgs<IInteraction> e);
        void OnCaseClosed(EventArgs<ICase> e);
        DisplayMode DisplayMode { get; }

    }
}

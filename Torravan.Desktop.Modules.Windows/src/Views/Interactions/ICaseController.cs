/*
 * Declares a controller for a case view. IsInitialized lets callers check the state before calling
 * Initialize, and Release ends its use. It tracks interaction ids as interactions are added and
 * removed, each call taking a parent and a child interaction, and it holds its ICaseView.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions
{
    public interface ICaseController
    {
        bool IsInitialized { get; }
        void Initialize();
        void Release();
        Torravan.Desktop.Modules.Windows.Interactions.ICaseView CaseView { get; set; }
        IList<string> InteractionIds { get; }
        void AddInteraction(IInteraction interaction, IInteraction childInteraction);
        void RemoveInteraction(IInteraction interaction, IInteraction childInteraction);
    }
}

/*
 * Declares a controller for a bundle view. IsInitialized lets callers check the state before
 * calling Initialize, and Release ends its use. It tracks interaction ids as interactions are
 * added and removed, each call taking a parent and a child interaction, and it holds the child
 * view it manages.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    public interface IBundleController
    {
        bool IsInitialized { get; }
        void Initialize();
        void Release();
        IView ChildView { get; set; }
        IList<string> InteractionIds { get; }
        void AddInteraction(IInteraction interaction, IInteraction childInteraction);
        void RemoveInteraction(IInteraction interaction, IInteraction childInteraction);
    }
}

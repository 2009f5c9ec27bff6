/*
 * Keeps the list of interactions windows and exposes an InteractionViewCreated event, alongside a
 * public OnInteractionViewCreatedEvent method that takes the event arguments; Initialize sets the
 * controller up.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface IInteractionsWindowController
    {
        IList<IInteractionsWindow> InteractionsWindowList { get; }

        event EventHandler<InteractionViewEventArgs> InteractionViewCreated;
        void OnInteractionViewCreatedEvent(InteractionViewEventArgs interactionViewEventArgs);

        void Initialize();
    }
}

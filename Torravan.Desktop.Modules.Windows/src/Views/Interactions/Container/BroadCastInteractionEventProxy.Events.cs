/*
 * Relays the interaction manager's created, event and closed notifications to the controllers
 * stored for each interaction. Authorization is checked before controllers see a creation or
 * event. It is deleted only after they have handled a close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    public partial class BroadCastInteractionEventProxy
    {
        /// <summary>
        /// Each interaction event goes to the controllers of the interaction's display modes, in
        /// their order; the order is fixed when the interaction is first seen and dropped when it
        /// closes.
        /// </summary>
        private void interactionManager_InteractionCreated(object sender, EventArgs<IInteraction> e)
        {
            CheckAuthorization(e.Value);
            foreach (var controller in ControllersOf(e.Value)) controller.OnInteractionCreated(e);
        }

        private void interactionManager_InteractionEvent(object sender, EventArgs<IInteraction> e)
        {
            CheckAuthorization(e.Value);
            foreach (var controller in ControllersOf(e.Value)) controller.OnInteractionEvent(e);
        }

        private void interactionManager_InteractionClosed(object sender, EventArgs<IInteraction> e)
        {
            foreach (var controller in ControllersOf(e.Value)) controller.OnInteractionClosed(e);
            // Deleting after the loop lets the controllers still use the authorization while they
            // handle the close.
            DeleteAuthorization(e.Value);
        }

        private IList<IBroadCastInteractionEventController> ControllersOf(IInteraction interaction)
        {
            // Reads of controllerOrder are guarded by the lock on
            // isInProgressinteractions.SyncRoot.
            lock (isInProgressinteractions.SyncRoot)
            {
                IList<IBroadCastInteractionEventController> controllers;
                // ToList returns a copy, so the loop runs outside the lock and is not disturbed if
                // the stored list changes. An unknown interaction id gives an empty list, so no
                // controller is called.
                return controllerOrder.TryGetValue(interaction.InteractionId, out controllers) ? controllers.ToList() : new List<IBroadCastInteractionEventController>();
            }
        }
    }
}

/*
 * Routes interaction activity to two controllers, the main toolbar and the floating popup, in an
 * order chosen per interaction. Initialize subscribes to the interaction manager's events and
 * initializes both controllers, so it must run once after construction. CheckAuthorization works
 * out an order from the interaction's media type, the configured display modes and the user's
 * preferred mode. It records that order under the interaction id, and under the case id so that
 * later interactions of the same case reuse it. DeleteAuthorization drops only the per-interaction
 * entry. All of this shared state is guarded by the SyncRoot of the in-progress list.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
	public partial class BroadCastInteractionEventProxy : IBroadCastInteractionEventProxy
	{
	    private readonly IUnityContainer container;
	    private readonly ILogger log;

	    private readonly IInteractionManager interactionManager;

		private IPopupInteractionsController popupInteractionsController;
        private IMainToolbarInteractionsController mainToolbarInteractionsController;

        /// <summary>
        /// Ids of interactions whose controller order is already recorded. Its SyncRoot is also the
        /// lock for both dictionaries below.
        /// </summary>
        private ArrayList isInProgressinteractions;

        /// <summary>
        /// Ordered controllers per interaction id; written and removed only under the SyncRoot
        /// lock.
        /// </summary>
        private IDictionary<String, IList<IBroadCastInteractionEventController>> controllerOrder;
        /// <summary>
        /// Ordered controllers per case id. DeleteAuthorization leaves these entries in place, so a
        /// case keeps its order after its interactions are removed.
        /// </summary>
        private IDictionary<String, IList<IBroadCastInteractionEventController>> controllerOrderByCaseId;

		public BroadCastInteractionEventProxy(
            IUnityContainer container,
	        ILogger log,
            IInteractionManager interactionManager,
            IPopupInteractionsController popupInteractionsController,
	        IMainToolbarInteractionsController mainToolbarInteractionsController)
	    {
	        this.container = container;
	        this.interactionManager = interactionManager;

	        this.popupInteractionsController = popupInteractionsController;
	        this.mainToolbarInteractionsController = mainToolbarInteractionsController;

	        this.log = log.CreateChildLogger("BroadCastInteractionEventProxy");
            this.log.Debug("BroadCastInteractionEventProxy()");

			// The synchronized wrapper makes single calls thread-safe, but the check-then-add
			// sequences below still rely on locking SyncRoot explicitly.
			isInProgressinteractions = ArrayList.Synchronized(new ArrayList());

			controllerOrder = new Dictionary<String, IList<IBroadCastInteractionEventController>>();
			controllerOrderByCaseId = new Dictionary<String, IList<IBroadCastInteractionEventController>>();
	    }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public void Initialize()
		{
		    // Each call adds another subscription, so calling Initialize twice would deliver every
		    // event twice.
		    interactionManager.InteractionCreated += new EventHandler<EventArgs<IInteraction>>(interactionManager_InteractionCreated);
		    interactionManager.InteractionEvent += new EventHandler<EventArgs<IInteraction>>(interactionManager_InteractionEvent);
		    interactionManager.InteractionClosed += new EventHandler<EventArgs<IInteraction>>(interactionManager_InteractionClosed);
            interactionManager.CaseClosed += new EventHandler<EventArgs<ICase>>(interactionManager_CaseClosed);

            popupInteractionsController.Initialize();
			mainToolbarInteractionsController.Initialize();
		}

        #region
        /// <summary>
        /// Records the controller order for an interaction at most once; later calls for the same
        /// id return at the first check.
        /// </summary>
        private void CheckAuthorization(IInteraction interaction)
        {
            lock (isInProgressinteractions.SyncRoot)
            {
                if (isInProgressinteractions.Contains(interaction.InteractionId))
                {
					return;
                }

                // An interaction without a case id gets no entry and is not marked in progress, so
                // every later call repeats these checks.
                if (String.IsNullOrEmpty(interaction.CaseId))
                {
                    return;
                }

                if (!String.IsNullOrEmpty(interaction.CaseId) && controllerOrderByCaseId.ContainsKey(interaction.CaseId))
                {
                    // The case's existing list instance is shared rather than copied, so both keys
                    // point at the same controllers.
                    controllerOrder[interaction.InteractionId] = controllerOrderByCaseId[interaction.CaseId];
                    isInProgressinteractions.Add(interaction.InteractionId);

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Order DisplayMode for the interaction {0} is the same than CaseId {1}", interaction, interaction.CaseId);
                    }

                    return;
                }

                // The media type selects the allowed modes, and the user's preferred mode for that
                // media is moved to the front. Example: allowed {Pinned, Floating} and preferred
                // "Floating" give the order [Floating, Pinned].
                var mediaType = HelperInteractionBarQuickAccessConfiguration.GetMediaType(interaction);

                //
                // Order List with PinnedAccessMode & FloatingModesAccessMode
                //
                var displayModes = HelperInteractionBarQuickAccessConfiguration.GetDisplayModeByMediaType(mediaType);

                var strDisplayMode = CoreOptions.Default.GetInteractionBarQuickAccessModesSetting(mediaType);
                var displayModeSetting = HelperInteractionBarQuickAccessConfiguration.ConvertToDisplayMode(strDisplayMode);

                var displayModesTemp = new List<DisplayMode>(displayModes);
                var displayModesOrder = new List<DisplayMode>();

                // A preferred mode that is Unknow, or not in the allowed list, is ignored and the
                // configured order stays as it is.
                if (displayModesTemp.Contains(displayModeSetting))
                {
                    displayModesOrder.Add(displayModeSetting);
                    displayModesTemp.Remove(displayModeSetting);
                }
                displayModesOrder.AddRange(displayModesTemp);

                var controllers = new List<IBroadCastInteractionEventController>();
                // The builder is created only when debug logging is on, so the per-mode appends
                // cost nothing otherwise.
                StringBuilder sb = null;
                if (log.IsDebugEnabled)
                {
                    sb = new StringBuilder();
                    sb.AppendLine(String.Format("Order DisplayMode for the interaction {0} and CaseId {1}", interaction, interaction.CaseId));
                }

                foreach (var displayMode in displayModesOrder)
                {
                    if (sb != null)
                    {
                        sb.AppendLine(String.Format("{0}", displayMode));
                    }

					// Pinned maps to the main toolbar controller and Floating to the popup
					// controller. For the order [Floating, Pinned] the list becomes [popup,
					// mainToolbar].
					if (displayMode == DisplayMode.Pinned)
					{
						controllers.Add(mainToolbarInteractionsController);
					}

					if (displayMode == DisplayMode.Floating)
					{
						controllers.Add(popupInteractionsController);
					}
                }

                if (sb != null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(sb.ToString());
                    }

                    sb.Clear();
                }

                // The same list object is stored under both the interaction id and the case id.
                controllerOrder[interaction.InteractionId] = controllers;
                if (!String.IsNullOrEmpty(interaction.CaseId))
                {
                    controllerOrderByCaseId[interaction.CaseId] = controllers;
                }

                isInProgressinteractions.Add(interaction.InteractionId);
            }
        }

        /// <summary>
        /// Removes the interaction's entry only if it was recorded; the case-id entry stays for
        /// reuse by later interactions of that case.
        /// </summary>
        private void DeleteAuthorization(IInteraction interaction)
        {
            lock (isInProgressinteractions.SyncRoot)
            {
                if (isInProgressinteractions.Contains(interaction.InteractionId))
                {
                    controllerOrder.Remove(interaction.InteractionId);
                    isInProgressinteractions.Remove(interaction.InteractionId);
                }
            }
        }
        #endregion

        /// <summary>
        /// Forwards the closed case to the popup controller first, then to the main toolbar
        /// controller.
        /// </summary>
        void interactionManager_CaseClosed(object sender, EventArgs<ICase> e)
        {
            log.DebugFormat("interactionManager_CaseClosed({0})", e.Value.CaseId);

            popupInteractionsController.OnCaseClosed(e);
            mainToolbarInteractionsController.OnCaseClosed(e);
        }
	}
}

/*
 * Keeps one interactions window per case and routes interaction-manager events into it. Initialize
 * resolves the registered IInteractionControlExtension instances and subscribes to the manager's
 * events. After that, a created or updated interaction that is not yet tracked goes to
 * AddInteraction whenever an extension accepts it. AddInteraction finds the window whose model
 * holds the case id, or creates a new shell, then makes sure a case controller and CaseView exist,
 * hands over the interaction and runs named command chains. Closing an interaction detaches it
 * from its case controller; closing a case removes that case's view and controller and closes the
 * window once its model allows it.
 */
using InteractionToolbar = Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
	internal class InteractionsWindowController : IInteractionsWindowController
	{
		/// <summary>
		/// Used at run time to resolve the extensions, new case controllers and the command manager
		/// that supplies the named chains.
		/// </summary>
		private readonly IUnityContainer container;
        private readonly ILogger log;
		private readonly IRegionManager regionManager;

		private readonly IViewManager viewManager;
        private readonly IInteractionManager interactionManager;
        /// <summary>
        /// Only read and cleared in CloseIfEmpty, when the window it points to is closed.
        /// </summary>
        private IInteractionsWindow defaultInteractionsWindow;
        /// <summary>
        /// Stays null until Initialize runs, and the creation and event handlers loop over it.
        /// </summary>
        private IList<IInteractionControlExtension> interactionControlExtensionList;

		public InteractionsWindowController(IUnityContainer container, ILogger log, IRegionManager regionManager, 
			               IViewManager viewManager, IInteractionManager interactionManager)
		{
			this.container = container;
			this.log = log.CreateChildLogger("InteractionsWindowController");
			this.log.Debug("InteractionsWindowController()");
			
			this.regionManager = regionManager;

			this.viewManager = viewManager;
            this.interactionManager = interactionManager;

			// Created empty here so that lookups and HasInteraction work before any window exists;
			// entries are added in AddInteraction and removed in CloseIfEmpty.
			this.InteractionsWindowList = new ObservableCollection<IInteractionsWindow>();
		}

		#region IInteractionsWindowController

		public void Initialize()
		{
			// A snapshot taken once; extensions registered in the container after Initialize are
			// not seen by the handlers.
			interactionControlExtensionList = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());

            // Subscribing only after the extension list is filled means no handler can run against
            // a null list.
            interactionManager.InteractionCreated += interactionManager_InteractionCreated;
            interactionManager.InteractionEvent += interactionManager_InteractionEvent;
            interactionManager.InteractionClosed += interactionManager_InteractionClosed;
            interactionManager.CaseCreated += interactionManager_CaseCreated;
            interactionManager.CaseClosed += interactionManager_CaseClosed;
		}

        public IList<IInteractionsWindow> InteractionsWindowList { get; private set; }

		public virtual event EventHandler<InteractionViewEventArgs> InteractionViewCreated;

		/// <summary>
		/// Raises InteractionViewCreated on the UI thread. If no handler is attached, or there is
		/// no current WPF Application, nothing is raised. From another thread it goes through
		/// Dispatcher.Invoke at Send priority, which blocks the caller until the handlers have run.
		/// On the UI thread, or when there is no dispatcher, it is raised inline.
		/// </summary>
		public virtual void OnInteractionViewCreatedEvent(InteractionViewEventArgs interactionViewEventArgs)
		{
			if (InteractionViewCreated != null)
			{
				if (log.IsDebugEnabled)
				{
					log.Debug("OnInteractionViewCreatedEvent()... InteractionViewCreated != null Begin ");
				}
				if (Application.Current == null)
				{
				    return;
				}

                    if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
                    {
                            if (log.IsDebugEnabled)
                            {
                                log.Debug(
                                    "OnInteractionViewCreatedEvent()... Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, InteractionViewCreated, this, InteractionViewCreated)");
                            }
                            // The multicast delegate itself is passed to Invoke with (this, args)
                            // as its arguments, so every subscriber runs on the dispatcher thread.
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, InteractionViewCreated, this, interactionViewEventArgs);
                    }
                    else
                    {
                            if (log.IsDebugEnabled)
                            {
                                log.Debug("OnInteractionViewCreatedEvent()... event InteractionViewCreated sent");
                            }
                            InteractionViewCreated(this, interactionViewEventArgs);
                    }
				if (log.IsDebugEnabled)
				{
					log.Debug("OnInteractionViewCreatedEvent()... InteractionViewCreated != null End ");
				}
			}
		}

		#endregion

        /// <summary>
        /// A linear search under the collection's SyncRoot that returns the first window whose
        /// model reports HasCaseId true for the id, or null when no window holds the case.
        /// </summary>
        private IInteractionsWindow GetInteractionWindowByCaseId(string caseId)
        {
            IInteractionsWindow interactionsWindow = null;

            lock (((ICollection)InteractionsWindowList).SyncRoot)
            {
                foreach (IInteractionsWindow currentInteractionsWindow in InteractionsWindowList)
                {
                    if (currentInteractionsWindow.Model.HasCaseId(caseId))
                    {
                        interactionsWindow = currentInteractionsWindow;
                        break;
                    }
                }
            }

            return interactionsWindow;
        }

		/// <summary>
		/// childInteraction is only passed on to the case controller; both event handlers call this
		/// with null. Interactions with a null CaseId are ignored.
		/// </summary>
		private void AddInteraction(IInteraction interaction, IInteraction childInteraction)
		{
		    log.DebugFormat("AddInteraction({0})", interaction != null ? interaction.InteractionId : "?", childInteraction != null ? childInteraction.InteractionId : "?");
			if (interaction == null)
			{
				return;
			}

            #region
            var caseId = ((interaction.CaseId != null) ? interaction.CaseId : null);
            #endregion
            #region Create Inteaction window at first level interaction
            if (caseId != null)
            {
                var interactionsWindow = GetInteractionWindowByCaseId(caseId);

                // startup create InteractionsWindow if not exit by caseId
                if (interactionsWindow == null)
                {
                    // create viewcontext for the new window, context initialize some options for by interaction type etc...
                    var viewContext = new Dictionary<string, object>();
                    // Default context for a case window; the extension resolved below may change
                    // or add entries before the shell is built.
                    viewContext["InteractionsWindowType"] = "Case";
                    viewContext["MainInteractionType"] = interaction.Type;
                    try
                    {
                        // The interaction type is used as the named registration. If no extension
                        // is registered under that name, Resolve throws, the error is logged, and
                        // the window is still created with the default context.
                        IInteractionControlExtension ice = container.Resolve<IInteractionControlExtension>(interaction.Type);
                        ice.UpdateCaseViewContextBeforeCreateCaseView(viewContext, interaction);
                    }
                    catch (Exception e)
                    {
                        log.Error("UpdateCaseViewContextBeforeCreateCaseView " + interaction + " , Exception", e);
                    }

                    // The Guid string names the shell and is stored in the model, so that
                    // CloseIfEmpty can later remove the shell by the same Uid.
                    var guid = Guid.NewGuid();
                    var uid = guid.ToString();
                    interactionsWindow = viewManager.InstantiateShell(
                        "RootInteractionsRegion",
                        "InteractionsWindowView",
                        uid,
                        viewContext).View as IInteractionsWindow;


                    interactionsWindow.Model.Uid = uid;

                    // Cascades each new window 30 units from the last one. For example, a last
                    // window at Top 100, Left 200 puts the new one at Top 130, Left 230. With
                    // Width 800 and Height 600, its bottom-right corner is then (1030, 730).
                    Window lastInteractionViewWindow = null;
                    lock (((ICollection)InteractionsWindowList).SyncRoot)
                    {
                        // Try to reference last window for a nice space, last is last created and is the window of reference for position
                        lastInteractionViewWindow = InteractionsWindowList.LastOrDefault() as Window;
                    }

                    // The first window, and any window that is not a WPF Window, keeps the
                    // position the shell gave it.
                    if (lastInteractionViewWindow != null) //Not the first
                    {
                        Window currentInteractionViewWindow = interactionsWindow as Window;
                        if (currentInteractionViewWindow != null)
                        {
                            currentInteractionViewWindow.Top = lastInteractionViewWindow.Top + 30;
                            currentInteractionViewWindow.Left = lastInteractionViewWindow.Left + 30;

                            System.Drawing.Point locationBottomRight = new System.Drawing.Point(
                                (int)(currentInteractionViewWindow.Left + currentInteractionViewWindow.Width),
                                (int)(currentInteractionViewWindow.Top + currentInteractionViewWindow.Height));

                            // If the screen chosen for the bottom-right corner does not contain
                            // that corner, the window is moved to that screen's top-left corner
                            // plus 30 on each axis, so the cascade wraps instead of running off
                            // the display.
                            System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.FromPoint(locationBottomRight);
                            System.Drawing.Rectangle rectangleBottomRight = screen.Bounds;

                            if (rectangleBottomRight.Contains(locationBottomRight) == false)
                            {
                                currentInteractionViewWindow.Top = screen.Bounds.Top + 30;
                                currentInteractionViewWindow.Left = screen.Bounds.Left + 30;
                            }
                        }
                    }

                    lock (((ICollection)InteractionsWindowList).SyncRoot)
                    {
                        // The window is added only after positioning, so the LastOrDefault read
                        // above saw the previous window and not this one.
                        InteractionsWindowList.Add(interactionsWindow);
                    }
                }
                else
                {

                    // For a case that already has a window, the RestoreInteractionsWindow chain
                    // runs if one is registered. It receives the interaction, the case and the
                    // window as CommandParameter.
                    var cocName = "RestoreInteractionsWindow";
                    var commandChain = container.Resolve<ICommandManager>().GetChainOfCommandByName(cocName);
                    if (commandChain != null)
                    {
                        commandChain.Execute(
                            new Dictionary<string, object>
                                                                     {
                                                                         { "Interaction", interaction},
                                                                         { "Case", interactionManager.GetCaseById(caseId) },
                                                                         { "CommandParameter", interactionsWindow}
                                                                     });
                    }
                }

                if (interactionsWindow != null)
                {
                    // Create CaseView for the Case in the CaseRegion
                    ICaseController caseController = interactionsWindow.Model.GetCaseControllerByCaseId(caseId);
                    if (caseController == null)
                    {
                        // The controller is stored in the map before its view is built. If view
                        // creation returns null, the controller stays registered without a
                        // CaseView and is not made active.
                        caseController = container.Resolve<ICaseController>();
                        caseController.Initialize();
                        interactionsWindow.Model.CaseControllerByCaseId[caseId] = caseController;

                        // The view is named by the case id inside CasesRegion;
                        // interactionManager_CaseClosed removes it by the same name. The context
                        // carries the case and the light toolbar button style.
                        var instentiatedView = viewManager.InstantiateDynamicViewInRegion(interactionsWindow, "CasesRegion", "CaseView", caseId, new Dictionary<string, object> { { "Case", interactionManager.GetCaseById(caseId) }, { InteractionToolbar.HelperToolbarFramework.ButtonStyleKey, ButtonStyle.Light.ToString() } });
                        if (instentiatedView != null)
                        {
                            caseController.CaseView = instentiatedView.View as ICaseView;
                            interactionsWindow.Model.ActiveCaseController = caseController;
                        }
                        // case view created whit interactionsWindow
                    }
                    if (caseController != null)
                    {
                        // Runs for each interaction added, whether the window and controller are
                        // new or reused.
                        caseController.AddInteraction(interaction, childInteraction);

                        // show windows Interaction
                        var cocNameShow = "ShowInteractionsWindow";
                        // ShowInteractionsWindow runs after every added interaction, so an
                        // existing window is both restored and shown.
                        var commandChainShow = container.Resolve<ICommandManager>().GetChainOfCommandByName(cocNameShow);
                        if (commandChainShow != null)
                        {
                            commandChainShow.Execute(
                                new Dictionary<string, object>
                                                                         {
                                                                             { "Interaction", interaction },
                                                                             { "Case", interactionManager.GetCaseById(caseId) },
                                                                             { "CommandParameter", interactionsWindow}
                                                                         });
                        }
                    }
                }
            }
            #endregion
		}
        /// <summary>
        /// Detaches the interaction from the case controller of the window holding its case. The
        /// window is not closed here; that happens when the case itself closes.
        /// </summary>
        private void RemoveInteraction(IInteraction interaction)
        {
            log.DebugFormat("RemoveInteraction({0})", interaction != null ? interaction.InteractionId : "?");
            if (interaction == null)
            {
                return;
            }

            // Always null here, so the controller is never given a parent for the removal.
            IInteraction parentInteraction = null;
            var caseId = ((interaction.CaseId != null) ? interaction.CaseId : null);
            if (caseId != null)
            {
                IInteractionsWindow interactionsWindow = GetInteractionWindowByCaseId(caseId);
                if (interactionsWindow != null)
                {
                    var caseController = interactionsWindow.Model.GetCaseControllerByCaseId(caseId);
                    if (caseController != null)
                    {
                        caseController.RemoveInteraction(interaction, parentInteraction);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any window's controller for the interaction's case lists its id,
        /// compared with ==. An interaction with a null CaseId is never reported as present. This
        /// loop does not take the SyncRoot lock.
        /// </summary>
        private bool HasInteraction(IInteraction interaction)
        {
            ICaseController caseController;
            foreach (var interactionsWindow in InteractionsWindowList)
            {
                if (interaction.CaseId != null)
                {
                    caseController = interactionsWindow.Model.GetCaseControllerByCaseId(interaction.CaseId);
                    if (caseController != null)
                    {
                        foreach (var interactionId in caseController.InteractionIds)
                        {
                            if (interactionId == interaction.InteractionId) return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only logs; windows are created on interaction events, not on case creation.
        /// </summary>
        private void interactionManager_CaseCreated(object sender, EventArgs<ICase> e)
        {
            log.DebugFormat("interactionManager_CaseCreated({0})", e.Value.CaseId);
        }

        /// <summary>
        /// Tears down the case's window content: it removes the CaseView from CasesRegion, drops
        /// the controller from the map and releases it. It then tries to close the window, even if
        /// no controller was found for the case.
        /// </summary>
        private void interactionManager_CaseClosed(object sender, EventArgs<ICase> e)
        {
            log.DebugFormat("interactionManager_CaseClosed({0})", e.Value.CaseId);
            var caseId = e.Value.CaseId;
            // Remove windows
                var interactionsWindow = GetInteractionWindowByCaseId(caseId);
                if (interactionsWindow != null)
                {
                        // Get the view in CaseView by caseId
                        var caseController = interactionsWindow.Model.GetCaseControllerByCaseId(caseId);
                        if (caseController != null)
                        {
                            // The view is removed while the controller still exists, and the
                            // controller is released only after it has left the map.
                            viewManager.RemoveViewInRegion(interactionsWindow, "CasesRegion", caseId);
                            interactionsWindow.Model.CaseControllerByCaseId.Remove(caseId);
                            caseController.Release();
                        }
                        CloseIfEmpty(interactionsWindow);
                }
        }

        /// <summary>
        /// Does nothing unless the model's CanClose returns true. Otherwise it clears the
        /// default-window reference if it matches, removes the shell by Uid and drops the window
        /// from the registry. It then runs the WindowInteractionClose chain, closes the WPF window,
        /// and finally detaches the model.
        /// </summary>
        void CloseIfEmpty(IInteractionsWindow interactionsWindow)
        {
            if (interactionsWindow.Model.CanClose())
            {
                if (interactionsWindow == defaultInteractionsWindow)
                {
                    defaultInteractionsWindow = null;
                }

                viewManager.RemoveShell(interactionsWindow.Model.Uid);
                InteractionsWindowList.Remove(interactionsWindow);

                // cas close one interactionsWindow
                var cocName = "WindowInteractionClose";
                var commandChain = container.Resolve<ICommandManager>().GetChainOfCommandByName(cocName);
                if (commandChain != null)
                {
                    ((System.Windows.Input.ICommand)commandChain).Execute(interactionsWindow);
                }

                // When the user is already closing the window with its close button, calling Close
                // again is skipped.
                if (!interactionsWindow.Model.IsClosingWindowByX)
                {
                    (interactionsWindow as Window).Close();
                }

                // The model is cleared last because the earlier steps still read its Uid and
                // IsClosingWindowByX.
                interactionsWindow.Model = null;
            }
        }

        /// <summary>
        /// Adds a new interaction to a window unless it is already tracked. HasInteraction is
        /// checked once before the loop, so AddInteraction runs once for each extension whose
        /// CanCreateInteractionControlNow returns true.
        /// </summary>
        private void interactionManager_InteractionCreated(object sender, EventArgs<IInteraction> e)
        {
            log.DebugFormat("interactionManager_InteractionCreated({0})", e.Value.InteractionId);
            var interaction = e.Value;
            if (interaction != null)
            {
                if (!HasInteraction(interaction))
                {
                    // show view if needed
                    foreach (var interactionControlExtension in interactionControlExtensionList)
                    {
                        if (interactionControlExtension.CanCreateInteractionControlNow(interaction))
                        {
                            AddInteraction(interaction, null);
                        }
                    }
                 
              }
            }
        }

        /// <summary>
        /// Uses the same rule as creation. An interaction that no extension accepted when it was
        /// created can still get a window on a later event once an extension accepts it.
        /// </summary>
        private void interactionManager_InteractionEvent(object sender, EventArgs<IInteraction> e)
        {
            log.DebugFormat("interactionManager_InteractionEvent({0})", e.Value.InteractionId);
            var interaction = e.Value;
            if (interaction != null)
            {
                if (!HasInteraction(interaction))
                {
                    // show view if needed
                    foreach (var interactionControlExtension in interactionControlExtensionList)
                    {
                        if (interactionControlExtension.CanCreateInteractionControlNow(interaction))
                        {
                            AddInteraction(interaction, null);
                        }
                    }
                }
            }
        }

        private void interactionManager_InteractionClosed(object sender, EventArgs<IInteraction> e)
        {
            log.DebugFormat("interactionManager_InteractionClosed({0})", e.Value.InteractionId);
            // The interaction's contextual WindowsOptions entry is removed before it is detached
            // from its case controller.
            WindowsOptions.RemoveContextualInstance(e.Value);
            RemoveInteraction(e.Value);
        }
    }
  
}

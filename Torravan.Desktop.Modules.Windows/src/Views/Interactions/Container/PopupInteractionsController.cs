/*
 * Keeps one floating popup per case and feeds interaction events into the case controller inside
 * it. Interaction created, event and closed notifications call AddInteraction or
 * RemoveInteraction, which look up the popup by case id in PopupInteractionContainerViewsList and
 * create the shell, the case controller and the CaseView on first use. Initialize must run before
 * any event arrives, because it resolves the container manager and the list of control extensions.
 * Every read and write of the popup list locks the list's SyncRoot. The Opened and Closed handlers
 * keep at most one popup open and dim or undim the parent window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
	class PopupInteractionsController : IPopupInteractionsController, IBroadCastInteractionEventController
	{
		readonly IUnityContainer container;
		readonly ILogger log;
		readonly IRegionManager regionManager;
		readonly IViewManager viewManager;
		readonly IInteractionManager interactionManager;
		/// <summary>
		/// Set in Initialize; null until then.
		/// </summary>
		IManagerInteractionContainer managerInteractionContainer;
		/// <summary>
		/// Filled in Initialize from every registered extension; OnInteractionCreated and
		/// OnInteractionEvent ask each one whether a control may be created now.
		/// </summary>
		IList<IInteractionControlExtension> interactionControlExtensionList;

		public PopupInteractionsController(IUnityContainer container, ILogger log, IRegionManager regionManager, IViewManager viewManager, IInteractionManager interactionManager)
		{
			this.container = container;
			// The child logger prefixes this class's messages; debug output goes through it.
			this.log = log.CreateChildLogger("PopupInteractionsController");
			this.log.Debug("PopupInteractionsController()");
			this.regionManager = regionManager;
			this.viewManager = viewManager;
			this.interactionManager = interactionManager;
			this.PopupInteractionContainerViewsList = new ObservableCollection<IPopupInteractionContainerView>();
		}

		/// <summary>
		/// Call once after construction and before any interaction event. Subscribing to
		/// PropertyChanged lets the popups close when floating mode stops being possible.
		/// </summary>
		public void Initialize()
		{
			managerInteractionContainer = container.Resolve<IManagerInteractionContainer>();
			managerInteractionContainer.PropertyChanged += new PropertyChangedEventHandler(managerInteractionContainer_PropertyChanged);
			this.interactionControlExtensionList = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
		}

		#region /// IPopupInteractionsController ///

		/// <summary>
		/// Holds only popups whose case controller is already attached, because AddInteraction adds
		/// a view after it wires the controller.
		/// </summary>
		public IList<IPopupInteractionContainerView> PopupInteractionContainerViewsList { get; private set; }

		public event EventHandler<CaseViewEventArgs> CaseViewCreated;

		public event EventHandler<CaseViewEventArgs> CaseViewClosed;

		/// <summary>
		/// Linear search under the list lock. Returns the first popup whose model has a Case with
		/// an equal CaseId, or null when none matches, including for a null caseId unless a case id
		/// is itself null.
		/// </summary>
		public IPopupInteractionContainerView GetPopupInteractionContainerViewByCaseId(string caseId)
		{
			lock (((ICollection)PopupInteractionContainerViewsList).SyncRoot)
			{
				foreach (IPopupInteractionContainerView popupInteractionContainerView in PopupInteractionContainerViewsList)
				{
					// A popup whose Case is not set yet is skipped rather than dereferenced.
					if (popupInteractionContainerView.Model.Case != null && popupInteractionContainerView.Model.Case.CaseId == caseId)
					{
						return popupInteractionContainerView;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns false when no popup exists for the case; otherwise it anchors the popup below
		/// the target and toggles it.
		/// </summary>
		public bool ShowCaseView(string caseId, UIElement placementTarget)
		{
			IPopupInteractionContainerView popup = GetPopupInteractionContainerViewByCaseId(caseId);
            if (popup != null)
			{
                popup.PlacementTarget = placementTarget;
                popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                // Calling this twice with the same case opens and then closes the popup.
                popup.IsOpen = !popup.IsOpen;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unlike ShowCaseView, this only opens and never closes. The lookup goes through the
		/// controller resolved from the container.
		/// </summary>
		public bool SelectCaseView(string caseId, UIElement placementTarget)
		{
			IPopupInteractionsController popupInteractionsController = container.Resolve<IPopupInteractionsController>();
			IPopupInteractionContainerView popup = popupInteractionsController.GetPopupInteractionContainerViewByCaseId(caseId);
            if (popup != null)
			{
                popup.PlacementTarget = placementTarget;
                popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                popup.IsOpen = true;

				return true;
			}
			return false;
		}

		public void HideCaseViews()
		{
			CloseAllPopupInteraction();
		}

		/// <summary>
		/// False both when the case has no popup and when its popup is closed.
		/// </summary>
		public bool IsOpenedCaseView(string caseId)
		{
			IPopupInteractionContainerView popup = GetPopupInteractionContainerViewByCaseId(caseId);
			return (popup != null && popup.IsOpen);
		}

		/// <summary>
		/// True as soon as any tracked popup is open.
		/// </summary>
		public bool IsActiveCaseView()
		{
			lock (((ICollection)PopupInteractionContainerViewsList).SyncRoot)
			{
				foreach (IPopupInteractionContainerView popupInteractionContainerView in PopupInteractionContainerViewsList)
				{
					if (popupInteractionContainerView.IsOpen)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reports whether a popup is tracked for the case, whether or not it is open.
		/// </summary>
		public bool IsExist(string caseId)
		{
			IPopupInteractionsController popupInteractionsController = container.Resolve<IPopupInteractionsController>();
			IPopupInteractionContainerView popup = popupInteractionsController.GetPopupInteractionContainerViewByCaseId(caseId);
			if (popup != null)
			{
				return true;
			}
			return false;
		}

		#endregion


		/// <summary>
		/// Both raisers tag the args with the Popup container type so handlers can tell these from
		/// other containers.
		/// </summary>
		private void OnCaseViewCreated(string caseId)
		{
			if (this.CaseViewCreated != null)
				this.CaseViewCreated(this, new CaseViewEventArgs { CaseId = caseId, ContainerType = InteractionContainerType.Popup });
		}

		private void OnCaseViewClosed(string caseId)
		{
			if (this.CaseViewClosed != null)
				this.CaseViewClosed(this, new CaseViewEventArgs { CaseId = caseId, ContainerType = InteractionContainerType.Popup });
		}

		/// <summary>
		/// Creates the case popup on the first interaction of a case, then hands the interaction to
		/// that popup's case controller. Interactions without a case id are ignored.
		/// </summary>
		private void AddInteraction(IInteraction interaction, IInteraction childInteraction)
		{
			// Add the interaction to a CaseView
			log.DebugFormat("AddInteraction({0})", ((interaction != null) ? interaction.InteractionId : "?"), ((childInteraction != null) ? childInteraction.InteractionId : "?"));
			if (interaction == null)
				return;

			if (interaction.CaseId != null)
			{
				string caseId = interaction.CaseId;

				bool isNewView = false;

				IPopupInteractionContainerView popupView = GetPopupInteractionContainerViewByCaseId(caseId);
				if (popupView == null)
				{
					Dictionary<string, object> viewContext = new Dictionary<string, object>();
					viewContext["InteractionsWindowType"] = "Case";
					viewContext["MainInteractionType"] = interaction.Type;
					try
					{
						// Resolves the extension registered under the interaction type. If
						// resolution or the update throws, the error is logged and the view is
						// built with the two default context entries.
						IInteractionControlExtension interactionControlExtension = container.Resolve<IInteractionControlExtension>(interaction.Type);
						interactionControlExtension.UpdateCaseViewContextBeforeCreateCaseView(viewContext, interaction);
					}
					catch (Exception ex)
					{
						log.Error("UpdateCaseViewContextBeforeCreateCaseView " + interaction + " , Exception", ex);
					}

					// When an extension put quick-access data in the context, a copy of that
					// dictionary is stored as the case context in the container manager.
					if (viewContext.ContainsKey(QuickAccessConst.ContextQuickAccess))
					{
						managerInteractionContainer.SetCaseContext(caseId, new Dictionary<string, object>(viewContext[QuickAccessConst.ContextQuickAccess] as Dictionary<string, object>));
					}


					// For a case id "C1" the shell is named "Popup_C1". The same name becomes the
					// model Uid that OnCaseClosed uses to remove the shell.
					string viewName = "Popup_" + caseId;

					// Before the shell is created, the toolbar window is activated when it is
					// docked with auto-hide. It is brought to the front when the popup-topmost
					// option is set.
					var mainToolBarWindow = this.GetMainToolBarView() as System.Windows.Window;
					if (mainToolBarWindow != null)
					{
						IApplicationCore ac = container.Resolve<IApplicationCore>();
						if (ac.ToolbarIsAutoHide && ac.ToolbarIsDocked)
						{
							mainToolBarWindow.Activate();
						}
						if (WindowsOptions.Default.InteractionWindowPopupTopmost)
						{
							WindowHelper.BringToFront(mainToolBarWindow);
						}
					}

					// partie commune
					var view = viewManager.InstantiateShell("RootPopuInteractionRegion", "PopupInteractionContainerView", viewName, viewContext);
					// The Opened and Closed handlers are attached only when the shell really is a
					// popup container view. Otherwise the failure is logged and the interaction is
					// dropped.
					popupView = view.View as IPopupInteractionContainerView;
					if (popupView != null)
					{						
						isNewView = true;
						popupView.Model.Uid = viewName;
						popupView.Opened += popupView_Opened; 
						popupView.Closed += popupView_Closed;
					}
					else
					{
						log.ErrorFormat("Impossible to InstantiateShell for {0}", viewName);
					}
				}
				if (popupView != null)
				{
					// A null controller marks a popup that was just created. It gets a fresh
					// controller and a CaseView in its CasesRegion, and only then enters the
					// tracked list.
					if (popupView.Model.CaseController == null)
					{
						ICaseController caseController = container.Resolve<ICaseController>();
						caseController.Initialize();
						InstantiatedView instantiatedCaseView = viewManager.InstantiateDynamicViewInRegion(popupView, "CasesRegion", "CaseView", caseId,
							new Dictionary<string, object> 
							{ 
								{ "Case", interactionManager.GetCaseById(caseId) },
								{ "InteractionContainerType", InteractionContainerType.Popup },
                                { HelperToolbarFramework.ButtonStyleKey, ButtonStyle.Light.ToString() }
							}
						);
						popupView.Model.Case = interactionManager.GetCaseById(caseId);
						caseController.CaseView = instantiatedCaseView.View as ICaseView;
						popupView.Model.CaseController = caseController;

						lock (((ICollection)PopupInteractionContainerViewsList).SyncRoot)
						{
							PopupInteractionContainerViewsList.Add(popupView);
						}
					}

					// Runs for new and for existing popups, so each later interaction of the same
					// case lands in the same popup.
					popupView.Model.CaseController.AddInteraction(interaction, childInteraction);
				}

				// Listeners hear about the new view only after the popup is tracked and holds its
				// first interaction.
				if (isNewView)
					OnCaseViewCreated(caseId);
			}
		}

		/// <summary>
		/// Does nothing when the case has no popup or the popup has no controller. The popup stays
		/// in place even if this was its last interaction.
		/// </summary>
		private void RemoveInteraction(IInteraction interaction)
		{
			// Remove the interaction from a CaseView
			log.DebugFormat("RemoveInteraction({0})", ((interaction != null) ? interaction.InteractionId : "?"));
			if (interaction == null)
				return;

			if (interaction.CaseId != null)
			{
				IPopupInteractionContainerView popupView = GetPopupInteractionContainerViewByCaseId(interaction.CaseId);
				if (popupView != null)
				{
					ICaseController caseController = popupView.Model.CaseController;
					if (caseController != null)
					{
						caseController.RemoveInteraction(interaction, null);
					}
				}
			}
		}

		/// <summary>
		/// Searches the interaction ids of every tracked case controller.
		/// </summary>
		private bool HasInteraction(IInteraction interaction)
		{
			lock (((ICollection)PopupInteractionContainerViewsList).SyncRoot)
			{
				foreach (IPopupInteractionContainerView popupInteractionContainerView in PopupInteractionContainerViewsList)
				{
                    ICaseController caseController = popupInteractionContainerView.Model.CaseController;
					if (caseController != null)
					{
						foreach (string interactionId in caseController.InteractionIds)
						{
							if (interactionId == interaction.InteractionId)
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Fixed at Floating for this controller.
		/// </summary>
		public DisplayMode DisplayMode
		{
			get
			{
				return DisplayMode.Floating;
			}
		}

		/// <summary>
		/// Tears down the case's popup: it closes it, detaches the handlers, releases the
		/// controller, clears any dim it caused and untracks it. It then removes the region views
		/// and the shell and raises CaseViewClosed. Nothing happens when the case has no popup.
		/// </summary>
		public void OnCaseClosed(EventArgs<ICase> e)
		{
			log.DebugFormat("interactionManager_CaseClosed({0})", e.Value.CaseId);
			string caseId = e.Value.CaseId;
			IPopupInteractionContainerView popup = GetPopupInteractionContainerViewByCaseId(caseId);
			if (popup != null)
			{
				popup.IsOpen = false;

				lock (((ICollection)PopupInteractionContainerViewsList).SyncRoot)
				{
					popup.Opened -= popupView_Opened;
					popup.Closed -= popupView_Closed;
					popup.Model.CaseController.Release();
					// Called directly because the Closed handler has just been detached.
					CheckFreeDim(popup);
					PopupInteractionContainerViewsList.Remove(popup);
				}

				viewManager.RemoveAllViewsInRegion(popup, "CasesRegion");
				viewManager.RemoveShell(popup.Model.Uid);

				OnCaseViewClosed(caseId);
			}
		}

		void CloseIfEmpty(IInteractionsWindow interactionsWindow)
		{
		}

		/// <summary>
		/// Skips interactions already shown in some popup. Otherwise AddInteraction runs once for
		/// each extension whose CanCreateInteractionControlNow returns true.
		/// </summary>
		public void OnInteractionCreated(EventArgs<IInteraction> e)
		{
			log.DebugFormat("interactionManager_InteractionCreated({0})", e.Value.InteractionId);
			IInteraction interaction = e.Value;
			if (interaction != null)
			{
                if (!HasInteraction(interaction))
                {
                    foreach (IInteractionControlExtension interactionControlExtension in this.interactionControlExtensionList)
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
		/// Uses the same steps as OnInteractionCreated, so an interaction that could not be shown
		/// when it was created can still be added on a later event.
		/// </summary>
		public void OnInteractionEvent(EventArgs<IInteraction> e)
		{
			log.DebugFormat("interactionManager_InteractionEvent({0})", e.Value.InteractionId);
			IInteraction interaction = e.Value;
			if (interaction != null)
			{
				if (!HasInteraction(interaction))
				{
					foreach (IInteractionControlExtension interactionControlExtension in this.interactionControlExtensionList)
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
		/// Calls RemoveInteraction.
		/// </summary>
		public void OnInteractionClosed(EventArgs<IInteraction> e)
		{
			log.DebugFormat("interactionManager_InteractionClosed({0})", e.Value.InteractionId);
			RemoveInteraction(e.Value);
		}

		/// <summary>
		/// The popup that last dimmed its parent window. CheckFreeDim undims only for this popup,
		/// so closing some other popup leaves the dim in place.
		/// </summary>
		IPopupInteractionContainerView lastPopupToDim = null;

		#region UI Interaction
		/// <summary>
		/// Opening a popup closes every other open popup, so at most one is open at a time.
		/// </summary>
		private void popupView_Opened(object sender, EventArgs e)
		{
			// Pas d'ouverture d'un même popup plusieurs fois. 
			lock (((ICollection)PopupInteractionContainerViewsList).SyncRoot)
			{
				foreach (IPopupInteractionContainerView popupView in PopupInteractionContainerViewsList)
				{
					if (popupView != sender && popupView.IsOpen)
					{
						// pas à TRUE
						popupView.IsOpen = false;
					}
				}
			}

			// Activer l'animation du dimBehavior uniquement, si ce n'est pas déjà fait et si la Toolbar n'est pas visible (Masquée dans l'etat initial).
			var popup = sender as IPopupInteractionContainerView;
			if (popup != null)
			{
				// The dim is applied only when the parent window implements IDim and reports
				// visible content. The sender is then remembered as the one owning the dim.
				IDim window = popup.ParentWindow as IDim;
                
				if (window != null && window.IsVisibleContent())
				{
					lastPopupToDim = sender as IPopupInteractionContainerView;
					window.Dim(true);
				}
			}
		}

		/// <summary>
		/// Closing a popup clears the dim only if that popup set it.
		/// </summary>
		private void popupView_Closed(object sender, EventArgs e)
		{
			CheckFreeDim(sender as IPopupInteractionContainerView);
		}

		private void CheckFreeDim(IPopupInteractionContainerView popupInteractionContainerView)
		{
			// Stopper l'animation du dim
			if (popupInteractionContainerView != null)
			{
				IDim window = popupInteractionContainerView.ParentWindow as IDim;

				// The dim stays on while the window shows the main toolbar interaction container
				// view.
				if (window != null && lastPopupToDim == popupInteractionContainerView && window.VisibleViewName() != "MainToolbarInteractionContainerView")
				{
					window.Dim(false);
				}
			}
		}

		#endregion

		/// <summary>
		/// Closes every open popup and clears the Tag on all tracked popups, open or not. The
		/// popups stay tracked and can be reopened.
		/// </summary>
		private void CloseAllPopupInteraction()
		{
			lock (((ICollection)PopupInteractionContainerViewsList).SyncRoot)
			{
				foreach (IPopupInteractionContainerView popupView in PopupInteractionContainerViewsList)
				{
					popupView.Tag = null;
					if (popupView.IsOpen)
					{
						popupView.IsOpen = false;
					}
				}
			}
		}

		// Fermeture du MainPopup si l'InteractionManager explique qu'IsItPossibleToUseFloatingMode passe à FALSE
		private void managerInteractionContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change to false closes the popups. A change back to true opens nothing.
			if ("IsItPossibleToUseFloatingMode" == e.PropertyName)
			{
				if (!managerInteractionContainer.IsItPossibleToUseFloatingMode)
				{
					CloseAllPopupInteraction();
				}
			}
		}

		/// <summary>
		/// True when the main toolbar's interaction container view is visible and its CasesRegion
		/// holds at least one active view. False when no toolbar window exists.
		/// </summary>
		public bool IsDisPlayedCaseViewMainToolBar()
		{
			var mainToolbarInteractionContainerViewAsFrameworkElement = this.GetMainToolbarInteractionContainerView() as FrameworkElement;
			if (mainToolbarInteractionContainerViewAsFrameworkElement != null && mainToolbarInteractionContainerViewAsFrameworkElement.IsVisible)
			{
				var activeViewsInRegion = viewManager.GetActiveViewsInRegion(mainToolbarInteractionContainerViewAsFrameworkElement, "CasesRegion");
				if (activeViewsInRegion != null && activeViewsInRegion.Count() > 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the first registered shell that implements IToolbarWindow, or null.
		/// </summary>
		IToolbarWindow GetMainToolBarView()
		{
			object[] allShellViews = viewManager.GetAllShellViews("IToolbarWindow");
			if (allShellViews != null)
			{
				// Each element of the returned array is read as a name and view pair.
				foreach (KeyValuePair<string, IView> view in allShellViews)
				{
					var mainToolBarWindow = view.Value as IToolbarWindow;
					if (mainToolBarWindow != null)
					{
						return mainToolBarWindow;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Null when there is no toolbar window. Otherwise it is the view manager's result for that
		/// view name in the toolbar's worksheet region.
		/// </summary>
		object GetMainToolbarInteractionContainerView()
		{
			var mainToolbarWindow = this.GetMainToolBarView();
			if (mainToolbarWindow != null)
			{
				object mainToolbarInteractionContainerView = viewManager.GetViewInRegion(mainToolbarWindow, "ToolbarWorksheetRegion", "MainToolbarInteractionContainerView");
				return mainToolbarInteractionContainerView;
			}
			return null;
		}
	}
}

/*
 * Keeps one case view per case id in the main toolbar's interaction container and pairs each view
 * with a case controller that holds that case's interactions. Interaction-manager callbacks
 * (OnInteractionCreated, OnInteractionEvent, OnInteractionClosed, OnCaseClosed) add interactions
 * to those controllers, creating the case view in the cases region on a case's first interaction
 * and tearing it down when the case closes. CaseViewsList and CaseControllersList are shared state
 * and are changed together under the SyncRoot of CaseViewsList. The show and hide methods never
 * change views directly. They publish GenericEvent actions aimed at the container view in the
 * toolbar worksheet context, and RestoreStaticContent switches the panel back to the last static
 * content. Initialize must run before interaction events arrive, because it fills the extension
 * list those handlers loop over.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
	#region Using directives

	using Microsoft.Practices.Composite.Events;
	using Microsoft.Practices.Composite.Regions;
	using Microsoft.Practices.Unity;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;

	using Torravan.Desktop.Infrastructure;
	using Torravan.Desktop.Infrastructure.ViewManager;
	using Torravan.Desktop.Modules.Core;
	using Torravan.Desktop.Modules.Core.Model.Interactions;
	using Torravan.Desktop.Modules.Windows.Event;
	using Torravan.Desktop.Modules.Windows.Interactions;
	using Torravan.Desktop.Modules.Windows.Views;
	using Torravan.Desktop.Modules.Windows.Views.Interactions;
	using Torravan.Desktop.Modules.Windows.Views.Interactions.InteractionToolbar;
	using Torravan.Desktop.Modules.Windows.Views.Toolbar;
	using Torravan.Desktop.WPFCommon;
	using Torravan.Desktop.WPFCommon.Controls;
	using Torravan.Platform.Commons.Collections;
	using Torravan.Platform.Commons.Logging;

    using ILogger = Torravan.Platform.Commons.Logging.ILogger;
	using Windows = System.Windows;
	#endregion


	internal class MainToolbarInteractionsController : IMainToolbarInteractionsController, IBroadCastInteractionEventController
	{     
        #region Private variables
        /// <summary>
        /// Used to resolve the event aggregator, controllers, extensions and other services on each
        /// call, not only at construction.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IRegionManager regionManager;
        private readonly IViewManager viewManager;
        private readonly IInteractionManager interactionManager;
        /// <summary>
        /// Filled only by Initialize; it stays null until then, so OnInteractionCreated and
        /// OnInteractionEvent depend on Initialize having run first.
        /// </summary>
        private IList<IInteractionControlExtension> interactionControlExtensionList;
        #endregion

        public MainToolbarInteractionsController(IUnityContainer container, ILogger log, IRegionManager regionManager, IViewManager viewManager, IInteractionManager interactionManager)
        {
            this.container = container;
            // The child logger is stored in place of the injected one, so every later message from
            // this class goes through it.
            this.log = log.CreateChildLogger("MainToolbarInteractionsController");
            this.log.Debug("MainToolbarInteractionsController()");
		
            this.regionManager = regionManager;
            this.viewManager = viewManager;
            this.interactionManager = interactionManager;
            
            // Created empty here and added to only by AddInteraction; its SyncRoot is the lock
            // shared by every read and write of both case collections.
            CaseViewsList = new ObservableCollection<ICaseView>();
            CaseControllersList = new Dictionary<ICaseView, ICaseController>();
        }

        public void Initialize()
		{
            // Takes a snapshot of all registered extensions. Extensions registered after this call
            // are not seen by the interaction handlers.
            interactionControlExtensionList = new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
        }


        /// <summary>
        /// Toggles a case: it shows the case panel when the case view is not open or the toolbar is
        /// dimmed, and otherwise restores the static content undimmed with the popup hidden. It
        /// returns false only when no case view exists for caseId; both branches return true.
        /// </summary>
        public bool ShowHideCaseView(string caseId)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("ShowHideCaseView ? {0}", caseId);
            }
            ICaseView _CaseView = GetCaseViewByCaseId(caseId);
            if (_CaseView != null)
            {
                // A case view that is not yet in a window gives a null window, and then the
                // restore and activate steps are skipped.
                Windows.Window caseWindow = Windows.Window.GetWindow(_CaseView as Windows.FrameworkElement);
                if (caseWindow != null)
                {
                    if (caseWindow.WindowState == Windows.WindowState.Minimized)
                    {
                        WindowHelper.RestoreWindow(caseWindow);
                    }
                    caseWindow.Activate();
                }

                // Check if the toolbar is dimmed
                bool toolbarIsDimmed = false;
                // The toolbar window is read as an IDim. With no toolbar window the toolbar counts
                // as not dimmed.
                IDim _Dim = GetMainToolBarView();
                if (_Dim != null)
                {
                    toolbarIsDimmed = _Dim.IsDimmed();
                }

                // An open case under a dimmed toolbar is shown again rather than hidden, so
                // clicking a dimmed case brings it back to the front instead of closing the panel.
                if (!IsOpenedCaseView(caseId) || (toolbarIsDimmed && IsOpenedCaseView(caseId)))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("ShowHideCaseView ShowCaseView {0}", caseId);
                    }
                    // A single event carries two actions in order: first make the right panel
                    // visible, then activate the interaction container panel. The case id under
                    // the cases-region key tells the receiver which case view to bring forward.
                    container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>().Publish(
                               new GenericEvent
                               {
                                   Target = ToolbarViewTarget.ContainerView,
                                   Context = ToolbarViewContext.ToolbarWorksheet,
                                   Action = new[] { 
                                            new GenericAction 
                                            { 
                                                Action = ToolbarViewAction.ShowHidePanelRight, 
                                                Parameters = new []{Windows.Visibility.Visible, ToolbarWorksheetView.MainToolbarInteractionContainerView}},  
                                            new GenericAction 
                                            { 
                                                Action = ToolbarViewAction.ActivedThisPanel, 
                                                Parameters = new []{ToolbarWorksheetView.MainToolbarInteractionContainerView},
                                                ExtendedInformation = new System.Collections.Generic.Dictionary <string, object>
                                                    {
                                                        {QuickAccessConst.CasesRegion, caseId}
                                                    }
                                            } 
                                        } 
                               });
                    return true;
                }
                else
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("ShowHideCaseView HideCaseView {0}", caseId);
                    }                    
                    RestoreStaticContent(new ActivateThisPanelAction {Dim = false, HidePopup = true});
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike ShowHideCaseView, this always shows and never toggles. It returns true when a
        /// case view exists for caseId, even if no window could be found to activate.
        /// </summary>
        public bool ShowCaseView(string caseId)
        {
            ICaseView _CaseView = GetCaseViewByCaseId(caseId);
            if (_CaseView != null)
            {
               Windows.Window caseWindow = Windows.Window.GetWindow(_CaseView as Windows.FrameworkElement);
                // If the case view is not hosted in a window, the main toolbar window is activated
                // instead.
                if (caseWindow == null)
                {
                    caseWindow = GetMainToolBarView() as Windows.Window;
                }

                if (caseWindow != null)
                {
                    if (caseWindow.WindowState == Windows.WindowState.Minimized)
                    {
                        WindowHelper.RestoreWindow(caseWindow);
                        caseWindow.Activate();
                    }
                    var _ApplicationCore = container.Resolve<IApplicationCore>();
					// An auto-hidden, docked toolbar is activated even when it is not minimized,
					// so it slides into view.
					if (_ApplicationCore.ToolbarIsAutoHide && _ApplicationCore.ToolbarIsDocked)
					{
						caseWindow.Activate();
					}
                    if (WindowsOptions.Default.InteractionWindowPopupTopmost)
                    {
                        WindowHelper.BringToFront(caseWindow);
                    }
                }
                
                IList<GenericAction> actionList = new List<GenericAction>();
                // The dim action carries a fixed string as its first parameter, unlike
                // RestoreStaticContent, which passes the last static content there. The
                // ActivateThisPanelAction asks for no dimming and a hidden popup.
                actionList.Add(new GenericAction { Action = ToolbarViewAction.ActionDim, Parameters = new object[] { "Bidon", new ActivateThisPanelAction { Dim = false, HidePopup = true } } });
                // This undim event is published separately and before the show event, so the
                // receiver clears the dim state before the case panel is activated.
                container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>().Publish(
						new GenericEvent
						{
							Target = ToolbarViewTarget.ContainerView,
							Context = ToolbarViewContext.ToolbarWorksheet,
                            Action = actionList.ToArray()
						});

                container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>().Publish(
                               new GenericEvent
                               {
                                   Target = ToolbarViewTarget.ContainerView,
                                   Context = ToolbarViewContext.ToolbarWorksheet,
                                   Action = new[] {
                                            new GenericAction
                                            {
                                                Action = ToolbarViewAction.ShowHidePanelRight,
                                                Parameters = new[]{Windows.Visibility.Visible, ToolbarWorksheetView.MainToolbarInteractionContainerView}},
                                            new GenericAction
                                            {
                                                Action = ToolbarViewAction.ActivedThisPanel,
                                                Parameters = new[]{ToolbarWorksheetView.MainToolbarInteractionContainerView},                                                
                                                ExtendedInformation = new Dictionary <string, object>{
                                                {QuickAccessConst.CasesRegion, caseId}}
                                            }
                                        }
                               });
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only acts when the case is currently open. It goes back to the static content but keeps
        /// it dimmed and leaves the popup shown, which differs from the hide branch of
        /// ShowHideCaseView.
        /// </summary>
        public void HideCaseView(string caseId)
        {
            if (IsOpenedCaseView(caseId))
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("HideCaseView {0}", caseId);
                }
                //dim
                RestoreStaticContent(new ActivateThisPanelAction { Dim = true, HidePopup = false });
            }
        }

        /// <summary>
        /// Collapses and deactivates the interaction panel when any case view is active. Unlike
        /// HideCaseView, it does not consult the last static content.
        /// </summary>
        public void HideCaseViews()
        {
            if (IsActiveCaseView())
            {
                container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>().Publish(
                               new GenericEvent
                               {
                                   Target = ToolbarViewTarget.ContainerView,
                                   Context = ToolbarViewContext.ToolbarWorksheet,
                                   Action = new[] { 
                                            new GenericAction 
                                            { 
                                                Action = ToolbarViewAction.ShowHidePanelRight, 
                                                Parameters = new []{Windows.Visibility.Collapsed, ToolbarWorksheetView.MainToolbarInteractionContainerView}},  
                                            new GenericAction 
                                            { 
                                                Action = ToolbarViewAction.DeactiveThisPanel, 
                                                Parameters = new []{ToolbarWorksheetView.MainToolbarInteractionContainerView}
                                            } 
                                        }
                               });
            }
        }
        #region ICaseViewListController Members
        /// <summary>
        /// Read publicly, but the reference is only set in the constructor. Entries are added in
        /// AddInteraction and removed in OnCaseClosed.
        /// </summary>
        public IList<ICaseView> CaseViewsList { get; private set; }
        #endregion

        #region CaseViewCreated
        /// <summary>
        /// Raised by AddInteraction after the first interaction of a new case has been handed to
        /// its controller.
        /// </summary>
        public event EventHandler<CaseViewEventArgs> CaseViewCreated;
        #endregion

        #region CaseViewClosed
        /// <summary>
        /// Raised at the end of OnCaseClosed, after the view has left both collections and the
        /// region.
        /// </summary>
        public event EventHandler<CaseViewEventArgs> CaseViewClosed;
        #endregion

        #region Display interactions          
        #region IsOpenedCaseView
        /// <summary>
        /// A case counts as open only if the container view is visible and the case's view is among
        /// the active views of the cases region. An unknown case id or a hidden container gives
        /// false.
        /// </summary>
        public bool IsOpenedCaseView(string caseId)
        {
            // Assumes the toolbar window and its container view exist; the result of the as-cast
            // is dereferenced without a check.
            Windows.FrameworkElement _MainContainerView = GetMainToolbarInteractionContainerView() as Windows.FrameworkElement;
            if (_MainContainerView.IsVisible)
            {
                IViewsCollection list = viewManager.GetActiveViewsInRegion(_MainContainerView, QuickAccessConst.CasesRegion);
                if (list != null)
                {
                    ICaseView _CaseView = GetCaseViewByCaseId(caseId);
                    if (_CaseView != null)
                    {
                        return list.Contains(_CaseView);
                    }
                }
            }
            return false;
        }
        #endregion

        #region IsActiveCaseView
        /// <summary>
        /// True when the container view is visible and the cases region has at least one active
        /// view, whatever case it belongs to.
        /// </summary>
        public bool IsActiveCaseView()
        {
            Windows.FrameworkElement _MainContainerView = GetMainToolbarInteractionContainerView() as Windows.FrameworkElement;
            if (_MainContainerView.IsVisible)
            {
                IViewsCollection list = viewManager.GetActiveViewsInRegion(_MainContainerView, QuickAccessConst.CasesRegion);
                if (list != null && list.Count() > 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion IsActiveCaseView

        #region IsExist
        /// <summary>
        /// Checks only that a case view is registered for caseId, not whether it is shown or
        /// active.
        /// </summary>
        public bool IsExist(string caseId)
        {
            ICaseView _CaseView = GetCaseViewByCaseId(caseId);
            if (_CaseView != null)
            {
                return true;
            }
            return false;
        }
        #endregion
        #endregion Display interactions
        #region Private methods
        /// <summary>
        /// Asks the toolbar worksheet for its last static content. If there is none, the
        /// interaction panel is collapsed and deactivated. Otherwise a dim event for that content
        /// is published first, then a second event reactivates the content with the given dim and
        /// popup settings.
        /// </summary>
        private void RestoreStaticContent (ActivateThisPanelAction activateThisPanelAction)
        {
            IList<GenericAction> actionList = new List<GenericAction>();
            String _bidon = "";
            // With no toolbar window, _bidon stays empty and the panel is simply closed.
            IToolbarWorksheet _IToolbarWorksheet = GetMainToolBarView();
			if (_IToolbarWorksheet != null)
			{
				_bidon = _IToolbarWorksheet.GetLastStaticContent();
			}
            // Null and empty are treated alike, both meaning there is no static content to return
            // to.
            if (String.IsNullOrEmpty(_bidon))
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("RestoreStaticContent Nothing");
                }
                //Close
                actionList.Add(new GenericAction{ Action = ToolbarViewAction.ShowHidePanelRight, Parameters = new []{Windows.Visibility.Collapsed, ToolbarWorksheetView.MainToolbarInteractionContainerView}});
                actionList.Add(new GenericAction{ Action = ToolbarViewAction.DeactiveThisPanel, Parameters = new []{ToolbarWorksheetView.MainToolbarInteractionContainerView}});
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("RestoreStaticContent {0}", activateThisPanelAction);
                }

                // Manage Dimension
                IList<GenericAction> actionList2 = new List<GenericAction>();
                actionList2.Add(new GenericAction{ Action = ToolbarViewAction.ActionDim, Parameters = new object[]{_bidon, activateThisPanelAction}});
                // Published on its own, before the final event below, so the dim state is applied
                // before the static panel is reactivated.
                container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>().Publish(
                        new GenericEvent
                        {
                            Target = ToolbarViewTarget.ContainerView,
                            Context = ToolbarViewContext.ToolbarWorksheet,
                            Action = actionList2.ToArray()
                        });

                //Restore Static Content
                actionList.Add(new GenericAction { Action = ToolbarViewAction.ActivedThisPanel, Parameters = new object[]{ _bidon, activateThisPanelAction}});
            }
            // The closing path and the restore path both end here, each with the actions it added
            // to actionList.
            container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>().Publish(
                               new GenericEvent
                               {
                                   Target = ToolbarViewTarget.ContainerView,
                                   Context = ToolbarViewContext.ToolbarWorksheet,
                                   Action = actionList.ToArray()
                               });
        }

       

        /// <summary>
        /// Both events report the main toolbar as the container type, so subscribers can tell these
        /// views from ones hosted elsewhere.
        /// </summary>
        private void OnCaseViewCreated(string caseId)
        {
            if (CaseViewCreated != null)
            {
                CaseViewCreated(this,
                    new CaseViewEventArgs
                        {
                            CaseId = caseId,
                            ContainerType = InteractionContainerType.MainToolBar
                        });
            }
        }

        private void OnCaseViewClosed(string caseId)
        {
            if (CaseViewClosed != null)
            {
                CaseViewClosed(this,
                    new CaseViewEventArgs
                        {
                            CaseId = caseId,
                            ContainerType = InteractionContainerType.MainToolBar
                        });
            }
        }

        /// <summary>
        /// Linear search under the shared lock that returns the first view whose model case has a
        /// matching id, compared as an ordinal string. Views whose model has no case are skipped.
        /// Returns null when nothing matches.
        /// </summary>
        private ICaseView GetCaseViewByCaseId(string caseId)
        {
            lock (((System.Collections.ICollection)CaseViewsList).SyncRoot)
            {
                foreach (ICaseView caseView in CaseViewsList)
                {
                    if (caseView.Model.Case != null && caseView.Model.Case.CaseId == caseId)
                    {
                        return caseView;
                    }
                }
            }
            return null;
        }
        #endregion

        #region IInteractionControllerExtension Members
        /// <summary>
        /// A public field kept in step with CaseViewsList: every view added to the list gets an
        /// entry here inside the same lock, and OnCaseClosed removes both together. The indexer
        /// lookups elsewhere depend on this pairing.
        /// </summary>
        public IDictionary<ICaseView, ICaseController> CaseControllersList;
        /// <summary>
        /// On a case's first interaction it builds the context, creates a controller and a view in
        /// the cases region, and registers both. It then hands the interaction to that case's
        /// controller. Interactions that are null or have no case id are ignored.
        /// </summary>
        private void AddInteraction(IInteraction interaction, IInteraction childInteraction)
        {
            // Only the first argument appears in the message; the child id is passed but not
            // formatted.
            log.DebugFormat("AddInteraction({0})", interaction != null ? interaction.InteractionId : "?", childInteraction != null ? childInteraction.InteractionId : "?");
            if (interaction == null)
            {
                return;
            }

            if (interaction.CaseId != null)
            {
                string _caseId = interaction.CaseId;
                bool _CaseViewCreated = false;
                ICaseView _caseView = GetCaseViewByCaseId(_caseId);
                // If the case view doesn't exist, I create it...                
                if (_caseView == null)
                {
                    //QuickAccess
                    Dictionary<string, object> _context = new Dictionary<string, object>();
                    _context[QuickAccessConst.InteractionsWindowType] = InteractionsWindowType.Case;

                    _context[QuickAccessConst.MainInteractionType] = interaction.Type;                    
                    try
                    {
                        // Add specific context for the interaction type
                        container.Resolve<IInteractionControlExtension>(interaction.Type).UpdateCaseViewContextBeforeCreateCaseView(_context, interaction);
                    }
                    catch (Exception e)
                    {
                        log.Error("UpdateCaseViewContextBeforeCreateCaseView " + interaction + " , Exception", e);
                    }

                    // QuickAccessConst
                    if (_context.ContainsKey(QuickAccessConst.ContextQuickAccess))
                    {
						// The quick-access sub-dictionary is copied before it is stored as the
						// case context, so later changes to _context do not reach it.
						container.Resolve<IManagerInteractionContainer>().SetCaseContext(_caseId, new Dictionary<string, object>(_context[QuickAccessConst.ContextQuickAccess] as Dictionary<string, object>));						
                    }
                }
                
                if (_caseView == null)
                {
                    //create a new Case List Element for my new case
                    ICaseController controller = container.Resolve<ICaseController>();
                    // The controller is initialized before a view is attached, because its
                    // CaseView is assigned only after the view is instantiated below.
                    controller.Initialize();
                    
                    Windows.Window _window = GetMainToolBarView() as Windows.Window;
                    if (_window != null)
                    {
                        var _ApplicationCore = container.Resolve<IApplicationCore>();
						if (_ApplicationCore.ToolbarIsAutoHide && _ApplicationCore.ToolbarIsDocked)
						{
							_window.Activate();
						}
                        if (WindowsOptions.Default.InteractionWindowPopupTopmost)
                        {
                            WindowHelper.BringToFront(_window);
                        }
                    }

                    // The case id doubles as the view name in the cases region; OnCaseClosed
                    // removes the view by that same name. The parameters give the view its case,
                    // container type, a dark button style and an "Unactivate" flag.
                    InstantiatedView instantiatedView =
                        this.viewManager.InstantiateDynamicViewInRegion(
                            this.GetMainToolbarInteractionContainerView(),
							QuickAccessConst.CasesRegion,"CaseView",
							_caseId,
                            new Dictionary<string, object>()
                            {
                                	{ "Case",  this.interactionManager.GetCaseById(_caseId)},
                                	{ QuickAccessConst.InteractionContainerType,  InteractionContainerType.MainToolBar },
                                	{ HelperToolbarFramework.ButtonStyleKey,  ButtonStyle.Dark.ToString() },
									{ "Unactivate","true"}
                            });

                    controller.CaseView = instantiatedView.View as ICaseView;

                    _caseView = controller.CaseView;

                    // If the instantiated view does not implement ICaseView, nothing is
                    // registered, the interaction is not forwarded, and no created event is
                    // raised.
                    if (_caseView != null)
                    {	
                        _CaseViewCreated = true;
                        lock (((System.Collections.ICollection)CaseViewsList).SyncRoot)
                        {
                            CaseViewsList.Add(controller.CaseView);
                            CaseControllersList[controller.CaseView] = controller;
                        }
                    }

                }

                if (_caseView != null)
                {
                    // Works for both a newly created view and one that already existed, because
                    // every registered view has a controller under the same key.
                    CaseControllersList[_caseView].AddInteraction(interaction, childInteraction);
                }

                // The created event comes after the interaction has been added, so subscribers see
                // a case view that already holds it.
                if (_CaseViewCreated)
                {
                    OnCaseViewCreated(_caseId);
                }

            }
        }

        /// <summary>
        /// Forwards the removal to the controller of the interaction's case. The case view stays
        /// registered even with no interactions left; only OnCaseClosed removes it.
        /// </summary>
        private void RemoveInteraction(IInteraction interaction)
        {
            log.DebugFormat("RemoveInteraction({0})", interaction != null ? interaction.InteractionId : "?");
            if (interaction == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(interaction.CaseId))
            {
                ICaseView _caseView = GetCaseViewByCaseId(interaction.CaseId);

                if (_caseView != null)
                {
                    lock (((System.Collections.ICollection)CaseViewsList).SyncRoot)
                    {
                        // Unlike AddInteraction, the controller call here runs while the shared
                        // lock is held.
                        CaseControllersList[_caseView].RemoveInteraction(interaction, null);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the interaction ids of every case controller under the shared lock, so an
        /// interaction already held by any case is not added again.
        /// </summary>
        private bool HasInteraction(IInteraction interaction)
        {
	        lock (((System.Collections.ICollection)CaseViewsList).SyncRoot)
            {
                foreach (ICaseView _caseView in CaseViewsList)
                {
                    ICaseController _caseController = CaseControllersList[_caseView];
                    if (_caseController != null)
                    {
                        foreach (string id in _caseController.InteractionIds)
                        {
                            if (id == interaction.InteractionId)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            
            return false;
        }

        #region IInteractionEventContainerController Members

        public Torravan.Desktop.Modules.Windows.Views.Interactions.DisplayMode DisplayMode
        {
            // The controller always reports pinned display mode.
            get { return DisplayMode.Pinned; }
        }
        
        /// <summary>
        /// Removes the case's view from both collections and releases its controller under the
        /// lock. It then removes the view from the cases region by case id, publishes a deactivate
        /// action carrying that id, and raises CaseViewClosed. Nothing happens if no view exists
        /// for the case.
        /// </summary>
        public void OnCaseClosed(EventArgs<ICase> e)
        {
            log.DebugFormat("interactionManager_CaseClosed({0})", e.Value.CaseId);
            string _caseId = e.Value.CaseId;
            ICaseView _caseView = GetCaseViewByCaseId(_caseId);
            if (_caseView != null)
            {
                lock (((System.Collections.ICollection)CaseViewsList).SyncRoot)
                {
                    CaseViewsList.Remove(_caseView);
                    CaseControllersList[_caseView].Release();
                    CaseControllersList.Remove(_caseView);
                }
                viewManager.RemoveViewInRegion(GetMainToolbarInteractionContainerView(), QuickAccessConst.CasesRegion, _caseId);
                
                container.Resolve<IEventAggregator>().GetEvent<Torravan.Desktop.Modules.Windows.Event.GenericViewEvent>().Publish(
                           new GenericEvent
                           {
                               Target = ToolbarViewTarget.ContainerView,
                               Context = ToolbarViewContext.ToolbarWorksheet,
                               Action = new[] { 
                                    new GenericAction { Action = ToolbarViewAction.DeactiveThisPanel, 
                                        Parameters = new []{ToolbarWorksheetView.MainToolbarInteractionContainerView},
                                        ExtendedInformation = new Dictionary <string, object>
                                        {
                                            {QuickAccessConst.CasesRegion, _caseId}
                                        }}
                                }
                           });
                
                OnCaseViewClosed(_caseId);
            }
        }

        private void CloseIfEmpty(IInteractionsWindow interactionsWindow)
        {
        
        }

        
        /// <summary>
        /// Adds a newly created interaction unless some case controller already holds it. The
        /// HasInteraction check runs once, before the loop, and each extension that answers true to
        /// CanCreateInteractionControlNow triggers its own AddInteraction call.
        /// </summary>
        public void OnInteractionCreated(EventArgs<IInteraction> e)
        {
            log.DebugFormat("interactionManager_InteractionCreated({0})", e.Value.InteractionId);
            if (e.Value != null)
            {
                IInteraction _interaction = e.Value;
                if (_interaction != null && !HasInteraction(_interaction))
                {
                    foreach (IInteractionControlExtension _extension in interactionControlExtensionList)
                    {
                        if (_extension.CanCreateInteractionControlNow(_interaction))
                        {
                            AddInteraction(_interaction, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handled the same way as a created interaction, so an interaction first seen through a
        /// later event still gets a case view once an extension accepts it.
        /// </summary>
        public void OnInteractionEvent(EventArgs<IInteraction> e)
        {
            log.DebugFormat("interactionManager_InteractionEvent({0})", e.Value.InteractionId);
            if (e.Value != null)
            {
                IInteraction _interaction = e.Value;
                if (_interaction != null && !HasInteraction(_interaction))
                {
                    foreach (IInteractionControlExtension _extension in interactionControlExtensionList)
                    {
                        if (_extension.CanCreateInteractionControlNow(_interaction))
                        {
                            AddInteraction(_interaction, null);
                        }
                    }
                }
            }
        }

        public void OnInteractionClosed(EventArgs<IInteraction> e)
        {
            log.DebugFormat("interactionManager_InteractionClosed({0})", e.Value.InteractionId);
            // Clears the interaction's contextual options before the removal is forwarded to its
            // case controller.
            WindowsOptions.RemoveContextualInstance(e.Value);
            RemoveInteraction(e.Value);
        }
        #endregion

        #endregion

        #region display Toolbar Views

        /// <summary>
        /// Each element returned for the IToolbarWindow shell name is treated as a name and view
        /// pair. The first view that implements IToolbarWindow is returned, or null when there is
        /// none.
        /// </summary>
        private IToolbarWindow GetMainToolBarView ()
        {
            object[] toolbarViews = viewManager.GetAllShellViews (typeof(Torravan.Desktop.Modules.Windows.Views.Toolbar.IToolbarWindow).Name);
            if (toolbarViews != null)
            {
                foreach (KeyValuePair<string, IView> value in toolbarViews)
                {
                    IToolbarWindow _IToolbarWindow = value.Value as IToolbarWindow;
                    if (_IToolbarWindow != null)
                    {
                        return _IToolbarWindow;
                    }
                }
            }
            return null;
        }

        private object GetMainToolbarInteractionContainerView()
        {

            IToolbarWindow _IToolbarWindow = GetMainToolBarView();


            // Looks up the interaction container in the toolbar worksheet region by the enum
            // member's name. Callers cast the result to the type they need.
            return viewManager.GetViewInRegion(_IToolbarWindow,RegionNames.ToolbarWorksheetRegion,ToolbarWorksheetView.MainToolbarInteractionContainerView.ToString());
            


        }

        #endregion
    }
}

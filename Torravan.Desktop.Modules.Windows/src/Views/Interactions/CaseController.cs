/*
 * Tracks the interactions shown in one case view and routes each one to a bundle controller.
 * Bundle controllers are kept in the case view model's map, keyed by bundle id. The first
 * interaction of a bundle creates its controller and a view in "ConsultationBundlesRegion". The
 * view is a MainBundleView when the bundle is the case's main bundle, otherwise a plain
 * BundleView. Removing the last interaction of a bundle releases its controller, removes its view
 * and drops it from the map. CaseView must be set before interactions are added, and Initialize
 * and Release are guarded by IsInitialized, so repeated calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions
{
    internal class CaseController : ICaseController
    {
        readonly Microsoft.Practices.Unity.IUnityContainer container;
        readonly ILogger log;
        readonly IViewManager viewManager;
        readonly IInteractionManager interactionManager;

        public CaseController(IUnityContainer container, ILogger log, IViewManager viewManager, IInteractionManager interactionManager)
        {
            this.container = container;
            // All messages from this class go through a child logger named after it.
            this.log = log.CreateChildLogger("CaseController");
            this.log.Debug("CaseController()");
            this.viewManager = viewManager;
            this.interactionManager = interactionManager;

            IsInitialized = false;
            // A plain list, so adding the same interaction twice records its id twice.
            InteractionIds = new List<string>();
        }

        #region IController Members
        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            // Guarded so a second Initialize does not subscribe the handlers twice.
            if (!IsInitialized)
            {
                this.interactionManager.BundleCreated += interactionManager_BundleCreated;
                this.interactionManager.BundleClosed += interactionManager_BundleClosed;
                IsInitialized = true;
            }
        }

        public void Release()
        {
            if (IsInitialized)
            {
                this.interactionManager.BundleCreated -= interactionManager_BundleCreated;
                this.interactionManager.BundleClosed -= interactionManager_BundleClosed;

                // Only this controller's id list and case view are cleared; the bundle controllers
                // stored in the case view model's map are left as they are.
                InteractionIds.Clear();

                IsInitialized = false;
                CaseView = null;
            }
        }

        #endregion
        #region ICaseController Members

        public Windows.Interactions.ICaseView CaseView
        { get; set; }

        public IList<string> InteractionIds
        {
            get;
            private set;
        }

        public void AddInteraction(IInteraction interaction, IInteraction childInteraction)
        {
            try
            {
                // Built before the null check so the message can show "null" for a missing
                // interaction.
                string logMessage = string.Format(CultureInfo.InvariantCulture, "AddInteraction({0}, {1})",
                                                          (interaction != null) ? interaction.InteractionId : "null",
                                                          (childInteraction != null) ? childInteraction.InteractionId : "null");
                if (interaction == null)
                {
                    // A null interaction is ignored without logging.
                    return;
                }
                if (this.log.IsDebugEnabled)
                {
                    this.log.Debug(logMessage);
                }

                // Without a case view there is nowhere to place bundle views, so the call only
                // logs an error.
                if (CaseView == null)
                {
                    log.ErrorFormat("{0} ,CaseView is null", logMessage);
                    return;
                }

                if (CaseView.Model == null)
                {
                    log.ErrorFormat("{0} ,CaseView.Model is null", logMessage);
                    return;
                }

                ICase oCase = CaseView.Model.Case;
                if (CaseView.Model == null)
                {
                    log.ErrorFormat("{0} ,ICase is null", logMessage);
                    return;
                }

                string bundleId = interaction.BundleId;

                // One bundle controller per bundle id; later interactions of the same bundle reuse
                // it.
                Windows.Views.Interactions.BundleView.IBundleController bundleController = CaseView.Model.GetBundleControllerByBundleId(bundleId);

                if (bundleController == null)
                {
                    string caseId = "?";
                    if (oCase != null)
                    {
                        caseId = oCase.CaseId;
                    }

                    // A new controller comes from the container and is initialized before any
                    // interaction is given to it.
                    bundleController = container.Resolve<Windows.Views.Interactions.BundleView.IBundleController>();
                    bundleController.Initialize();

                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Create the BundleController bundleId:{0}   {1}", bundleId, caseId);
                    }
                    // Stored before the bundle lookup, so even when the bundle is not found the
                    // controller stays in the map and still receives the interaction below.
                    this.CaseView.Model.BundleControllerByBundleId[bundleId] = bundleController;

                    IInteractionsBundle bundle = interactionManager.GetBundleById(bundleId);
                    if (bundle != null)
                    {
                        if ((oCase != null) &&
                           (oCase.MainInteractionsBundle == bundle))
                        {
                            // The new view's context is a copy of the case view's context plus a
                            // "Bundle" entry. The case view's Context must be an
                            // IDictionary<string, object>; otherwise the copy constructor throws
                            // and the outer catch logs it.
                            var mainBundleView = viewManager.InstantiateDynamicViewInRegion(this.CaseView, "ConsultationBundlesRegion", "MainBundleView", bundleId,
                                                                                new Dictionary<string, object>(this.CaseView.Context as IDictionary<string, object>)
                                                                                         {
                                                                                             { "Bundle", interactionManager.GetBundleById(bundleId) }
                                                                                         }).View as Windows.Interactions.IMainBundleView;

                            if (mainBundleView != null)
                            {
                                // The main bundle view wraps a bundle view, which is taken from
                                // its context under "BundleView" and becomes the controller's
                                // child view.
                                var cont = mainBundleView.Context as IDictionary<string, object>;
                                if (cont != null)
                                {
                                    var bundleView = cont.TryGetValue("BundleView") as BundleView.IBundleView;
                                    bundleController.ChildView = bundleView;
                                } 
                            }


                        }
                        else
                        {
                            // Any other bundle gets a plain BundleView, which is used directly as
                            // the child view, keyed in the region by bundle id.
                            bundleController.ChildView = viewManager.InstantiateDynamicViewInRegion(this.CaseView, "ConsultationBundlesRegion", "BundleView", bundleId,
                                                                                new Dictionary<string, object>(this.CaseView.Context as IDictionary<string, object>)
                                                                                         {
                                                                                             { "Bundle", interactionManager.GetBundleById(bundleId) }
                                                                                         }).View as IView;
                        }

                    }
                }

                if (bundleController != null)
                {
                    bundleController.AddInteraction(interaction, childInteraction);
                }

                // The id is recorded only when no exception was thrown earlier, so
                // RemoveInteraction later ignores an interaction whose adding failed.
                InteractionIds.Add(interaction.InteractionId);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a failure never reaches the caller.
                log.Error("AddInteraction ,Exception", ex);
            }
        }

        public void RemoveInteraction(IInteraction interaction, IInteraction childInteraction)
        {
            if (log.IsDebugEnabled)
                log.Debug(string.Format(CultureInfo.InvariantCulture, "RemoveInteraction({0})",
                         (interaction != null) ? interaction.InteractionId : "null",
                         (childInteraction != null) ? childInteraction.InteractionId : "null"
                         ));
            if (interaction == null)
            {
                return;
            }
            // Only interactions added through this controller are removed; any other id is only
            // logged.
            if (InteractionIds.Contains(interaction.InteractionId))
            {
                try
                {
                    string bundleId = interaction.BundleId;
                    Windows.Views.Interactions.BundleView.IBundleController bundleController = CaseView.Model.GetBundleControllerByBundleId(bundleId);

                    if (bundleController != null)
                    {
                        // The child interaction is not passed on; the bundle controller is given
                        // null.
                        bundleController.RemoveInteraction(interaction, null);

                        // When the bundle's last interaction goes, its controller is released, its
                        // view is removed from the region under the same bundle id used to create
                        // it, and its map entry is dropped, so a later interaction of that bundle
                        // builds everything anew.
                        if (bundleController.InteractionIds.Count == 0)
                        {
                            bundleController.Release();

                            viewManager.RemoveViewInRegion(this.CaseView, "ConsultationBundlesRegion", bundleId);

                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Remove the BundleController bundleId:{0}", bundleId);
                            }
                            this.CaseView.Model.BundleControllerByBundleId.Remove(bundleId);
                        }
                    }

                    // List removal drops one occurrence, so an id added twice needs two removals.
                    InteractionIds.Remove(interaction.InteractionId);
                }
                catch (Exception ex)
                {
                    // After an exception the id stays in the list, so a later call can try the
                    // removal again.
                    log.Error("RemoveInteraction Exception", ex); 
                }
            }
            else
            {
                log.Info("CaseController::RemoveInteraction - unknown interaction in this controller: " + interaction.InteractionId);
            }
        }

        void interactionManager_BundleCreated(object sender, Desktop.Infrastructure.EventArgs<IInteractionsBundle> e)
        {
        }
        void interactionManager_BundleClosed(object sender, Desktop.Infrastructure.EventArgs<IInteractionsBundle> e)
        {
        }
        #endregion
    }
}

/*
 * Keeps the interaction controls of one bundle in step with the bundle's interactions. Every
 * registered IInteractionControlExtension is resolved once, at construction. Each extension is
 * then told to create or remove the control for an interaction, given a context built from the
 * child view's context plus the interaction. The controller records the ids it added, and
 * RemoveInteraction acts only on recorded ids. Initialize and Release only toggle IsInitialized.
 */
#region Using Directives

using System.Collections.Generic;
using System.Globalization;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

#endregion

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.BundleView
{
    internal class BundleController : IBundleController
    {
        #region Private Members

        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IViewManager viewManager;
        /// <summary>
        /// Fixed at construction, so extensions registered in the container later are not seen by
        /// this controller.
        /// </summary>
        private IList<IInteractionControlExtension> interactionControlExtensionList;

        #endregion

        #region Constructors

        public BundleController(IUnityContainer container, ILogger log, IViewManager viewManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("BundleController");
            this.log.Debug("BundleController()");
            this.viewManager = viewManager;
            IsInitialized = false;
            this.InteractionIds = new List<string>();
            interactionControlExtensionList =
                new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());
        }

        #endregion

        #region Implements IBundleController

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            if (!IsInitialized)
            {
                IsInitialized = true;
            }
        }

        public void Release()
        {
            if (IsInitialized)
            {
                IsInitialized = false;
            }
        }

        /// <summary>
        /// Source of the base context passed to extensions; when it is null, the context holds only
        /// the interaction.
        /// </summary>
        public IView ChildView { get; set; }

        /// <summary>
        /// Holds one entry per AddInteraction call, so adding the same id twice stores it twice;
        /// List.Remove takes out one entry at a time.
        /// </summary>
        public IList<string> InteractionIds { get; private set; }

        public void AddInteraction(IInteraction interaction, IInteraction childInteraction)
        {
            // childInteraction appears only in this log line and does not change what the method
            // does.
            if (log.IsDebugEnabled)
            {
                log.Debug(string.Format(CultureInfo.InvariantCulture, "AddInteraction({0}, {1})",
                    (interaction != null) ? interaction.InteractionId : "null",
                    (childInteraction != null) ? childInteraction.InteractionId : "null"));
            }
            // A null interaction is logged as "null" and then ignored.
            if (interaction == null)
            {
                return;
            }
            object context = null;
            if (ChildView != null)
            {
                // A copy is made so that setting the "Interaction" key does not change the child
                // view's own context dictionary.
                context = new Dictionary<string, object>(ChildView.Context as IDictionary<string, object>);
                ((IDictionary<string, object>) context)["Interaction"] = interaction;
            }
            else
            {
                context = new Dictionary<string, object> { { "Interaction", interaction } };
            }

            foreach(IInteractionControlExtension extension in interactionControlExtensionList)
            {
                extension.CreateInteractionControl(interaction, context as IDictionary<string, object>);
            }

            // The id is recorded only after every extension has run.
            InteractionIds.Add(interaction.InteractionId);
        }

        public void RemoveInteraction(IInteraction interaction, IInteraction childInteraction)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(string.Format(CultureInfo.InvariantCulture, "RemoveInteraction({0}, {1})",
                    (interaction != null) ? interaction.InteractionId : "null",
                    (childInteraction != null) ? childInteraction.InteractionId : "null"));
            }
            if (interaction == null)
            {
                return;
            }
            object context = null;
            if (ChildView != null)
            {
                context = new Dictionary<string, object>(ChildView.Context as IDictionary<string, object>);
                ((IDictionary<string, object>)context)["Interaction"] = interaction;
            }
            else
            {
                context = new Dictionary<string, object> { { "Interaction", interaction } };
            }


            // Example: AddInteraction twice with id A, then RemoveInteraction twice: both removals
            // find A and call the extensions, and a third removal logs A as unknown.
            if (InteractionIds.Contains(interaction.InteractionId))
            {
                foreach (IInteractionControlExtension extension in interactionControlExtensionList)
                {
                    extension.RemoveInteractionControl(interaction, context as IDictionary<string, object>);
                }
                InteractionIds.Remove(interaction.InteractionId);
            }
            else
            {
                log.Info("BundleController::RemoveInteraction - unknown interaction in this controller: " +
                         interaction.InteractionId);
            }
        }

        #endregion
    }
}

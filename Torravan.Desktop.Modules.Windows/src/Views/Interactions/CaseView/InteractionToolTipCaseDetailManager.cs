/*
 * Fills a case's tooltip detail view. Every interaction of the case's main bundle and of each
 * consultation bundle is handed to each registered IInteractionControlExtension, which builds its
 * tooltip view. When the case has a main bundle, each consultation bundle also gets its own
 * BundleMouseOverDetailViewView in the InteractionToolTipCaseDetailRegion. That view is
 * instantiated before the bundle's interactions are handed over.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Interactions;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView
{
    internal class InteractionToolTipCaseDetailManager: IInteractionToolTipCaseDetailManager
    {
        private readonly IUnityContainer container;
        private readonly IViewManager viewManager;

        public InteractionToolTipCaseDetailManager(IUnityContainer container, IViewManager viewManager)
        {
            this.container = container;
            this.viewManager = viewManager;
        }

        public void CreateView(ICase theCase, IView view, IDictionary<string, object> context)
        {

            // Now load the UI Extensions..
            IList<IInteractionControlExtension> interactionControlExtensionList =
                new List<IInteractionControlExtension>(container.ResolveAll<IInteractionControlExtension>());

            if (theCase.MainInteractionsBundle != null)
            {
                // HandleNewBundle Main Bundle
                IList<IInteraction> interactions = theCase.MainInteractionsBundle.Interactions;

                // In a new Context Add Interaction
                foreach (IInteraction interaction in interactions)
                {
                    // Each interaction gets its own copy of the context, so its "Interaction" key
                    // reaches neither the caller's dictionary nor the next interaction.
                    IDictionary<string, object> newcontext = new Dictionary<string, object>(context);
                    newcontext["Interaction"] = interaction;

                    foreach (IInteractionControlExtension extension in interactionControlExtensionList)
                    {
                        extension.CreateInteractionToolTipViewInRegion(interaction, newcontext);
                    }
                }
            }

            foreach (IInteractionsBundle bundle in theCase.ConsultationInteractionsBundles)
            {
                // True only when the case has no main bundle; consultation bundles then get no
                // bundle view of their own.
                bool extension = true;
                if ( theCase.MainInteractionsBundle != null)
                {
                    extension = false;
                }
                IList<IInteraction> interactions = bundle.Interactions;


                if (!extension)
                {
                    IDictionary<string, object> newbundlecontext = new Dictionary<string, object>(context);
                    newbundlecontext["Bundle"] = bundle;
                    // Example: a case with a main bundle and consultation bundles with ids 7 and 9
                    // gets views named BundleMouseOverDetailViewView7 and
                    // BundleMouseOverDetailViewView9, each given a copy of the context with its
                    // bundle under "Bundle".
                    var bView =
                        viewManager.InstantiateDynamicViewInRegion(view, "InteractionToolTipCaseDetailRegion",
                                                                   "BundleMouseOverDetailViewView",
                                                                   "BundleMouseOverDetailViewView" + bundle.BundleId,
                                                                   new Dictionary<string, object>(newbundlecontext));
                }

                // In a new Context Add Interaction
                foreach (IInteraction interaction in interactions)
                {
                    IDictionary<string, object> newcontext = new Dictionary<string, object>(context);
                    newcontext["Interaction"] = interaction;

                    foreach(IInteractionControlExtension interactionControlExtension in interactionControlExtensionList)
                    {
                        interactionControlExtension.CreateInteractionToolTipViewInRegion(interaction, newcontext);
                    }
                }
            }
        }
    }
}

/*
 * Plugs pull-preview interactions into the toaster controller. When an interaction is created, it
 * asks for a toaster only if the first record of the interaction's outbound chain is scheduled.
 * AddToaster then builds the toaster shell and fills its content region with the pull-preview
 * view. Later interaction events neither create nor remove a toaster, and closing needs no
 * cleanup.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Enterprise.Model.Interaction;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Windows.Toaster
{
    internal class ToasterControllerInteractionPullPreviewExtension : IToasterControllerInteractionExtension
    {
        #region IToasterControllerInteractionExtension Members

        public bool InteractionManager_InteractionCreated(IInteraction interaction)
        {
            // A null chain, a null or empty record list, or a null first record all give false, so
            // no toaster is shown.
            IChainRecord chain = interaction.OutboundChainRecord;
            if (chain != null && chain.Records != null && chain.Records.Count > 0)
            {
                IEnumerator<IRecord> enumerator = chain.Records.GetEnumerator();
                // Count > 0 was checked above, so this first MoveNext lands on an element, and
                // only that first record decides the result.
                enumerator.MoveNext();
                IRecord record = enumerator.Current;
                if (record != null)
                {
                    return record.IsScheduled;
                }                
            }
            return false;
        }


        public IToasterWindow AddToaster(IInteraction interaction, IViewManager viewManager)
        {
            // The shell and the content view share the interaction id as their key, and the
            // interaction itself is the shell's context.
            IToasterWindow toasterWindow = viewManager.InstantiateShell("RootToasterRegion", "ToasterWindow", interaction.InteractionId, interaction).View as IToasterWindow;
            viewManager.InstantiateDynamicViewInRegion(toasterWindow, "ToasterContentRegion", "ToasterPullPreviewContentView", interaction.InteractionId);
            return toasterWindow;
        }

        public string Type
        {
            get { return "InteractionPullPreview"; }
        }

        /// <summary>
        /// Always sets both flags to false, so events after creation never add or drop this
        /// toaster.
        /// </summary>
        public void InteractionManager_InteractionEvent(IInteraction interaction, out bool create, out bool remove, IToasterWindow toasterWindow)
        {
            create = false;
            remove = false;
        }

        public void interactionManager_InteractionClosed(IInteraction interaction)
        {
        }




        #endregion
    }
}

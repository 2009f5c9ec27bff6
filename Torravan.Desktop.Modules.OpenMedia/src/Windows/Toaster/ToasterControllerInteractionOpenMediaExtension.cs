/*
 * Shared toast rules that the per-media extensions delegate to. For a new interaction, it looks up
 * the IWorkItemToasterExtension registered under the interaction's Type. An interaction that
 * auto-answers with no delay gets no toast; otherwise one is wanted only while ringing. On later
 * events, a terminated interaction always loses its toast, a ringing one gains a toast if it has
 * none, and any other state removes an existing toast. AddToaster builds the toast shell and its
 * content view, both keyed by interaction id.
 */
using System;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    class ToasterControllerInteractionOpenMediaExtension : IToasterControllerInteractionExtension
    {
        private Torravan.Platform.Commons.Logging.ILogger log;
        private readonly IUnityContainer container;
        /// <summary>
        /// Overwritten by each call with the extension resolved for the current interaction. It is
        /// only read within the call that set it.
        /// </summary>
        private IWorkItemToasterExtension WorkItemToasterExtension;

        public ToasterControllerInteractionOpenMediaExtension(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ToasterControllerInteractionOpenMediaExtension");
            log.Debug("ToasterControllerInteractionOpenMediaExtension()");
        }

        #region IToasterControllerInteractionExtension Members

        public virtual bool InteractionManager_InteractionCreated(IInteraction interaction)
        {
            try
            {
                // The named lookup throws when no extension is registered for this Type. The catch
                // below logs it and the method returns false, so the ringing check is skipped too.
                if ((WorkItemToasterExtension = container.Resolve<IWorkItemToasterExtension>(interaction.Type)) != null)
                {
                    // An auto-answer timer of 0 or less means the interaction is answered at once,
                    // so no toast is shown. With auto-answer on and a timer of 5, it falls through
                    // to the ringing check and gets a toast.
                    if (WorkItemToasterExtension.IsAutoAnswer(interaction) &&
                        CoreOptions.GetContextualInstance(interaction).MediaTypeAutoAnswerTimer(HelperOptionMediaType.GetMediaType(interaction)) <= 0)
                    {
                        return false;
                    }
                }

                // Only a ringing interaction asks for a toast. Any other state reaches the final
                // return false.
                if (interaction.EntrepriseInteractionCurrent.State.Equals(Enterprise.Model.Interaction.InteractionStateType.Ringing))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                log.Error("No Injection IWorkItemToasterExtension for " + interaction.Type + ", Exception", e);
            }

            return false;
        }

        public virtual void InteractionManager_InteractionEvent(IInteraction interaction, out bool create, out bool remove, IToasterWindow toasterWindow)
        {
            // Defaults mean "leave the toast as it is", returned unchanged when the auto-answer
            // exit below is taken.
            create = false;
            remove = false;

            try
            {
                // Unlike the creation handler, a failed lookup here is only logged, and the state
                // rules below still run.
                if ((WorkItemToasterExtension = container.Resolve<IWorkItemToasterExtension>(interaction.Type)) != null)
                {
                    if (WorkItemToasterExtension.IsAutoAnswer(interaction) &&
                        CoreOptions.GetContextualInstance(interaction).MediaTypeAutoAnswerTimer(HelperOptionMediaType.GetMediaType(interaction)) <= 0)
                    {
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("No Injection IWorkItemToasterExtension for " + interaction.Type + ", Exception", e);
            }

            // Termination wins over every other rule, even when no toast exists yet.
            if (interaction.EntrepriseInteractionCurrent.State.Equals(Enterprise.Model.Interaction.InteractionStateType.Terminated) ||
                interaction.EntrepriseInteractionCurrent.State.Equals(Enterprise.Model.Interaction.InteractionStateType.NotImportantTerminated))
            {
                remove = true;
                return;
            }

            // Ringing with a toast already shown leaves both flags false, so no duplicate is
            // created.
            if (interaction.EntrepriseInteractionCurrent.State.Equals(Enterprise.Model.Interaction.InteractionStateType.Ringing))
            {
                if (toasterWindow == null)
                {
                    create = true;
                }
            }
            else
            {
                // The interaction has left the ringing state, so an existing toast is no longer
                // needed. With no toast, nothing changes.
                if (toasterWindow != null)
                {
                    remove = true;
                }
            }
        }

        /// <summary>
        /// Nothing to release on close; removal is driven by the event handler.
        /// </summary>
        public virtual void interactionManager_InteractionClosed(IInteraction interaction)
        {
        }

        #endregion

        public virtual IToasterWindow AddToaster(IInteraction interaction, IViewManager viewManager)
        {
            // The shell is placed in "RootToasterRegion" under the interaction id with the
            // interaction as its context. The "as" cast yields null if the created view is not an
            // IToasterWindow.
            IToasterWindow toasterWindow = viewManager.InstantiateShell("RootToasterRegion", "ToasterWindow", interaction.InteractionId, interaction).View as IToasterWindow;
            // Fills the shell's content region with the open-media toast view, keyed by the same
            // interaction id.
            viewManager.InstantiateDynamicViewInRegion(toasterWindow, "ToasterContentRegion", "ToasterOpenMediaContentView", interaction.InteractionId);
            return toasterWindow;
        }

        public string Type
        {
            get { return "XXXYYYZZZZ"; }
        }
    }

}

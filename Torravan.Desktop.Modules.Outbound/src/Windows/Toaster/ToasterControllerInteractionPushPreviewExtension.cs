/*
 * Makes push-preview interactions behave like open-media ones in the toaster controller. The
 * constructor resolves the extension registered in the Unity container under the name
 * ToasterControllerInteractionOpenMediaExtension. Every member except Type forwards to that
 * extension unchanged, passing back its results and its out flags. Only the reported type,
 * InteractionPushPreview, differs.
 */
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Outbound.Windows.Toaster
{
    internal class ToasterControllerInteractionPushPreviewExtension : IToasterControllerInteractionExtension
    {
        /// <summary>
        /// Set once in the constructor; every forwarding member dereferences it.
        /// </summary>
        private IToasterControllerInteractionExtension ExtensionOpenMedia;
        public ToasterControllerInteractionPushPreviewExtension(IUnityContainer container)
        {
            // If no extension is registered under this name, Unity throws here and construction
            // fails.
            this.ExtensionOpenMedia = container.Resolve<IToasterControllerInteractionExtension>("ToasterControllerInteractionOpenMediaExtension");
        }
        /// <summary>
        /// Gets the type of the extension.
        /// </summary>
        /// <value>
        /// The type of the extension.
        /// </value>
        public string Type
        {
            get
            {
                return "InteractionPushPreview";
            }
        }

        #region IToasterControllerInteractionExtension Members

        public bool InteractionManager_InteractionCreated(IInteraction interaction)
        {
            return (ExtensionOpenMedia.InteractionManager_InteractionCreated(interaction));
        }

        public void InteractionManager_InteractionEvent(IInteraction interaction, out bool create, out bool remove, IToasterWindow toasterWindow)
        {
            // The create and remove out flags are written directly by the open-media extension.
            ExtensionOpenMedia.InteractionManager_InteractionEvent(interaction, out create, out remove, toasterWindow);
        }

        public void interactionManager_InteractionClosed(IInteraction interaction)
        {
            ExtensionOpenMedia.interactionManager_InteractionClosed(interaction);
        }


        public IToasterWindow AddToaster(IInteraction interaction, IViewManager viewManager)
        {
 	        return (ExtensionOpenMedia.AddToaster(interaction, viewManager));
        }
        #endregion
    }
}

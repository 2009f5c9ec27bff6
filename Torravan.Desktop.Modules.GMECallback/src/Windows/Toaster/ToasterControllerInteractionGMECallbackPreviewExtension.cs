/*
 * Adds toaster support for callback preview interactions: it claims interactions that implement
 * IInteractionGMECallbackPreview, then builds a toaster window with the preview content view
 * inside it.
 */
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.GMECallback.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;

namespace Torravan.Desktop.Modules.GMECallback.Windows.Toaster
{
  internal class ToasterControllerInteractionGMECallbackPreviewExtension : IToasterControllerInteractionExtension
  {
    #region Implementation of IToasterControllerInteractionExtension
    public bool InteractionManager_InteractionCreated(IInteraction interaction)
    {
      IInteractionGMECallbackPreview gmecallbackPreview = interaction as IInteractionGMECallbackPreview;
      if (gmecallbackPreview == null)
      {
        // False tells the toaster controller that this extension does not handle the interaction.
        return false;
      }
      return true;
    }

    public IToasterWindow AddToaster(IInteraction interaction, IViewManager viewManager)
    {
      // The shell is keyed by the interaction id, and its content region is filled with the
      // preview view in the next step; the window is returned to the caller for later events.
      IToasterWindow toasterWindow = (viewManager.InstantiateShell("RootToasterRegion", "ToasterWindow", interaction.InteractionId, interaction).View as IToasterWindow);

      viewManager.InstantiateDynamicViewInRegion(toasterWindow, "ToasterContentRegion", "ToasterGMECallbackPreviewContentView", interaction.InteractionId);
      return toasterWindow;
    }

    public string Type => "InteractionGMECallbackPreview";

    public void InteractionManager_InteractionEvent(IInteraction interaction, out bool create, out bool remove, IToasterWindow toasterWindow)
    {
      // Later interaction events never ask for a toaster to be created or removed.
      create = false;
      remove = false;
    }

    public void interactionManager_InteractionClosed(IInteraction interaction)
    {
      return;
    }
    #endregion Implementation of IToasterControllerInteractionExtension
  }
}

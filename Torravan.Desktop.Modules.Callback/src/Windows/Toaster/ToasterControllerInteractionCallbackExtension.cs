/*
 * Makes callback interactions use the same toaster behavior as open-media interactions. Every
 * member forwards to the open-media extension resolved by name; only Type is its own, returning
 * the InteractionCallback key.
 */
using System;
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Callback.Windows.Interactions.MediaView.CallbackToolbar;
using Torravan.Desktop.Modules.Callback.Model.Interactions;

namespace Torravan.Desktop.Modules.Callback.Windows.Toaster
{
  class ToasterControllerInteractionCallbackExtension : IToasterControllerInteractionExtension
  {
    private IToasterControllerInteractionExtension ExtensionOpenMedia;

    public ToasterControllerInteractionCallbackExtension(IUnityContainer container)
    {
      // Resolved once in the constructor under the name
      // ToasterControllerInteractionOpenMediaExtension; every later call goes to this instance.
      ExtensionOpenMedia = container.Resolve<IToasterControllerInteractionExtension>("ToasterControllerInteractionOpenMediaExtension");
    }


    #region IToasterControllerInteractionExtension Members

    public string Type
    {
      get
      {
        return "InteractionCallback";
      }
    }

    public IToasterWindow AddToaster(Core.Model.Interactions.IInteraction interaction, IViewManager viewManager)
    {
      // The toaster window is built entirely by the open-media extension, using the same view
      // manager.
      return ExtensionOpenMedia.AddToaster(interaction, viewManager);
    }

    public bool InteractionManager_InteractionCreated(Core.Model.Interactions.IInteraction interaction)
    {
      // Returns whatever the open-media extension decides for a newly created interaction.
      return ExtensionOpenMedia.InteractionManager_InteractionCreated(interaction);
    }

    public void InteractionManager_InteractionEvent(Core.Model.Interactions.IInteraction interaction, out bool create, out bool remove, IToasterWindow toasterWindow)
    {
      // The out flags create and remove come unchanged from the open-media extension.
      ExtensionOpenMedia.InteractionManager_InteractionEvent(interaction, out create, out remove, toasterWindow);
    }

    public void interactionManager_InteractionClosed(Core.Model.Interactions.IInteraction interaction)
    {
      ExtensionOpenMedia.interactionManager_InteractionClosed(interaction);
    }

    #endregion
  }
}

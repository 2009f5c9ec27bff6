using System.Windows;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Windows.Toaster;

namespace Torravan.Desktop.Modules.Callback.Windows.Toaster
{
  class WorkItemToasterExtensionCallback : IWorkItemToasterExtension
  {
    #region IWorkItemToasterExtension Members

    public bool IsAutoAnswer(IInteraction interaction)
    {
      // Uses options from the interaction's contextual configuration when they can be built, and
      // the default options otherwise.
      CallbackOptions callbackOptions = CallbackOptions.CreateNewInstance(interaction.ContextualConfigManager);

      if (callbackOptions == null)
      {
        callbackOptions = CallbackOptions.Default;
      }

      return callbackOptions.CallbackAutoAnswer;
    }

    public string AcceptNameCommand
    {
      get
      {
        return "InteractionCallbackAccept";
      }
    }

    public string DeclineNameCommand
    {
      get
      {
        return "InteractionCallbackDecline";
      }
    }

    /// <summary>
    /// Get the rights of infrastructure for a specific action regarding the task, which specifies whether the interaction can be declined or not.
    /// </summary>
    public bool CanUseDeclineCommand
    {
      // The literal key equals IWWebCallbackTasks.CallbackCanDecline. It is read from the default
      // options, not from the per-interaction contextual options used for auto-answer.
      get { return CallbackOptions.Default.Task["InteractionWorkspace.WebCallback.canDecline"]; }
    }
    #endregion
  }
}

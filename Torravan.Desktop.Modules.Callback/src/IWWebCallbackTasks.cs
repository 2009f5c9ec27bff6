namespace Torravan.Desktop.Modules.Callback
{
  /// <summary>
  /// Permission task names. WorkItemToasterExtensionCallback reads the canDecline task through its
  /// own string literal, so changing CallbackCanDecline alone does not change that check.
  /// </summary>
  public static class IWWebCallbackTasks
  {
    /// <summary>
    /// Tells if users can use the Web Callback feature
    /// </summary>
    public const string CallbackCanUseTask = "InteractionWorkspace.WebCallback.canUse";

    /// <summary>
    /// Tells if users can decline Callback in each work item (thus including the toaster)
    /// </summary>
    public const string CallbackCanDecline = "InteractionWorkspace.WebCallback.canDecline";

    /// <summary>
    /// Tells if users can mark a Callback as Done
    /// </summary>
    public const string CallbackCanMarkDoneTask = "InteractionWorkspace.WebCallback.canMarkDone";

    /// <summary>
    /// Tells if users can reschedule a Callback
    /// </summary>
    public const string CallbackCanReschedule = "InteractionWorkspace.WebCallback.canReschedule";

    /// <summary>
    /// Tells if users can reschedule a Callback before the call has been made
    /// </summary>
    public const string CallbackCanRescheduleBeforeCall = "InteractionWorkspace.WebCallback.canRescheduleBeforeCall";
    
    /// <summary>
    /// Tells if users can reschedule a Callback on a new number (value of CallbackCanReschedule
    /// must be true for this task to have any effect)
    /// </summary>
    public const string CallbackCanRescheduleOnNewNumber = "InteractionWorkspace.WebCallback.canRescheduleOnNewNumber";

    /// <summary>
    /// Disposition that allows marking a Web Callback as Done when CallbackCanMarkDone is true.
    /// </summary>
    public const string CallbackCanSetInteractionDispositionTask = "InteractionWorkspace.WebCallback.canSetInteractionDisposition";
  }
}

namespace Torravan.Desktop.Modules.OpenMedia
{
    /// <summary>
    /// IWChatTasks Tasks
    /// </summary>
    public static class IWChatTasks
    {
        /// <summary>
        /// The task to determine whether a chat interaction can be used by the agent.
        /// </summary>
        public const string ChatCanUseTask = "InteractionWorkspace.Chat.canUse";
        /// <summary>
        /// The task to determine whether a chat interaction can be declined by the agent.
        /// </summary>
        public const string ChatCanDeclineChatTask = "InteractionWorkspace.Chat.canDeclineChat";
        /// <summary>
        /// The task to determine whether a chat interaction can be released by the agent.
        /// </summary>
        public const string ChatCanReleaseTask = "InteractionWorkspace.Chat.canRelease";
        /// <summary>
        /// The task to determine whether a chat interaction can be transferred in one step.
        /// </summary>
        public const string ChatCanOneStepTransferTask = "InteractionWorkspace.Chat.canOneStepTransfer";
        /// <summary>
        /// The task to determine whether a chat interaction can be conferenced in one step.
        /// </summary>
        public const string ChatCanOneStepConferenceTask = "InteractionWorkspace.Chat.canOneStepConference";
        /// <summary>
        /// The task to determine whether the agent to can push web urls to the customer.
        /// </summary>
        public const string ChatCanPushUrlTask = "InteractionWorkspace.Chat.canPushUrl";
        /// <summary>
        /// The task to determine whether a chat interaction can be finished with interaction disposition.
        /// </summary>
        public const string ChatCanSetInteractionDispositionTask = "InteractionWorkspace.Chat.canSetInteractionDisposition";
        /// <summary>
        /// The task to determine whether a silent monitoring available.
        /// </summary>
        public const string ShowSilentMonitoringTask = "InteractionWorkspace.Chat.Monitoring.ShowSilentMonitoring";
        /// <summary>
        /// The task to determine whether a chat interaction can be transferred in two steps.
        /// </summary>
        public const string ChatCanTwoStepTransferTask = "InteractionWorkspace.Chat.canTwoStepTransfer";
        /// <summary>
        /// The task to determine whether a chat interaction can be conferenced in two steps.
        /// </summary>
        public const string ChatCanTwoStepConferenceTask = "InteractionWorkspace.Chat.canTwoStepConference";
        /// <summary>
        /// The task to determine whether the agent can preview the customer's typing.
        /// </summary>
        public const string ChatCanPreviewCustomerTypingTask = "InteractionWorkspace.Chat.canPreviewCustomerTyping";
        /// <summary>
        /// The task to determine whether interaction can be sent standard responses (templates) and files in IW.
        /// </summary>
        public const string ChatCanTransferStandatdReesponcesFilesTask = "InteractionWorkspace.Chat.CanTransferFileFromStandardResponse";
        /// <summary>
        /// The task to determine whether interaction can be sent files from the file system in IW.
        /// </summary>
        public const string ChatCanTransferFileFromFileSystemTask = "InteractionWorkspace.Chat.CanTransferFileFromFileSystem";
        /// <summary>
        /// The task to determine whether user can save attached files in IW.
        /// </summary>
        public const string ChatCanSaveAttachedFilesTask = "InteractionWorkspace.Chat.canSaveAttachedFiles";
        /// <summary>
        /// The task to determine whether emojis can be used in a chat interaction.
        /// </summary>
        public const string ChatCanUseEmoticons = "InteractionWorkspace.Chat.canUseEmojis";
    }

    /// <summary>
    /// IWEmailTasks Tasks Strings
    /// </summary>
    public static class IWEmailTasks
    {
        /// <summary>
        /// The task to determine whether an email interaction can be used by the agent.
        /// </summary>
        public const string EmailCanUseTask = "InteractionWorkspace.Email.canUse";
        /// <summary>
        /// The task to determine whether an email interaction can be declined by the agent.
        /// </summary>
        public const string EmailCanDeclineEmailTask = "InteractionWorkspace.Email.canDecline";
        /// <summary>
        /// The task to determine whether an email interaction can be released by the agent.
        /// </summary>
        public const string EmailCanReleaseTask = "InteractionWorkspace.Email.canRelease";
        /// <summary>
        /// The task to determine whether an email interaction can be moved to a workbin by the agent.
        /// </summary>
        public const string EmailCanMoveToWorkbinTask = "InteractionWorkspace.Email.canMoveToWorkbin";
        /// <summary>
        /// The task to determine whether an email interaction can be replied by the agent.
        /// </summary>
        public const string EmailCanReplyTask = "InteractionWorkspace.Email.canReply";
        /// <summary>
        /// The task to determine whether an email interaction can be replied all recepients by the agent.
        /// </summary>
        public const string EmailCanReplyAllTask = "InteractionWorkspace.Email.canReplyAll";
        /// <summary>
        /// The task to determine whether an email interaction can be sent by the agent.
        /// </summary>
        public const string EmailCanSendTask = "InteractionWorkspace.Email.canSend";
        /// <summary>
        /// The task to determine whether an email interaction can be sent interim by the agent.
        /// </summary>
        public const string EmailCanInterimSendTask = "InteractionWorkspace.Email.canInterimSend";
        /// <summary>
        /// The task to determine whether an email interaction can be saved by the agent.
        /// </summary>
        public const string EmailCanSaveTask = "InteractionWorkspace.Email.canSave";
        /// <summary>
        /// The task to determine whether attachments can be added to an email interaction by the agent.
        /// </summary>
        public const string EmailCanAddAttachmentsTask = "InteractionWorkspace.Email.canAddAttachments";
        /// <summary>
        /// The task to determine whether an email interaction can be deleted by the agent.
        /// </summary>
        public const string EmailCanDeleteTask = "InteractionWorkspace.Email.canDelete";
        /// <summary>
        /// The task to determine whether an email interaction can be transferred in one step.
        /// </summary>
        public const string EmailCanOneStepTransferTask = "InteractionWorkspace.Email.canOneStepTransfer";
        /// <summary>
        /// The task to determine whether an email interaction can be printed by the agent.
        /// </summary>
        public const string EmailCanPrintTask = "InteractionWorkspace.Email.canPrint";
        /// <summary>
        /// The task to determine whether an email interaction can be finished with interaction disposition.
        /// </summary>
        public const string EmailCanSetInteractionDispositionTask = "InteractionWorkspace.Email.canSetInteractionDisposition";
        /// <summary>
        /// The task to determine whether an email interacion can be marked done by the agent.
        /// </summary>
        public const string EmailCanMarkDoneTask = "InteractionWorkspace.Email.canMarkDone";
        /// <summary>
        /// The task to determine whether an email interaction can be forwarded to external resource(s).
        /// </summary>
        public const string EmailCanForwardTask = "InteractionWorkspace.Email.canForwardToExtResource";
        /// <summary>
        /// The task to determine whether an email interaction can be forwarded inline to external resource(s).
        /// </summary>
        public const string EmailCanInLineForwardTask = "InteractionWorkspace.Email.canInLineForwardToExtResource";
        /// <summary>
        /// The task to determine whether an email interaction can be converted to HTML Format or back to the Text, and change email media type.
        /// </summary>
        public const string EmailCanChangeFormatNewEmail = "InteractionWorkspace.Email.canChangeFormatNewEmail";
        /// <summary>
        /// The task to determine whether an reply email interaction can be converted to HTML Format or back to the Text, and change email media type.
        /// </summary>
        public const string EmailCanChangeFormatReplyEmail = "InteractionWorkspace.Email.canChangeFormatReplyEmail";
        /// <summary>
        /// The task to determine whether an email interaction can be added images in HTML Format.
        /// </summary>
        public const string EmailCanAddEmbeddedImage = "InteractionWorkspace.Email.canAddEmbeddedImage";
    }

    /// <summary>
    /// IWWorkItemTasks Tasks Strings
    /// </summary>
    public static class IWWorkItemTasks
    {
        /// <summary>
        /// The task to determine whether a workitem interaction can be used by the agent.
        /// </summary>
        public const string WorkItemCanUseTask = "InteractionWorkspace.WorkItem.canUse";
        /// <summary>
        /// The task to determine whether a workitem interaction can be transferred in one step.
        /// </summary>
        public const string WorkItemCanOneStepTransferTask = "InteractionWorkspace.WorkItem.canOneStepTransfer";
        /// <summary>
        /// The task to determine whether a workitem interaction can be finished with interaction disposition.
        /// </summary>
        public const string WorkItemCanSetInteractionDispositionTask = "InteractionWorkspace.WorkItem.canSetInteractionDisposition";
        /// <summary>
        /// The task to determine whether a workitem interaction can be moved to a workbin by the agent.
        /// </summary>
        public const string WorkItemCanMoveToWorkbinTask = "InteractionWorkspace.WorkItem.canMoveToWorkbin";
        /// <summary>
        /// The task to determine whether a workitem interaction can be declined by the agent.
        /// </summary>
        public const string WorkItemCanDeclineTask = "InteractionWorkspace.WorkItem.canDecline";
        /// <summary>
        /// The task to determine whether a workitem interaction can be marked done by the agent.
        /// </summary>
        public const string WorkItemCanMarkDoneTask = "InteractionWorkspace.WorkItem.canMarkDone";
    }
}

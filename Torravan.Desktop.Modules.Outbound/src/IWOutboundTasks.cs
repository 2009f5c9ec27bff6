/*
 * Holds the names of outbound permission tasks as string constants, so code can look up a
 * permission by a fixed key instead of repeating the text. The shown code reads one of them,
 * OutboundCanDeclineTask, as an index into OutboundOptions.Default.Task.
 */
namespace Torravan.Desktop.Modules.Outbound
{
    public static class IWOutboundTasks
    {
        public const string OutboundCanUseTask = "InteractionWorkspace.Outbound.canUse";
        public const string OutboundCanRejectRecord = "InteractionWorkspace.Outbound.canRejectRecord";
        public const string OutboundCanCancelRecord = "InteractionWorkspace.Outbound.canCancelRecord";
        public const string OutboundCanDialAlternativeChainedRecord = "InteractionWorkspace.Outbound.canDialAlternativeChainedRecord";
        public const string OutboundCanDialOnNewNumber = "InteractionWorkspace.Outbound.canDialOnNewNumber";
        public const string OutboundCanGetNextRecord = "InteractionWorkspace.Outbound.canGetNextRecord";
        public const string OutboundPushPreviewCanUse = "InteractionWorkspace.Outbound.canUsePushPreview";
        public const string OutboundCanMarkDoNotCall = "InteractionWorkspace.Outbound.canMarkDoNotCall";
        public const string OutboundCanSetCallResult = "InteractionWorkspace.Outbound.canSetCallResult";
        public const string OutboundCanReschedule = "InteractionWorkspace.Outbound.canReschedule";
        public const string OutboundCanRescheduleBeforeCall = "InteractionWorkspace.Outbound.canRescheduleBeforeCall";
        public const string OutboundCanRescheduleOnNewNumber = "InteractionWorkspace.Outbound.canRescheduleOnNewNumber";
        public const string OutboundCanEditRecordDataTask = "InteractionWorkspace.Outbound.canEditRecordData";
        /// <summary>
        /// WorkItemToasterExtensionPushPreview.CanUseDeclineCommand indexes
        /// OutboundOptions.Default.Task with this value, so changing the text changes which task
        /// that check reads.
        /// </summary>
        public const string OutboundCanDeclineTask = "InteractionWorkspace.Outbound.PushPreview.canDecline";
    }
}

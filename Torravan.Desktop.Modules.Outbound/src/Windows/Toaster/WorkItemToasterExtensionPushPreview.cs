using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Outbound.Windows.Toaster
{
    /// <summary>
    /// Tells the open-media work-item toaster how push-preview items auto-answer and which named
    /// commands accept or decline them.
    /// </summary>
    internal class WorkItemToasterExtensionPushPreview : Desktop.Modules.OpenMedia.Windows.Toaster.IWorkItemToasterExtension
    {

        /// <summary>
        /// Determines whether the specified interaction is auto answer.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns>
        /// 	<c>true</c> if the specified interaction is auto answer; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAutoAnswer(IInteraction interaction)
        {
            // Options built from the interaction's own configuration come first. The global
            // defaults are used only when none can be created.
            OutboundOptions op = OutboundOptions.CreateNewInstance(interaction.ContextualConfigManager);
            if (op == null)
            {
                op = OutboundOptions.Default;
            }
            return op.OutboundPushPreviewAutoAnswer;
        }

        #region Commands definitions

        /// <summary>
        /// Gets the name of the accept command.
        /// </summary>
        /// <value>
        /// The name of the accept command.
        /// </value>
        public string AcceptNameCommand
        {
            get
            {
                // Must match the name of a registered chain of command.
                return "InteractionPushPreviewAccept";
            }
        }

        /// <summary>
        /// Gets the name of the decline command.
        /// </summary>
        /// <value>
        /// The name of the decline command.
        /// </value>
        public string DeclineNameCommand
        {
            get
            {
                return "InteractionPushPreviewDecline";
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance can use decline command.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can use decline command; otherwise, <c>false</c>.
        /// </value>
        public bool CanUseDeclineCommand
        {
            get
            {
                // Read from the global defaults, not from per-interaction options as in
                // IsAutoAnswer.
                return OutboundOptions.Default.Task[IWOutboundTasks.OutboundCanDeclineTask];
            }
        }

        #endregion Commands definitions

    }
}

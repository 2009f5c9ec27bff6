using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Holds the command to run together with the parent interaction and message text it applies
    /// to; every member is a settable property with no checks, so any of them may be null.
    /// </summary>
    class SilentWorkflowSmsContext
    {
        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        /// <value>The command.</value>
        public CommandSmsContextCommand Command { get; set; }

        /// <summary>
        /// Gets or sets the ParentInteraction for the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        public IInteraction ParentInteraction { get; set; }

        /// <summary>
        /// Gets or sets the Message for the interaction.
        /// </summary>
        /// <value>The interaction.</value>
        public string Message { get; set; }

    }
}

/*
 * Holds one interaction's outcome within a multi-interaction command: media type, result and
 * information message.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    public class SingleContextInMultipleInteractionsCommand
    {
        public string InteractionMediaType { get; set; }
        public CommandResult CommandResult { get; set; }
        public string InformationMessage { get; set; }
    }
}

/*
 * Supplies the toast with work-item behaviour: auto-answer is decided per media type from the
 * interaction's options, and accept and decline map to fixed work-item command names.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Toaster
{
    internal class WorkItemToasterExtensionWorkItem:  IWorkItemToasterExtension
    {
	    public bool IsAutoAnswer(IInteraction interaction)
	    {
		    OpenMediaOptions options = OpenMediaOptions.CreateNewInstance(interaction.ContextualConfigManager);
		    // When contextual options can't be built, the default options decide instead.
		    if (options == null)
		    {
			    options = OpenMediaOptions.Default;
		    }
	        var interactionWorkItem = interaction as IInteractionOpenMedia;
	        // Interactions that are not open media are never auto-answered.
	        return interactionWorkItem != null && options.WorkItemAutoAnswer(interactionWorkItem.MediaType);
	    }

	    public string AcceptNameCommand { get {return "InteractionWorkItemAccept";} }
	    public string DeclineNameCommand { get { return "InteractionWorkItemDecline"; } }
        public bool CanUseDeclineCommand { get { return OpenMediaOptions.Default.Task["InteractionWorkspace.WorkItem.canDecline"]; } }
    }
}

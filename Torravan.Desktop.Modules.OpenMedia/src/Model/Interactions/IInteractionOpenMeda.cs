using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// None is marked internal and must not be sent as a command. The order of the other members
    /// matches SilentWorkflowEmailCommand, so keep both in step when editing either.
    /// </summary>
    public enum SilentWorkflowOpenMediaCommand
    {
        None,	// (Internal - Do not use)
        InboundStopProcessing,
        PullStopProcessing,
        StopProcessing,
        Delete,
        PlaceInQueue,
        PlaceInWorkbin,
        InteractionManagementSetAttachedData
    }

    /// <summary>
    /// Common contract for email, chat, SMS and invitation interactions. It raises
    /// INotifyPropertyChanged, so the IsItPossibleTo flags can be bound directly in WPF views.
    /// </summary>
    public interface IInteractionOpenMedia : Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction, INotifyPropertyChanged
    {
        /// <summary>
        /// Enterprise Interaction
        /// </summary>
        IOpenMediaInteraction EntrepriseOpenMediaInteractionCurrent { get; }

        /// <summary>
        /// Settable, so the media type is not fixed when the interaction is created.
        /// </summary>
        string MediaType { get; set; }

        /// <summary>
        /// True if it possible to one step transfer
        /// </summary>
        bool IsItPossibleToOneStepTransfer { get; }

        /// <summary>
        /// True if it possible to one step conference
        /// </summary>
        bool IsItPossibleToOneStepConference { get; }

        /// <summary>
        /// True if it possible to move to workbin
        /// </summary>
        bool IsItPossibleToMoveToWorkbin { get; }

        /// <summary>
        /// From workbin (to put it back i case of one step transfer failed)
        /// </summary>
        string FromWorkbinId { get; }

        /// <summary>
        /// From workbin (to put it back i case of one step transfer failed)
        /// </summary>
        string FromWorkbinParameter { get; }

        /// <summary>
        /// The interaction workbin Id and  option name used by the alert  (GetDefaultDispositionLink()
        /// For example: if the option is bin:<name> return name, if the option is alert:<workbinid> returns workbinID)
        /// </summary>
        string GetDefaultStorageWorkbinId(out string optionName);

        /// <summary>
        /// Property established when the Interaction state is "Started". (Media Server send
        /// evodReceived + evtInteractionStarted or evtReconnected)
        /// </summary>
        bool IsOnline { get; }

        /// <summary>
        /// TRUE if the current interaction is transferring
        /// </summary>
        bool IsTransferring { get; set; }

        /// <summary>
        /// Read-only flag. It is the only member here about disposition codes being mandatory.
        /// </summary>
        bool OpenedToSetMandatoryDispositionCode { get; }

        /// <summary>
        /// Returns suggested categories as a string-to-string map.
        /// </summary>
        IDictionary<string, string> GetSuggestedCategories();

        /// <summary>
        /// Settable, unlike the other IsItPossibleTo flags on this interface.
        /// </summary>
        bool IsItPossibleToPutBackInOriginalSource { get; set; }
    }
}

using System;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// Where a requested action came from, passed to RequestActions so each source can offer
    /// different actions.
    /// </summary>
    public enum ActionTarget
    {
        Unknown,

        /// <summary>
        /// Action come from main dialer
        /// </summary>
        MainDialer,

        /// <summary>
        /// Action come from consultation dialer
        /// </summary>
        ConsultationDialer,

        /// <summary>
        /// Action come from create call from Party View
        /// </summary>
        CreateInteractionFromParty,

        /// <summary>
        /// Action come from action call from Party View
        /// </summary>
        InteractionActionFromParty,

        /// <summary>
        /// Action come from one step transfer dialer
        /// </summary>
        OneStepTransferDialer,

        /// <summary>
        /// Action come from one step conference dialer
        /// </summary>
        OneStepConferenceDialer,

        /// <summary>
        /// Action come from Workbin View
        /// </summary>
        InteractionActionFromWorkbin,

        /// <summary>
        /// Selection of workbin
        /// </summary>
        WorkbinSelection,

        /// <summary>
        /// Action come from Contact Interactions the list
        /// </summary>
        InteractionActionFromContactHistory,

        /// <summary>
        /// Selection of Email
        /// </summary>
        EmailAddressSelection,

        /// <summary>
        /// Selection of Forward to email dialer
        /// </summary>
        EmailForwardDialer,

        ClickToDo,

        /// <summary>
        /// Selection of Interaction Search Object dialer
        /// </summary>
        InteractionSearchObjectSelection,

        OpenInNoSave,
        TransferConsult,
        Conference,
        Favorites,
        RootControl,
        AddressSelector,
        AgentInteraction,
        All,
        BottomButton,
        Bundle,
        BundleChatChildInteractionEntry,
        BundleConference,
        CaseViewMenu,
        ClickToAction,
        ConferenceConsultation,
        ContactSearch,
        Display,
        DropDownButtonCreateConsult,
        Forward,
        Interaction,
        Menu,
        MouseClickOnInteractionInWorkbin,
        MouseClickOnInteractionInWorkbinArea,
        MouseOver,
        OneActionButtonConferenceConsultation,
        OtherInteraction,
        RightClickMouseOnInteractionInWorkbin,
        RoutingBase,
        SwitchConference,
        SwitchTransfer,
        TeamCommunicator,
        TeamCommunicatorSearch_EmailAddress,
        ToContact,
        TransferToQueueAndAgent,
        TransferToQueueOnly,
        View,
        Voice,
        Workbin,
        BundlePartyMenu,
        Consultation,
        ContactMenu,
        Dial,
        Party,
        QueuePartyMenu,
        CONSULT,
        CallToAdd,
        Case,
        ConsultationInteraction,
        Email,
        InteractionQueues,
        InteractionSearchClickButton,
        InteractionSummaries,
        InteractionViewSearch,
        Interactions,
        Management,
        Popup,
        TeamCommunicatorManualDial,
        TransferToAgentFromWorkbin,
        TransferToEmailAddress,
        TransferToGroupFromWorkbin
    }

    /// <summary>
    /// Delegates for actions that report success as a bool.
    /// </summary>
    public delegate bool ActionWithParam(object param);
    
    public delegate bool ActionWithParameters(object param, object param2);
}

using System;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Enum Protocol action.
    /// </summary>
    public enum ProtocolAction
    {
        /// <summary>
        /// The Alternate
        /// </summary>
        Alternate,
        /// <summary>
        /// The AnswerCall
        /// </summary>
        AnswerCall,
        /// <summary>
        /// The AttachUserData
        /// </summary>
        AttachUserData,
        /// <summary>
        /// The CancelForward
        /// </summary>
        CancelForward,

        /// <summary>
        /// The CompleteConference
        /// </summary>
        CompleteConference,

        /// <summary>
        /// The CompleteTransfer
        /// </summary>
        CompleteTransfer,

        /// <summary>
        /// The InitConference
        /// </summary>
        InitConference,
        
        /// <summary>
        /// The DeleteFromConference
        /// </summary>
        DeleteFromConference,

        /// <summary>
        /// The DeleteUserData
        /// </summary>
        DeleteUserData,


        /// <summary>
        /// The Hold
        /// </summary>
        Hold,

        /// <summary>
        /// The InitTransfer
        /// </summary>
        InitTransfer,

        /// <summary>
        /// The ListenDisconnect
        /// </summary>
        ListenDisconnect,

        /// <summary>
        /// The ListenReconnect
        /// </summary>
        ListenReconnect,

        /// <summary>
        /// The Login
        /// </summary>
        Login,

        /// <summary>
        /// The Logout
        /// </summary>
        Logout,

        /// <summary>
        /// The MakeCall
        /// </summary>
        MakeCall,

        /// <summary>
        /// The MuteOff
        /// </summary>
        MuteOff,
        /// <summary>
        /// The MuteOn
        /// </summary>
        MuteOn,

        /// <summary>
        /// The MuteTransfer
        /// </summary>
        MuteTransfer,

        /// <summary>
        /// The NotReady
        /// </summary>
        NotReady,

        /// <summary>
        /// The Ready
        /// </summary>
        Ready,
        /// <summary>
        /// The Reconnect
        /// </summary>
        Reconnect,

        /// <summary>
        /// The RedirectCall
        /// </summary>
        RedirectCall,

        /// <summary>
        /// The ReleaseCall
        /// </summary>
        ReleaseCall,

        /// <summary>
        /// The Retrieve
        /// </summary>
        Retrieve,

        /// <summary>
        /// The SendDTMF
        /// </summary>
        SendDTMF,

        /// <summary>
        /// The SetDNDOff
        /// </summary>
        SetDNDOff,

        /// <summary>
        /// The SetDNDOn
        /// </summary>
        SetDNDOn,

        /// <summary>
        /// The SetForward
        /// </summary>
        SetForward,

        /// <summary>
        /// The SingleStepConference
        /// </summary>
        SingleStepConference,

        /// <summary>
        /// The SingleStepTransfer
        /// </summary>
        SingleStepTransfer,

        /// <summary>
        /// The UpdateUserData
        /// </summary>
        UpdateUserData,
        AgentGroupQuery,
        AgentLogin,
        CallErrorOperation,
        CallbackQuery,
        CancelCallback,
        CancelCallbackByCall,
        Consult,
        DeleteFromQueue,
        DirectCallbackQuery,
        EstablishCompanyCallback,
        GetDeviceQuery,
        InitiateCompanyCallback,
        InitiateDepartmentCallback,
        InitiateEntityCallback,
        InitiateTransfer,
        ReadyWorkMode,
        ReconnectConsultation,
        RedirectNotReady,
        ReleaseInConsultation,
        ReleaseInConsultationTransfer,
        ReleaseInTransfer,
        Routing,
        RoutingStrategyQuery,
        RoutingTargetQuery,
        // The names the desktop reads some actions under: the same actions.
        HoldCall = Hold,
        RetrieveCall = Retrieve,
        ReconnectCall = Reconnect,
        DndOn = SetDNDOn,
        DndOff = SetDNDOff,
        ForwardSet = SetForward,
        ForwardCancel = CancelForward,
       }
    
    /// <summary>
    /// Service that tells which actions are possible or supported.
    /// </summary>
    [EnterpriseService("PSTService")]
    public interface IPSTService
    {
        /// <summary>
        /// Determines whether the protocol action is possible for the interaction.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        Boolean IsPossible(IInteraction interaction, ProtocolAction action);

        /// <summary>
        /// Interactions the manipulation.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <param name="action">The action.</param>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        Boolean IsPossible(IInteraction interaction, AgentAction action, WorkMode mode);

	        /// <summary>
        /// Forwards the manipulation.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <param name="action">The action.</param>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        Boolean IsPossible(IInteraction interaction, ForwardAction action, ForwardModeType mode);
        /// <summary>
        /// Arethe possible.
        /// </summary>
        /// <param name="interaction">The interaction.</param>
        /// <returns></returns>
        Boolean[] ArePossible(IInteraction interaction);

        /// <summary>
        /// Manipulation for device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        Boolean IsPossible(IDevice device, DeviceAction action);

        /// <summary>
        /// Interactions the manipulation.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="action">The action.</param>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        Boolean IsPossible(IDevice device, AgentAction action, WorkMode mode);

        /// <summary>
        /// Forwards the manipulation.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="action">The action.</param>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        Boolean IsPossible(IDevice device, ForwardAction action, ForwardModeType mode);        

        /// <summary>
        /// Sets the device action possible.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns></returns>
        Boolean[] ArePossible(IDevice device);

        /// <summary>
        /// Determines whether the channel supports the protocol action.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        Boolean IsCapable(IClientChannel channel, ProtocolAction action);

        /// <summary>
        /// Ises the capable for channel.
        /// </summary>
        /// <param name="ID">The ID.</param>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        Boolean IsCapable(String ID, ProtocolAction action);

        /// <summary>
        /// Ares the capable.
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <returns></returns>
        Boolean[] AreCapable(IClientChannel channel);

        /// <summary>
        /// Ares the capable.
        /// </summary>
        /// <param name="ID">The ID.</param>
        /// <returns></returns>
        Boolean[] AreCapable(String ID);

    }

 

}

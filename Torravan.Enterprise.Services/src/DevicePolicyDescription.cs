/*
 * Decides, for each protocol action, whether a device may perform it, by mapping the action to a
 * predicate over a DeviceContext. Every new instance builds its own dictionary of 29 entries, but
 * the values are the same shared static delegates. Twenty of them return false whatever the
 * context. Eight require Status to be Registered and Policy to be non-null, and Login alone
 * requires Status Logined with a non-null Policy. No predicate reads the context's flag
 * dictionary.
 */
using Torravan.Enterprise.Model.Device;

namespace Torravan.Enterprise.Services
{
    using System;
    using System.Collections.Generic;

    public class DevicePolicyDescription
    {
        /// <summary>
        /// Callers look up an action and invoke the delegate with a context. An action missing from
        /// the map makes the indexer throw KeyNotFoundException, and the setter accepts any
        /// replacement map, including null.
        /// </summary>
        public IDictionary<ProtocolAction, Func<DeviceContext, bool>> FunctionAvalabilityPredicates
        {
            get
            {
                return predicates;
            }

            set
            {
                predicates = value;
            }
        }

        IDictionary<ProtocolAction, Func<DeviceContext, bool>> predicates;
        /// <summary>
        /// The constant-false predicates never touch their argument, so they return false even for
        /// a null context. The others dereference it and throw NullReferenceException on null.
        /// These fields are static but not readonly, so reassigning one affects only dictionaries
        /// built afterwards, because each constructor copies the delegate references at that
        /// moment.
        /// </summary>
        static Func<DeviceContext, bool> canAlternate =
            context => false;
        static Func<DeviceContext, bool> canAnswerCall =
            context => false;
        /// <summary>
        /// For example, a context with Status Registered and Policy null yields false. The action
        /// counts as available only when both conditions hold.
        /// </summary>
        static Func<DeviceContext, bool> canCancelForward =
            context => context.Status == DeviceStateType.Registered && context.Policy != null;
        static Func<DeviceContext, bool> canCompleteConference =
            context => false;
        static Func<DeviceContext, bool> canCompleteTransfer =
            context => false;
        static Func<DeviceContext, bool> canInitConference =
            context => false;
        static Func<DeviceContext, bool> canDeleteFromConference =
            context => false;
        static Func<DeviceContext, bool> canHold =
            context => false;
        static Func<DeviceContext, bool> canInitTransfer =
            context => false;
        static Func<DeviceContext, bool> canListenDisconnect =
            context => false;
        static Func<DeviceContext, bool> canListenReconnect =
            context => false;
        /// <summary>
        /// Unlike the other state-dependent predicates, this one checks for DeviceStateType.Logined
        /// rather than Registered.
        /// </summary>
        static Func<DeviceContext, bool> canLogin =
            context => context.Status == DeviceStateType.Logined && context.Policy != null;
        static Func<DeviceContext, bool> canLogout =
            context => context.Status == DeviceStateType.Registered && context.Policy != null;
        static Func<DeviceContext, bool> canMakeCall =
            context => context.Status == DeviceStateType.Registered && context.Policy != null;
        static Func<DeviceContext, bool> canMuteOff =
            context => false;
        static Func<DeviceContext, bool> canMuteOn =
            context => false;
        static Func<DeviceContext, bool> canMuteTransfer =
            context => false;
        static Func<DeviceContext, bool> canNotReady =
            context => context.Status == DeviceStateType.Registered && context.Policy != null;
        static Func<DeviceContext, bool> canReady =
            context => context.Status == DeviceStateType.Registered && context.Policy != null;
        static Func<DeviceContext, bool> canReconnect =
            context => false;
        static Func<DeviceContext, bool> canRedirectCall =
            context => false;
        static Func<DeviceContext, bool> canReleaseCall =
            context => false;
        static Func<DeviceContext, bool> canRetrieve =
            context => false;
        static Func<DeviceContext, bool> canSendDtmf =
            context => false;
        static Func<DeviceContext, bool> canSetDndOff =
            context => context.Status == DeviceStateType.Registered && context.Policy != null;
        static Func<DeviceContext, bool> canSetDndOn =
            context => context.Status == DeviceStateType.Registered && context.Policy != null;
        static Func<DeviceContext, bool> canSetForward =
            context => context.Status == DeviceStateType.Registered && context.Policy != null;
        static Func<DeviceContext, bool> canSingleStepConference =
            context => false;
        static Func<DeviceContext, bool> canSingleStepTransfer =
            context => false;

        /// <summary>
        /// Static field initializers run before the first instance is constructed, so every
        /// delegate placed in the map is already non-null. The collection uses index initializers,
        /// so each entry is an indexer assignment: a repeated key would overwrite the earlier entry
        /// instead of throwing as Add would.
        /// </summary>
        public DevicePolicyDescription()
        {
            FunctionAvalabilityPredicates = new Dictionary<ProtocolAction, Func<DeviceContext, bool>>
            {
                [ProtocolAction.Alternate] = canAlternate,
                [ProtocolAction.AnswerCall] = canAnswerCall,
                [ProtocolAction.CancelForward] = canCancelForward,
                [ProtocolAction.CompleteConference] = canCompleteConference,
                [ProtocolAction.CompleteTransfer] = canCompleteTransfer,
                [ProtocolAction.InitConference] = canInitConference,
                [ProtocolAction.DeleteFromConference] = canDeleteFromConference,
                [ProtocolAction.Hold] = canHold,
                [ProtocolAction.InitTransfer] = canInitTransfer,
                [ProtocolAction.ListenDisconnect] = canListenDisconnect,
                [ProtocolAction.ListenReconnect] = canListenReconnect,
                [ProtocolAction.Login] = canLogin,
                [ProtocolAction.Logout] = canLogout,
                [ProtocolAction.MakeCall] = canMakeCall,
                [ProtocolAction.MuteOff] = canMuteOff,
                [ProtocolAction.MuteOn] = canMuteOn,
                [ProtocolAction.MuteTransfer] = canMuteTransfer,
                [ProtocolAction.NotReady] = canNotReady,
                [ProtocolAction.Ready] = canReady,
                [ProtocolAction.Reconnect] = canReconnect,
                [ProtocolAction.RedirectCall] = canRedirectCall,
                [ProtocolAction.ReleaseCall] = canReleaseCall,
                [ProtocolAction.Retrieve] = canRetrieve,
                [ProtocolAction.SendDTMF] = canSendDtmf,
                [ProtocolAction.SetDNDOff] = canSetDndOff,
                [ProtocolAction.SetDNDOn] = canSetDndOn,
                [ProtocolAction.SetForward] = canSetForward,
                [ProtocolAction.SingleStepConference] = canSingleStepConference,
                [ProtocolAction.SingleStepTransfer] = canSingleStepTransfer
            };
        }
    }
}

/*
 * Decides, per protocol action, whether a voice action is available by looking up a predicate and
 * applying it to a context snapshot. Most predicates read one slot of the context's capability
 * flags, and a few always return false. The context is read only when a predicate runs, so one
 * dictionary serves any number of contexts.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.SwitchAbstraction;
using ProtocolAction = Torravan.Enterprise.SwitchAbstraction.ProtocolAction;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Snapshot passed to each availability predicate; none of the predicates built here read
    /// Status.
    /// </summary>
    public class VoiceProtocolContext
    {
        public string Status { get; set; }

        /// <summary>
        /// Flags indexed by position: the predicates read indices 0 to 30, so an array of 31 or
        /// more flags is needed. A shorter array throws IndexOutOfRangeException, and a null array
        /// throws NullReferenceException, but only when a predicate that reads it is called.
        /// </summary>
        public bool[] Capabilities { get; set; }
    }

    public class VoiceProtocolPolicyDescription
    {
        public VoiceProtocolPolicyDescription()
        {
            // Each flag index matches the entry's position in this list; for example, Consult is
            // the eighth entry and reads Capabilities[7]. The seven false entries (AttachUserData,
            // DeleteUserData, Login, Logout, NotReady, Ready, UpdateUserData) leave their indices
            // unread and ignore the context, so they work even with null Capabilities. Looking up
            // an action not listed here throws KeyNotFoundException.
            FunctionAvalabilityPredicates = new Dictionary<ProtocolAction, Func<VoiceProtocolContext, bool>>
            {
                { ProtocolAction.AgentGroupQuery, context => context.Capabilities[0] },
                { ProtocolAction.AgentLogin, context => context.Capabilities[1] },
                { ProtocolAction.AttachUserData, context => false },
                { ProtocolAction.CallbackQuery, context => context.Capabilities[3] },
                { ProtocolAction.CallErrorOperation, context => context.Capabilities[4] },
                { ProtocolAction.CancelCallback, context => context.Capabilities[5] },
                { ProtocolAction.CancelCallbackByCall, context => context.Capabilities[6] },
                { ProtocolAction.Consult, context => context.Capabilities[7] },
                { ProtocolAction.DeleteUserData, context => false },
                { ProtocolAction.DeleteFromQueue, context => context.Capabilities[9] },
                { ProtocolAction.DirectCallbackQuery, context => context.Capabilities[10] },
                { ProtocolAction.EstablishCompanyCallback, context => context.Capabilities[11] },
                { ProtocolAction.GetDeviceQuery, context => context.Capabilities[12] },
                { ProtocolAction.Login, context => false },
                { ProtocolAction.Logout, context => false },
                { ProtocolAction.InitiateCompanyCallback, context => context.Capabilities[15] },
                { ProtocolAction.InitiateDepartmentCallback, context => context.Capabilities[16] },
                { ProtocolAction.InitiateEntityCallback, context => context.Capabilities[17] },
                { ProtocolAction.InitiateTransfer, context => context.Capabilities[18] },
                { ProtocolAction.NotReady, context => false },
                { ProtocolAction.Ready, context => false },
                { ProtocolAction.ReadyWorkMode, context => context.Capabilities[21] },
                { ProtocolAction.ReconnectConsultation, context => context.Capabilities[22] },
                { ProtocolAction.RedirectNotReady, context => context.Capabilities[23] },
                { ProtocolAction.ReleaseInConsultation, context => context.Capabilities[24] },
                { ProtocolAction.ReleaseInConsultationTransfer, context => context.Capabilities[25] },
                { ProtocolAction.ReleaseInTransfer, context => context.Capabilities[26] },
                { ProtocolAction.RetrieveCall, context => context.Capabilities[27] },
                { ProtocolAction.Routing, context => context.Capabilities[28] },
                { ProtocolAction.RoutingStrategyQuery, context => context.Capabilities[29] },
                { ProtocolAction.RoutingTargetQuery, context => context.Capabilities[30] },
                { ProtocolAction.UpdateUserData, context => false }
            };
  }

        /// <summary>
        /// Gets or sets a dictionary which maps the protocol action to the context predicate.
        /// The method returns true if the action is available according to the predicate
        /// calculated based on certain context in the current protocol state.
        /// </summary>
        /// <value>
        /// The function avalabilities predicates.
        /// </value>
        public IDictionary<ProtocolAction, Func<VoiceProtocolContext, bool>> FunctionAvalabilityPredicates { get; set; }
    }
}

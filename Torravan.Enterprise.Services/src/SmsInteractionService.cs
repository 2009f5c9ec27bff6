/*
 * Describes which protocol actions an IM interaction may perform, as a table from each
 * ProtocolAction to a predicate over the interaction's current context. InteractionContext carries
 * the state the predicates read, and InteractionPolicyDescription builds the default table in its
 * constructor. Most entries are fixed: call-handling actions such as Hold, MakeCall or ReleaseCall
 * are always allowed, while agent-state actions such as Login, Ready, SetDNDOn and SetForward are
 * always refused. Only three entries depend on the context, reading IsRelated or Status.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Framework.StateMachine;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Voice.Protocols.TServer.Requests;
using Torravan.Platform.SwitchPolicy;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// State handed to each availability predicate; in the default table only Status and IsRelated
    /// are read.
    /// </summary>
    public class InteractionContext
    {
        private InteractionStateType m_Status;
        public InteractionStateType Status { get => m_Status; set => m_Status = value; }

        private bool m_IsRelated;
        public bool IsRelated { get => m_IsRelated; set => m_IsRelated = value; }

        /// <summary>
        /// Carried with the context, though none of the default predicates consult it.
        /// </summary>
        private FunctionAvailabilityPolicy m_Policy;
        public FunctionAvailabilityPolicy Policy { get => m_Policy; set => m_Policy = value; }
    }

    public class InteractionPolicyDescription
    {

        /// <summary>
        /// Replaceable through its setter; an action that is absent from the table has no predicate
        /// at all, so lookups for it must handle a missing key.
        /// </summary>
        private IDictionary<ProtocolAction, Func<InteractionContext, bool>> m_FunctionAvalabilityPredicates;
        public IDictionary<ProtocolAction, Func<InteractionContext, bool>> FunctionAvalabilityPredicates { get => m_FunctionAvalabilityPredicates; set => m_FunctionAvalabilityPredicates = value; }

        /// <summary>
        /// Initializes the default policy of IM channel object.
        /// </summary>
        public InteractionPolicyDescription()
        {
            // A collection initializer on Dictionary throws ArgumentException at construction if
            // any ProtocolAction were listed twice.
            m_FunctionAvalabilityPredicates = new Dictionary<ProtocolAction, Func<InteractionContext, bool>>()
            {
                {ProtocolAction.Alternate, c => {
                    return true;
                }},
                {ProtocolAction.AnswerCall, c => {
                    return true;
                }},
                {ProtocolAction.CancelForward, c => {
                    return false;
                }},
                {ProtocolAction.CompleteConference, c => {
                    // Completing a conference or transfer needs a related interaction; a context
                    // with IsRelated false makes this and CompleteTransfer return false.
                    return c.IsRelated;
                }},
                {ProtocolAction.CompleteTransfer, c => {
                    return c.IsRelated;
                }},
                {ProtocolAction.InitConference, c => {
                    return true;
                }},
                {ProtocolAction.DeleteFromConference, c => {
                    return true;
                }},
                {ProtocolAction.Hold, c =>{
                    return true;
                }},
                {ProtocolAction.InitTransfer, c => {
                    return true;
                }},
                {ProtocolAction.ListenDisconnect, c => {
                    return true;
                }},
                {ProtocolAction.ListenReconnect, c => {
                    return true;
                }},
                {ProtocolAction.Login, c => {
                    // Login, Logout, Ready and NotReady concern the agent rather than the
                    // interaction, and are refused here whatever the context holds.
                    return false;
                }},
                {ProtocolAction.Logout,c => {
                    return false;
                }},
                {ProtocolAction.MakeCall,c => {
                    return true;
                }},
                {ProtocolAction.MuteOff, c => {
                    return true;
                }},
                {ProtocolAction.MuteOn, c => {
                    return true;
                }},
                {ProtocolAction.MuteTransfer, c => {
                    return true;
                }},
                {ProtocolAction.NotReady, c => {
                    return false;
                }},
                {ProtocolAction.Ready, c => {
                    return false;
                }},
                {ProtocolAction.Reconnect, c => {
                    return true;
                }},
                {ProtocolAction.RedirectCall, c => {
                    return true;
                }},
                {ProtocolAction.ReleaseCall, c => {
                    return true;
                }},
                {ProtocolAction.Retrieve, c => {
                    return true;
                }},
                {ProtocolAction.SendDTMF, c => {
                    // The only status-dependent entry: a context whose Status is Connected allows
                    // DTMF, and any other status, such as a held interaction, refuses it.
                    return c.Status == InteractionStateType.Connected;
                }},
                {ProtocolAction.SetDNDOff, c => {
                    // Do-not-disturb and forwarding entries return false regardless of context.
                    return false;
                }},
                {ProtocolAction.SetDNDOn, c => {
                    return false;
                }},
                {ProtocolAction.SetForward, c => {
                    return false ;
                }},
                {ProtocolAction.SingleStepConference, c => {
                    return true;
                }},
                {ProtocolAction.SingleStepTransfer, c => {
                    return true;
                }}
            };
        }
    }

}

/*
 * Extends the identity domain with event subscription for one identity at a time. A caller
 * registers an Action handler that receives envelopes carrying an IAgent, and may narrow it with
 * strategies and filters. Typed filters can be attached, detached and listed for a single
 * identity.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Strategy;

namespace Torravan.Enterprise.Services
{
    [EnterpriseService("identityService")]
    public interface IIdentityService : IIdentityDomain
    {
        IIdentityService RegisterEvents(IIdentity agent, Action<IEnvelope<IAgent>> handler);
        IIdentityService UnRegisterEvents(IIdentity agent, Action<IEnvelope<IAgent>> handler);
        /// <summary>
        /// The three narrowing overloads differ only in how strategies and filters are given: as
        /// IStrategy and IFilter objects, as strategy name strings with IFilter objects, or as
        /// Attribute arrays for both.
        /// </summary>
        IIdentityService RegisterEvents(IIdentity agent, Action<IEnvelope<IAgent>> handler, IStrategy[] strategyList, IFilter[] filterList);
        IIdentityService RegisterEvents(IIdentity agent, Action<IEnvelope<IAgent>> handler, string[] strategyList, IFilter[] filterList);
        IIdentityService RegisterEvents(IIdentity agent, Action<IEnvelope<IAgent>> handler, Attribute[] strategyList, Attribute[] filterList);

        IIdentityService RegisterFilter<T>(IIdentity agent, T filter);
        IIdentityService UnRegisterFilter<T>(IIdentity agent, T filter);

        IEnumerable<T> ListFilter<T>(IIdentity agent);
    }
}

/*
 * Wires agent-event handler methods of a newly built object into identity routing once Unity has
 * finished building it. PostBuildUp takes the container from the build's creation parameters. From
 * it, it resolves the dictionary named "callbacks" and the router named "identityService". It then
 * reflects over the object's static methods and afterwards its instance methods. Each method
 * carrying EnterpriseAgentEventAttribute is recorded in the dictionary under its Uid if that key
 * is new, and turned into an Action over agent envelopes that is registered for every identity the
 * router lists. Static handlers are bound with no target and instance handlers to the built object
 * itself.
 */
namespace Torravan.Enterprise.Services.Container.Unity
{
    using System;
    using Torravan.Enterprise.Commons;
    using Torravan.Enterprise.Framework;
    using Torravan.Enterprise.Framework.Attributes;
    using Torravan.Enterprise.Framework.Container.Unity;
    using Torravan.Enterprise.Model.ServiceModel;
    using Microsoft.Practices.ObjectBuilder2;
    using Microsoft.Practices.Unity;
    /// <summary>
    /// Builder strategy with no fields, so one instance can serve any number of builds; only the
    /// post-build stage is overridden, so it runs after the object exists.
    /// </summary>
    [Serializable]
    public class AgentCallbackAttributeStrategy : BuilderStrategy
    {
        /// <summary>
        /// Returns without effect when a prerequisite is missing: no built object, no
        /// creation-parameter policy, or a first parameter that is not a UnityContainer. Exceptions
        /// from reflection, CreateDelegate or the router are not caught here and surface in the
        /// Unity build.
        /// </summary>
        public override void PostBuildUp(IBuilderContext context)
        {
            // Objects that hasInterface reports as implementing IService are never scanned for
            // agent handlers.
            if (context.Existing != null && context.Existing.hasInterface(typeof(IService)) == false)
            {
                // The policy is looked up with a null build key, and its first parameter is used
                // as the container for every resolution below.
                var policy = context.Policies.Get<ICreationParametersPolicy>(null);
                if (policy != null)
                {
                    var uc = policy.Parameters[0] as UnityContainer;
                    if (uc != null)
                    {
                        // Resolved by name on each build; a null result only skips the Uid
                        // bookkeeping, while router registration still goes ahead.
                        var contextCallbacks = uc.Resolve(typeof(SafeIDictionary<Guid, EnterpriseContextCallback>), "callbacks") as SafeIDictionary<Guid, EnterpriseContextCallback>;

                        var router = uc.Resolve<IIdentityService>("identityService");

                        // Static methods are handled before instance methods, so when a static and
                        // an instance handler declare the same Uid, the static one is what the
                        // dictionary keeps. Reflection gives no fixed order among methods within
                        // one pass.
                        var M1 = context.Existing.GetType().GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                        if (M1 != null)
                        {
                            foreach (var _callback in M1)
                            {
                                var callback = _callback;
                                // Read including inherited attributes; both arrays are handed
                                // unchanged to every registration this method produces.
                                var strategyAttribute = callback.GetCustomAttributes(typeof(EnterpriseStrategyAttribute), true) as EnterpriseStrategyAttribute[];
                                var filterAttribute = callback.GetCustomAttributes(typeof(EnterpriseFilterAttribute), true) as EnterpriseFilterAttribute[];
                                var attributes = callback.GetCustomAttributes(true);
                                if (attributes != null)
                                {
                                    foreach (var attirbute in attributes)
                                    {
                                        var attr = (System.Attribute)attirbute;
                                        // A method carrying several agent event attributes is
                                        // processed once per attribute, so it can be registered
                                        // more than once for the same identity.
                                        if (attr is EnterpriseAgentEventAttribute)
                                        {
                                            var _attr = attr as EnterpriseAgentEventAttribute;
                                            if (contextCallbacks != null)
                                            {
                                                if (_attr != null)
                                                {
                                                    // The first method seen with a given Uid owns the
                                                    // entry; later ones with that Uid are still
                                                    // registered with the router but leave the
                                                    // dictionary unchanged. Static callbacks are stored
                                                    // with a null target.
                                                    if (!contextCallbacks.ContainsKey(_attr.Uid))
                                                    {
                                                        contextCallbacks.Add(_attr.Uid, new EnterpriseContextCallback(_attr, attributes, callback, null));
                                                    }
                                                }
                                            }
                                            // A null target works only for a static method whose
                                            // signature matches Action of an agent envelope;
                                            // otherwise CreateDelegate throws. It is created even
                                            // when no router resolved, and one delegate is reused
                                            // for every identity.
                                            var action = Delegate.CreateDelegate(typeof(Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Agent.IAgent>>), null, callback);
                                            if (router != null)
                                            {
                                                // Identities are listed afresh for each attribute; a
                                                // null list means nothing is registered. Example:
                                                // one attribute and three identities give three
                                                // RegisterEvents calls, plus three RegisterFilter
                                                // calls when Filter is set.
                                                var identities = router.ListIdentities(null);
                                                if (identities != null)
                                                {
                                                    foreach (var _identity in identities)
                                                    {
                                                        var identity = _identity;

                                                        // The attribute's Filter, when present, is
                                                        // registered per identity ahead of the handler.
                                                        if (_attr.Filter != null)
                                                        {
                                                            router.RegisterFilter<string[]>(identity, _attr.Filter);
                                                        }
                                                        // With at least one strategy attribute on the
                                                        // method, the strategy and filter arrays travel with
                                                        // the registration; with none, the plain overload is
                                                        // used and any filter attributes are not passed.
                                                        if (strategyAttribute.GetLength(0) > 0)
                                                        {
                                                            router.RegisterEvents(identity, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Agent.IAgent>>)action, strategyAttribute, filterAttribute);
                                                        }
                                                        else
                                                        {
                                                            router.RegisterEvents(identity, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Agent.IAgent>>)action);
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Instance pass, public and non-public, which also sees inherited methods
                        // that reflection returns; it follows the static pass but binds each
                        // handler to the built object.
                        var M2 = context.Existing.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                        if (M2 != null)
                        {
                            foreach (var _callback in M2)
                            {
                                var callback = _callback;
                                var strategyAttribute = callback.GetCustomAttributes(typeof(EnterpriseStrategyAttribute), true) as EnterpriseStrategyAttribute[];
                                var filterAttribute = callback.GetCustomAttributes(typeof(EnterpriseFilterAttribute), true) as EnterpriseFilterAttribute[];
                                var attributes = callback.GetCustomAttributes(true);
                                if (attributes != null)
                                {
                                    foreach (var attirbute in attributes)
                                    {
                                        var attr = (System.Attribute)attirbute;
                                        if (attr is EnterpriseAgentEventAttribute)
                                        {
                                            var _attr = attr as EnterpriseAgentEventAttribute;
                                            if (contextCallbacks != null)
                                            {
                                                if (!contextCallbacks.ContainsKey(_attr.Uid))
                                                {
                                                    // The stored callback keeps the built object as its
                                                    // target so the instance method can be invoked
                                                    // later; an existing Uid entry is left as it was.
                                                    contextCallbacks.Add(_attr.Uid, new EnterpriseContextCallback(_attr, attributes, callback, context.Existing));
                                                }
                                            }

                                            if (router != null)
                                            {
                                                var identities = router.ListIdentities(null);
                                                if (identities != null)
                                                {
                                                    foreach (var _identity in identities)
                                                    {
                                                        var identity = _identity;

                                                        // Created inside the identity loop, so each identity
                                                        // gets its own delegate bound to context.Existing.
                                                        // It is only built when the router and its identity
                                                        // list are present.
                                                        var action = Delegate.CreateDelegate(typeof(Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Agent.IAgent>>), context.Existing, callback);
                                                        if (_attr.Filter != null)
                                                        {
                                                            router.RegisterFilter<string[]>(identity, _attr.Filter);
                                                        }
                                                        if (strategyAttribute.GetLength(0) > 0)
                                                        {
                                                            router.RegisterEvents(identity, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Agent.IAgent>>)action, strategyAttribute, filterAttribute);
                                                        }
                                                        else
                                                        {
                                                            router.RegisterEvents(identity, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Agent.IAgent>>)action);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

}

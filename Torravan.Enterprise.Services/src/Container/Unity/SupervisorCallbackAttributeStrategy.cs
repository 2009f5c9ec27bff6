/*
 * Subscribes monitoring handler methods of a newly built object to channels through the supervisor
 * service once Unity has built it. PostBuildUp takes the container from the build's first creation
 * parameter. From it, it resolves the "callbacks" dictionary, the "supervisorService" subscriber
 * and the "channelService" router. It then scans static methods before instance methods. Every
 * EnterpriseMonitorEventAttribute stores a callback under its Uid if that key is new. When the
 * attribute names a Channel, it also becomes an Action over ISupervisorInfo envelopes, subscribed
 * on the channel the router returns.
 */
namespace Torravan.Enterprise.Services.Container.Unity
{
    using System;
    using Torravan.Enterprise.Commons;
    using Torravan.Enterprise.Framework;
    using Torravan.Enterprise.Framework.Attributes;
    using Torravan.Enterprise.Framework.Container.Unity;
    using Torravan.Enterprise.Model.Channel;
    using Torravan.Enterprise.Model.ServiceModel;
    using Microsoft.Practices.ObjectBuilder2;
    using Microsoft.Practices.Unity;
    /// <summary>
    /// Builder strategy with no fields, acting only after an object has been built.
    /// </summary>
    [Serializable]
    public class SupervisorCallbackAttributeStrategy : BuilderStrategy
    {
        /// <summary>
        /// Returns quietly when a prerequisite is missing. Exceptions from reflection, delegate
        /// creation or either service propagate into the Unity build.
        /// </summary>
        public override void PostBuildUp(IBuilderContext context)
        {
            // Objects that hasInterface reports as implementing IService are left alone.
            if (context.Existing != null && context.Existing.hasInterface(typeof(IService)) == false)
            {
                var policy = context.Policies.Get<ICreationParametersPolicy>(null);
                if (policy != null)
                {
                    // The first creation parameter must be a UnityContainer; anything else means
                    // no callbacks and no subscriptions.
                    var uc = policy.Parameters[0] as UnityContainer;
                    if (uc != null)
                    {
                        // A null dictionary only skips Uid bookkeeping; subscriptions still go
                        // ahead.
                        var contextCallbacks = uc.Resolve(typeof(SafeIDictionary<Guid, EnterpriseContextCallback>), "callbacks") as SafeIDictionary<Guid, EnterpriseContextCallback>;

                        // Subscriptions are made through this service; the channel service
                        // resolved next only maps channel names to channels.
                        var subscriber = uc.Resolve<ISupervisorService>("supervisorService");

                        var router = uc.Resolve<IChannelService>("channelService");

                        // Static methods are scanned first, so a Uid also declared on an instance
                        // method stays with the static handler. Reflection gives no fixed order
                        // within one pass.
                        var M1 = context.Existing.GetType().GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                        if (M1 != null)
                        {
                            foreach (var _callback in M1)
                            {
                                var callback = _callback;
                                // Includes inherited attributes; both arrays are passed unchanged
                                // to every subscription made for this method.
                                var strategyAttribute = callback.GetCustomAttributes(typeof(EnterpriseStrategyAttribute), true) as EnterpriseStrategyAttribute[];
                                var filterAttribute = callback.GetCustomAttributes(typeof(EnterpriseFilterAttribute), true) as EnterpriseFilterAttribute[];
                                var attributes = callback.GetCustomAttributes(true);
                                if (attributes != null)
                                {
                                    foreach (var attirbute in attributes)
                                    {
                                        var attr = (System.Attribute)attirbute;
                                        // eventAttribute is null for any other attribute type,
                                        // which is the single test that selects monitor handlers.
                                        var eventAttribute = attr as EnterpriseMonitorEventAttribute;
                                        if (eventAttribute != null)
                                        {
                                            if (contextCallbacks != null)
                                            {
                                                var _attr = eventAttribute;
                                                if (_attr != null)
                                                {
                                                    // Only the first method with a given Uid is stored;
                                                    // later duplicates are still subscribed. Static
                                                    // entries get a null target.
                                                    if (!contextCallbacks.ContainsKey(_attr.Uid))
                                                    {
                                                        contextCallbacks.Add(_attr.Uid, new EnterpriseContextCallback(_attr, attributes, callback, null));
                                                    }
                                                }
                                            }

                                            // An attribute without a Channel contributes only the
                                            // dictionary entry; no delegate is built, so the
                                            // method's signature goes unchecked.
                                            if (eventAttribute.Channel != null)
                                            {
                                                // The static method must match Action of an
                                                // ISupervisorInfo envelope, or CreateDelegate
                                                // throws.
                                                var action = Delegate.CreateDelegate(typeof(Action<Torravan.Enterprise.Model.Envelope.IEnvelope<ISupervisorInfo>>), null, callback);
                                                if (router != null)
                                                {
                                                    // A channel name the router cannot resolve yields
                                                    // null and the subscription is skipped. Example: two
                                                    // attributes naming one resolvable and one unknown
                                                    // channel give a single subscription.
                                                    var channel = router.GetChannel(eventAttribute.Channel);
                                                    if (channel != null)
                                                    {
                                                        // With strategy attributes present, both arrays
                                                        // accompany the subscription; otherwise any filter
                                                        // attributes are not passed.
                                                        if (strategyAttribute.GetLength(0) > 0)
                                                        {
                                                            subscriber.RegisterEvents(channel, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<ISupervisorInfo>>)action, strategyAttribute, filterAttribute);
                                                        }
                                                        else
                                                        {
                                                            subscriber.RegisterEvents(channel, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<ISupervisorInfo>>)action);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Instance pass under the same rules, binding handlers to the built
                        // object.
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
                                        var eventAttribute = attr as EnterpriseMonitorEventAttribute;
                                        if (eventAttribute != null)
                                        {
                                            if (contextCallbacks != null)
                                            {
                                                var _attr = eventAttribute;
                                                if (!contextCallbacks.ContainsKey(_attr.Uid))
                                                {
                                                    // Stored with the built object as target; an
                                                    // existing Uid entry is not replaced.
                                                    contextCallbacks.Add(_attr.Uid, new EnterpriseContextCallback(_attr, attributes, callback, context.Existing));
                                                }
                                            }

                                            if (eventAttribute.Channel != null)
                                            {
                                                // Bound to context.Existing, so an instance method
                                                // with any other signature makes CreateDelegate
                                                // throw.
                                                var action = Delegate.CreateDelegate(typeof(Action<Torravan.Enterprise.Model.Envelope.IEnvelope<ISupervisorInfo>>), context.Existing, callback);
                                                if (router != null)
                                                {
                                                    // Same channel lookup as the static pass; a null
                                                    // channel means this attribute subscribes nothing.
                                                    var channel = router.GetChannel(eventAttribute.Channel);
                                                    if (channel != null)
                                                    {
                                                        if (strategyAttribute.GetLength(0) > 0)
                                                        {
                                                            subscriber.RegisterEvents(channel, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<ISupervisorInfo>>)action, strategyAttribute, filterAttribute);
                                                        }
                                                        else
                                                        {
                                                            subscriber.RegisterEvents(channel, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<ISupervisorInfo>>)action);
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

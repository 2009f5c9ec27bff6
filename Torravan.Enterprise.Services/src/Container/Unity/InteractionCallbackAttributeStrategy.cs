/*
 * Subscribes interaction handler methods of a newly built object to named channels after Unity
 * builds it. PostBuildUp takes the container passed as the first creation parameter. From it, it
 * resolves the "callbacks" dictionary, the "voiceService" subscriber and the "channelService"
 * router, then scans static methods and after them instance methods. Each
 * EnterpriseInteractionEventAttribute records a callback under its Uid if none exists yet. When
 * the attribute names a Channel, the router looks that channel up and the subscriber registers an
 * Action over interaction envelopes on it. Lookup and subscription are split between the two
 * services.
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
    /// Builder strategy with no fields, acting only in the post-build stage.
    /// </summary>
    [Serializable]
    public class InteractionCallbackAttributeStrategy : BuilderStrategy
    {
        /// <summary>
        /// Returns without effect when a prerequisite is missing. Exceptions from reflection,
        /// delegate creation or either service propagate into the Unity build.
        /// </summary>
        public override void PostBuildUp(IBuilderContext context)
        {
            // Objects that hasInterface reports as implementing IService are not scanned.
            if (context.Existing != null && context.Existing.hasInterface(typeof(IService)) == false)
            {
                var policy = context.Policies.Get<ICreationParametersPolicy>(null);
                if (policy != null)
                {
                    // The first creation parameter serves as the container; any other type ends
                    // processing here.
                    var uc = policy.Parameters[0] as UnityContainer;
                    if (uc != null)
                    {
                        // A null dictionary only skips the Uid bookkeeping; channel subscriptions
                        // still proceed.
                        var contextCallbacks = uc.Resolve(typeof(SafeIDictionary<Guid, EnterpriseContextCallback>), "callbacks") as SafeIDictionary<Guid, EnterpriseContextCallback>;

                        // Subscriptions go through this service, while the channel service below
                        // is used only to look channels up by name.
                        var subscriber = uc.Resolve<IVoiceService>("voiceService");

                        var router = uc.Resolve<IChannelService>("channelService");

                        // Static methods first, so a Uid shared with an instance method is
                        // recorded for the static one. Within a pass, reflection gives no ordering
                        // guarantee.
                        var M1 = context.Existing.GetType().GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                        if (M1 != null)
                        {
                            foreach (var _callback in M1)
                            {
                                var callback = _callback;
                                // Inherited attributes are included; both arrays go to every
                                // subscription this method makes.
                                var strategyAttribute = callback.GetCustomAttributes(typeof(EnterpriseStrategyAttribute), true) as EnterpriseStrategyAttribute[];
                                var filterAttribute = callback.GetCustomAttributes(typeof(EnterpriseFilterAttribute), true) as EnterpriseFilterAttribute[];
                                var attributes = callback.GetCustomAttributes(true);
                                if (attributes != null)
                                {
                                    foreach (var attirbute in attributes)
                                    {
                                        var attr = (System.Attribute)attirbute;
                                        if (attr is EnterpriseInteractionEventAttribute)
                                        {
                                            var _attr = attr as EnterpriseInteractionEventAttribute;
                                            if (contextCallbacks != null)
                                            {
                                                if (_attr != null)
                                                {
                                                    // The first Uid wins; a duplicate is still
                                                    // subscribed but leaves the dictionary unchanged.
                                                    // Static entries carry a null target.
                                                    if (!contextCallbacks.ContainsKey(_attr.Uid))
                                                    {
                                                        contextCallbacks.Add(_attr.Uid, new EnterpriseContextCallback(_attr, attributes, callback, null));
                                                    }
                                                }
                                            }

                                            // Without a Channel, the attribute contributes only
                                            // the dictionary entry and no delegate is built. In
                                            // that case the method's signature is never checked.
                                            if (_attr.Channel != null)
                                            {
                                                // The static method must match Action of an
                                                // interaction envelope, or CreateDelegate throws.
                                                var action = Delegate.CreateDelegate(typeof(Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>), null, callback);
                                                if (router != null)
                                                {
                                                    // Each attribute yields at most one subscription. A
                                                    // channel the router returns as null is skipped
                                                    // silently. Example: a method with two attributes
                                                    // naming different channels is subscribed once on
                                                    // each channel that resolves.
                                                    var channel = router.GetChannel(_attr.Channel);
                                                    if (channel != null)
                                                    {
                                                        // With strategy attributes present, both arrays
                                                        // accompany the subscription; otherwise any filter
                                                        // attributes are not passed.
                                                        if (strategyAttribute.GetLength(0) > 0)
                                                        {
                                                            subscriber.RegisterEvents(channel, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>)action, strategyAttribute, filterAttribute);
                                                        }
                                                        else
                                                        {
                                                            subscriber.RegisterEvents(channel, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>)action);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Instance pass under the same rules, with handlers bound to the built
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
                                        if (attr is EnterpriseInteractionEventAttribute)
                                        {
                                            var _attr = attr as EnterpriseInteractionEventAttribute;
                                            if (contextCallbacks != null)
                                            {
                                                if (_attr != null)
                                                {
                                                    if (!contextCallbacks.ContainsKey(_attr.Uid))
                                                    {
                                                        // The target is the built object; an earlier entry
                                                        // for the same Uid is kept.
                                                        contextCallbacks.Add(_attr.Uid, new EnterpriseContextCallback(_attr, attributes, callback, context.Existing));
                                                    }
                                                }
                                            }
                                            if (_attr.Channel != null)
                                            {
                                                // Bound to context.Existing, so the instance method
                                                // must match the same Action signature or
                                                // CreateDelegate throws.
                                                var action = Delegate.CreateDelegate(typeof(Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>), context.Existing, callback);
                                                if (router != null)
                                                {
                                                    // Same lookup as the static pass; an unresolved
                                                    // channel means no subscription for this attribute.
                                                    var channel = router.GetChannel(_attr.Channel) ;
                                                    if (channel != null)
                                                    {
                                                        if (strategyAttribute.GetLength(0) > 0)
                                                        {
                                                            subscriber.RegisterEvents(channel, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>)action, strategyAttribute, filterAttribute);
                                                        }
                                                        else
                                                        {
                                                            subscriber.RegisterEvents(channel, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction>>)action);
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

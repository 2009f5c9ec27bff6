/*
 * Connects device-event handler methods of a newly built object to the device router after Unity
 * builds it. PostBuildUp takes the container from the build's first creation parameter. From it,
 * it resolves the "callbacks" dictionary and the "deviceService" router, then walks the object's
 * static methods followed by its instance methods. Every EnterpriseDeviceEventAttribute on a
 * method records a callback under its Uid unless that key already exists. Each such attribute also
 * becomes an Action over envelopes of IDN, registered for each device the router lists. No
 * separate filter registration takes place; strategy and filter attributes only accompany
 * RegisterEvents.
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
    /// Builder strategy with no fields, acting only after an object has been built.
    /// </summary>
    [Serializable]
    public class DeviceCallbackAttributeStrategy : BuilderStrategy
    {
        /// <summary>
        /// Any missing prerequisite makes it return without effect. Exceptions from reflection,
        /// CreateDelegate or the router are not caught and surface in the Unity build.
        /// </summary>
        public override void PostBuildUp(IBuilderContext context)
        {
            // Objects that hasInterface reports as implementing IService are skipped entirely.
            if (context.Existing != null && context.Existing.hasInterface(typeof(IService)) == false)
            {
                var policy = context.Policies.Get<ICreationParametersPolicy>(null);
                if (policy != null)
                {
                    // The first creation parameter must be a UnityContainer; otherwise no callback
                    // is recorded and no device registration happens.
                    var uc = policy.Parameters[0] as UnityContainer;
                    if (uc != null)
                    {
                        // If this resolves to null, dictionary bookkeeping is skipped but devices
                        // still receive registrations.
                        var contextCallbacks = uc.Resolve(typeof(SafeIDictionary<Guid, EnterpriseContextCallback>), "callbacks") as SafeIDictionary<Guid, EnterpriseContextCallback>;

                        var router = uc.Resolve<IDeviceService>("deviceService");

                        // Static methods come first, so for a Uid declared on both a static and an
                        // instance method, the static entry is the one kept.
                        var M1 = context.Existing.GetType().GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                        if (M1 != null)
                        {
                            foreach (var _callback in M1)
                            {
                                var callback = _callback;
                                // Read with inheritance; the arrays are passed unchanged to each
                                // device registration for this method.
                                var strategyAttribute = callback.GetCustomAttributes(typeof(EnterpriseStrategyAttribute), true) as EnterpriseStrategyAttribute[];
                                var filterAttribute = callback.GetCustomAttributes(typeof(EnterpriseFilterAttribute), true) as EnterpriseFilterAttribute[];
                                var attributes = callback.GetCustomAttributes(true);
                                if (attributes != null)
                                {
                                    foreach (var attirbute in attributes)
                                    {
                                        var attr = (System.Attribute)attirbute;
                                        if (attr is EnterpriseDeviceEventAttribute)
                                        {
                                            var _attr = attr as EnterpriseDeviceEventAttribute;
                                            if (contextCallbacks != null)
                                            {
                                                if (_attr != null)
                                                {
                                                    // After the first method with a Uid, duplicates are
                                                    // not added, yet the later method is still
                                                    // registered with every device. Static callbacks are
                                                    // stored with a null target.
                                                    if (!contextCallbacks.ContainsKey(_attr.Uid))
                                                    {
                                                        contextCallbacks.Add(_attr.Uid, new EnterpriseContextCallback(_attr, attributes, callback, null));
                                                    }
                                                }
                                            }

                                            // Requires a static method matching Action of an IDN
                                            // envelope, or CreateDelegate throws. Creation happens
                                            // before the router check, so a mismatched signature
                                            // fails even with no router.
                                            var action = Delegate.CreateDelegate(typeof(Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Core.IDN>>), null, callback);
                                            if (router != null)
                                            {
                                                // One delegate serves all devices. Example: two
                                                // device event attributes on one method and four
                                                // listed devices give eight RegisterEvents calls.
                                                var devs = router.ListDevices();
                                                if (devs != null)
                                                {
                                                    foreach (var _dev in devs)
                                                    {
                                                        var dev = _dev;

                                                        // If any strategy attribute is present, the overload
                                                        // carrying both arrays is chosen; otherwise the
                                                        // handler is registered without them, and any filter
                                                        // attributes are not passed.
                                                        if (strategyAttribute.GetLength(0) > 0)
                                                        {
                                                            router.RegisterEvents(dev, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Core.IDN>>)action, strategyAttribute, filterAttribute);
                                                        }
                                                        else
                                                        {
                                                            router.RegisterEvents(dev, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Core.IDN>>)action);
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Instance pass, public and non-public; it repeats the static pass with
                        // each handler bound to the built object.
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
                                        if (attr is EnterpriseDeviceEventAttribute)
                                        {
                                            var _attr = attr as EnterpriseDeviceEventAttribute;
                                            if (contextCallbacks != null)
                                            {
                                                if (_attr != null)
                                                {
                                                    if (!contextCallbacks.ContainsKey(_attr.Uid))
                                                    {
                                                        // Stored with context.Existing as the target; an
                                                        // existing Uid keeps its earlier entry.
                                                        contextCallbacks.Add(_attr.Uid, new EnterpriseContextCallback(_attr, attributes, callback, context.Existing));
                                                    }
                                                }
                                            }

                                            // One delegate per attribute, bound to the built
                                            // object, created before the router check and reused
                                            // for all devices.
                                            var action = Delegate.CreateDelegate(typeof(Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Core.IDN>>), context.Existing, callback);
                                            if (router != null)
                                            {
                                                var devs = router.ListDevices();
                                                if (devs != null)
                                                {
                                                    foreach (var _dev in devs)
                                                    {
                                                        var dev = _dev;

                                                        if (strategyAttribute.GetLength(0) > 0)
                                                        {
                                                            router.RegisterEvents(dev, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Core.IDN>>)action, strategyAttribute, filterAttribute);
                                                        }
                                                        else
                                                        {
                                                            router.RegisterEvents(dev, (Action<Torravan.Enterprise.Model.Envelope.IEnvelope<Torravan.Enterprise.Core.IDN>>)action);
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

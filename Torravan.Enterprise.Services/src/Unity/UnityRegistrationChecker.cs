/*
 * Answers whether a Unity container holds a registration for a type, with or without a name, by
 * recording each registration event through a tracking extension and searching those records. Each
 * check fetches the extension with Configure, so it must be added to the container first, and only
 * registrations made after that are seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.ObjectBuilder;

namespace Torravan.Enterprise.Services.Unity
{
    public static class UnityRegistrationChecker
    {
        /// <summary>
        /// The lists are internal so the checks in this class can read them; they keep every event,
        /// repeats included.
        /// </summary>
        public class UnityExtensionWithTypeTracking : UnityContainerExtension
        {
            internal readonly List<RegisterInstanceEventArgs> registeredInstanceTypes = new List<RegisterInstanceEventArgs>();
            internal readonly List<RegisterEventArgs> registeredTypes = new List<RegisterEventArgs>();

            protected override void Initialize()
            {
                // The handlers store the event arguments themselves so later checks can read their
                // type and name fields.
                Context.RegisteringInstance += (sender, e) =>
                {
                    registeredInstanceTypes.Add(e);
                };
                Context.Registering += (sender, e) =>
                {
                    registeredTypes.Add(e);
                };
            }
        }

        /// <summary>
        /// Instance registrations match on RegisteredType and type registrations on TypeFrom, or
        /// TypeTo when no from-type was given; names are ignored, so named and unnamed
        /// registrations both count.
        /// </summary>
        public static bool CanResolve<T>(this IUnityContainer container)
        {
            return        container.Configure<UnityExtensionWithTypeTracking>().registeredInstanceTypes.Any(t => t.RegisteredType == typeof(T))
                       || container.Configure<UnityExtensionWithTypeTracking>().registeredTypes.Any(t => (t.TypeFrom ?? t.TypeTo) == typeof(T));
        }

        /// <summary>
        /// Also requires an InvariantCulture name match; registrations with a null name never
        /// match, and neither does a null name argument.
        /// </summary>
        public static bool CanResolve<T>(this IUnityContainer container, string name)
        {
            return container.Configure<UnityExtensionWithTypeTracking>().registeredInstanceTypes.Any(t => t.RegisteredType != null && t.RegisteredType== typeof (T) && t.Name != null && t.Name.Equals(name, StringComparison.InvariantCulture)) 
                    || container.Configure<UnityExtensionWithTypeTracking>().registeredTypes.Any(t => (t.TypeFrom ?? t.TypeTo) == typeof (T)  && t.Name != null && t.Name.Equals(name, StringComparison.InvariantCulture));
        }

        /// <summary>
        /// Non-generic forms of the two checks above, for callers that only have a Type at run
        /// time.
        /// </summary>
        public static bool CanResolve(this IUnityContainer container, System.Type v)
        {
            return container.Configure<UnityExtensionWithTypeTracking>().registeredInstanceTypes.Any(t => t.RegisteredType == v)
                || container.Configure<UnityExtensionWithTypeTracking>().registeredTypes.Any(t => (t.TypeFrom ?? t.TypeTo) == v);
        }

        public static bool CanResolve(this IUnityContainer container, System.Type v, string name)
        {
            return container.Configure<UnityExtensionWithTypeTracking>().registeredInstanceTypes.Any(t => t.RegisteredType != null && t.RegisteredType == v && t.Name != null && t.Name.Equals(name, StringComparison.InvariantCulture))
                    || container.Configure<UnityExtensionWithTypeTracking>().registeredTypes.Any(t => (t.TypeFrom ?? t.TypeTo) == v && t.Name != null && t.Name.Equals(name, StringComparison.InvariantCulture));
        }

    }
}

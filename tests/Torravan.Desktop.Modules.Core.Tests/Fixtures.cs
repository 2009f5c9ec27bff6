using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;

// The core keeps its options and container in statics, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Torravan.Desktop.Modules.Core.Tests
{
    /// <summary>A stand-in for an interface: a member reads the value given under its name; the rest give defaults.</summary>
    class Fake<T> : RealProxy
    {
        readonly IDictionary<string, object> values;

        Fake(IDictionary<string, object> values) : base(typeof(T)) { this.values = values; }

        public static T Create(IDictionary<string, object> values = null)
        {
            return (T)new Fake<T>(values ?? new Dictionary<string, object>()).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var method = (MethodInfo)call.MethodBase;
            object value;
            if (!values.TryGetValue(method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name, out value))
                value = method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
        }
    }

    /// <summary>Options held in memory, as the application's configuration dictionaries hold them.</summary>
    class MemoryDictionary : ConfigDictionary
    {
        readonly Dictionary<string, object> values;

        public MemoryDictionary(Dictionary<string, object> values) { this.values = values; }
        public override string Name { get { return "Application"; } }
        public override bool GetValueImpl(string key, out object value) { return values.TryGetValue(key, out value); }
        public override bool SetValueImpl(string key, object value) { values[key] = value; return true; }
        public override bool RemoveImpl(string key) { return values.Remove(key); }
        public override void Register() { }
        public override void Unregister() { }
        public override string[] AllKeys { get { return values.Keys.ToArray(); } }
    }

    /// <summary>English texts the desktop's dictionary gives for the keys the tests show.</summary>
    class TestDictionary : LanguageDictionary
    {
        public static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "InteractionType.External", "Inbound" }, { "InteractionType.Internal", "Internal" }, { "InteractionType.Consult", "Consult" }
        };

        protected override object OnTranslate(string uid, string vid, object defaultValue, Type type)
        {
            string text;
            return Texts.TryGetValue(uid, out text) ? text : defaultValue;
        }
    }

    static class Fixtures
    {
        const string Core = ", Torravan.Desktop.Modules.Core";

        /// <summary>A container with the logger, the infrastructure's configuration manager and the core options.</summary>
        public static IUnityContainer CreateContainer(Dictionary<string, object> options)
        {
            var container = new UnityContainerEx();
            container.RegisterInstance<ILogger>(new NullLogger());
            container.RegisterType(typeof(IConfigManager), Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
            ContainerAccessPoint.Container = container;
            var configManager = container.Resolve<IConfigManager>();
            configManager.DictionaryChain.Add(new MemoryDictionary(options));
            CoreOptions.CreateInstance(configManager);
            LanguageDictionary.RegisterDictionary(CultureInfo.InvariantCulture, new TestDictionary());
            return container;
        }

        /// <summary>
        /// Makes the unnamed registration of T that a module's method makes (its class, and the lifetime
        /// manager it gives), read from the method's code: under Mono the method cannot run, for it
        /// also names the module's WPF views.
        /// </summary>
        public static void RegisterAsModule<T>(IUnityContainer container, string module, string method = "RegisterViewsAndServices")
        {
            MethodInfo registrations = Type.GetType(module, true).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
            byte[] il = registrations.GetMethodBody().GetILAsByteArray();
            // The method a call, callvirt or newobj at the offset names, or null where its token names none that loads.
            Func<int, MethodBase> called = at =>
            {
                try { return new byte[] { 0x28, 0x6F, 0x73 }.Contains(il[at]) ? registrations.Module.ResolveMethod(BitConverter.ToInt32(il, at + 1)) : null; }
                catch (Exception) { return null; }
            };
            for (int i = 0; i + 4 < il.Length; i++)
            {
                MethodBase register = called(i);
                if (register == null || register.Name != "RegisterType" || !register.IsGenericMethod
                    || register.GetGenericArguments()[0] != typeof(T) || register.GetParameters()[0].ParameterType == typeof(string))
                    continue;
                // The lifetime manager is built just before the call (its arguments then follow it).
                MethodBase lifetime = Enumerable.Range(Math.Max(0, i - 12), 12).Select(called)
                    .FirstOrDefault(c => c != null && c.IsConstructor && typeof(LifetimeManager).IsAssignableFrom(c.DeclaringType));
                container.RegisterType(typeof(T), register.GetGenericArguments()[1], lifetime == null ? null : (LifetimeManager)Activator.CreateInstance(lifetime.DeclaringType));
                return;
            }
            throw new InvalidOperationException(module + " does not register " + typeof(T));
        }

        /// <summary>The core's interaction manager and what it files interactions in (cases, bundles and their formats), as the core module registers them.</summary>
        public static void RegisterInteractionManager(IUnityContainer container)
        {
            Register<Model.Interactions.IInteractionManager>(container, "Model.Interactions.InteractionManager", true);
            Register<Model.Interactions.IIdTranslator>(container, "Model.Interactions.IdTranslator", true);
            Register<Model.Interactions.ICase>(container, "Model.Interactions.Case");
            Register<Model.Interactions.IInteractionsBundle>(container, "Model.Interactions.InteractionsBundle");
            Register<DisplayFormat.IFormattedCase>(container, "DisplayFormat.FormattedCase");
            Register<DisplayFormat.IFormattedBundle>(container, "DisplayFormat.FormattedBundle");
        }

        /// <summary>Maps an interface to one of the core's internal classes, as the core module does.</summary>
        public static void Register<T>(IUnityContainer container, string coreClass, bool single = false)
        {
            Type type = Type.GetType("Torravan.Desktop.Modules.Core." + coreClass + Core, true);
            if (single)
                container.RegisterType(typeof(T), type, new ContainerControlledLifetimeManager());
            else
                container.RegisterType(typeof(T), type);
        }
    }
}

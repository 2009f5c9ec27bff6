using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Presence;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;

// The desktop keeps its options and container in statics, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Torravan.Desktop.Modules.TeamCommunicator.Tests
{
    /// <summary>Options held in memory, as the application's configuration dictionaries hold them.</summary>
    class MemoryDictionary : ConfigDictionary
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public override string Name { get { return "Application"; } }
        public override bool GetValueImpl(string key, out object value) { return values.TryGetValue(key, out value); }
        public override bool SetValueImpl(string key, object value) { values[key] = value; return true; }
        public override bool RemoveImpl(string key) { return values.Remove(key); }
        public override void Register() { }
        public override void Unregister() { }
        public override string[] AllKeys { get { return values.Keys.ToArray(); } }
    }

    class NoTexts : LanguageDictionary
    {
        protected override object OnTranslate(string uid, string vid, object defaultValue, Type type) { return defaultValue; }
    }

    static class Fixtures
    {
        const string Core = ", Torravan.Desktop.Modules.Core";

        /// <summary>
        /// An agent of the Team Communicator, over a container with the infrastructure's
        /// configuration manager, the core options and the core's agent display format.
        /// </summary>
        public static Agent CreateAgent(string employeeId)
        {
            var container = new UnityContainerEx();
            container.RegisterInstance<ILogger>(new NullLogger());
            container.RegisterType(typeof(IConfigManager), Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
            ContainerAccessPoint.Container = container;
            var configManager = container.Resolve<IConfigManager>();
            configManager.DictionaryChain.Add(new MemoryDictionary());
            CoreOptions.CreateInstance(configManager);
            LanguageDictionary.RegisterDictionary(CultureInfo.InvariantCulture, new NoTexts());
            container.RegisterType(typeof(IFormattedCfgAgent), Type.GetType("Torravan.Desktop.Modules.Core.DisplayFormat.FormattedCfgAgent" + Core, true));
            container.RegisterInstance(new Mock<IMediaController>().Object);
            container.RegisterInstance(new Mock<IPresenceServiceEx>().Object);
            return new Agent(container, "101", null, null, null, null, "Sally", "Brown", "sbrown", "7001", null, employeeId, null, "Tenant", "", new Mock<IAgent>().Object);
        }
    }
}

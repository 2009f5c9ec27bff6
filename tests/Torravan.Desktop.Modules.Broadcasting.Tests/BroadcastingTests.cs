using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.Broadcasting.Tests
{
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

  public class BroadcastingTests
  {
    // The module started as the desktop starts it: it reads broadcast.dn and sets up one
    // receiving protocol per "DN@Switch" entry, each handed to the core's broadcast manager.
    [Fact]
    public void OneReceiverIsSetUpPerWellFormedBroadcastDn()
    {
      var container = new UnityContainerEx();
      container.RegisterInstance<ILogger>(new NullLogger());
      var configManager = (IConfigManager)container.Resolve(Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true));
      configManager.DictionaryChain.Add(new MemoryDictionary(new Dictionary<string, object> { { "broadcast.dn", "1234@SW, @SW, 5678" } }));
      container.RegisterInstance(configManager);
      container.RegisterInstance(new Mock<IConfigurationService>().Object);
      container.RegisterInstance(new Mock<IAgent>().Object);
      var receivers = new List<IBroadcastProtocol>();
      var broadcastManager = new Mock<IBroadcastManager>();
      broadcastManager.Setup(m => m.Register(It.IsAny<IBroadcastProtocol>())).Callback<IBroadcastProtocol>(receivers.Add);
      container.RegisterInstance(broadcastManager.Object);

      var module = (IModule)container.Resolve(Type.GetType("Torravan.Desktop.Modules.Broadcasting.BroadcastingModule, Torravan.Desktop.Modules.Broadcasting", true));
      module.Initialize();

      var receiver = Assert.Single(receivers);
      Assert.Equal("1234", receiver.GetType().GetProperty("DN").GetValue(receiver));
      Assert.Equal("SW", receiver.GetType().GetProperty("Switch").GetValue(receiver));
    }
  }
}

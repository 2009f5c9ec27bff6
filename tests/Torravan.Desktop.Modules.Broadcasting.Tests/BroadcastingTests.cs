using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Xunit;

namespace Torravan.Desktop.Modules.Broadcasting.Tests
{
  public class BroadcastingTests
  {
    // The module started as the desktop starts it: it reads broadcast.dn and sets up one
    // receiving protocol per "DN@Switch" entry, each handed to the core's broadcast manager.
    [Fact]
    public void OneReceiverIsSetUpPerWellFormedBroadcastDn()
    {
      var container = Fixtures.CreateContainer(new Dictionary<string, object> { { "broadcast.dn", "1234@SW, @SW, 5678" } });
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

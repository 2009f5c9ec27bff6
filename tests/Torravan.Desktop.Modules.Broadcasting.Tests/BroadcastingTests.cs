/*
 * Tests the broadcasting module by resolving its module class by name from a container built with
 * Fixtures.CreateContainer and calling Initialize, with core services replaced by mocks. A mocked
 * broadcast manager collects every protocol the module registers, so each test can pick out the
 * single receiver. Receiver builds the configuration the receiver searches: fake T-Server
 * applications whose CONN_INFO lists switch DBIDs, and a configuration service that maps DBID 2 to
 * the switch SW. Channel makes the channel manager hand out an open channel for the receiver's
 * client name, and returns the protocol mock whose Received event a test raises. The tests call
 * Channel, then Receiver, then drive the receiver's Create and Destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Practices.Unity;
using Moq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Desktop.Modules.Core.Model.Broadcast;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using IClientChannel = Torravan.Enterprise.Model.Channel.IClientChannel;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;
using Torravan.Platform.Voice.Protocols.TServer.Events;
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
      // Of the three entries only "1234@SW" has both a DN and a switch; "@SW" has no DN and "5678"
      // has no switch, so exactly one receiver is expected.
      var container = Fixtures.CreateContainer(new Dictionary<string, object> { { "broadcast.dn", "1234@SW, @SW, 5678" } });
      container.RegisterInstance(new Mock<IConfigurationService>().Object);
      container.RegisterInstance(new Mock<IAgent>().Object);
      var receivers = new List<IBroadcastProtocol>();
      var broadcastManager = new Mock<IBroadcastManager>();
      // Each protocol passed to Register is added to receivers, which lets Assert.Single check the
      // count.
      broadcastManager.Setup(m => m.Register(It.IsAny<IBroadcastProtocol>())).Callback<IBroadcastProtocol>(receivers.Add);
      container.RegisterInstance(broadcastManager.Object);

      // The module is resolved rather than constructed, so its constructor dependencies come from
      // the registrations above; throwOnError true makes a missing type fail the test instead of
      // yielding null.
      var module = (IModule)container.Resolve(Type.GetType("Torravan.Desktop.Modules.Broadcasting.BroadcastingModule, Torravan.Desktop.Modules.Broadcasting", true));
      module.Initialize();

      var receiver = Assert.Single(receivers);
      // DN and Switch are read by reflection from the receiver's concrete type.
      Assert.Equal("1234", receiver.GetType().GetProperty("DN").GetValue(receiver));
      Assert.Equal("SW", receiver.GetType().GetProperty("Switch").GetValue(receiver));
    }

    // A configuration object as the configuration service reads it: an element with a name and a type.
    static T Cfg<T>(string name, int type)
    {
      // The element is named after the type, and its name and type children each carry a value
      // attribute; all names go through GetXName.
      var xml = new XElement(typeof(T).Name.GetXName(), new XElement("name".GetXName(), new XAttribute("value", name)), new XElement("type".GetXName(), new XAttribute("value", type)));
      // Calls the non-public constructor taking a null first argument and the XML element.
      return (T)Activator.CreateInstance(typeof(T), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { null, xml }, null);
    }

    // The receiver for 1234@SW as the module sets it up, with T-Server applications whose CONN_INFO
    // lists the given switch DBIDs (null: no switch entry); switch 2 is SW.
    static IBroadcastProtocol Receiver(IUnityContainer container, params string[] switchDbids)
    {
      container.RegisterInstance(new Mock<IAgent>().Object);
      var apps = new List<CfgApplication>();
      foreach (var dbid in switchDbids)
      {
        // Applications are named TServer0, TServer1 and so on by position, so with the arguments
        // (null, "2") the one listing switch 2 is TServer1.
        var app = Cfg<CfgApplication>("TServer" + apps.Count, (int)CfgAppType.CFGTServer);
        var connInfo = new KeyValueCollection();
        // A null DBID leaves CONN_INFO without a CFGSwitch entry.
        if (dbid != null)
        {
          var switches = new KeyValueCollection();
          switches.Add(dbid, "");
          connInfo.Add("CFGSwitch", switches);
        }
        app.FlexibleProperties.Add("CONN_INFO", connInfo);
        apps.Add(app);
      }
      var configService = new Mock<IConfigurationService>();
      configService.Setup(c => c.ReadableConnectedApplications).Returns(apps);
      // Only a query for DBID 2 returns a switch, named SW; any other DBID gets the loose mock's
      // default null.
      configService.Setup(c => c.RetrieveObject<CfgSwitch>(It.Is<CfgSwitchQuery>(q => q.Dbid == 2))).Returns(Cfg<CfgSwitch>("SW", 0));
      container.RegisterInstance(configService.Object);
      var receivers = new List<IBroadcastProtocol>();
      var broadcastManager = new Mock<IBroadcastManager>();
      broadcastManager.Setup(m => m.Register(It.IsAny<IBroadcastProtocol>())).Callback<IBroadcastProtocol>(receivers.Add);
      container.RegisterInstance(broadcastManager.Object);
      ((IModule)container.Resolve(Type.GetType("Torravan.Desktop.Modules.Broadcasting.BroadcastingModule, Torravan.Desktop.Modules.Broadcasting", true))).Initialize();
      return Assert.Single(receivers);
    }

    // The broadcast channel registered for the receiver, already open.
    static Mock<IProtocol> Channel(IUnityContainer container, Mock<IChannelManager> channelManager)
    {
      var protocol = new Mock<IProtocol>();
      var channel = new Mock<IClientChannel>();
      channel.Setup(c => c.State).Returns(ChannelState.Opened);
      channel.Setup(c => c.Name).Returns("TServer1");
      channel.Setup(c => c.Protocol).Returns(protocol.Object);
      // Register answers only for the client name "IW@BroadcastReceiver@1234"; any other name gets
      // null.
      channelManager.Setup(m => m.Register(It.IsAny<CfgApplication>(), "IW@BroadcastReceiver@1234")).Returns(channel.Object);
      container.RegisterInstance(channelManager.Object);
      return protocol;
    }

    [Fact]
    public void ATServerWithoutSwitchesDoesNotStopTheSearchForTheBroadcastSwitch()
    {
      var container = Fixtures.CreateContainer(new Dictionary<string, object> { { "broadcast.dn", "1234@SW" } });
      var channelManager = new Mock<IChannelManager>();
      Channel(container, channelManager);
      // TServer0 has no switch entry and TServer1 lists switch 2 (SW); the Verify below passes
      // only if the search goes past TServer0 and registers TServer1 exactly once.
      var receiver = Receiver(container, null, "2");

      receiver.Create();

      channelManager.Verify(m => m.Register(It.Is<CfgApplication>(a => a.Name == "TServer1"), "IW@BroadcastReceiver@1234"), Times.Once());
    }

    [Fact]
    public void BroadcastMessagesAreReadAgainAfterTheReceiverIsDestroyedAndCreated()
    {
      var container = Fixtures.CreateContainer(new Dictionary<string, object> { { "broadcast.dn", "1234@SW" } });
      var protocol = Channel(container, new Mock<IChannelManager>());
      var received = new List<string>();
      var message = new Mock<IBroadcastProtocolMessage>();
      message.SetupSet(m => m.Body = It.IsAny<string>()).Callback<string>(received.Add);
      // A receiver resolving IBroadcastProtocolMessage from the container gets this mock, and
      // every value assigned to Body lands in received.
      container.RegisterInstance(message.Object);
      var receiver = Receiver(container, "2");

      receiver.Create();
      receiver.Destroy();
      // The second Create follows a Destroy, so the event below reaches a receiver that has been
      // set up twice.
      receiver.Create();
      var userEvent = EventUserEvent.Create();
      userEvent.ThisDN = "1234";
      userEvent.UserData = new KeyValueCollection();
      userEvent.UserData.Add("IWS_Message", "Hello");
      // Publishing goes through WPF, which Mono lacks; the message has been read by then.
      Record.Exception(() => protocol.Raise(p => p.Received += null, new MessageEventArgs(userEvent)));

      // Exactly one "Hello" is expected: the body is set once for the one event raised, not once
      // per Create.
      Assert.Equal(new[] { "Hello" }, received);
    }
  }
}

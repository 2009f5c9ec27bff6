/*
 * Checks that the warm standby service moves a client channel onto the standby endpoint when
 * nothing listens on the active one. The test makes a dead active endpoint: it lets the system
 * pick a port for a server, reads that port and closes the server. It then opens a second server
 * as the standby. It applies a configuration naming both endpoints, starts monitoring and waits
 * for the client's Opened event. It then expects the client's endpoint to carry the standby's
 * port.
 */
using System;
using System.Collections;
using System.Net;
using System.Threading;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Xunit;

namespace Torravan.Platform.ApplicationBlocks.WarmStandby.Tests
{
  /// <summary>
  /// The warm standby service of a client channel of a small protocol, with a server channel on
  /// 127.0.0.1 as the standby endpoint.
  /// </summary>
  public class WarmStandbyServiceTests
  {
    /// <summary>
    /// Upper bound on the wait for Opened; when it runs out the assertion fails instead of the test
    /// hanging.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public void OpensOnTheStandbyWhenTheActiveEndpointIsDown()
    {
      var factory = new EmptyFactory();
      var down = new ServerChannel(new Endpoint("127.0.0.1", 0), factory);
      down.Open();
      var active = new Endpoint("127.0.0.1", ((IPEndPoint)down.LocalEndPoint).Port);
      down.Close();
      var standby = new ServerChannel(new Endpoint("127.0.0.1", 0), factory);
      standby.Open();
      var client = new ClientChannel(factory, new Endpoint("ws", "127.0.0.1", 1), new IntReferenceBuilder());
      var opened = new ManualResetEventSlim();
      client.Opened += (s, e) => opened.Set();
      try
      {
        var service = new WarmStandbyService(client);
        service.ApplyConfiguration(new WarmStandbyConfiguration(active, new Endpoint("127.0.0.1", ((IPEndPoint)standby.LocalEndPoint).Port)) { Timeout = 50, Attempts = 2 });
        service.StartMonitoring();

        Assert.True(opened.Wait(Wait));
        Assert.Equal(((IPEndPoint)standby.LocalEndPoint).Port, client.Endpoint.Port);
      }
      finally
      {
        // The client is closed only if it is not closed already, while the standby server is
        // always closed here.
        if (client.State != ChannelState.Closed) client.Close();
        standby.Close();
      }
    }

    private sealed class EmptyFactory : IMessageFactory
    {
      private static readonly ProtocolDescription Description = new ProtocolDescription("Tests", "Empty");

      public ProtocolDescription ProtocolDescription { get { return Description; } }

      public object ProtocolData { get; set; }

      public IMessage CreateMessage(int id)
      {
        return ProtocolUnknownMessage.Create(id, new Hashtable { { "ReferenceId", new AttributeInfo(typeof(int), "ReferenceId", "1") } }, "ReferenceId", Description);
      }

      public IMessage CreateMessage(int id, string name)
      {
        return CreateMessage(id);
      }
    }
  }
}

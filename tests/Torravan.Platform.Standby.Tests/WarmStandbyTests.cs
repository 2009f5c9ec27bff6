/*
 * Exercises WarmStandby over one ClientChannel and two loopback ServerChannels. Each server
 * answers any message with id 2, copying the request's ReferenceId and adding its own name, so
 * Answerer reveals which endpoint the client is using. Standby events are pushed as names into a
 * BlockingCollection, and Next takes them in order with a timeout. The first case closes the
 * primary and expects a disconnect, then an open on the backup. The second case points only at a
 * closed port and expects one report per failed round.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Net;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Xunit;

namespace Torravan.Platform.Standby.Tests
{
  /// <summary>
  /// A warm standby over a client channel of a small protocol and two server channels on
  /// 127.0.0.1, each answering a request with its own name.
  /// </summary>
  public class WarmStandbyTests : IDisposable
  {
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    private static readonly NameFactory Factory = new NameFactory();
    /// <summary>
    /// These initializers open both servers each time the class is constructed, which xUnit does
    /// once per test; Dispose closes them.
    /// </summary>
    private readonly ServerChannel primary = Server("primary");
    private readonly ServerChannel backup = Server("backup");
    private readonly ClientChannel client = new ClientChannel(Factory, Endpoint.EmptyEndpoint, new IntReferenceBuilder());
    private readonly BlockingCollection<string> events = new BlockingCollection<string>();

    public void Dispose()
    {
      // The standby may already have closed the client, so Close is called only when the state is
      // not Closed.
      if (client.State != ChannelState.Closed) client.Close();
      primary.Close();
      backup.Close();
    }

    private static ServerChannel Server(string name)
    {
      var server = new ServerChannel(new Endpoint("127.0.0.1", 0), Factory);
      server.Received += (sender, e) =>
      {
        var request = (IMessage)((MessageEventArgs)e).Message;
        IMessage reply = Factory.CreateMessage(2);
        // Copying ReferenceId lets client.Request pair this reply with the request it sent.
        reply["ReferenceId"] = request["ReferenceId"];
        reply["Text"] = name;
        ((DuplexChannel)sender).Send(reply);
      };
      server.Open();
      return server;
    }

    private static Endpoint At(ServerChannel server)
    {
      return new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port);
    }

    private WarmStandby Standby(params Endpoint[] endpoints)
    {
      var standby = new WarmStandby("ws", client, endpoints);
      // A single short retry delay keeps each retry round quick compared with the Wait timeout
      // used by Next.
      standby.Configuration.RetryDelay = new[] { 50 };
      standby.ChannelOpened += (s, e) => events.Add("opened");
      standby.ChannelDisconnected += (s, e) => events.Add("disconnected");
      standby.AllEndpointsTriedUnsuccessfully += (s, e) => events.Add("round " + ((WSAllTriedUnsuccessfullyEvent)e).RetryNumber);
      return standby;
    }

    private string Next()
    {
      string next;
      // TryTake gives up after Wait, so a missing event fails the assertion instead of blocking
      // the test.
      Assert.True(events.TryTake(out next, Wait), "no event");
      return next;
    }

    private string Answerer()
    {
      return (string)client.Request(Factory.CreateMessage(1), Wait)["Text"];
    }

    [Fact]
    public void SwitchesToTheBackupWhenThePrimaryCloses()
    {
      WarmStandby standby = Standby(At(primary), At(backup));
      standby.AutoRestore();
      Assert.Equal("opened", Next());
      Assert.Equal("primary", Answerer());

      primary.Close();

      Assert.Equal("disconnected", Next());
      Assert.Equal("opened", Next());
      Assert.Equal("backup", Answerer());
      standby.Close();
      Assert.Equal(ChannelState.Closed, client.State);
    }

    [Fact]
    public void ReportsEachRoundThatOpensNoEndpoint()
    {
      // The port is taken from the primary before it closes, so the standby is given an endpoint
      // where nothing listens.
      Endpoint down = At(primary);
      primary.Close();
      // A handler of the channel's Closed attached before the standby, as the desktop's login attaches
      // its own (slow here), which reads why the open failed.
      client.Closed += (s, e) => { System.Threading.Thread.Sleep(200); events.Add("closed"); };
      WarmStandby standby = Standby(down);
      standby.AutoRestore();

      // Each round is told after that handler has run.
      Assert.Equal("closed", Next());
      // Rounds are numbered from 0 and go up by one for each round over the single endpoint.
      Assert.Equal("round 0", Next());
      Assert.Equal("closed", Next());
      Assert.Equal("round 1", Next());
      standby.Close();
      Assert.Equal(ChannelState.Closed, client.State);
    }

    private sealed class NameFactory : IMessageFactory
    {
      private static readonly ProtocolDescription Description = new ProtocolDescription("Tests", "Name");

      public ProtocolDescription ProtocolDescription { get { return Description; } }

      public object ProtocolData { get; set; }

      /// <summary>
      /// Every id yields a ProtocolUnknownMessage with the same two attributes and ReferenceId as
      /// its reference field, so requests (id 1) and replies (id 2) share one shape.
      /// </summary>
      public IMessage CreateMessage(int id)
      {
        var attributes = new Hashtable
        {
          { "ReferenceId", new AttributeInfo(typeof(int), "ReferenceId", "1") },
          { "Text", new AttributeInfo(typeof(string), "Text", "2") }
        };
        return ProtocolUnknownMessage.Create(id, attributes, "ReferenceId", Description);
      }

      /// <summary>
      /// The name is ignored, so the id alone decides which message is built.
      /// </summary>
      public IMessage CreateMessage(int id, string name)
      {
        return CreateMessage(id);
      }
    }
  }
}

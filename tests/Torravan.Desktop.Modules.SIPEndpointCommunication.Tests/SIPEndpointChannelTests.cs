/*
 * Checks the desktop's HTTP client of the SIP endpoint against the SIP application's HTTP
 * connection on a loopback port. It also checks the named-pipe endpoint over a remoting proxy and
 * a WCF host. Link wires both sides: a background thread accepts one TCP client and runs the
 * connection against a RecordingService, while a Unity container builds the client that the
 * endpoint is initialized with. Tests act through link.Endpoint and then read what the service
 * recorded: its ordered Calls, volumes and options. Most tests call Ping first, since one test
 * shows that the gated commands send nothing before a probe.
 */
extern alias sep;

// The recording service (linked from the SIP application's tests) is written against these names.
global using SepService = sep::Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP.IHttpServiceSIPEndpoint;
global using SepOperation = sep::SIPEndpointSDKApplication.OperationContent;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP;
using Torravan.Platform.Commons.Logging;
using SIPEndpointSDKApplication.Tests;
using Xunit;
using SepConnection = sep::SIPEndpointSDKApplication.Channels.HTTP.HTTPConnection;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Tests
{
  /// <summary>
  /// The desktop's HTTP client of the endpoint (as the module registers it) and the SIP application's
  /// HTTP channel serving a recording service, on 127.0.0.1 at a port chosen at run time.
  /// </summary>
  public sealed class Link : IDisposable
  {
    /// <summary>
    /// Port 0 lets the system pick a free port; the client is later pointed at the port read back
    /// from LocalEndpoint.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly Thread server;
    readonly IHttpRestClient client;
    internal readonly RecordingService Service = new RecordingService();
    public readonly HttpServiceSIPEndpoint Endpoint;

    /// <summary>
    /// Runs once per process before the first Link, and the private field it writes is
    /// process-wide, so every later test also sees CRLF.
    /// </summary>
    static Link()
    {
      // Both sides end their HTTP lines with the platform's new line (StringBuilder.AppendLine), CRLF
      // on the Windows the program runs on; Mono on Linux gives LF, so it is set as on Windows here.
      if (Environment.NewLine != "\r\n")
      {
        typeof(Environment).GetField("nl", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "\r\n");
      }
    }

    public Link()
    {
      listener.Start();
      // The thread serves exactly one accepted client, then ends. It is a background thread, so it
      // cannot keep the test process alive if Join times out.
      server = new Thread(() =>
      {
        // When Dispose stops the listener before any client connected, the pending AcceptTcpClient
        // throws a SocketException, which is swallowed so the thread can end.
        try { new SepConnection(new NullLogger(), listener.AcceptTcpClient(), Service, false, null, 0, null).Run(); }
        catch (SocketException) { }
      }) { IsBackground = true };
      server.Start();

      var container = new UnityContainer();
      container.RegisterInstance<ILogger>(new NullLogger());
      // One client instance per container; request and response objects below are registered
      // without a lifetime, so each resolve gives a new one.
      container.RegisterType<IHttpRestClient, HttpRestClient>(new ContainerControlledLifetimeManager());
      container.RegisterType<IHttpRequest, HttpRequest>();
      container.RegisterType<IHttpResponse, HttpResponse>();
      client = container.Resolve<IHttpRestClient>();
      // Points the client at the listener's run-time port; the endpoint only gets the client
      // through Initialize on the next lines.
      client.Start("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "http", false, 0, "", "", "", "");
      Endpoint = new HttpServiceSIPEndpoint(container, new NullLogger());
      Endpoint.Initialize(client);
    }

    /// <summary>
    /// Order matters: the client stops first, then the listener (failing any accept still waiting),
    /// then the server thread must end within 10 seconds or the test fails.
    /// </summary>
    public void Dispose()
    {
      client.Stop();
      listener.Stop();
      Assert.True(server.Join(10000));
    }
  }

  public class SIPEndpointChannelTests
  {
    [Fact]
    public void PingMakesTheEndpointAvailableAndReadsItsState()
    {
      using (var link = new Link())
      {
        // Ping returns the endpoint's state map and, as the asserts below show, also fills
        // ServiceAvailable, the version and the call count.
        Dictionary<string, bool> state = link.Endpoint.Ping();

        Assert.True(link.Endpoint.ServiceAvailable);
        Assert.Equal(new Dictionary<string, bool> { { "IsActive", true } }, state);
        Assert.Equal("8.5.106.1", link.Endpoint.VersionNumber);
        Assert.True(link.Endpoint.IsEndpointActive);
        Assert.Equal(1, link.Endpoint.NbActiveCalls);
      }
    }

    [Fact]
    public void RegisterAndUnregisterTheAgentLine()
    {
      using (var link = new Link())
      {
        link.Endpoint.Ping();
        link.Endpoint.Start(new[] { "127.0.0.1:5060" }, new[] { "1000" });
        string dn = link.Endpoint.DnSIP;
        link.Endpoint.Stop();

        Assert.Equal("1000", dn);
        // Calls keeps the service's operations in arrival order; registration carries the DN and
        // the registrar address as "dn@address".
        Assert.Equal(new[] { "Ping", "RegisterDn 1000@127.0.0.1:5060", "UnregisterDn" }, link.Service.Calls);
      }
    }

    [Fact]
    public void MuteAndUnmuteMicrophoneAndSpeaker()
    {
      using (var link = new Link())
      {
        link.Endpoint.Ping();

        Assert.True(link.Endpoint.MuteMicrophone());
        Assert.True(link.Endpoint.IsMicrophoneMuted);
        Assert.True(link.Endpoint.UnmuteMicrophone());
        Assert.False(link.Endpoint.IsMicrophoneMuted);
        Assert.True(link.Endpoint.MuteSpeaker());
        Assert.True(link.Endpoint.UnmuteSpeaker());
        Assert.Equal(new[] { "Ping", "MuteMicrophone", "UnmuteMicrophone", "MuteSpeaker", "UnmuteSpeaker" }, link.Service.Calls);
      }
    }

    [Fact]
    public void VolumesAreSetAndReadBack()
    {
      using (var link = new Link())
      {
        link.Endpoint.Ping();
        link.Endpoint.SpeakerVolume = 30;
        link.Endpoint.MicrophoneVolume = 70;

        Assert.Equal(30, link.Service.SpeakerVolume);
        Assert.Equal(30, link.Endpoint.SpeakerVolume);
        Assert.Equal(70, link.Endpoint.MicrophoneVolume);
      }
    }

    [Fact]
    public void OptionsAndParametersGoAsKeyValuePairsAndComeBack()
    {
      using (var link = new Link())
      {
        link.Endpoint.Options = new Dictionary<string, string> { { "policy.session.auto_answer", "1" } };
        link.Endpoint.SIPEndpointParameters = new Dictionary<string, object> { { "VideoAutoActivate", true } };

        Assert.Equal("1", link.Service.Options["policy.session.auto_answer"]);
        Assert.Equal("1", link.Endpoint.Options["policy.session.auto_answer"]);
        Assert.Equal(true, link.Endpoint.SIPEndpointParameters["VideoAutoActivate"]);
      }
    }

    [Fact]
    public void ReleaseOfTheActiveCallsIsStreamedToTheEndpoint()
    {
      using (var link = new Link())
      {
        link.Endpoint.Ping();

        Assert.True(link.Endpoint.Stream(new SIPEndpointSDKApplication.OperationContent { Operation = "ReleaseActiveSessions" }));
        Assert.Equal(new[] { "Ping", "Stream ReleaseActiveSessions" }, link.Service.Calls);
      }
    }

    [Fact]
    public void BeforeAnyProbeTheGatedCommandsSendNothing()
    {
      using (var link = new Link())
      {
        // Without a Ping, ServiceAvailable is still unset, so mute returns false, and Start and
        // the volume setter send nothing.
        Assert.False(link.Endpoint.MuteMicrophone());
        link.Endpoint.Start(new[] { "127.0.0.1:5060" }, new[] { "1000" });
        link.Endpoint.SpeakerVolume = 30;

        Assert.Empty(link.Service.Calls);
        Assert.Equal(0, link.Service.SpeakerVolume);
      }
    }

    [Fact]
    public void AnEndpointThatIsNotListeningFailsThePing()
    {
      // A port that was free a moment ago: opened, read and closed, so nothing listens there when
      // the client connects.
      var free = new TcpListener(IPAddress.Loopback, 0);
      free.Start();
      int port = ((IPEndPoint)free.LocalEndpoint).Port;
      free.Stop();
      var container = new UnityContainer();
      container.RegisterInstance<ILogger>(new NullLogger());
      container.RegisterType<IHttpRequest, HttpRequest>();
      var client = new HttpRestClient(container, new NullLogger());
      client.Start("127.0.0.1", port, "http", false, 0, "", "", "", "");
      var endpoint = new HttpServiceSIPEndpoint(container, new NullLogger());
      endpoint.Initialize(client);

      // The connection refusal surfaces as the SocketException, and availability stays false
      // afterwards.
      Assert.Throws<SocketException>(() => endpoint.Ping());
      Assert.False(endpoint.ServiceAvailable);
    }

    [Fact]
    public void WithoutAnHttpClientEveryCallThrows()
    {
      // No Initialize call, so the endpoint has no client; Assert.Throws needs the exact type
      // Exception, not a subtype.
      var endpoint = new HttpServiceSIPEndpoint(new UnityContainer(), new NullLogger());

      Assert.Throws<Exception>(() => endpoint.Ping());
      Assert.Throws<Exception>(() => endpoint.MuteMicrophone());
    }

    [Fact]
    public void APostBodyOutsideAsciiIsCountedInBytes()
    {
      var request = new HttpRequest(new NullLogger());
      request.Initialize("127.0.0.1", 8000, "POST", "/options", "", "{\"Name\":\"Zo\u00e9\"}");

      // 14 characters, 15 bytes once sent as UTF-8.
      Assert.Contains("Content-Length: 15" + Environment.NewLine, request.ToString());
    }

    [Fact]
    public void AResponseLongerThanOneReadIsReadWhole()
    {
      // Larger than the client's receive buffer, so no single read can bring it all.
      string value = new string('x', 1900000);
      using (var link = new Link())
      {
        link.Service.Options = new Dictionary<string, string> { { "Value", value } };

        // The read-back value must equal the full 1,900,000 characters, so the client has to loop
        // over reads until the whole body has come.
        Assert.Equal(value, link.Endpoint.Options["Value"]);
      }
    }

    /// <summary>A named-pipe service whose first call fails, as a broken pipe does; the next calls answer.</summary>
    sealed class FailingOncePipe : RealProxy
    {
      /// <summary>
      /// Counts invocations; the post-increment makes only the very first call (calls == 0) fail.
      /// </summary>
      int calls;
      public FailingOncePipe() : base(typeof(Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.IServiceSIPEndpoint)) { }

      public override IMessage Invoke(IMessage message)
      {
        var call = (IMethodCallMessage)message;
        if (calls++ == 0) return new ReturnMessage(new InvalidOperationException("pipe broken"), call);
        // Ping answers with an active state map; every other method returns null.
        object value = call.MethodName == "Ping" ? new Dictionary<string, bool> { { "IsActive", true } } : null;
        return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
      }
    }

    [Fact]
    public void AFailedPipeCallLeavesThePipeFreeForTheNextCalls()
    {
      var endpoint = new SIPEndpointSDKApplication.NamedPipeServiceSIPEndpoint(new NullLogger());
      endpoint.Initialize((Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.IServiceSIPEndpoint)new FailingOncePipe().GetTransparentProxy());

      // The thrown InvalidOperationException reaches the caller unchanged.
      Assert.Throws<InvalidOperationException>(() => endpoint.Ping());

      // Two answered calls after the failure show that the failed call did not leave the pipe
      // held.
      Assert.Equal(new Dictionary<string, bool> { { "IsActive", true } }, endpoint.Ping());
      Assert.Equal(new Dictionary<string, bool> { { "IsActive", true } }, endpoint.Ping());
    }

    /// <summary>The endpoint's streaming service, keeping the result set on it.</summary>
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single)]
    sealed class StreamingService : SIPEndpointSDKApplication.IServiceSIPEndpointStreaming
    {
      public bool Stream(SIPEndpointSDKApplication.OperationContent operation) { return true; }
      /// <summary>
      /// The test reads this property on the service instance to see what the endpoint set through
      /// the channel.
      /// </summary>
      public SIPEndpointSDKApplication.OperationContent Result { get; set; }
    }

    [Fact]
    public void TheStreamedResultIsSetAndReadThroughTheServiceChannel()
    {
      // A free port is found by briefly listening on it; the service is then hosted under the path
      // "/1000" on that port.
      var free = new TcpListener(IPAddress.Loopback, 0);
      free.Start();
      var address = new Uri("http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/1000");
      free.Stop();
      var service = new StreamingService();
      // Passing an instance to ServiceHost requires InstanceContextMode.Single, hence the
      // attribute on StreamingService.
      var host = new System.ServiceModel.ServiceHost(service, address);
      host.AddServiceEndpoint(typeof(SIPEndpointSDKApplication.IServiceSIPEndpointStreaming), new System.ServiceModel.BasicHttpBinding(), "");
      host.Open();
      try
      {
        // As SIPEndpointStreaming gives the named-pipe endpoint its streamer: a channel made for the contract.
        var endpoint = new SIPEndpointSDKApplication.NamedPipeServiceSIPEndpoint(new NullLogger());
        // The static ChannelFactory.CreateChannel builds a client proxy for the contract over the
        // same BasicHttpBinding the host exposes.
        endpoint.NamedPipeStreamer = System.ServiceModel.ChannelFactory<SIPEndpointSDKApplication.IServiceSIPEndpointStreaming>.CreateChannel(
          new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress(address));

        // Setting Result on the endpoint goes out through the streamer, so the service's own
        // Result must hold "Blue" afterwards.
        endpoint.Result = new SIPEndpointSDKApplication.OperationContent { Operation = "ChangeTheme", Parameter = "Blue" };

        Assert.Equal("Blue", service.Result.Parameter);
        Assert.Equal("ChangeTheme", endpoint.Result.Operation);
      }
      finally
      {
        // Closing in finally frees the port even when an assert fails.
        host.Close();
      }
    }
  }
}

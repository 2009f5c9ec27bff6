// The recording service is written against these names (the desktop module's tests link it with the
// SIP application's types under an alias).
global using SepService = Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP.IHttpServiceSIPEndpoint;
global using SepOperation = SIPEndpointSDKApplication.OperationContent;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GcuLib;
using Microsoft.Practices.Unity;
using SIPEndpointSDKApplication.Channels.HTTP;
using SIPEndpointSDKApplication.SIPSessions;
using Torravan.Desktop.Modules.SIPEndpointCommunication.Channels.HTTP;
using Torravan.Platform.Commons.Logging;
using Torravan.Sip.Endpoint;
using Torravan.Sip.Endpoint.Provider;
using Xunit;

namespace SIPEndpointSDKApplication.Tests
{
  /// <summary>
  /// A SIP session as the session manager keeps it (the application's own opens video windows,
  /// WPF types Mono cannot load).
  /// </summary>
  class RecordingSession : ISIPSession
  {
    public int SessionId { get; set; }
    public SessionStatus Status { get; set; }
    /// <summary>
    /// Counters let a test check that the manager initializes a session once across all its status
    /// changes and destroys it once.
    /// </summary>
    public int Initialized, Destroyed;
    /// <summary>
    /// Keeps only the status. The service and session arguments are ignored, so nothing is passed
    /// on to the endpoint.
    /// </summary>
    public void Initialize(ServiceSIPEndpoint service, Session session, SessionStatus status) { Status = status; Initialized++; }
    public void Destroy() { Destroyed++; }
    public void StartVideo(bool held) { }
    public void StopVideo(bool destroy, bool hide) { }
  }

  public class HttpChannelTests
  {
    // Splits a request into parts that reach the channel one by one, as TCP may deliver them.
    const char Pause = '\u0001';

    /// <summary>
    /// Opens a connection of the channel on 127.0.0.1 (a free port) for the service and sends it
    /// the requests, each answered before the next is sent; returns the answers.
    /// </summary>
    static string[] Exchange(IHttpServiceSIPEndpoint service, params string[] requests)
    {
      // Port 0 lets the system pick a free port. The client connects to it and the accepted socket
      // is handed to the connection, so the channel runs over a real TCP pair without any server.
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      try
      {
        using (var client = new TcpClient())
        {
          client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
          var connection = new HTTPConnection(new NullLogger(), listener.AcceptTcpClient(), service, false, null, 0, null);
          // Run serves the connection on its own thread while this thread writes the requests. It
          // is a background thread, so a connection that never ends cannot keep the test process
          // alive.
          var thread = new Thread(connection.Run) { IsBackground = true };
          thread.Start();
          client.ReceiveTimeout = 10000;
          NetworkStream stream = client.GetStream();
          var answers = new List<string>();
          foreach (string request in requests)
          {
            // A request without the Pause character is sent as one part. With it, each part after
            // the first is sent 300 ms after the one before, so the channel gets them as separate
            // reads.
            string[] parts = request.Split(Pause);
            for (int i = 0; i < parts.Length; i++)
            {
              if (i > 0) Thread.Sleep(300);
              byte[] bytes = Encoding.ASCII.GetBytes(parts[i]);
              stream.Write(bytes, 0, bytes.Length);
            }
            // One Read is taken as the whole answer, so each answer must arrive in one piece of at
            // most 8192 bytes. The 10 s receive timeout makes a missing answer throw instead of
            // hanging.
            var buffer = new byte[8192];
            answers.Add(Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
          }
          // Shutting down the sending side gives the channel end of stream, and Run must then
          // return. Join fails the test if it has not returned within 10 s.
          client.Client.Shutdown(SocketShutdown.Send);
          Assert.True(thread.Join(10000));
          return answers.ToArray();
        }
      }
      finally
      {
        listener.Stop();
      }
    }

    static string Post(string uri, string json)
    {
      // Content-Length uses the string length, which matches the byte count only while the JSON
      // bodies are ASCII.
      return "POST " + uri + " HTTP/1.1\r\nHost: 127.0.0.1\r\nContent-Type: application/json\r\nContent-Length: " + json.Length + "\r\n\r\n" + json;
    }

    // The channel ends its lines with the platform's new line.
    static string Body(string answer)
    {
      // Takes the text after the first blank line. With "\r\n" as the new line, the separator is 4
      // characters long.
      return answer.Substring(answer.IndexOf(Environment.NewLine + Environment.NewLine) + 2 * Environment.NewLine.Length);
    }

    [Fact]
    public void RequestsOfTheDesktopAreParsedAndAnsweredByTheService()
    {
      var service = new RecordingService();

      string[] answers = Exchange(service,
        Post("/RegisterDn", "{\"addresses\":[\"127.0.0.1:5060\"],\"users\":[\"1000\"]}"),
        Post("/SetSpeakerVolume", "{\"value\":30}"),
        Post("/MuteMicrophone", "{}"),
        Post("/Stream", "{\"operation\":{\"Operation\":\"ReleaseActiveSessions\",\"Id\":null,\"Parameter\":null,\"Parameters\":null,\"FileContent\":null}}"),
        "GET /GetNbActiveCalls HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");

      // SetSpeakerVolume and GetNbActiveCalls reach properties of the service, so they leave no
      // entry in Calls. They are checked through SpeakerVolume and the answer body instead.
      Assert.Equal(new[] { "RegisterDn 1000@127.0.0.1:5060", "MuteMicrophone", "Stream ReleaseActiveSessions" }, service.Calls);
      Assert.Equal(30, service.SpeakerVolume);
      Assert.StartsWith("HTTP/1.1 200 OK", answers[0]);
      Assert.Equal("{\"RegisterDnResult\":true}", Body(answers[0]));
      Assert.Equal("{\"MuteMicrophoneResult\":true}", Body(answers[2]));
      // The getter's answer is keyed by the accessor name get_NbActiveCalls followed by Result.
      Assert.Equal("{\"get_NbActiveCallsResult\":1}", Body(answers[4]));
    }

    [Fact]
    public void ABodyThatArrivesInPartsIsReadWhole()
    {
      var service = new RecordingService();
      string request = Post("/SetSpeakerVolume", "{\"value\":30}");
      // body is the index of the first byte after the headers. The request is then sent as three
      // writes: the headers, {"valu and e":30}.
      int body = request.IndexOf("\r\n\r\n") + 4;

      string[] answers = Exchange(service, request.Substring(0, body) + Pause + request.Substring(body, 6) + Pause + request.Substring(body + 6));

      Assert.StartsWith("HTTP/1.1 200 OK", answers[0]);
      Assert.Equal(30, service.SpeakerVolume);
    }

    [Fact]
    public void AStoppedServerNoLongerListens()
    {
      // Starting a listener on port 0 and stopping it at once yields a port that was just free, so
      // the server can bind to it.
      var free = new TcpListener(IPAddress.Loopback, 0);
      free.Start();
      int port = ((IPEndPoint)free.LocalEndpoint).Port;
      free.Stop();
      using (var server = new HTTPRestServer(new NullLogger()))
      {
        Assert.True(server.Initialize(new RecordingService(), "http", port));
        server.Start();
        Assert.True(server.Started);

        server.Stop();

        Assert.False(server.Started);
        using (var client = new TcpClient())
        {
          // After Stop, nothing accepts on the port, so the connection attempt must be refused.
          Assert.Throws<SocketException>(() => client.Connect(IPAddress.Loopback, port));
        }
      }
    }

    [Fact]
    public void AnotherMethodIsRefused()
    {
      var service = new RecordingService();

      string[] answers = Exchange(service, "PUT /MuteMicrophone HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");

      Assert.StartsWith("HTTP/1.1 405", answers[0]);
      // The 405 answer is given without any service member being called.
      Assert.Empty(service.Calls);
    }
  }

  /// <summary>
  /// The stand-in stack under the SDK endpoint, one per process: a line registered for the tests.
  /// </summary>
  public class EndpointFixture : IDisposable
  {
    public EndpointFixture()
    {
      Endpoint = EndpointFactory.CreateSipEndpoint();
      Endpoint.Activate();
      Endpoint.ConnectionManager.EnableConnection(Endpoint.ConnectionManager.AddConnection("1000", "127.0.0.1:5060", "UDP"));
      Calls = (ICallControl)Endpoint.Resolve(typeof(ICallControl));
    }

    public IEndpoint Endpoint { get; private set; }
    public ICallControl Calls { get; private set; }

    public void Dispose()
    {
      Endpoint.Dispose();
    }
  }

  public class SessionTests : IClassFixture<EndpointFixture>
  {
    readonly EndpointFixture f;

    public SessionTests(EndpointFixture fixture)
    {
      f = fixture;
    }

    [Fact]
    public void SessionFollowsTheCallEventsOfTheStack()
    {
      var container = new UnityContainer();
      container.RegisterType<ISIPSession, RecordingSession>();
      var manager = new SIPSessionManager(container, new NullLogger());
      var seen = new List<SessionStatus>();
      ISIPSession sipSession = null;
      Session sdkSession = null;
      // Runs on each status change of a stack session. Disconnected destroys the manager's session
      // by the session's integer id. Any other status gets or creates the manager's session, and
      // the assertion checks that every status maps to the same session.
      EventHandler<SessionEventArgs> handler = (s, e) =>
      {
        sdkSession = e.Session;
        if (e.Status == SessionStatus.Disconnected) { manager.DestroySIPSession(e.Session.SessionIntId); return; }
        var current = manager.GetOrNewSIPSession(null, e.Session, e.Status);
        Assert.True(sipSession == null || current == sipSession);
        sipSession = current;
        seen.Add(current.Status);
      };
      f.Endpoint.SessionManager.SessionStatusChanged += handler;
      try
      {
        // Ringing on the fixture's first connection to 2000 yields the call id. Answer and Release
        // then move the session to Connected and Disconnected. The assertions follow without
        // waiting, so those events must be handled during these calls.
        int callId = GcuCore.Current.Ring(f.Endpoint.ConnectionManager.Connections.First().Id, "2000", false);
        f.Calls.Answer(callId, false);
        f.Calls.Release(callId);
        var recorded = (RecordingSession)sipSession;

        // Disconnected is not in seen, because the handler returns before adding it.
        Assert.Equal(new[] { SessionStatus.Ringing, SessionStatus.Connected }, seen.ToArray());
        Assert.Equal(callId, recorded.SessionId);
        Assert.Equal(1, recorded.Initialized);
        Assert.Equal(1, recorded.Destroyed);
        // Once destroyed, the session is no longer found for the stack's session.
        Assert.Null(manager.GetSIPSession(sdkSession));
      }
      finally
      {
        // The endpoint belongs to the shared fixture, so the handler is removed even when an
        // assertion fails.
        f.Endpoint.SessionManager.SessionStatusChanged -= handler;
      }
    }
  }
}

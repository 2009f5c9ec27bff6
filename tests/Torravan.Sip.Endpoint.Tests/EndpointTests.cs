/*
 * Tests a SIP endpoint that a shared fixture configures from XML with one line for user 1000, then
 * activates and starts once. The tests drive it through its ICallControl service and watch
 * connection and session status events to check the order of states a line or call goes through.
 * Every test uses the same endpoint, so each releases the calls it makes to keep later tests free
 * of stray sessions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GcuLib;
using Torravan.Sip.Endpoint;
using Torravan.Sip.Endpoint.Provider;
using Xunit;

namespace Torravan.Sip.Endpoint.Tests
{
    // The factory keeps one endpoint per process: it is made, configured and activated once here.
    public class EndpointFixture : IDisposable
    {
        public EndpointFixture()
        {
            Endpoint = EndpointFactory.CreateSipEndpoint();
            XNamespace ns = "http://schemas.torravan.com/2009/sipendpoint";
            // The configuration is one Basic container with a single connectivity entry; the tests
            // below look that line up by its user value.
            Endpoint.ApplyConfiguration(new XElement(ns + "Configuration",
                new XElement(ns + "Container", new XAttribute("name", "Basic"),
                    new XElement(ns + "Connectivity", new XAttribute("user", "1000"), new XAttribute("server", "127.0.0.1:5060"), new XAttribute("protocol", "udp")))));
            Endpoint.Activate();
            Endpoint.Start();
            Calls = (ICallControl)Endpoint.Resolve(typeof(ICallControl));
        }

        public IEndpoint Endpoint { get; private set; }
        public ICallControl Calls { get; private set; }

        public void Dispose()
        {
            Endpoint.Dispose();
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit build one EndpointFixture for all tests in the class and dispose
    /// it after the last one.
    /// </summary>
    public class EndpointTests : IClassFixture<EndpointFixture>
    {
        private readonly EndpointFixture f;

        public EndpointTests(EndpointFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Returns the connection id of the configured line, which the call methods take as the
        /// line to use.
        /// </summary>
        private int Line()
        {
            return f.Endpoint.ConnectionManager.Connections.First(c => c.User == "1000").Id;
        }

        /// <summary>
        /// Records the session statuses raised while act runs, for one session id or, when null,
        /// for all sessions; the handler is removed in finally so it cannot record events from
        /// other tests.
        /// </summary>
        private SessionStatus[] Watch(string sessionId, Action act)
        {
            var seen = new List<SessionStatus>();
            // Session ids are compared as strings, so callers pass the integer call id through
            // ToString.
            EventHandler<SessionEventArgs> h = (s, e) => { if (sessionId == null || e.Session.Id == sessionId) seen.Add(e.Status); };
            f.Endpoint.SessionManager.SessionStatusChanged += h;
            try { act(); } finally { f.Endpoint.SessionManager.SessionStatusChanged -= h; }
            return seen.ToArray();
        }

        [Fact]
        public void ConfiguredLineRegistersOnStartAndAnotherOnRequest()
        {
            Assert.Equal(EndpointStatus.Active, f.Endpoint.Status);
            Assert.Equal(ConnectionStatus.Opened, f.Endpoint.ConnectionManager.Connections.First(c => c.User == "1000").Status);

            var seen = new List<ConnectionStatus>();
            f.Endpoint.ConnectionManager.ConnectionStatusChanged += (s, e) => { if (e.Connection.User == "1001") seen.Add(e.Status); };
            f.Endpoint.ConnectionManager.EnableConnection(f.Endpoint.ConnectionManager.AddConnection("1001", "127.0.0.1:5060", "udp"));

            // A line added at runtime starts disabled, then registers and opens once enabled.
            Assert.Equal(new[] { ConnectionStatus.Disabled, ConnectionStatus.Registering, ConnectionStatus.Opened }, seen.ToArray());
        }

        [Fact]
        public void MadeCallIsFollowedThroughItsEvents()
        {
            int callId = 0;
            // Dial reports the new call id through the out parameter; the states are recorded
            // while it runs.
            var seen = Watch(null, () => Assert.Equal(GsStatus.GsStatusSuccess, f.Calls.Dial(Line(), "2000", false, null, out callId)));

            Assert.Equal(new[] { SessionStatus.InProgress, SessionStatus.Alerting, SessionStatus.Connected }, seen);
            Session session = f.Endpoint.SessionManager.Sessions.Single(s => s.SessionIntId == callId);
            Assert.Equal("2000", session.RemotePartyAddress);
            f.Calls.Release(callId);
        }

        [Fact]
        public void IncomingCallIsAnswered()
        {
            // GcuCore.Current.Ring returns the id of a call on the given line, which the endpoint
            // shows as ringing before anything answers it.
            int callId = GcuCore.Current.Ring(Line(), "3000", false);
            Assert.Equal(SessionStatus.Ringing, f.Endpoint.SessionManager.Sessions.Single(s => s.SessionIntId == callId).Status);

            var seen = Watch(callId.ToString(), () => Assert.Equal(GsStatus.GsStatusSuccess, f.Calls.Answer(callId, false)));

            Assert.Equal(new[] { SessionStatus.Connected }, seen);
            f.Calls.Release(callId);
        }

        [Fact]
        public void HangUpDisconnectsAndDropsTheSession()
        {
            int callId;
            f.Calls.Dial(Line(), "4000", false, null, out callId);

            var seen = Watch(callId.ToString(), () => Assert.Equal(GsStatus.GsStatusSuccess, f.Calls.Release(callId)));

            Assert.Equal(new[] { SessionStatus.Disconnected }, seen);
            Assert.DoesNotContain(f.Endpoint.SessionManager.Sessions, s => s.SessionIntId == callId);
        }

        [Fact]
        public void ActivatingAnActiveEndpointOrResolvingAnUnknownServiceThrows()
        {
            // The fixture already activated the endpoint, so a second activation is refused.
            Assert.Throws<InvalidOperationException>(() => f.Endpoint.BeginActivate());
            Assert.Throws<ArgumentException>(() => f.Endpoint.Resolve("NoSuchService"));
        }
    }
}

/*
 * Provides SrlFixture, the harness for the standard response tests. A listener speaking the
 * external-service protocol plays the contact server on a loopback port, and a
 * UniversalContactServerProtocol opened against it reaches the module through a faked channel.
 * Each request the listener receives is recorded under its method and answered with what Answer
 * returns, or with a fault when Answer returns null. The container gets fakes for the agent, the
 * contact service and a case, plus the module's handling and panel model registrations. Tests set
 * Answer, call Panel, act on the panel and inspect Sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Enterprise.Model.Channel;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;

namespace Torravan.Desktop.Modules.StandardResponse.Tests
{
    /// <summary>
    /// The contact server on 127.0.0.1 (its calls come wrapped in the external-service protocol),
    /// answering each method with the parameters Answer gives, or a fault where it gives null; the
    /// middle layer's contact service; and a container with the module's registrations, the
    /// agent (person 7 of tenant 101) and a case whose interaction "I1" is open.
    /// </summary>
    class SrlFixture : IDisposable
    {
        /// <summary>
        /// Timeout for opening and closing the client protocol.
        /// </summary>
        public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        readonly ExternalServiceProtocolListener server;
        readonly UniversalContactServerProtocol protocol;
        public readonly IUnityContainer Container;
        public readonly ICase Case;
        /// <summary>
        /// Returns null for every method by default, so any request a test does not handle gets a
        /// fault.
        /// </summary>
        public Func<string, KeyValueCollection, KeyValueCollection> Answer = (method, parameters) => null;
        /// <summary>
        /// Every access is under a lock, because the Received handler can run on a thread other
        /// than the test's.
        /// </summary>
        readonly List<KeyValuePair<string, KeyValueCollection>> requests = new List<KeyValuePair<string, KeyValueCollection>>();

        public SrlFixture(Dictionary<string, object> options = null)
        {
            // Port 0 lets the system pick a free port; the real one is read from LocalEndPoint
            // after Open.
            server = new ExternalServiceProtocolListener(new Endpoint("127.0.0.1", 0));
            server.Received += (sender, e) =>
            {
                var request = (Request3rdServer)((MessageEventArgs)e).Message;
                // The contact server call is wrapped in the external-service request: the method
                // name under "Method" and its arguments under "Parameters".
                string method = request.Request.GetAsString("Method");
                KeyValueCollection sent = request.Request.GetAsKeyValueCollection("Parameters");
                lock (requests)
                    requests.Add(new KeyValuePair<string, KeyValueCollection>(method, sent));
                // The reply starts as a copy of the request's fields, with "Parameters" then
                // replaced by the answer.
                var answer = new KeyValueCollection(request.Request);
                answer.Remove("Parameters");
                KeyValueCollection parameters = Answer(method, sent);
                // A null answer becomes a FaultCode/FaultString pair, and the reply below is then
                // built as a fault event instead of a response.
                answer.Add("Parameters", parameters ?? new KeyValueCollection { { "FaultCode", "InvalidParameter" }, { "FaultString", "Refused" } });
                Torravan.Platform.Commons.Protocols.IMessage reply = parameters != null
                    ? (Torravan.Platform.Commons.Protocols.IMessage)Event3rdServerResponse.Create(answer) : Event3rdServerFault.Create(answer);
                // Copying ReferenceId lets the client match the reply to its pending request.
                reply["ReferenceId"] = request.ReferenceId;
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
            protocol = new UniversalContactServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
            protocol.ClientName = "desktop";
            // Opened before the container is built, so the faked channel hands out a protocol that
            // is already open.
            protocol.Open(Wait);

            Container = Fixtures.CreateContainer(options ?? new Dictionary<string, object>());
            var configManager = Container.Resolve<IConfigManager>();
            // Reads the options passed to the constructor; this must happen before the module's
            // types are resolved.
            StandardResponseOptions.CreateInstance(configManager);

            // The contact server's channel, registered by the desktop's channel manager; the
            // contacts module is loaded (it opens the channel).
            var channel = Fake<IClientChannel>.Create(new Dictionary<string, object> {
                { "Protocol", protocol }, { "State", ChannelState.Opened }, { "Name", "UCS" },
                { "EnterpriseProtocols", Fake<IProtocolManager>.Create(new Dictionary<string, object> { { "ContainsKey", true } }) } });
            // Register returns the faked channel, named "UCS" and reported as opened, around the
            // protocol above.
            Container.RegisterInstance<IChannelManager>(Fake<IChannelManager>.Create(new Dictionary<string, object> { { "Register", channel } }));
            // The contact service reports itself connected under the same "UCS" name as the
            // channel, at version 8.1.
            Container.RegisterInstance<IContactService>(Fake<IContactService>.Create(new Dictionary<string, object> {
                { "IsConnected", true }, { "UCSName", "UCS" }, { "GetVersion", new Version(8, 1) } }));
            Container.RegisterInstance<IContactRequests>(Fake<IContactRequests>.Create());
            Container.RegisterInstance<IInteractionManager>(Fake<IInteractionManager>.Create());
            Container.RegisterInstance<IConfigurationService>(Fake<IConfigurationService>.Create());
            Container.RegisterInstance<IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());

            // Resolve returns a real middle-layer ContactService, so the module's requests go
            // through it to the protocol above.
            var enterpriseServices = Fake<Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider>.Create(new Dictionary<string, object> {
                { "Resolve", new Torravan.Enterprise.Services.ContactService() } });
            // The agent's person has DBID 7 in tenant 101; tests see these values as AgentId and
            // TenantId in the requests sent.
            Container.RegisterInstance<IAgent>(Fake<IAgent>.Create(new Dictionary<string, object> {
                { "EntrepriseService", enterpriseServices }, { "ConfPerson", Person(7, 101) },
                { "EnterpriseAgent", Fake<Torravan.Enterprise.Agent.IAgent>.Create(new Dictionary<string, object> { { "Name", "jdoe" } }) } }));

            // Enterprise interaction E1 is behind interaction I1 of case C1, the case's main and
            // only interaction.
            var enterpriseInteraction = Fake<Torravan.Enterprise.Model.Interaction.IInteraction>.Create(new Dictionary<string, object> { { "Id", "E1" } });
            var interaction = Fake<IInteraction>.Create(new Dictionary<string, object> {
                { "InteractionId", "I1" }, { "CaseId", "C1" }, { "ContextualConfigManager", configManager }, { "EntrepriseInteractionCurrent", enterpriseInteraction } });
            Case = Fake<ICase>.Create(new Dictionary<string, object> {
                { "CaseId", "C1" }, { "MainInteraction", interaction }, { "Interactions", new List<IInteraction> { interaction } } });

            // As the module registers them.
            Type handling = typeof(IResponsesViewModel).Assembly.GetType("Torravan.Desktop.Modules.StandardResponse.StandardResponseHandling", true);
            // Container-controlled lifetime, so every resolve of the handling, including the
            // ConnectToUCS call in Panel, gets the same instance.
            Container.RegisterType(typeof(IStandardResponseHandling), handling, new ContainerControlledLifetimeManager());
            Container.RegisterType<IResponsesViewModel, ResponsesViewModel>();
        }

        /// <summary>The module's panel model for the case, the contact server connected.</summary>
        public IResponsesViewModel Panel()
        {
            // Connects the handling to the contact server before the panel model is resolved and
            // given the case.
            Container.Resolve<IStandardResponseHandling>().ConnectToUCS();
            var panel = Container.Resolve<IResponsesViewModel>();
            panel.Case = Case;
            return panel;
        }

        static CfgPerson Person(int dbid, int tenant)
        {
            // CfgPerson has no public constructor; DBID is set directly, while the tenant goes
            // through the non-public Set with the value and the property name.
            var person = (CfgPerson)Activator.CreateInstance(typeof(CfgPerson), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { null, null }, null);
            person.DBID = dbid;
            typeof(CfgPerson).GetMethod("Set", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(person, new object[] { tenant, "TenantDBID" });
            return person;
        }

        /// <summary>The parameters of the requests the server got for the method, in order.</summary>
        public List<KeyValueCollection> Sent(string method)
        {
            lock (requests)
                return requests.Where(r => r.Key == method).Select(r => r.Value).ToList();
        }

        public void Dispose()
        {
            // The client protocol closes first, then the listener.
            protocol.Close(Wait);
            server.Close();
            server.Dispose();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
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

// The module keeps its options in statics, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Torravan.Desktop.Modules.StandardResponse.Tests
{
    /// <summary>A stand-in for an interface: a member reads the value given under its name; the rest give defaults.</summary>
    class Fake<T> : RealProxy
    {
        readonly IDictionary<string, object> values;

        Fake(IDictionary<string, object> values) : base(typeof(T)) { this.values = values; }

        public static T Create(IDictionary<string, object> values = null)
        {
            return (T)new Fake<T>(values ?? new Dictionary<string, object>()).GetTransparentProxy();
        }

        public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var method = (MethodInfo)call.MethodBase;
            object value;
            if (!values.TryGetValue(method.Name.StartsWith("get_") ? method.Name.Substring(4) : method.Name, out value))
                value = method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
        }
    }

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

    /// <summary>
    /// The contact server on 127.0.0.1 (its calls come wrapped in the external-service protocol),
    /// answering each method with the parameters Answer gives, or a fault where it gives null; the
    /// middle layer's contact service; and a container with the module's registrations, the
    /// agent (person 7 of tenant 101) and a case whose interaction "I1" is open.
    /// </summary>
    class SrlFixture : IDisposable
    {
        public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        readonly ExternalServiceProtocolListener server;
        readonly UniversalContactServerProtocol protocol;
        public readonly IUnityContainer Container = new UnityContainerEx();
        public readonly ICase Case;
        public Func<string, KeyValueCollection, KeyValueCollection> Answer = (method, parameters) => null;
        readonly List<KeyValuePair<string, KeyValueCollection>> requests = new List<KeyValuePair<string, KeyValueCollection>>();

        public SrlFixture(Dictionary<string, object> options = null)
        {
            server = new ExternalServiceProtocolListener(new Endpoint("127.0.0.1", 0));
            server.Received += (sender, e) =>
            {
                var request = (Request3rdServer)((MessageEventArgs)e).Message;
                string method = request.Request.GetAsString("Method");
                KeyValueCollection sent = request.Request.GetAsKeyValueCollection("Parameters");
                lock (requests)
                    requests.Add(new KeyValuePair<string, KeyValueCollection>(method, sent));
                var answer = new KeyValueCollection(request.Request);
                answer.Remove("Parameters");
                KeyValueCollection parameters = Answer(method, sent);
                answer.Add("Parameters", parameters ?? new KeyValueCollection { { "FaultCode", "InvalidParameter" }, { "FaultString", "Refused" } });
                Torravan.Platform.Commons.Protocols.IMessage reply = parameters != null
                    ? (Torravan.Platform.Commons.Protocols.IMessage)Event3rdServerResponse.Create(answer) : Event3rdServerFault.Create(answer);
                reply["ReferenceId"] = request.ReferenceId;
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
            protocol = new UniversalContactServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
            protocol.ClientName = "desktop";
            protocol.Open(Wait);

            Container.RegisterInstance<ILogger>(new NullLogger());
            Container.RegisterType(typeof(IConfigManager), Type.GetType("Torravan.Desktop.Infrastructure.Configuration.ConfigManager, Torravan.Desktop.Infrastructure", true), new ContainerControlledLifetimeManager());
            var configManager = Container.Resolve<IConfigManager>();
            configManager.DictionaryChain.Add(new MemoryDictionary(options ?? new Dictionary<string, object>()));
            CoreOptions.CreateInstance(configManager);
            StandardResponseOptions.CreateInstance(configManager);

            // The contact server's channel, registered by the desktop's channel manager; the
            // contacts module is loaded (it opens the channel).
            var channel = Fake<IClientChannel>.Create(new Dictionary<string, object> {
                { "Protocol", protocol }, { "State", ChannelState.Opened }, { "Name", "UCS" },
                { "EnterpriseProtocols", Fake<IProtocolManager>.Create(new Dictionary<string, object> { { "ContainsKey", true } }) } });
            Container.RegisterInstance<IChannelManager>(Fake<IChannelManager>.Create(new Dictionary<string, object> { { "Register", channel } }));
            Container.RegisterInstance<IContactService>(Fake<IContactService>.Create(new Dictionary<string, object> {
                { "IsConnected", true }, { "UCSName", "UCS" }, { "GetVersion", new Version(8, 1) } }));
            Container.RegisterInstance<IContactRequests>(Fake<IContactRequests>.Create());
            Container.RegisterInstance<IInteractionManager>(Fake<IInteractionManager>.Create());
            Container.RegisterInstance<IConfigurationService>(Fake<IConfigurationService>.Create());
            Container.RegisterInstance<IEventAggregator>(new Microsoft.Practices.Composite.Wpf.Events.EventAggregator());

            var enterpriseServices = Fake<Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider>.Create(new Dictionary<string, object> {
                { "Resolve", new Torravan.Enterprise.Services.ContactService() } });
            Container.RegisterInstance<IAgent>(Fake<IAgent>.Create(new Dictionary<string, object> {
                { "EntrepriseService", enterpriseServices }, { "ConfPerson", Person(7, 101) },
                { "EnterpriseAgent", Fake<Torravan.Enterprise.Agent.IAgent>.Create(new Dictionary<string, object> { { "Name", "jdoe" } }) } }));

            var enterpriseInteraction = Fake<Torravan.Enterprise.Model.Interaction.IInteraction>.Create(new Dictionary<string, object> { { "Id", "E1" } });
            var interaction = Fake<IInteraction>.Create(new Dictionary<string, object> {
                { "InteractionId", "I1" }, { "CaseId", "C1" }, { "ContextualConfigManager", configManager }, { "EntrepriseInteractionCurrent", enterpriseInteraction } });
            Case = Fake<ICase>.Create(new Dictionary<string, object> {
                { "CaseId", "C1" }, { "MainInteraction", interaction }, { "Interactions", new List<IInteraction> { interaction } } });

            // As the module registers them.
            Type handling = typeof(IResponsesViewModel).Assembly.GetType("Torravan.Desktop.Modules.StandardResponse.StandardResponseHandling", true);
            Container.RegisterType(typeof(IStandardResponseHandling), handling, new ContainerControlledLifetimeManager());
            Container.RegisterType<IResponsesViewModel, ResponsesViewModel>();
        }

        /// <summary>The module's panel model for the case, the contact server connected.</summary>
        public IResponsesViewModel Panel()
        {
            Container.Resolve<IStandardResponseHandling>().ConnectToUCS();
            var panel = Container.Resolve<IResponsesViewModel>();
            panel.Case = Case;
            return panel;
        }

        static CfgPerson Person(int dbid, int tenant)
        {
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
            protocol.Close(Wait);
            server.Close();
            server.Dispose();
        }
    }
}

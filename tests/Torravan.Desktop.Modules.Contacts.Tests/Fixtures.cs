using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Contacts.Customer.Helper;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;

namespace Torravan.Desktop.Modules.Contacts.Tests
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

    /// <summary>
    /// The contact server on 127.0.0.1 (its calls come wrapped in the external-service protocol),
    /// answering each method with the parameters Answer gives, or a fault where it gives null; the
    /// contact server protocol connected to it; and a container with the module's registrations
    /// the search uses.
    /// </summary>
    class ContactsFixture : IDisposable
    {
        public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        readonly ExternalServiceProtocolListener server;
        public readonly UniversalContactServerProtocol Protocol;
        public readonly IUnityContainer Container = new UnityContainerEx();
        public readonly IAgent Agent = Fake<IAgent>.Create();
        public Func<string, KeyValueCollection, KeyValueCollection> Answer = (method, parameters) => null;
        public KeyValueCollection LastRequest;

        public ContactsFixture()
        {
            server = new ExternalServiceProtocolListener(new Endpoint("127.0.0.1", 0));
            server.Received += (sender, e) =>
            {
                var request = (Request3rdServer)((MessageEventArgs)e).Message;
                LastRequest = request.Request;
                var answer = new KeyValueCollection(request.Request);
                answer.Remove("Parameters");
                KeyValueCollection parameters = Answer(request.Request.GetAsString("Method"), request.Request.GetAsKeyValueCollection("Parameters"));
                answer.Add("Parameters", parameters ?? new KeyValueCollection { { "FaultCode", "InvalidParameter" }, { "FaultString", "Refused" } });
                Torravan.Platform.Commons.Protocols.IMessage reply = parameters != null
                    ? (Torravan.Platform.Commons.Protocols.IMessage)Event3rdServerResponse.Create(answer) : Event3rdServerFault.Create(answer);
                reply["ReferenceId"] = request.ReferenceId;
                ((DuplexChannel)sender).Send(reply);
            };
            server.Open();
            Protocol = new UniversalContactServerProtocol(new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port));
            Protocol.ClientName = "desktop";
            Protocol.Open(Wait);

            Container.RegisterInstance<ILogger>(new NullLogger());
            Register<IContactsearchCriteria>("Search.ContactsearchCriteria");
            Register<IHistoryContext>("Attributes.HistoryContext");
            Register<IInteractionSearchFilter>("InteractionSearchFilter");
        }

        /// <summary>Maps an interface to the module's class, as ContactsModule does.</summary>
        void Register<T>(string moduleClass)
        {
            Container.RegisterType(typeof(T), typeof(IContactsearchCriteria).Assembly.GetType("Torravan.Desktop.Modules.Contacts." + moduleClass, true));
        }

        /// <summary>The agent's contact filters (attribute to allowed values) the search helper reads.</summary>
        public void Filters(IDictionary<string, string[]> filters)
        {
            Container.RegisterInstance<ICustomFiltersHelper>(Fake<ICustomFiltersHelper>.Create(new Dictionary<string, object> { { "GetContactCustomFilters", filters } }));
        }

        public void Dispose()
        {
            Protocol.Close(Wait);
            server.Close();
            server.Dispose();
        }
    }
}

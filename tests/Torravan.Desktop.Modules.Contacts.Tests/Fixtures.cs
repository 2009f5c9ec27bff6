using System;
using System.Collections.Generic;
using System.Net;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Contacts.Customer.Helper;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Tests;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Event;
using Torravan.Platform.OpenMedia.Protocols.ExternalService.Request;

namespace Torravan.Desktop.Modules.Contacts.Tests
{
    /// <summary>
    /// The contact server on 127.0.0.1 (its calls come wrapped in the external-service protocol),
    /// answering each method with the parameters Answer gives, or a fault where it gives null; the
    /// contact server protocol connected to it; and a container with the module's registrations
    /// the search uses.
    /// </summary>
    class ContactsFixture : IDisposable
    {
        /// <summary>
        /// The timeout for opening and closing the protocol and for every request.
        /// </summary>
        public static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        readonly ExternalServiceProtocolListener server;
        public readonly UniversalContactServerProtocol Protocol;
        public readonly IUnityContainer Container = new UnityContainerEx();
        public readonly IAgent Agent = Fake<IAgent>.Create();
        /// <summary>
        /// By default every method is answered with a fault.
        /// </summary>
        public Func<string, KeyValueCollection, KeyValueCollection> Answer = (method, parameters) => null;
        public KeyValueCollection LastRequest;

        public ContactsFixture()
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndPoint
            // when the protocol is created.
            server = new ExternalServiceProtocolListener(new Endpoint("127.0.0.1", 0));
            server.Received += (sender, e) =>
            {
                var request = (Request3rdServer)((MessageEventArgs)e).Message;
                LastRequest = request.Request;
                // The answer starts as a copy of the request's keys, with its Parameters replaced
                // by Answer's result.
                var answer = new KeyValueCollection(request.Request);
                answer.Remove("Parameters");
                KeyValueCollection parameters = Answer(request.Request.GetAsString("Method"), request.Request.GetAsKeyValueCollection("Parameters"));
                // A null from Answer becomes a fault with code InvalidParameter and text Refused.
                answer.Add("Parameters", parameters ?? new KeyValueCollection { { "FaultCode", "InvalidParameter" }, { "FaultString", "Refused" } });
                Torravan.Platform.Commons.Protocols.IMessage reply = parameters != null
                    ? (Torravan.Platform.Commons.Protocols.IMessage)Event3rdServerResponse.Create(answer) : Event3rdServerFault.Create(answer);
                // The reply carries the request's ReferenceId so the client can match it to the
                // request it is waiting on.
                reply["ReferenceId"] = request.ReferenceId;
                ((DuplexChannel)sender).Send(reply);
            };
            // The listener must be open before the protocol connects to its port.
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
            // The class is looked up by full name in the module's assembly, the one holding
            // IContactsearchCriteria; throwOnError true fails the test if the name does not exist.
            Container.RegisterType(typeof(T), typeof(IContactsearchCriteria).Assembly.GetType("Torravan.Desktop.Modules.Contacts." + moduleClass, true));
        }

        /// <summary>The agent's contact filters (attribute to allowed values) the search helper reads.</summary>
        public void Filters(IDictionary<string, string[]> filters)
        {
            // The fake's GetContactCustomFilters answers with the given attribute-to-values map.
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

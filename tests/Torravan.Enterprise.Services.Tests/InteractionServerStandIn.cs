using System;
using System.Collections.Concurrent;
using System.Net;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;

namespace Torravan.Enterprise.Services.Tests
{
    /// <summary>
    /// An interaction server on 127.0.0.1 (the project's server channel): it acknowledges each
    /// request (a submit with the new interaction's id: a reply's is its parent's with "-reply"),
    /// answers a workbin content request with one email, a workbin types request with one agent
    /// workbin, a pull with one inbound email (of "itx-unknown" with an error), a property query
    /// with the interaction's properties, and a place in the queue "broken" with an error; an
    /// interaction placed in a workbin is told to the client as placed in it. The requests it got are kept in order (but for the
    /// registration that opens each connection).
    /// </summary>
    public sealed class InteractionServerStandIn : IDisposable
    {
        public const int ErrorCode = 54;
        /// <summary>The one workbin type it configures (an agent's workbin).</summary>
        public const string WorkbinTypeId = "WB_InProgress";
        private readonly ServerChannel server = new ServerChannel(new Endpoint("127.0.0.1", 0), new InteractionServerProtocolFactory());
        public readonly BlockingCollection<DuplexChannel> Clients = new BlockingCollection<DuplexChannel>();
        public readonly BlockingCollection<IMessage> Requests = new BlockingCollection<IMessage>();
        private readonly ConcurrentDictionary<object, bool> connected = new ConcurrentDictionary<object, bool>();

        public InteractionServerStandIn()
        {
            server.Received += (sender, e) =>
            {
                var request = (IMessage)((MessageEventArgs)e).Message;
                if (request.Name != "RequestRegisterClient" || !connected.TryAdd(sender, true)) Requests.Add(request);
                IMessage answer;
                if ((request.Name == "RequestPlaceInQueue" && (string)request["Queue"] == "broken")
                    || (request.Name == "RequestPull" && ((KeyValueCollection)request["PullParameters"]).GetAsString("InteractionId") == "itx-unknown"))
                {
                    EventError error = EventError.Create();
                    error.ErrorCode = ErrorCode;
                    error.ErrorDescription = "No such queue";
                    answer = error;
                }
                else if (request.Name == "RequestGetWorkbinContent")
                {
                    var email = new KeyValueCollection();
                    email.Add("InteractionId", "itx-wb");
                    email.Add("InteractionMediatype", "email");
                    var interactions = new KeyValueCollection();
                    interactions.Add("itx-wb", email);
                    answer = EventWorkbinContent.Create(0, null, interactions, DateTime.Now);
                }
                else if (request.Name == "RequestPull")
                {
                    // The interaction pulled: an inbound email.
                    var email = new KeyValueCollection();
                    email.Add("InteractionId", "itx-pulled");
                    email.Add("InteractionMediatype", "email");
                    email.Add("InteractionType", "Inbound");
                    var interactions = new KeyValueCollection();
                    interactions.Add("itx-pulled", email);
                    answer = EventPulledInteractions.Create(7, null, interactions);
                }
                else if (request.Name == "RequestGetInteractionProperties")
                {
                    var properties = InteractionProperties.Create();
                    properties.InteractionId = (string)request["InteractionId"];
                    properties.InteractionMediatype = "email";
                    answer = EventInteractionProperties.Create(7, DateTime.Now, null, properties);
                }
                else if (request.Name == "RequestWorkbinTypesInfo")
                {
                    var types = new KeyValueCollection();
                    types.Add(WorkbinTypeId, new KeyValueCollection());
                    answer = EventWorkbinTypesInfo.Create(types);
                }
                else
                {
                    EventAck ack = EventAck.Create();
                    ack.ProxyClientId = 7;
                    if (request.Name == "RequestSubmit")
                    {
                        var extension = new KeyValueCollection();
                        extension.Add("InteractionId", request["ParentInteractionId"] != null ? request["ParentInteractionId"] + "-reply" : "itx-new");
                        ack.Extension = extension;
                    }
                    answer = ack;
                }
                answer["ReferenceId"] = request["ReferenceId"];
                ((DuplexChannel)sender).Send(answer);
                if (request.Name == "RequestPlaceInWorkbin")
                {
                    var placed = InteractionProperties.Create();
                    placed.InteractionId = (string)request["InteractionId"];
                    EventWorkbinContentChanged changed = EventWorkbinContentChanged.Create((WorkbinInfo)request["Workbin"]);
                    changed.Operation = InteractionOperation.PlaceInWorkbin;
                    changed.WorkbinContentOperation = WorkbinContentOperation.PlacedIn;
                    changed.Interaction = placed;
                    ((DuplexChannel)sender).Send(changed);
                }
                if (request.Name == "RequestRegisterClient") Clients.Add((DuplexChannel)sender);
            };
            server.Open();
        }

        public Endpoint Endpoint { get { return new Endpoint("127.0.0.1", ((IPEndPoint)server.LocalEndPoint).Port); } }

        /// <summary>The next request it got (after those taken before), within ten seconds.</summary>
        public IMessage Next()
        {
            IMessage request;
            if (!Requests.TryTake(out request, 10000)) throw new TimeoutException("no request");
            return request;
        }

        public void Dispose()
        {
            server.Close();
            server.Dispose();
        }
    }
}

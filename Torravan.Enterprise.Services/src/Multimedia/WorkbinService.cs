/*
 * Tracks the workbins this desktop works with and keeps their content current. CreateWorkbin adds
 * a workbin to a locked list that GetWorkbin, DeleteWorkbin and the event listener all search. A
 * successful content request replaces a workbin's interactions. RegisterEvents wraps the caller's
 * handler in a listener that finds the workbin an event names, updates its interactions and then
 * calls the handler; it keeps the wrapper keyed by the handler so UnRegisterEvents can remove it.
 * Events reach a handler only for workbins already created here, so a workbin must be created
 * before its notifications or content are asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement;
using OpenMediaInteraction = Torravan.Enterprise.Interaction.OpenMediaInteraction;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// The workbins of places: the workbin types the server configures, the workbins this
    /// desktop uses (a type and the id of the agent, place or group it belongs to), their
    /// content, and the server's notices of their changes.
    /// </summary>
    public class WorkbinService : CustomSubscriber<IEnvelope<IWorkbin>>, IWorkbinService
    {
        private const string kSource = "workbinService";
        /// <summary>
        /// Holds the workbins made by CreateWorkbin. Both direct calls and event listeners read and
        /// change this list, so every access takes a lock on the list itself.
        /// </summary>
        private readonly List<Workbin> m_workbins = new List<Workbin>();
        /// <summary>
        /// Maps each handler given to RegisterEvents to the listener that wraps it. Registering the
        /// same handler again replaces its entry, so UnRegisterEvents then removes only the latest
        /// listener.
        /// </summary>
        private readonly Dictionary<Action<IEnvelope<IWorkbin>>, Action<IEnvelope<IRequest>>> m_handlers = new Dictionary<Action<IEnvelope<IWorkbin>>, Action<IEnvelope<IRequest>>>();
        private string m_Description;

        [InjectionConstructor]
        public WorkbinService(IContainerBase provider) : base(provider) { }

        public override string ServiceName { get { return kSource; } }
        public override string Description { get { return m_Description; } set { m_Description = value; } }

        private sealed class Workbin : IWorkbin
        {
            public string Name { get; set; }
            public WorkbinType Type { get; set; }
            public string Actor { get; set; }
            public string Parameter { get; set; }
            public IDictionary<string, IOpenMediaInteraction> Interactions { get; set; }
            /// <summary>
            /// Joins name and actor with a colon: Name "wb1" and Actor "p7" give "wb1:p7".
            /// </summary>
            public string ID { get { return Name + ":" + Actor; } }
            public string ActorID { get { return Actor; } }

            /// <summary>The server's description of the workbin.</summary>
            public WorkbinInfo Info()
            {
                // The actor id goes only into the slot for the workbin's type. A Place workbin
                // with Actor "p7" sends place id "p7" and null agent, group and place group ids. A
                // type outside these four sends all four ids as null.
                return WorkbinInfo.Create(Name, Type == WorkbinType.Agent ? Actor : null, Type == WorkbinType.Group ? Actor : null,
                    Type == WorkbinType.Place ? Actor : null, Type == WorkbinType.PlaceGroup ? Actor : null);
            }
        }

        /// <summary>
        /// Indexed by the WorkbinType number of a configured type. Index 0 is never chosen, because
        /// values below 1 fall back to Agent.
        /// </summary>
        private static readonly WorkbinType[] Types = { WorkbinType.Agent, WorkbinType.Agent, WorkbinType.Place, WorkbinType.PlaceGroup, WorkbinType.Group };

        /// <summary>The workbin types the server configures (each named by its type id).</summary>
        public ICollection<IWorkbin> GetWorkbinsConfiguration(IClientChannel channel, IDevice place, KeyValueCollection extensions)
        {
            // Blocks with no time limit until the server answers. The place must be the core
            // Device class, because its tenant id is read through a cast.
            var answer = MultimediaRequest.Ask(channel, RequestWorkbinTypesInfo.Create(0, extensions, ((Core.Device.Device)place).TenantID), Timeout.Infinite, null, kSource);
            var types = answer != null ? answer.Header.CurrentContext.msg["WorkbinTypes"] as KeyValueCollection : null;
            // No answer, or no "WorkbinTypes" collection in the answer, gives null rather than an
            // empty list.
            if (types == null) return null;
            var bins = new List<IWorkbin>();
            foreach (string name in types.AllKeys)
            {
                var description = types[name] as KeyValueCollection;
                // A type description without "WorkbinType" counts as 1, and any value outside 1 to
                // 4 maps to Agent. For example, 2 gives Types[2], which is Place, while 0 or 9
                // give Agent. These entries describe configured types only: they have no actor and
                // are not added to the tracked list.
                var type = description != null && description.ContainsKey("WorkbinType") ? description.GetAsInt("WorkbinType") : 1;
                bins.Add(new Workbin { Name = name, Type = type >= 1 && type < Types.Length ? Types[type] : WorkbinType.Agent, Interactions = new Dictionary<string, IOpenMediaInteraction>() });
            }
            return bins;
        }

        public IWorkbin GetWorkbin(IDevice place, WorkbinType type, string name, string parameter)
        {
            // Returns the first tracked workbin with this type, name and parameter, or null if
            // none matches.
            lock (m_workbins) return m_workbins.FirstOrDefault(w => w.Type == type && w.Name == name && w.Parameter == parameter);
        }

        public IWorkbin CreateWorkbin(IDevice place, WorkbinType type, string name, string parameter, string description)
        {
            // Actor and Parameter both take the parameter. Nothing checks for an existing match,
            // so a second create with the same values adds a second workbin, and GetWorkbin keeps
            // returning the first one.
            var bin = new Workbin { Name = name, Type = type, Actor = parameter, Parameter = parameter, Interactions = new Dictionary<string, IOpenMediaInteraction>() };
            lock (m_workbins) m_workbins.Add(bin);
            return bin;
        }

        /// <summary>
        /// A workbin not made here casts to null and removes nothing. Removal compares by
        /// reference.
        /// </summary>
        public void DeleteWorkbin(IWorkbin workbin) { lock (m_workbins) m_workbins.Remove(workbin as Workbin); }
        public void DeleteWorkbins() { lock (m_workbins) m_workbins.Clear(); }

        /// <summary>The interactions of the content event, as open media interactions.</summary>
        private static Dictionary<string, IOpenMediaInteraction> Interactions(KeyValueCollection content, IClientChannel channel)
        {
            var interactions = new Dictionary<string, IOpenMediaInteraction>();
            // No content gives an empty dictionary, so a content event without interactions clears
            // the workbin instead of leaving its old content.
            if (content == null) return interactions;
            foreach (string id in content.AllKeys) interactions[id] = Interaction(id, content[id] as System.Collections.IDictionary, channel);
            return interactions;
        }

        private static IOpenMediaInteraction Interaction(string id, System.Collections.IDictionary properties, IClientChannel channel)
        {
            var interaction = new OpenMediaInteraction();
            if (properties != null) interaction.SetProperties(properties);
            // The id falls back to the content key when the properties carry none, so every
            // interaction has the id its workbin entry is keyed by.
            if (interaction.Id == null) interaction.SetProperties(new System.Collections.Hashtable { { "InteractionId", id } });
            interaction.ActiveChannel = channel;
            return interaction;
        }

        private IEnvelope<IWorkbin> Content(IClientChannel channel, IWorkbin workbin, IMessage request, int timeout)
        {
            var answer = MultimediaRequest.Ask(channel, request, timeout, null, kSource);
            var envelope = MultimediaRequest.Envelope<IWorkbin>(workbin, answer, kSource);
            // Only a successful answer (state 0) that carries an EventWorkbinContent replaces the
            // workbin's interactions. A failure or any other message leaves the old content in
            // place, and the envelope is still returned.
            var content = envelope != null && envelope.Header.State == 0 ? answer.Header.CurrentContext.msg as EventWorkbinContent : null;
            if (content != null) ((Workbin)workbin).Interactions = Interactions(content.Interactions, channel);
            return envelope;
        }

        public IEnvelope<IWorkbin> GetWorkbinContent(IClientChannel channel, IDevice place, IWorkbin workbin, KeyValueCollection reasons, KeyValueCollection extensions, int timeout = Timeout.Infinite)
        {
            // The workbin must be one made by this service, because the cast is what gives the
            // server its description.
            return Content(channel, workbin, RequestGetWorkbinContent.Create(0, extensions, ((Workbin)workbin).Info(), OpenMediaService.Reason(reasons)), timeout);
        }

        /// <summary>The content the condition selects, in the order given; the server reads both from the request's extension.</summary>
        public IEnvelope<IWorkbin> SearchWorkbinContent(IClientChannel channel, IDevice place, IWorkbin workbin, KeyValueCollection reasons, KeyValueCollection extensions,
            string condition, string order, int maxResult = 0)
        {
            // The search terms go into a new collection built from the caller's extensions, and
            // each is added only when given. For example, condition "x", no order and maxResult 50
            // add "condition" and "max-results" = 50. A maxResult of 0 or below sends no limit.
            var extension = extensions != null ? new KeyValueCollection(extensions) : new KeyValueCollection();
            if (condition != null) extension.Add("condition", condition);
            if (order != null) extension.Add("order-by", order);
            if (maxResult > 0) extension.Add("max-results", maxResult);
            // Unlike GetWorkbinContent, a search always waits with no time limit.
            return Content(channel, workbin, RequestGetWorkbinContent.Create(0, extension, ((Workbin)workbin).Info(), OpenMediaService.Reason(reasons)), Timeout.Infinite);
        }

        /// <summary>Takes the interaction out of the workbin for the place (the open media service's pull).</summary>
        public IEnvelope<IOpenMediaInteraction> Pull(IClientChannel channel, IDevice place, IWorkbin workbin, string interactionId, KeyValueCollection reasons,
            KeyValueCollection extensions, string correlatorData)
        {
            return Provider.Resolve<IOpenMediaService>("openmediaService").Pull(channel, place, interactionId, reasons, extensions, Timeout.Infinite, correlatorData);
        }

        public IEnvelope<IWorkbin> RegisterNotifications(IClientChannel channel, IDevice place, IWorkbin workbin)
        {
            // Asks the server, with no time limit, for this workbin's change notifications. The
            // answer is only wrapped; no content is read from it.
            var answer = MultimediaRequest.Ask(channel, RequestWorkbinNotifications.Create(((Workbin)workbin).Info(), null), Timeout.Infinite, null, kSource);
            return MultimediaRequest.Envelope<IWorkbin>(workbin, answer, kSource);
        }

        /// <summary>
        /// The handler gets the workbins whose content changed on the channel (an interaction
        /// placed in or taken out of them), with the server's event, and those whose content the
        /// server gave (the answer to a content request: in notify mode the content comes this way).
        /// </summary>
        public IWorkbinService RegisterEvents(IClientChannel channel, Action<IEnvelope<IWorkbin>> handler)
        {
            Action<IEnvelope<IRequest>> changed = e =>
            {
                var context = e.Header.CurrentContext;
                // A change event names its workbin directly. A content event names it only through
                // the request that asked for it, whose "Workbin" entry is the description built by
                // Info. Any other message is ignored.
                var named = context.msg is EventWorkbinContentChanged ? ((EventWorkbinContentChanged)context.msg).Workbin
                    : context.msg is EventWorkbinContent && context.RawRequest != null && context.RawRequest.Contains("Workbin") ? context.RawRequest["Workbin"] as WorkbinInfo : null;
                if (named == null) return;
                Workbin bin;
                // Matches the type id against Name and any of the four actor ids against Actor,
                // the reverse of what Info does. An event for a workbin not tracked here never
                // reaches the handler.
                lock (m_workbins) bin = m_workbins.FirstOrDefault(w => w.Name == named.WorkbinTypeId
                    && (w.Actor == named.WorkbinAgentId || w.Actor == named.WorkbinPlaceId || w.Actor == named.WorkbinGroupId || w.Actor == named.WorkbinPlaceGroupId));
                if (bin == null) return;
                // The workbin holds the content it is given, and the change it is told of, before its handler reads it.
                if (context.msg is EventWorkbinContent) bin.Interactions = Interactions(((EventWorkbinContent)context.msg).Interactions, channel);
                var change = context.msg as EventWorkbinContentChanged;
                // TakenOut removes the interaction by id. Any other operation adds the
                // interaction, or replaces the entry that has the same id.
                if (change != null && change.Interaction != null && change.WorkbinContentOperation == WorkbinContentOperation.TakenOut) bin.Interactions.Remove(change.Interaction.InteractionId);
                else if (change != null && change.Interaction != null)
                    bin.Interactions[change.Interaction.InteractionId] = Interaction(change.Interaction.InteractionId, ((Platform.Commons.Protocols.Internal.IDataSupport)change.Interaction).Properties, channel);
                // The handler is called outside the list lock, with the event's envelope rewrapped
                // around the workbin.
                handler(MultimediaRequest.Envelope<IWorkbin>(bin, e, kSource));
            };
            // The mapping is stored before listening starts, so UnRegisterEvents can find the
            // listener as soon as it can be called.
            lock (m_handlers) m_handlers[handler] = changed;
            MultimediaRequest.Listen(channel, changed);
            return this;
        }

        public IWorkbinService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<IWorkbin>> handler)
        {
            Action<IEnvelope<IRequest>> changed;
            // An unknown handler leaves changed null, and nothing is unregistered. The channel
            // must be an IBrokerSubscriber for the cast to succeed.
            lock (m_handlers) if (m_handlers.TryGetValue(handler, out changed)) m_handlers.Remove(handler);
            if (changed != null) ((IBrokerSubscriber<IEnvelope<IRequest>>)channel).EventSubscription.Unregister(changed);
            return this;
        }
    }
}

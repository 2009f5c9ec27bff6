/*
 * Turns public alerts and messages from registered broadcast protocols into IBroadcastMessage
 * objects and raises them through the NewBroacastMessage event. Initialize first resolves the
 * message extensions, then raises the existing public alerts and listens for new ones. It then
 * loads a custom-data header from a configuration enumerator, expands the agent and group
 * placeholders in the topic list, and creates each registered protocol with
 * HandleNewBroadcastMessage as its handler. Release undoes the alert subscription and the protocol
 * registrations. Every message gets a sequential id from a locked counter, and delivery is moved
 * onto the WPF dispatcher thread when it is raised from another thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Microsoft.Practices.Composite.Events;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

using System.Xml.Linq;
using Torravan.Enterprise.Model;
using Torravan.Desktop.Modules.Core.SDK.Configurations;

namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    /// <summary>
    /// Allows to manage Torravan.Desktop BroadcastMessages .
    /// </summary>
    internal class BroadcastManager : IBroadcastManager, IBroadcastProtocolHandler
    {
        #region Constants and Fields

        /// <summary>
        /// Placeholders in the configured topic list. Initialize replaces the first with the
        /// agent's user name and the second with the agent's comma-separated group names.
        /// </summary>
        private const String AGENT = "$Agent$";
        private const String AGENTGROUP = "$AgentGroup$";

        private readonly IUnityContainer container;

        private readonly ILogger log;

        /// <summary>
        /// Custom-data header that maps an enumerator value name to its display name. It is filled
        /// in Initialize, and CreateMessage uses it to decide which custom-data keys every protocol
        /// message carries.
        /// </summary>
        private Dictionary<String, String> customData;
        private List<IBroadcastProtocol> broadcastProtocols;
        private IAlertManager alertManager;
        /// <summary>
        /// Backing delegate for NewBroacastMessage. The event accessors update it without a lock,
        /// and OnNewMessage reads it once per message.
        /// </summary>
        private EventHandler<EventArgs<IBroadcastMessage>> bg;
        /// <summary>
        /// Counter behind the message ids. Only CreateMessageId touches it, and only under
        /// createMessageIdSyncObject, so concurrent callers never receive the same id.
        /// </summary>
        private int messageId;
        /// <summary>
        /// Filled from the container in Initialize. CreateMessage(Alert) asks the extensions in
        /// order, and the first non-null result wins.
        /// </summary>
        private List<IBroadcastManagerMessageExtension> broadcastManagerMessageExtensions = new List<IBroadcastManagerMessageExtension>();

        private Object createMessageIdSyncObject = new Object();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Only stores the dependencies and creates empty collections; nothing is read or
        /// subscribed until Initialize runs.
        /// </summary>
        public BroadcastManager(IUnityContainer container, ILogger log, IAlertManager alertManager)
        {
            this.container = container;
            this.alertManager = alertManager;
            this.log = log.CreateChildLogger("BroadcastManager");
            this.log.Debug("BroadcastManager()");
            customData = new Dictionary<String, String>();
            broadcastProtocols = new List<IBroadcastProtocol>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only records the protocol. Create and Register are called on protocols in Initialize, so
        /// a protocol added after Initialize is not wired to HandleNewBroadcastMessage by this
        /// method. A duplicate, judged by Contains equality, is logged as an error and ignored.
        /// </summary>
        public void Register(IBroadcastProtocol broadcastProtocol)
        {
            // The list's SyncRoot is the lock that Register, UnRegister, Initialize and Release
            // all take before touching broadcastProtocols.
            lock (((ICollection)broadcastProtocols).SyncRoot)
            {
                if (!broadcastProtocols.Contains(broadcastProtocol))
                {
                    broadcastProtocols.Add(broadcastProtocol);

                    log.InfoFormat("BroadcastProtocol '{0}' is Registered", broadcastProtocol.Name);
                }
                else
                {
                    log.ErrorFormat("BroadcastProtocol '{0}' is already Registered", broadcastProtocol.Name);
                }
            }
        }

        /// <summary>
        /// Removes the protocol, detaches this manager's handler and destroys the protocol, all
        /// under the list lock. An unknown protocol is only logged.
        /// </summary>
        public void UnRegister(IBroadcastProtocol broadcastProtocol)
        {
            lock (((ICollection)broadcastProtocols).SyncRoot)
            {
                if (broadcastProtocols.Contains(broadcastProtocol))
                {
                    broadcastProtocols.Remove(broadcastProtocol);
                    // The handler is detached before Destroy, so the protocol stops calling back
                    // before it is torn down.
                    broadcastProtocol.UnRegister(HandleNewBroadcastMessage);
                    broadcastProtocol.Destroy();

                    log.InfoFormat("BroadcastProtocol '{0}' is UnRegistered", broadcastProtocol.Name);
                }
                else
                {
                    log.ErrorFormat("BroadcastProtocol '{0}' not found", broadcastProtocol.Name);
                }
            }
        }

        /// <summary>
        /// Lock-free event: each accessor reads bg, builds the combined or reduced delegate and
        /// publishes it with CompareExchange.
        /// </summary>
        public event EventHandler<EventArgs<IBroadcastMessage>> NewBroacastMessage
        {
            add
            {
                EventHandler<EventArgs<IBroadcastMessage>> priorHandler = bg;
                EventHandler<EventArgs<IBroadcastMessage>> currentHandler;

                do
                {
                    currentHandler = priorHandler;
                    EventHandler<EventArgs<IBroadcastMessage>> newHandler = (EventHandler<EventArgs<IBroadcastMessage>>)Delegate.Combine(currentHandler, value);
                    // CompareExchange returns the value bg actually held. If another thread
                    // changed bg after it was read, the loop retries with that newer value, so
                    // neither change is lost.
                    priorHandler = Interlocked.CompareExchange(ref bg, newHandler, currentHandler);
                }
                while ((object)priorHandler != (object)currentHandler);
            }

            remove
            {
                EventHandler<EventArgs<IBroadcastMessage>> priorHandler = bg;
                EventHandler<EventArgs<IBroadcastMessage>> currentHandler;

                do
                {
                    currentHandler = priorHandler;
                    EventHandler<EventArgs<IBroadcastMessage>> newHandler = (EventHandler<EventArgs<IBroadcastMessage>>)Delegate.Remove(currentHandler, value);
                    priorHandler = Interlocked.CompareExchange(ref bg, newHandler, currentHandler);
                }
                while ((object)priorHandler != (object)currentHandler);
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public bool Initialize()
        {
            // Any exception escaping the steps below makes Initialize return false. Steps that
            // already ran, such as the alert subscription, stay in place.
            try
            {
                log.Debug("Initialize()");

                // This must come before the alert replay below, because CreateMessage(Alert)
                // consults these extensions.
                broadcastManagerMessageExtensions.AddRange(container.ResolveAll<IBroadcastManagerMessageExtension>());

                Alert[] alerts = null;
                // Existing alerts are copied before the handler is attached and are then raised as
                // messages. They reach only handlers already subscribed to NewBroacastMessage,
                // because OnNewMessage drops a message when there are none.
                ObservableCollection<Alert> alertSection = alertManager.GetOrCreateSection(AlertSection.Public);
                if (alertSection != null)
                {
                    alerts = alertSection.ToArray();
                    alertSection.CollectionChanged += section_CollectionChanged;
                }

                if (alerts != null)
                {
                    foreach (Alert alert in alerts)
                    {
                        this.OnNewMessage(this.CreateMessage(alert));
                    }
                }

                // Protocol setup and everything below run only when this task flag is set.
                // Otherwise only the alert path is active, and Initialize still returns true.
                if (CoreOptions.Default.Task["InteractionWorkspace.BroadcastMessage.canUse"])
                {
                    if (CoreOptions.Default.DebugDemoBroadcastMessages)
                    {
                        // The demo protocol is registered as a container singleton, so the
                        // instance resolved here is the one that is later created and given the
                        // topic list.
                        container.RegisterType<IBroadcastProtocol, BroadcastProtocol>("Demo", new ContainerControlledLifetimeManager());

                        IBroadcastProtocol broadcastProtocol = container.Resolve<IBroadcastProtocol>("Demo");
                        Register(broadcastProtocol);
                    }

                    // Lets protocols resolve IBroadcastProtocolMessage when they build messages.
                    container.RegisterType<IBroadcastProtocolMessage, BroadcastProtocolMessage>();

                    var configurationService = container.Resolve<IConfigurationService>();

                    // A failure while reading the enumerator is logged and does not stop
                    // initialization; the custom-data header just stays empty or partial.
                    try
                    {
                        if (configurationService.IsConnected)
                        {

                            // An empty option means there is no custom-data header.
                            string businessAttrName = CoreOptions.Default.BroadcastMessageValueBusinessAttribute;
                            if (!string.IsNullOrEmpty(businessAttrName))
                            {

                                var valueQuery = new CfgEnumeratorQuery();
                                valueQuery.TenantDbid = configurationService.WorkingTenant;
                                valueQuery.Name = businessAttrName;
                                var enumerator = configurationService.RetrieveObject<CfgEnumerator>(valueQuery);

                                if (enumerator != null)
                                {
                                    CfgEnumeratorValueQuery query = new CfgEnumeratorValueQuery();
                                    query.EnumeratorDbid = enumerator.DBID;
                                    query.TenantDbid = configurationService.WorkingTenant;
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                                    }
                                    var values = configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(query);
                                    if (log.IsDebugEnabled)
                                    {
                                        log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
                                    }

                                    if (values.Count > 0)
                                    {
                                        string displayName = "";
                                        foreach (CfgEnumeratorValue room in values)
                                        {
                                            // Only enabled values are taken, keyed by Name, and a
                                            // name already present is skipped. The display name
                                            // falls back to Name when it is blank.
                                            if (room.State == Torravan.Platform.Configuration.Protocols.Types.CfgObjectState.CFGEnabled && !customData.ContainsKey(room.Name))
                                            {
                                                displayName = room.DisplayName;
                                                if (string.IsNullOrEmpty(displayName))
                                                {
                                                    displayName = room.Name;
                                                }
                                                customData.Add(room.Name, displayName);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        this.log.Error("Initialize Exception", ex);
                    }


                    // Example: for user name "u1" in groups "G1" and "G2", "$Agent$,$AgentGroup$"
                    // becomes "u1,G1,G2". The agent is resolved at most once for both
                    // replacements.
                    string broadcastTopics = CoreOptions.Default.BroadcastTopics;

                    IAgent agent = null;
                    if (broadcastTopics.Contains(AGENT))
                    {
                        agent = container.Resolve<IAgent>();
                        broadcastTopics = broadcastTopics.Replace(AGENT, agent.UserName);
                    }

                    if (broadcastTopics.Contains(AGENTGROUP))
                    {
                        if (agent == null)
                        {
                            agent = container.Resolve<IAgent>();
                        }
                        broadcastTopics = broadcastTopics.Replace(AGENTGROUP, GetAgentGroupNames(agent));
                    }

                    log.InfoFormat("Register, Topics:{0}", broadcastTopics);

                    lock (((ICollection)broadcastProtocols).SyncRoot)
                    {
                        // Protocols are iterated over a copy. One that fails to create or register
                        // is logged, and the rest are still set up.
                        IBroadcastProtocol[] arrayProtocols = broadcastProtocols.ToArray();

                        foreach (IBroadcastProtocol broadcastProtocol in arrayProtocols)
                        {
                            try
                            {
                                broadcastProtocol.Create();
                                broadcastProtocol.Register(HandleNewBroadcastMessage, broadcastTopics);
                            }
                            catch (Exception ex)
                            {
                                log.Error("Initialize, impossible to register BroadcastProtocol:'" + broadcastProtocol.Name + "' Exception", ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.log.Error("Initialize Exception", ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases this instance.
        /// </summary>
        public void Release()
        {
            log.Debug("Release()");

            // Fetches the same public section as Initialize, so the handler attached there can be
            // detached.
            ObservableCollection<Alert> alertSection = alertManager.GetOrCreateSection(AlertSection.Public);
            if (alertSection != null)
            {
                alertSection.CollectionChanged -= section_CollectionChanged;
            }

            // Protocols stay in the list after Release. Each has this handler detached and is
            // destroyed, and a failure is logged without stopping the loop.
            lock (((ICollection)broadcastProtocols).SyncRoot)
            {
                IBroadcastProtocol[] arrayProtocols = broadcastProtocols.ToArray();

                foreach (IBroadcastProtocol broadcastProtocol in arrayProtocols)
                {
                    try
                    {
                        broadcastProtocol.UnRegister(HandleNewBroadcastMessage);
                        broadcastProtocol.Destroy();
                    }
                    catch (Exception ex)
                    {
                        this.log.Error("Release Exception", ex);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        public IDictionary<string, string> CustomDataHeader
        {
            get
            {
                return customData;
            }
        }

        /// <summary>
        /// Callback handed to every protocol. It may run on any thread, because OnNewMessage does
        /// the dispatcher hand-off.
        /// </summary>
        public void HandleNewBroadcastMessage(IBroadcastProtocolMessage protocolMessage)
        {
            this.OnNewMessage(this.CreateMessage(protocolMessage));
        }

        /// <summary>
        /// Only added alerts become messages; removals, moves and resets are ignored.
        /// </summary>
        void section_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null && e.NewItems.Count > 0)
            {
                foreach (Alert alert in e.NewItems)
                {
                    this.OnNewMessage(this.CreateMessage(alert));
                }
            }
        }

        #region Convert

        /// <summary>
        /// The id is reserved before any builder runs. Extensions are tried first, and
        /// CreateBroadcastMessage is the fallback.
        /// </summary>
        public IBroadcastMessage CreateMessage(Alert alert)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("CreateMessage({0})", alert.Type);
            }
            string id = this.CreateMessageId();
            IBroadcastMessage broadcastMessage = null;
            foreach (IBroadcastManagerMessageExtension extension in broadcastManagerMessageExtensions)
            {
                broadcastMessage = extension.CreateMessage(alert);
                if (broadcastMessage != null) { break; }
            }

            if (broadcastMessage == null)
            {
                broadcastMessage = CreateBroadcastMessage(alert);
            }

            if (broadcastMessage != null)
            {
                broadcastMessage.Id = id;
                if (log.IsDebugEnabled)
                {
                    StringBuilder sb = new StringBuilder(string.Format("CreateMessage from Alert (Type:{0})\n", alert.Type));
                    sb.AppendLine(string.Format("\t{0,-15}:{1}", "MessageId", broadcastMessage.Id));
                    sb.AppendLine(string.Format("\t{0,-15}:{1}", "Alert.Severity", alert.Severity));
                    sb.AppendLine(string.Format("\t{0,-15}:{1}", "Alert.Id", alert.Id));
                    sb.AppendLine(string.Format("\t{0,-15}:{1}", "Alert.Message", alert.Message));
                    log.Debug(sb.ToString());
                }
                return broadcastMessage;
            }
            else
            {
                return broadcastMessage;
            }
        }

        /// <summary>
        /// Builds a system message: the subject comes from the alert text, the priority from the
        /// severity, and the topic is the agent's own user name. The sender text is localized from
        /// a fixed key, and the subject key, target and parameters are copied so the subject can be
        /// localized later.
        /// </summary>
        private IBroadcastMessage CreateBroadcastMessage(Alert alert)
        {
            IAgent agent = container.Resolve<IAgent>();
            IBroadcastMessageSystem broadcastMessage = container.Resolve<IBroadcastMessageSystem>();

            broadcastMessage.Subject = alert.Message;
            broadcastMessage.Priority = Convert(alert.Severity);
            try
            {
                // Parses the time stamp with the "G" pattern (short date plus long time) of the
                // current thread's culture. Any parse failure falls back to the current local
                // time.
                broadcastMessage.Date = DateTime.ParseExact(alert.TimeStamp, "G", Thread.CurrentThread.CurrentCulture);
            }
            catch (Exception ex)
            {
                Console.WriteLine("DateTime.ParseExact , Exception {0}", ex);
                broadcastMessage.Date = DateTime.Now;
            }
            broadcastMessage.Topic = agent.UserName;
            broadcastMessage.MessageType = "System";
            broadcastMessage.Body = "";

            broadcastMessage.SubjectKey = alert.Id;
            broadcastMessage.SubjectTarget = alert.Target;
            broadcastMessage.SubjectParameters = alert.Parameters;
            broadcastMessage.SenderKey = "Windows.BroadcastMessage.SystemSender";
            broadcastMessage.SenderTarget = "Text";
            // Sender is filled here from SenderKey and SenderTarget, so those two must be set
            // first.
            broadcastMessage.Sender = LanguageDictionary.Current.TranslateFormat(broadcastMessage.SenderKey, broadcastMessage.SenderTarget);
            return broadcastMessage;
        }

        /// <summary>
        /// Info maps to Minimal, Critical to High and Error to Important; Warning and any other
        /// value map to Normal.
        /// </summary>
        private BroadcastMessagePriority Convert(SeverityType severity)
        {
            switch (severity)
            {
                case SeverityType.Info:
                    return BroadcastMessagePriority.Minimal;
                case SeverityType.Critical:
                    return BroadcastMessagePriority.High;
                case SeverityType.Error:
                    return BroadcastMessagePriority.Important;
                case SeverityType.Warning:
                default:
                    return BroadcastMessagePriority.Normal;
            }
        }

        /// <summary>
        /// Every key of the custom-data header appears in the result, holding the protocol's value
        /// or else an empty string. Keys that the protocol sends but the header lacks are dropped.
        /// Example: header {A,B} with message data {B:"x",C:"y"} gives {A:"",B:"x"}.
        /// </summary>
        private IBroadcastMessage CreateMessage(IBroadcastProtocolMessage protocolMessage)
        {
            IBroadcastMessage broadcastMessage = container.Resolve<IBroadcastMessage>();

            broadcastMessage.Id = this.CreateMessageId();

            broadcastMessage.Subject = protocolMessage.Subject;
            broadcastMessage.Priority = Convert(protocolMessage.Priority);
            broadcastMessage.Date = protocolMessage.Date;
            broadcastMessage.Sender = protocolMessage.Sender;
            broadcastMessage.Topic = protocolMessage.Topic;
            broadcastMessage.MessageType = protocolMessage.MessageType;
            broadcastMessage.Body = protocolMessage.Body;
            foreach (var item in CustomDataHeader.Keys)
            {
                if (protocolMessage.CustomData.ContainsKey(item))
                {
                    broadcastMessage.CustomData.Add(item, protocolMessage.CustomData[item]);
                }
                else
                {
                    broadcastMessage.CustomData.Add(item, "");
                }
            }

            return broadcastMessage;
        }

        /// <summary>
        /// Maps 0 to 4 onto Minimal, Low, Normal, High and Important. Any value outside that range,
        /// such as 7 or -1, becomes Normal.
        /// </summary>
        private BroadcastMessagePriority Convert(int priority)
        {
            switch (priority)
            {
                case 0:
                    return BroadcastMessagePriority.Minimal;
                case 1:
                    return BroadcastMessagePriority.Low;
                case 3:
                    return BroadcastMessagePriority.High;
                case 4:
                    return BroadcastMessagePriority.Important;
                case 2:
                default:
                    return BroadcastMessagePriority.Normal;
            }
        }

        #endregion Convert

        /// <summary>
        /// The format pads the number to at least five digits: counter 7 gives "MessageId00007",
        /// and 123456 gives "MessageId123456".
        /// </summary>
        private String CreateMessageId()
        {
            lock (createMessageIdSyncObject)
            {
                return String.Format("MessageId{0:D5}", messageId++);
            }
        }


        private void OnNewMessage(IBroadcastMessage message)
        {
            // The handler is read once, so a concurrent unsubscribe cannot clear it between the
            // null check and the call. With no handler the message is dropped.
            EventHandler<EventArgs<IBroadcastMessage>> handler = this.bg;
            if (handler == null)
            {
                return;
            }
            if (System.Windows.Application.Current.Dispatcher != null &&
                !System.Windows.Application.Current.Dispatcher.CheckAccess())
            {
                // Invoke is synchronous at Send priority, so the calling thread waits until every
                // handler has run on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, handler, this,
                                                                          new EventArgs<IBroadcastMessage>(message));
            }
            else
            {
                // Already on the dispatcher thread, so the handlers are called directly.
                handler(this, new EventArgs<IBroadcastMessage>(message));
            }
        }

        /// <summary>
        /// Joins the group names with commas and no spaces. An agent with no groups gives an empty
        /// string.
        /// </summary>
        private String GetAgentGroupNames(IAgent agent)
        {
            String ret = "";
            foreach (var item in agent.AgentGroupsForAgent)
            {
                if (!String.IsNullOrEmpty(ret))
                {
                    ret += ',';
                }
                ret += item.GroupInfo.Name;
            }
            return ret;
        }
    }
}

/*
 * A broadcast protocol that reads its messages from a local BroadcastMessages.xml file. Create
 * parses the file into a list, registers F12 key bindings, and binds the Print command on every
 * FrameworkElement to Executed. Each execution publishes the next stored message to the registered
 * handlers; after the last one it publishes a summary message and starts again. Register stores a
 * handler and a comma-separated topic filter, which Publish applies before delivery. The
 * subscriber list is guarded by lockObject, and handlers are called directly or through the
 * dispatcher.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.Core.Model.Broadcast
{
    class BroadcastProtocol : IBroadcastProtocol
    {
        #region Constants and Fields

        private readonly IUnityContainer container;
        /// <summary>
        /// Messages parsed by Create, in file order; Executed walks through them using index.
        /// </summary>
        private List<IBroadcastProtocolMessage> broadcastMessages;

        /// <summary>
        /// Topic filter set by the most recent Register call. It is null until then, which lets
        /// every topic through in Publish.
        /// </summary>
        private String[] arrayTopics;

        private List<Action<IBroadcastProtocolMessage>> subscribers;
        private Dictionary<String, List<Action<IBroadcastProtocolMessage>>> topicSubscribers;

        /// <summary>
        /// Guards only the subscriber list; the other fields are used without it.
        /// </summary>
        private object lockObject;


        /// <summary>
        /// Position of the next message that Executed publishes. It resets to 0 once the list is
        /// exhausted.
        /// </summary>
        private int index;

        #endregion


        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the BroadcastProtocol class.
        /// </summary>
        public BroadcastProtocol(IUnityContainer container)
        {
            this.container = container;

            broadcastMessages = new List<IBroadcastProtocolMessage>();
            topicSubscribers = new Dictionary<string, List<Action<IBroadcastProtocolMessage>>>();

            subscribers = new List<Action<IBroadcastProtocolMessage>>();
            lockObject = new Object();
        }

        #endregion Constructors and Destructors

        #region Implementation of IBroadcastProtocol

        /// <summary>
        /// Creates the protocol.
        /// </summary>
        public void Create()
        {
            XmlTextReader broadcastMessageCollection = null;
            try
            {
                // The path is relative, so the file is looked up from the process's current
                // directory.
                broadcastMessageCollection = new XmlTextReader("BroadcastMessages.xml");
                // With no resolver, external DTDs and entities are not fetched.
                broadcastMessageCollection.XmlResolver = null;

                IBroadcastProtocolMessage broadcastMessage = null;
                bool skipRead = false;
                // ReadElementContentAs* leaves the reader on the node after the end tag. skipRead
                // makes the loop examine that node instead of calling Read and skipping past it.
                while (skipRead || broadcastMessageCollection.Read())
                {
                    skipRead = false;
                    switch (broadcastMessageCollection.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (broadcastMessageCollection.Name.ToString())
                            {
                                // Each BroadcastMessage element starts a new message and stores
                                // the one built so far; the child elements that follow fill in the
                                // current message.
                                case "BroadcastMessage":
                                    if (broadcastMessage != null)
                                    {
                                        broadcastMessages.Add(broadcastMessage);
                                    }

                                    broadcastMessage = container.Resolve<IBroadcastProtocolMessage>();
                                    break;
                                case "Sender":
                                    broadcastMessage.Sender = broadcastMessageCollection.ReadElementContentAsString();
                                    skipRead = true;
                                    break;
                                case "Subject":
                                    broadcastMessage.Subject = broadcastMessageCollection.ReadElementContentAsString();
                                    skipRead = true;
                                    break;
                                case "Topic":
                                    {
                                        String topic = broadcastMessageCollection.ReadElementContentAsString();
                                        // "$Agent$" in a topic is replaced with the current
                                        // agent's user name, matching how the manager expands its
                                        // own topic list.
                                        if (!String.IsNullOrEmpty(topic) && topic.Contains("$Agent$"))
                                        {
                                            IAgent agent = container.Resolve<IAgent>();

                                            topic = topic.Replace("$Agent$", agent.UserName);
                                        }
                                        broadcastMessage.Topic = topic;
                                        skipRead = true;
                                    }
                                    break;
                                case "Body":
                                    broadcastMessage.Body = broadcastMessageCollection.ReadElementContentAsString();
                                    skipRead = true;
                                    break;
                                case "MessageType":
                                    broadcastMessage.MessageType = broadcastMessageCollection.ReadElementContentAsString();
                                    skipRead = true;
                                    break;
                                case "Priority":
                                    // Throws if the content is not an integer. The value is later
                                    // mapped by BroadcastManager.Convert(int).
                                    broadcastMessage.Priority = broadcastMessageCollection.ReadElementContentAsInt();
                                    skipRead = true;
                                    break;
                                case "CustomData":
                                    // Each attribute becomes a custom-data entry from name to
                                    // value, and a repeated name within one message throws from
                                    // Add. skipRead stays false, so the next Read continues
                                    // normally.
                                    if(broadcastMessageCollection.HasAttributes)
                                    {
                                        broadcastMessageCollection.MoveToFirstAttribute();
                                        do
                                        {
                                            broadcastMessage.CustomData.Add(broadcastMessageCollection.Name.ToString(), broadcastMessageCollection.ReadContentAsString());
                                        }while(broadcastMessageCollection.MoveToNextAttribute());
                                    }
                                    break;
                            }
                            break;
                    }
                }

                // The last message has no following BroadcastMessage element to store it, so it is
                // added here.
                if (broadcastMessage != null)
                {
                    broadcastMessages.Add(broadcastMessage);
                }
                broadcastMessageCollection.Close();
                broadcastMessageCollection = null;
            }
            catch (Exception ex)
            {
                // Any exception, including a missing file or malformed XML, ends parsing. Messages
                // already added stay in the list, and the bindings below are still registered.
                Console.WriteLine("Exception " + ex);
            }

            // These bindings are registered on the FrameworkElement class, so they apply to every
            // element in the application. Print's command binding routes execution to Executed and
            // CanExecute, and CanExecute always allows it.
            CommandManager.RegisterClassInputBinding(typeof(FrameworkElement), new InputBinding(ApplicationCommands.NotACommand, new KeyGesture(Key.F12)));
            CommandManager.RegisterClassInputBinding(typeof(FrameworkElement), new InputBinding(ApplicationCommands.Print, new KeyGesture(Key.F12)));
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement), new CommandBinding(ApplicationCommands.Print, Executed, CanExecute));
        }

        /// <summary>
        /// Registers the specified call back.
        /// </summary>
        public void Register( Action<IBroadcastProtocolMessage> handler, string topics)
        {
            // Each call replaces the topic filter, and a handler added twice is called twice.
            // Example: " u1 , G1,," gives ["u1","G1"].
            arrayTopics = topics.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < arrayTopics.Length; i++)
            {
                arrayTopics[i] = arrayTopics[i].Trim();
            }

            lock (lockObject)
            {
                subscribers.Add(handler);
            }
        }

        /// <summary>
        /// UnRegister the specified call back.
        /// </summary>
        public void UnRegister(Action<IBroadcastProtocolMessage> handler)
        {
            // Removes one occurrence of the handler.
            lock (lockObject)
            {
                subscribers.Remove(handler);
            }
        }

        /// <summary>
        /// Destroys the protocol.
        /// </summary>
        public void Destroy()
        {
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public String Name
        {
            get { return "Demo"; }
        }

        public void AddTopics(String topics)
        {
        }

        public void RemoveTopics(String topics)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Overwrites the message date with the current time on every publish. Subscribers are
        /// copied under the lock, so the handlers run without holding it.
        /// </summary>
        private void Publish(IBroadcastProtocolMessage protocolMessage)
        {
            protocolMessage.Date = DateTime.Now;
            Action<IBroadcastProtocolMessage>[] subscribers = null;
            lock (lockObject)
            {
                subscribers = this.subscribers.ToArray();
            }

            // The topic must equal one filter entry exactly, using case-sensitive string equality.
            // With no filter, every message passes.
            if (arrayTopics == null || arrayTopics.Contains(protocolMessage.Topic))
            {
                foreach (Action<IBroadcastProtocolMessage> handler in subscribers)
                {
                    // Delivery stops when there is no WPF application.
                    if (System.Windows.Application.Current == null)
                    {
                        break;
                    }

                    if (System.Windows.Application.Current != null && 
                        System.Windows.Application.Current.Dispatcher != null &&
                        !System.Windows.Application.Current.Dispatcher.CheckAccess())
                    {
                        // BeginInvoke queues the handler and returns at once, unlike the manager's
                        // synchronous Invoke.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, handler, protocolMessage);
                    }
                    else
                    {
                        handler(protocolMessage);
                    }
                }
            }
        }
        
        private void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Example with three stored messages: executions one to three publish messages 0, 1 and 2.
        /// The fourth publishes a summary saying "3 Messages" and resets index, and the fifth
        /// publishes message 0 again. With an empty list, every execution publishes the summary.
        /// </summary>
        private void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            IBroadcastProtocolMessage broadcastMessage = null;
            if (broadcastMessages.Count > index)
            {
                broadcastMessage = broadcastMessages[index];

                Publish(broadcastMessage);

                index++;
            }
            else
            {
                index = 0;
                broadcastMessage = container.Resolve<IBroadcastProtocolMessage>();
                broadcastMessage.Subject = "New Message Loop";
                // Priority 2 maps to Normal in BroadcastManager.Convert(int).
                broadcastMessage.Priority = 2;
                broadcastMessage.Topic = container.Resolve<IAgent>().UserName;
                broadcastMessage.MessageType = "Information";
                broadcastMessage.Sender = "IW System";
                broadcastMessage.Body = "New Message Loop \n " + broadcastMessages.Count + " Messages";

                Publish(broadcastMessage);
            }

        }

        #endregion
    }
}

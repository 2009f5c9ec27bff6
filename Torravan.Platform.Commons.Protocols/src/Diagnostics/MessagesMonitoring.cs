/*
 * Windows performance counters for message traffic: the first use of the class creates the counter
 * category if it is missing and prepares two writable "_Total" counters for sent and received
 * messages. Each channel registers a ChannelMessagesCounters object under its own instance name,
 * and every increment it makes also updates the matching "_Total" counter, so the total sums all
 * channels. Instance names are cut to at most 120 characters, keeping the tail. Parsing time is
 * written through a separate counter that GetParsingCounter builds per instance.
 */
using System.Diagnostics;

namespace Torravan.Platform.Commons.Protocols.Diagnostics
{
    /// <summary>
    /// Class with names for performance counters and methods to register and work with them 
    /// </summary>
	public static class MessagesMonitoring
	{
		#region Global constants, fields

        /// <summary>
        /// Name of counters category in PSDK messages dimention
        /// </summary>
        public const string CategoryName = "Torravan PSDK .NET Messages";
        /// <summary>
        /// Total count of sent messages
        /// </summary>
        public const string MessagesSentCounterName = "Messages Sent/sec";
        /// <summary>
        /// Total count of received messages
        /// </summary>
        public const string MessagesReceivedCounterName = "Messages Received/sec";
        /// <summary>
        /// Measures time that is used for parsing each message
        /// </summary>
        public const string MessagesParsingTimeName = "Message parsing time (ms)";
        /// <summary>
        /// Name of special counter that aggregates data from all channels
        /// </summary>
        public const string TotalInstanceName = "_Total";

        /// <summary>
        /// Shared by every channel counter object in the process; incremented alongside each
        /// per-channel counter.
        /// </summary>
        private static readonly PerformanceCounter pcTotalMsgSent;
        private static readonly PerformanceCounter pcTotalMsgRecv;
        
        #endregion

        #region Static constructor

        /// <summary>
        /// The category is created before any counter is configured, so the counter names set below
        /// already exist.
        /// </summary>
        static MessagesMonitoring()
        {
            pcTotalMsgSent = new PerformanceCounter();
            pcTotalMsgRecv = new PerformanceCounter();

            CreateCategory();

            pcTotalMsgSent.ReadOnly = false;
            pcTotalMsgSent.CategoryName = CategoryName;
            pcTotalMsgSent.CounterName = MessagesSentCounterName;
            // Global lifetime, unlike the per-channel counters, so the "_Total" instance is not
            // tied to this process.
            pcTotalMsgSent.InstanceLifetime = PerformanceCounterInstanceLifetime.Global;
            pcTotalMsgSent.InstanceName = TotalInstanceName;

            pcTotalMsgRecv.ReadOnly = false;
            pcTotalMsgRecv.CategoryName = CategoryName;
            pcTotalMsgRecv.CounterName = MessagesReceivedCounterName;
            pcTotalMsgRecv.InstanceLifetime = PerformanceCounterInstanceLifetime.Global;
            pcTotalMsgRecv.InstanceName = TotalInstanceName;
        }
        #endregion

        #region Helper methods

        private static void CreateCategory()
        {
            // Creation happens only when the category is absent; an existing category is used as
            // it is, whatever counters it holds.
            if (!PerformanceCounterCategory.Exists(CategoryName))
            {
                CounterCreationDataCollection counters = new CounterCreationDataCollection();
                CounterCreationData messagesSent = new CounterCreationData(MessagesSentCounterName,
                                        "Number of sent messages per second",
                                        PerformanceCounterType.RateOfCountsPerSecond32);
                CounterCreationData messagesReceived = new CounterCreationData(MessagesReceivedCounterName,
                                        "Number of received messages per second",
                                        PerformanceCounterType.RateOfCountsPerSecond32);
                CounterCreationData parseTime = new CounterCreationData(MessagesParsingTimeName,
                                        "Time in milliseconds used for parsing each received message",
                                        PerformanceCounterType.NumberOfItems32);
                counters.Add(messagesSent);
                counters.Add(messagesReceived);
                counters.Add(parseTime);

                PerformanceCounterCategory.Create(CategoryName,
                                        "Category for performance and monitoring counters related to messages in Torravan PSDK .NET",
                                        PerformanceCounterCategoryType.MultiInstance,
                                        counters);
            }
        }

        internal static string PrepareInstanceName(string protocolDesc, Endpoint ep)
        {
            string instanceName;
            // Host, port and process id are in the name so channels and processes do not share an
            // instance.
            instanceName = protocolDesc + "[" + ep.Host + ":" + ep.Port + "]_" + Process.GetCurrentProcess().Id;
            // Performance counter instance names have limitation to 127 chars.
            if (instanceName.Length > 120)
            {
                instanceName = "..." + instanceName.Substring(instanceName.Length - 117);
            }
            return instanceName;
        }
        #endregion

        #region Class ChannelMessagesCounters

        /// <summary>
        /// Per-channel pair of sent and received counters, each writing to the shared totals as
        /// well.
        /// </summary>
        internal sealed class ChannelMessagesCounters
        {
            private readonly string instanceName;
            private readonly PerformanceCounter pcMsgSent = new PerformanceCounter();
            private readonly PerformanceCounter pcMsgRecv = new PerformanceCounter();

            /// <summary>
            /// Private, so a counter object is always built with an instance name.
            /// </summary>
            private ChannelMessagesCounters(){}

            internal ChannelMessagesCounters(string instance)
            {
                // Performance counter instance names have limitation to 127 chars.
                instanceName = instance.Length <= 120 ? instance : "..." + instance.Substring(instance.Length - 117);

                pcMsgSent.ReadOnly = false;
                pcMsgSent.CategoryName = CategoryName;
                pcMsgSent.CounterName = MessagesSentCounterName;
                // Process lifetime ties these instances to the process that writes them.
                pcMsgSent.InstanceLifetime = PerformanceCounterInstanceLifetime.Process;
                pcMsgSent.InstanceName = instanceName;

                pcMsgRecv.ReadOnly = false;
                pcMsgRecv.CategoryName = CategoryName;
                pcMsgRecv.CounterName = MessagesReceivedCounterName;
                pcMsgRecv.InstanceLifetime = PerformanceCounterInstanceLifetime.Process;
                pcMsgRecv.InstanceName = instanceName;
            }

            public string InstanceName
            {
                get
                {
                    return instanceName;
                }
            }

            public void Release()
            {
                // Removes this channel's instances; the shared "_Total" instances are left in
                // place.
                pcMsgSent.RemoveInstance();
                pcMsgRecv.RemoveInstance();
            }

            public void SentIncrement()
            {
                // Each sent message raises both this channel's counter and the process-wide total.
                pcMsgSent.RawValue++;
                pcTotalMsgSent.RawValue++;
            }

            public void RecvIncrement()
            {
                pcMsgRecv.RawValue++;
                pcTotalMsgRecv.RawValue++;
            }
        }
        #endregion

        /// <summary>
        /// Each call builds a new counter object; nothing caches or looks up earlier registrations.
        /// </summary>
        internal static ChannelMessagesCounters Register(string instance)
        {
            return new ChannelMessagesCounters(instance);
        }

        internal static PerformanceCounter GetParsingCounter(string instance)
        {
            // A new counter object is built on every call, and the instance name is used as given,
            // without the length cut.
            return new PerformanceCounter()
                       {
                           ReadOnly = false,
                           CategoryName = CategoryName,
                           CounterName = MessagesParsingTimeName,
                           InstanceLifetime = PerformanceCounterInstanceLifetime.Process,
                           InstanceName = instance
                       };
        }
	}
    
}

/*
 * Manages the outbound service's strategies and filters, turns key/value user data into
 * dictionaries, keeps chain records in memory and sends subscribe and add-record requests over a
 * channel's protocols. Service-level strategies live in m_Strategies, and m_strategyLock guards
 * them: ListStrategies copies them under that lock, GetStrategy looks up a named strategy, and
 * ProcessMsg runs request strategies for each incoming message. GetPredicate joins filter
 * strategies into one AND predicate, which RegisterClientCallback attaches to a preview
 * subscriber. Save indexes a chain record twice: by each of its record handles, and by campaign
 * name then chain ID. The add-record methods build the same key/value payload and differ only in
 * protocol and request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.ApplicationBlocks.Commons;

using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Commons.Collections;

using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Interaction;

using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Framework.Strategy;

using KeyValueCollection = Torravan.Platform.Commons.Collections.KeyValueCollection;
using StrategyException = Torravan.Enterprise.Exceptions.Strategy.StrategyException;
using ProtocolException = Torravan.Enterprise.Exceptions.Protocol.ProtocolException;

namespace Torravan.Enterprise.Services
{
    public partial class OutboundService : CustomSubscriber<IEnvelope<IChainRecord>>, IOutboundService, IOutboundDomain, IStrategyManager<IChainRecord>, IEventManager<IOutboundService, IEnvelope<IChainRecord>>, IChannelMonitor<IOutboundService>, IBrokerSubscriber<IEnvelope<IChainRecord>>, IBrokerPublisher, ISubscribeable<IEnvelope<IRequest>>, IPersistable<IChainRecord>
    {
        /// <summary>
        /// Only service-level removal is supported: the strategy is removed from m_Strategies under
        /// m_strategyLock when targetObject is null, and nothing changes otherwise. The null check
        /// on strategy runs first, so a null strategy throws even when targetObject is non-null.
        /// </summary>
        public IStrategyManager<IChainRecord> RemoveStrategy(IChainRecord targetObject, IStrategy strategy)
        {
            if (strategy == null)
            {
                throw new ArgumentException("strategy cannot be null a parameter", "strategy");
            }

            if (targetObject == null)
            {
                lock (m_strategyLock)
                {
                    m_Strategies.Remove(strategy);
                }
            }
            
            return this;
        }

        /// <summary>
        /// Returns a snapshot array copied under m_strategyLock, so callers can iterate it without
        /// holding the lock while strategies are added or removed. When targetObject is non-null,
        /// no copy is made and the result is null; callers such as GetStrategy check for that.
        /// </summary>
        public IStrategy[] ListStrategies(IChainRecord targetObject)
        {
            IStrategy[] strategies = null;

            if (targetObject == null)
            {
                lock (m_strategyLock)
                {
                    strategies = new IStrategy[m_Strategies.Count];
                    m_Strategies.CopyTo(strategies, 0);
                }
            }

            return strategies;
        }

        /// <summary>
        /// Builds an AND of filter strategies. Each strategy is wrapped with the keys gathered from
        /// every filter in filterList, not just one filter's keys. For example, two filter
        /// strategies and two filters returning {"a"} and {"b"} give an AndPredicate of two
        /// wrappers, each holding {"a","b"}. Null entries in strategyList are skipped.
        /// </summary>
        private CompositePredicateBase<T> GetPredicate<T>(IStrategy[] strategyList, IFilter[] filterList)
        {
            AndPredicate<T> predicate = new AndPredicate<T>();
            int count = 0;

            if (strategyList != null)
            {
                foreach (IStrategy strategy in strategyList)
                {
                    if (strategy != null)
                    {
                        // Any strategy that is not of the Filter type stops the whole build with a
                        // StrategyException, so one wrong entry fails the entire predicate.
                        if (strategy.TargetStrategy != StrategyType.Filter)
                        {
                            throw new StrategyException(strategy.Name, ErrorType.FilterStrategyTypeMismatch, String.Format("Strategy '{0}' must be of filter type", strategy.Name));
                        }

                        List<String> keyFilterList = new List<string>();

                        if (filterList != null)
                        {
                            foreach (IFilter filter in filterList)
                            {
                                keyFilterList.AddRange(filter.GetFilters() as String[]);
                            }
                        }

                        IPredicate<T> predicateItem = new FilterStrategyWrapper<T>(strategy, keyFilterList.ToArray());
                        if (predicateItem != null)
                        {
                            predicate.AddPredicate(predicateItem);
                            count++;
                        }
                    }
                }
            }

            // Null instead of an empty AndPredicate when no strategy was added, so
            // RegisterClientCallback can fall back to registering without a filter.
            return count > 0 ? predicate : null;
        }

        /// <summary>
        /// Looks up a strategy by exact, case-sensitive name and by target type. The channel's own
        /// strategies are searched before the service-level list, so a channel strategy with the
        /// same name and type hides the service one. Returns null when neither list has a match.
        /// </summary>
        private IStrategy GetStrategy(IClientChannel channel, String strategyName, StrategyType StrategyType)
        {
            IStrategy[] strategies = null;
            if (channel != null)
            {
                if (channel.Strategy != null)
                {
                    // The channel's strategy collection is copied into an array before matching,
                    // and the loop then runs over that copy.
                    strategies = new IStrategy[channel.Strategy.Count];
                    channel.Strategy.CopyTo(strategies, 0);
                }

                // Check strategies of the channel first, if not found check the service strategies
                if (strategies != null)
                {
                    foreach (IStrategy s in strategies)
                    {
                        if (StrategyType == s.TargetStrategy)
                        {
                            if (s.Name.Equals(strategyName))
                            {
                                return s;
                            }
                        }
                    }
                }
            }

            // Service-level lookup passes null so that ListStrategies returns its locked snapshot
            // rather than null.
            strategies = ListStrategies(null);
            if (strategies != null)
            {
                foreach (IStrategy s in strategies)
                {
                    if (StrategyType == s.TargetStrategy)
                    {
                        if (s.Name.Equals(strategyName))
                        {
                            return s;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Copies a key/value collection into colData recursively. Strings, Int32 values and byte
        /// arrays are copied as values. A nested KeyValueCollection becomes a child SafeIDictionary
        /// under the same key. Null values are skipped, and any other type is logged as a warning
        /// and left out. colData must be non-null, while a null myevent simply adds nothing.
        /// </summary>
        private void GetUserData(Torravan.Platform.Commons.Collections.KeyValueCollection myevent, IDictionary<string, Object> colData)
        {
            if (colData == null)
            {
                throw new ArgumentNullException("colData", "UserData collection cannot be null");
            }
            if (myevent != null)
            {
                // Enumeration happens while holding the collection's SyncRoot, so other writers
                // that lock it cannot change the collection mid-walk.
                lock (myevent.SyncRoot)
                { 
                    System.Collections.IEnumerator enumer = myevent.GetEnumerator();

                    while (enumer.MoveNext())
                    {
                        String key = enumer.Current as String;

                        // The key is paired with its value so that the typed accessors (IntValue,
                        // BinaryValue, TKVValue) can read it in the branches below.
                        Pair pair = new Pair(key, myevent.Get(key));

                        if (pair.Value != null)
                        {
                            Type type = pair.Value.GetType();
                            if (typeof(System.String) == type)
                            {
                                if (m_Log != null)
                                {
                                    if (m_Log.IsDebugEnabled)
                                    {
                                        string valueString = Torravan.Platform.Commons.Collections.Processor.KeyValuePrinter.DefaultPrinter.ToString(key, myevent.Get(key));
                                        m_Log.Debug(String.Format(System.Globalization.CultureInfo.InvariantCulture, "key / Value = {0}", valueString));
                                    }
                                }
                                colData.Add(key, pair.Value.ToString());
                            }
                            else if (typeof(System.Int32) == type)
                            {
                                if (m_Log != null)
                                {
                                    if (m_Log.IsDebugEnabled)
                                    {
                                        string valueString = Torravan.Platform.Commons.Collections.Processor.KeyValuePrinter.DefaultPrinter.ToString(pair.StringKey, pair.Value.ToString());
                                        m_Log.Debug(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Pair key / Value = {0} Type={1}",
                                            valueString, pair.ToString()));
                                    }
                                }

                                colData.Add(key, pair.IntValue);
                            }
                            else if (typeof(byte[]) == type)
                            {
                                if (m_Log != null)
                                {
                                    if (m_Log.IsDebugEnabled)
                                    { 
                                        string valueString = Torravan.Platform.Commons.Collections.Processor.KeyValuePrinter.DefaultPrinter.ToString(pair.StringKey, pair.Value.ToString());
                                        m_Log.Debug(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Pair key / Value = {0} Type={1}",
                                            valueString, pair.ToString()));
                                    }
                                }
                                colData.Add(key, pair.BinaryValue);
                            }
                            else if (typeof(Torravan.Platform.Commons.Collections.KeyValueCollection) == type)
                            {
                                // The child dictionary is added to colData before the recursive
                                // call fills it in, so the parent already refers to it while it is
                                // being populated.
                                IDictionary<string, Object> childData = new SafeIDictionary<string, object>();
                                colData.Add(key, childData);
                                GetUserData(pair.TKVValue as Torravan.Platform.Commons.Collections.KeyValueCollection, childData);
                            }
                            else
                            {
                                if (m_Log != null)
                                {
                                    m_Log.Warn("Type of data ('" + type.ToString() + "') not handled");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches a handler to the preview-interaction subscriber. When a predicate is given, it
        /// is wrapped in a MessageFilterWrapper; when GetPredicate returned null, the handler is
        /// registered with no filter.
        /// </summary>
        private void RegisterClientCallback(Action<IEnvelope<IChainRecord>> handler, CompositePredicateBase<IEnvelope<IChainRecord>> or)
        {
            if (or != null)
            {
                m_eventIOutboundPreviewInteractionSubscriber.Register(handler, new MessageFilterWrapper<IEnvelope<IChainRecord>>(or));
            }
            else
            {
                m_eventIOutboundPreviewInteractionSubscriber.Register(handler);
            }
        }

        /// <summary>
        /// Each published object goes first to the general event subscriber and then to the
        /// preview-interaction subscriber, so handlers on both receive it, in that order.
        /// </summary>
        public override IBrokerPublisher Publish<T>(T obj)
        {
            ((IBrokerPublisher)m_eventSubscriber).Publish<T>(obj);
            ((IBrokerPublisher)m_eventIOutboundPreviewInteractionSubscriber).Publish<T>(obj);
            return this;
        }

        /// <summary>
        /// Always returns null for the request subscription's filter.
        /// </summary>
        public IPredicatable<IEnvelope<IRequest>> Filter
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Null messages are dropped here, so ProcessMsg only ever receives a non-null envelope
        /// from this path.
        /// </summary>
        public void Handle(IEnvelope<IRequest> msg)
        {
            if (msg != null)
            {
                ProcessMsg(msg);
            }
        }

        /// <summary>
        /// Runs each Request-type strategy in list order while holding m_strategyLock. A strategy
        /// that returns false stops the loop only when its ExitOnError flag is set; otherwise the
        /// next strategy still runs. Exceptions are logged with the message name and strategy name
        /// and then swallowed, so one failing strategy does not stop the ones after it.
        /// </summary>
        protected virtual void ProcessMsg(IEnvelope<IRequest> msg)
        {
            bool bStrategyCompleted;

            lock (m_strategyLock)
            {
                foreach (IStrategy strategy in m_Strategies)
                {
                    if (strategy.TargetStrategy == StrategyType.Request)
                    {
                        try
                        {
                            bStrategyCompleted = strategy.Evaluate<IEnvelope<IRequest>, IOutboundService>(msg, this);
                            if (bStrategyCompleted == false)
                            {
                                if (strategy.ExitOnError)
                                {
                                    break;
                                }
                            }
                        }
                        catch (ArgumentNullException ex)
                        {
                            if (m_Log != null)
                            {
                                // The message name is read through a chain of null checks and
                                // shows as "?" when any part of the header context is missing, so
                                // logging itself cannot throw.
                                m_Log.Error(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Error while processing message [Msg] {0} Strategy [Name] {1} [Error] {2}", (msg != null && msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null ? msg.Header.CurrentContext.msg.Name: "?"), strategy.Name, ex.Message));
                            }
                        }
                        catch (NullReferenceException ex)
                        {
                            if (m_Log != null)
                            {
                                m_Log.Error(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Error while processing message [Msg] {0} Strategy [Name] {1} [Error] {2}", (msg != null && msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null ? msg.Header.CurrentContext.msg.Name: "?"), strategy.Name, ex.Message));
                            }
                        }
                        catch (Exception ex)
                        {
                            if (m_Log != null)
                            {
                                m_Log.Error(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Error while processing message [Msg] {0} Strategy [Name] {1} [Error] {2}", (msg != null && msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null ? msg.Header.CurrentContext.msg.Name: "?"), strategy.Name, ex.Message));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds filter strings to a chain record that implements IBrokerFilter. Array arguments
        /// contribute each element, and a single string is added as is. A null interaction, a null
        /// filter, or a record that is not an IBrokerFilter leaves everything unchanged. Returns
        /// this so that calls can be chained.
        /// </summary>
        public IOutboundService RegisterFilter<T>(IChainRecord interaction, T filter)
        {
            if (interaction != null)
            {
                if (filter != null)
                {
                    IBrokerFilter brokerFilter = interaction as IBrokerFilter;
                    if (brokerFilter != null)
                    {
                        Array filterArray = filter as Array;
                        if (filterArray != null)
                        {
                            for (int i = 0; i < filterArray.GetLength(0); i++)
                            {
                                brokerFilter.Filters<string>().Add(filterArray.GetValue(i) as String);
                            }
                        }
                        else
                        {
                            String filterString = filter as String;
                            if (filterString != null) brokerFilter.Filters<string>().Add(filterString);
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Mirror of RegisterFilter. It removes the given string or each array element from the
        /// record's broker filters, with the same no-op cases.
        /// </summary>
        public IOutboundService UnRegisterFilter<T>(IChainRecord interaction, T filter)
        {
            if (interaction != null)
            {
                if (filter != null)
                {
                    IBrokerFilter brokerFilter = interaction as IBrokerFilter;
                    if (brokerFilter != null)
                    {
                        Array filterArray = filter as Array;
                        if (filterArray != null)
                        {
                            for (int i = 0; i < filterArray.GetLength(0); i++)
                            {
                                brokerFilter.Filters<string>().Remove(filterArray.GetValue(i) as String);
                            }
                        }
                        else
                        {
                            String filterString = filter as String;
                            if (filterString != null) brokerFilter.Filters<string>().Remove(filterString);
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Returns the record's filter collection for type T as an IEnumerable, or null when the
        /// record is null or not an IBrokerFilter.
        /// </summary>
        public IEnumerable<T> ListFilter<T>(IChainRecord interaction)
        {
            ICollection<T> filters = null;

            if (interaction != null)
            {
                IBrokerFilter brokerFilter = interaction as IBrokerFilter;
                if (brokerFilter != null)
                {
                    filters = brokerFilter.Filters<T>();
                }
            }
            return filters;
        }

        public override int GetHashCode()
        {
            // The hash is based on the concatenated m_Name and FQName strings, so two services
            // with equal names hash alike.
            return (m_Name + FQName).GetHashCode();
        }

        public override string ToString()
        {
            return FQName.ToString();
        }

        /// <summary>
        /// Indexes the chain record in two maps. Each record handle points to the chain, replacing
        /// any earlier chain that had the same handle. When CampaignName is set, the chain is also
        /// stored under campaign name and then ChainID, and a per-campaign SafeIDictionary is
        /// created the first time a campaign is seen. Returns false only when data is null.
        /// </summary>
        public Boolean Save(IChainRecord data)
        {
            if (data != null)
            {
                ICollection<IRecord> records = data.Records;
                if (records != null)
                {
                    foreach (IRecord record in records)
                    {
                        if (m_ChainRecordByRecordID.ContainsKey(record.RecordHandle))
                        {
                            m_ChainRecordByRecordID[record.RecordHandle] = data;
                        }
                        else
                        {
                            m_ChainRecordByRecordID.Add(record.RecordHandle, data);
                        }
                    }
                }
                if (data.CampaignName != null)
                {
                    IDictionary<int, IChainRecord> campaignRecords = null;

                    if (m_ChainRecordByCampaignName.ContainsKey(data.CampaignName))
                    {
                        campaignRecords = m_ChainRecordByCampaignName[data.CampaignName];
                        if (campaignRecords.ContainsKey(data.ChainID))
                        {
                            campaignRecords[data.ChainID] = data;
                        }
                        else
                        {
                            campaignRecords.Add(data.ChainID, data);
                        }
                    }
                    else
                    {
                        campaignRecords = new SafeIDictionary<int, IChainRecord>();
                        campaignRecords.Add(data.ChainID, data);
                        m_ChainRecordByCampaignName.Add(data.CampaignName, campaignRecords);
                    }
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Hands persistence to the strategy, passing a null message because no request triggers
        /// this save. A null strategy throws StrategyException rather than returning false.
        /// </summary>
        public Boolean Save(IChainRecord data, IStrategy strategy)
        {
            Boolean result = false;

            if (strategy == null)
            {
                throw new StrategyException(null, ErrorType.IllegalState, "Strategy is not defined");
            }

            // Because no incoming request - No message passed
            result = strategy.Evaluate<IMessage, IChainRecord>(null, data);

            return result;
        }

        #region Interface IPersistable<IChainRecord>
        public Boolean IsDirty()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public string ContactServerId
        {
            get { throw new NotImplementedException("The method or operation is not implemented."); }
        }
        #endregion

        #region Interface IOutboundDomain
        /// <summary>
        /// Sends a Subscribe request over the channel's "openmedia" protocol. The topic holds a
        /// single entry keyed "TenantID@Name" of the device, with the value "1". Missing protocol
        /// or command raises ProtocolException; a null channel or place raises
        /// ArgumentNullException.
        /// </summary>
        public void SubscribeTopic(IClientChannel channel, IDevice place, KeyValueCollection extension, string correlatorData)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "IClientChannel is null");
            }
            if (place == null)
            {
                throw new ArgumentNullException("place", "place is null");
            }

            IEnterpriseProtocol enterpriseprotocol = channel.EnterpriseProtocols["openmedia"];
            if (enterpriseprotocol != null)
            {
                IProtocolRequest request = enterpriseprotocol.GetProtocolRequest("Subscribe");
                if (request != null)
                {
                    Torravan.Enterprise.Core.Device.Device dev = place as Torravan.Enterprise.Core.Device.Device;

                    KeyValueCollection topic = new KeyValueCollection();
                    string valueDevice = dev.TenantID + "@" + dev.Name;

                    topic.Add(valueDevice, "1");

                    // The client id sent is the device's ClientId, or -1 when the cast to Device
                    // yields null.
                    request.With(dev != null ? dev.ClientId : -1, topic, extension)
                        .To(channel, correlatorData);
                }
                else
                {
                    throw new ProtocolException("No Subscribe command found. Check OpenMedia protocol");
                }
            }
            else
            {
                throw new ProtocolException("No OpenMedia protocol found");
            }
        }

        /// <summary>
        /// Same flow as SubscribeTopic, but it sends the protocol's "Unsubscribe" request with the
        /// same "TenantID@Name" topic.
        /// </summary>
        public void UnsubscribeTopic(IClientChannel channel, IDevice place, KeyValueCollection extension, string correlatorData)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "IClientChannel is null");
            }
            if (place == null)
            {
                throw new ArgumentNullException("place", "place is null");
            }

            IEnterpriseProtocol enterpriseprotocol = channel.EnterpriseProtocols["openmedia"];
            if (enterpriseprotocol != null)
            {
                IProtocolRequest request = enterpriseprotocol.GetProtocolRequest("Unsubscribe");
                if (request != null)
                {
                    Torravan.Enterprise.Core.Device.Device dev = place as Torravan.Enterprise.Core.Device.Device;

                    KeyValueCollection topic = new KeyValueCollection();
                    string valueDevice = dev.TenantID + "@" + dev.Name;

                    topic.Add(valueDevice, "1");

                    request.With(dev != null ? dev.ClientId : -1, topic, extension)
                        .To(channel, correlatorData);
                }
                else
                {
                    throw new ProtocolException("No Unsubscribe command found. Check OpenMedia protocol");
                }
            }
            else
            {
                throw new ProtocolException("No OpenMedia protocol found");
            }
        }

        /// <summary>
        /// Creates a new OutboundRecord from the chain's calling list name and ChainID, plus a
        /// Campaign built from the first record's CampaignInfo when present. Returns null when the
        /// chain is null or holds no records.
        /// </summary>
        public IRecord CreateRecord(IChainRecord chainRecord)
        {
            if (chainRecord != null)
            {
                if (chainRecord.Records != null && chainRecord.Records.Count > 0)
                {
                    IRecord record = chainRecord.Records.First();

                    OutboundRecord outboundRecord = new OutboundRecord();

                    outboundRecord.CallingListName = chainRecord.CallingListName;
                    outboundRecord.ChainID = chainRecord.ChainID;

                    if (record.CampaignInfo != null)
                    {
                        Campaign c = new Campaign(record.CampaignInfo);
                        outboundRecord.CampaignInfo = c;
                    }

                    return outboundRecord;
                }
            }
            return null;
        }

        /// <summary>
        /// Publishes an add-record event through the "openmedia" protocol's "Publish" request,
        /// addressed to the device's "TenantID@Name" string. The payload is the record's campaign,
        /// list, phone, time-zone and chain fields, then filtered custom fields, then user data,
        /// then the request type; it is parsed into the topic collection before sending.
        /// </summary>
        public void AddRecordMultimedia(Model.Channel.IClientChannel channel, Model.Device.IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            IEnterpriseProtocol enterpriseprotocol = channel.EnterpriseProtocols["openmedia"];
            if (enterpriseprotocol != null)
            {
                IProtocolRequest request = enterpriseprotocol.GetProtocolRequest("Publish");
                if (request != null)
                {
                    Torravan.Enterprise.Core.Device.Device dev = device as Torravan.Enterprise.Core.Device.Device;

                    string valueDevice = dev.TenantID + "@" + dev.Name;

                    KeyValueCollection keyValue = new KeyValueCollection();
                    keyValue.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    keyValue.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    keyValue.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    if (dataRecord.CallResult != null)
                    {
                        // The record's call result is sent as its integer value; when it is null,
                        // the fixed code 0x1c is sent in its place.
                        keyValue.Add("GSW_CALL_RESULT", (int)dataRecord.CallResult);
                    }
                    else
                    {
                        keyValue.Add("GSW_CALL_RESULT", 0x1c);
                    }
                    keyValue.Add("GSW_PHONE", dataRecord.PhoneNumber);
                    keyValue.Add("GSW_TZ_NAME", dataRecord.TimeZone);
                    keyValue.Add("GSW_TZ_OFFSET", dataRecord.TimeZoneOffset);
                    keyValue.Add("GSW_PHONE_TYPE", (int)dataRecord.PhoneNumberType);

                    // Daily window bounds are sent only when they are zero or greater, so negative
                    // values leave GSW_FROM and GSW_UNTIL out of the payload.
                    if (dataRecord.DailyFrom >= 0) keyValue.Add("GSW_FROM", dataRecord.DailyFrom);
                    if (dataRecord.DailyUntil >= 0) keyValue.Add("GSW_UNTIL", dataRecord.DailyUntil);
                    keyValue.Add("GSW_CHAIN_ID", dataRecord.ChainID);

                    // Custom fields are looked up by calling list name and passed to the helper
                    // with the payload, so their values follow the fields already added.
                    IDictionary<string, IOutboundField> Fields = GetCustomFields(dataRecord.CallingListName);

                    OutboundServiceHelper.FilterOutCustomFieldsTypes(dataRecord, Fields, keyValue, m_Log);

                    OutboundServiceHelper.FillUpUserData(dataRecord, keyValue);
                    // The request type is added after all record and user data, as the last entry
                    // before parsing.
                    keyValue.Add("GSW_AGENT_REQ_TYPE", "AddRecord");

                    KeyValueCollection topic = Torravan.Enterprise.Commons.Collections.KeyValueCollectionParser.Parse(keyValue);

                    request.With(dev != null ? dev.ClientId : -1, valueDevice, topic, false, extension)
                            .To(channel, correlatorData);
                }
                else
                {
                    throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
                }
            }
            else
            {
                throw new ProtocolException("No OpenMedia protocol found");
            }


        }


        /// <summary>
        /// Builds the same add-record payload as AddRecordMultimedia but sends it as a
        /// "DistributeUserEvent" request of the channel's "device" protocol, passing the device
        /// object itself instead of an address string. A missing protocol or command, or a null
        /// device, raises ProtocolException.
        /// </summary>
        public void AddRecordVoice(Model.Channel.IClientChannel channel, Model.Device.IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            // The "device" protocol is looked up twice, once for the null check and once to fetch
            // the request; request is null when that protocol is absent.
            IProtocolRequest request = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
            if (request != null)
            {
                Torravan.Enterprise.Model.Device.IDevice dev = device;

                if (dev != null)
                {
                    // Prepare the KV to add everything 
                    KeyValueCollection keyValue = new KeyValueCollection();
                    keyValue.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    keyValue.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    keyValue.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    if (dataRecord.CallResult != null)
                    {
                        keyValue.Add("GSW_CALL_RESULT", (int)dataRecord.CallResult);
                    }
                    else
                    {
                        keyValue.Add("GSW_CALL_RESULT", 0x1c);
                    }
                    keyValue.Add("GSW_PHONE", dataRecord.PhoneNumber);
                    keyValue.Add("GSW_TZ_NAME", dataRecord.TimeZone);
                    keyValue.Add("GSW_TZ_OFFSET", dataRecord.TimeZoneOffset);
                    keyValue.Add("GSW_PHONE_TYPE", (int)dataRecord.PhoneNumberType);

                    if (dataRecord.DailyFrom >= 0) keyValue.Add("GSW_FROM", dataRecord.DailyFrom);
                    if (dataRecord.DailyUntil >= 0) keyValue.Add("GSW_UNTIL", dataRecord.DailyUntil);
                    keyValue.Add("GSW_CHAIN_ID", dataRecord.ChainID);

                    IDictionary<string, IOutboundField> Fields = GetCustomFields(dataRecord.CallingListName);

                    OutboundServiceHelper.FilterOutCustomFieldsTypes(dataRecord, Fields, keyValue, m_Log);

                    OutboundServiceHelper.FillUpUserData(dataRecord, keyValue);
                    keyValue.Add("GSW_AGENT_REQ_TYPE", "AddRecord");

                    KeyValueCollection topic = Torravan.Enterprise.Commons.Collections.KeyValueCollectionParser.Parse(keyValue);

                    request.With(dev, topic)
                        .To(channel, correlatorData);
                }
                else
                {
                    throw new ProtocolException("No Device found. Check Voice protocol");
                }
            }
            else
            {
                throw new ProtocolException("No Voice protocol found");
            }
        }
        #endregion
    }
}

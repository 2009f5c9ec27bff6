/*
 * Sends two kinds of agent request about a calling-list record to the server behind a client
 * channel: marking the record as do-not-call, and reporting it as processed. Each public entry
 * point gets a channel from an interaction (SearchChannel) or from a device (the channel manager)
 * and reads the channel's protocol name in upper case. "INTERACTIONSERVER" sends an openmedia
 * Publish request, "TSERVER" sends a device DistributeUserEvent request, and any other name sends
 * nothing. Both requests carry a key-value collection of GSW_ entries, with GSW_AGENT_REQ_TYPE
 * naming the request. The waiting variants create a RequestWaiterProxy, register its OnNewEnvelope
 * handler on the channel, start the send through proxy.BeginInvoke with a delegate to a private
 * params-array overload, and store the channel under the returned IAsyncResult. The matching End
 * call must get that same result, because it reads and then removes the stored proxy and channel
 * entries.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Device = Torravan.Enterprise.Core.Device.Device;
using IMessage = Torravan.Platform.Commons.Protocols.IMessage;
using IProtocolDescriptionSupport = Torravan.Platform.Commons.Protocols.IProtocolDescriptionSupport;
using ProtocolException = Torravan.Enterprise.Exceptions.Protocol.ProtocolException;
namespace Torravan.Enterprise.Services
{
    public partial class OutboundService : CustomSubscriber<IEnvelope<IChainRecord>>, IOutboundService
    {
        #region ICallRecordSuccessAsyncRequest Members
        /// <summary>
        /// Sends a do-not-call request through the openmedia Publish command of the channel and
        /// returns without waiting. It throws ProtocolException when the channel has no "openmedia"
        /// protocol or that protocol has no "Publish" request. The device is cast with as to the
        /// concrete Device, so it must be one for TenantID and ClientId to be read.
        /// </summary>
        public void DoNotCallRecordMultimedia(IClientChannel channel, IDevice device, IRecord dataRecord, string reason, bool applyToChain, KeyValueCollection extension, string correlatorData)
        {
            IEnterpriseProtocol enterpriseProtocol = channel.EnterpriseProtocols["openmedia"];
            if (enterpriseProtocol != null)
            {
                IProtocolRequest cmd = enterpriseProtocol.GetProtocolRequest("Publish");
                if (cmd != null)
                {
                    Device curdevice = device as Device;
                    // The destination joins the device's tenant and name with "@", so a tenant 101
                    // and a name "mbox" give "101@mbox".
                    string destination = curdevice.TenantID + "@" + curdevice.Name;
                    KeyValueCollection attachedData = new KeyValueCollection();
                    attachedData.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    attachedData.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    OutboundServiceHelper.FillUpCustomerIdVsHandle(dataRecord, attachedData, m_Log);
                    // With applyToChain false the GSW_CHAIN_ATTR key is left out entirely rather
                    // than set to another value.
                    if (applyToChain)
                    { attachedData.Add("GSW_CHAIN_ATTR", "AllChain"); }
                    attachedData.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    attachedData.Add("GSW_MESSAGE", reason);
                    // The voice path adds this same set of keys, so both protocols carry the same
                    // do-not-call content.
                    attachedData.Add("GSW_AGENT_REQ_TYPE", "DoNotCall");
                    // Publish takes positional arguments: the device's client id through
                    // IContextable, the destination, the attached data, a false flag and the
                    // extension. To sends the request on this channel tagged with correlatorData.
                    cmd.With(new object[] { ((IContextable)curdevice).ClientId,
						                      destination,    
						                      attachedData,                      
						                      false,
						                      extension }).To(channel, correlatorData);
                }
                else { throw new ProtocolException("No Publish command found. Check OpenMedia protocol"); }
            }
            else { throw new ProtocolException("No OpenMedia protocol found"); }
        }

        /// <summary>
        /// The voice counterpart uses the channel's "device" protocol and its "DistributeUserEvent"
        /// request. It throws "No Voice protocol found" both when the protocol is absent and when
        /// it lacks that request, and it throws "No Device found" for a null device. The device is
        /// passed as it is, with no cast to Device.
        /// </summary>
        public void DoNotCallRecordVoice(IClientChannel channel, IDevice device, IRecord dataRecord, string reason, bool applyToChain, KeyValueCollection extension, string correlatorData)
        {
            // The null check on the indexer result keeps GetProtocolRequest from being called on a
            // missing protocol.
            IProtocolRequest cmd = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
            if (cmd != null)
            {
                IDevice infoDeviceToCall = device;
                if (infoDeviceToCall != null)
                {
                    KeyValueCollection userData = new KeyValueCollection();
                    userData.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    userData.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    OutboundServiceHelper.FillUpCustomerIdVsHandle(dataRecord, userData, m_Log);
                    if (applyToChain)
                    { userData.Add("GSW_CHAIN_ATTR", "AllChain"); }
                    userData.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    userData.Add("GSW_MESSAGE", reason);
                    userData.Add("GSW_AGENT_REQ_TYPE", "DoNotCall");
                    // The event takes only the device and the user data collection, sent on the
                    // channel with correlatorData.
                    cmd.With(new object[] { infoDeviceToCall, userData }).To(channel, correlatorData);
                }
                else { throw new ProtocolException("No Device found. Check Voice protocol"); }
            }
            else { throw new ProtocolException("No Voice protocol found"); }
        }

        ///<summary>
        ///Marks a record as do-not-call through the channel of the given interaction.
        ///</summary>
        ///<param name="interaction">interaction we get the channel from</param>
        ///<param name="dataRecord">Record to be Do-not-call processed </param>
        ///<param name="reason">reason Code sent with the request</param>
        ///<param name="applyToChain">flag to say apply this update to entire chain</param>
        ///<param name="extension">Extension that can be passed to agents</param>
        ///<param name="correlatorData">Data to correlate for event</param>
        public void DoNotCallRecord(IInteraction interaction, IRecord dataRecord, string reason, bool applyToChain, KeyValueCollection extension, string correlatorData)
        {
            // The interaction decides the channel here, unlike the overloads that ask the channel
            // manager for a device's channel.
            IClientChannel channel = SearchChannel( interaction);

            // Stops before any protocol lookup when no channel is found for the interaction.
            if (channel == null) { throw new ArgumentNullException("channel", "IClientChannel is null"); }
            // Uses the first device of the interaction's owner, or null when the owner has none.
            // On the voice path a null device ends in the "No Device found" ProtocolException.
            IDevice currentDevice = interaction.Owner.Device.GetLength(0) > 0 ? interaction.Owner.Device[0] : null;
            // The comparison is done on the upper-cased name, so "InteractionServer" and
            // "INTERACTIONSERVER" both match. A protocol that is neither name falls through, and
            // nothing is sent and nothing is thrown.
            if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                DoNotCallRecordMultimedia( channel, currentDevice, dataRecord, reason, applyToChain, extension, correlatorData);
            }
            else if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                DoNotCallRecordVoice(channel, currentDevice, dataRecord, reason, applyToChain, extension, correlatorData);
            }   
        }            
        ///<summary>
        ///Marks a record as do-not-call through the channel of the given device.
        ///</summary>
        ///<param name="device">device whose channel is used</param>
        ///<param name="dataRecord">Record to be Do-not-call processed </param>
        ///<param name="reason">reason Code sent with the request</param>
        ///<param name="applyToChain">flag to say apply this update to entire chain</param>
        ///<param name="extension">Extension that can be passed to agents</param>
        ///<param name="correlatorData">Data to correlate for event</param>
        public void DoNotCallRecord(IDevice device, IRecord dataRecord, string reason, bool applyToChain, KeyValueCollection extension, string correlatorData)
        {
            // The channel manager maps the device to its channel, and the same device is then used
            // as the request's device.
            IClientChannel channel = ((IChannelManager)m_ChannelService).GetChannel(device);
            if (channel == null) { throw new ArgumentNullException("channel", "IClientChannel is null"); }
            if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                DoNotCallRecordMultimedia(channel, device, dataRecord, reason, applyToChain, extension, correlatorData);
            }
            else if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                DoNotCallRecordVoice(channel, device, dataRecord, reason, applyToChain, extension, correlatorData);
            }
        }

        ///<summary>
        ///Marks a record as do-not-call and waits for the acknowledgement.
        ///</summary>
        ///<param name="device">device whose channel is used</param>
        ///<param name="dataRecord">Record to be Do-not-call processed </param>
        ///<param name="reason">reason Code sent with the request</param>
        ///<param name="applyToChain">flag to say apply this update to entire chain</param>
        ///<param name="extension">Extension that can be passed to agents</param>
        ///<param name="correlatorData">Data to correlate for event</param>
        ///<param name="timeOut">TimeOut operation </param>
        ///<returns>IEnvelope</returns>
        public IEnvelope<IChainRecord> DoNotCallRecord(IDevice device, IRecord dataRecord, string reason, bool applyToChain, KeyValueCollection extension, string correlatorData, int timeOut)
        {
            // Blocking form: the Begin call is passed straight to EndDoNotCallRecord, so this
            // returns only once proxy.EndInvoke returns, with timeOut handed to the proxy.
            IClientChannel channel = ((IChannelManager)m_ChannelService).GetChannel(device);
            if (channel == null) { throw new ArgumentNullException("channel", "IClientChannel is null"); }
            if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                // No callback or context is given, since the caller gets the result directly
                // instead of through the IAsyncResult.
                return EndDoNotCallRecord(BeginDoNotCallRecordMultimedia(channel, device, dataRecord, reason, applyToChain, extension, timeOut, null, null, correlatorData));
            }
            if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                return EndDoNotCallRecord(BeginDoNotCallRecordVoice(channel, device, dataRecord, reason, applyToChain, extension, timeOut, null, null, correlatorData));
            }
            // Reached only when the protocol is neither name; in that case no request was sent and
            // no handler was registered.
            return null;
        }

        /// <summary>
        /// Completes a wait started by BeginDoNotCallRecordMultimedia or BeginDoNotCallRecordVoice.
        /// The result must come from one of those calls and must not have been ended already,
        /// because both dictionary entries for it are read and then removed.
        /// </summary>
        public IEnvelope<IChainRecord> EndDoNotCallRecord(IAsyncResult aResult)
        {
            RequestWaiterProxy<IChainRecord> proxy = proxyDictionary[aResult];

            // The response comes from the proxy's EndInvoke and is cast with as on return, so a
            // response of any other type gives null.
            object response = proxy.EndInvoke(aResult);

            IClientChannel channel = channelDictionary[aResult];
            // Unregistering uses the channel stored by Begin, so the same handler leaves the same
            // channel. Without this, every request would leave a handler listening on the channel.
            UnRegisterEvents(channel, proxy.OnNewEnvelope);

            // Removing both entries keeps the dictionaries from growing with each finished
            // request.
            proxyDictionary.Remove(aResult);
            channelDictionary.Remove(aResult);

            return response as IEnvelope<IChainRecord>;
        }

        /// <summary>
        /// Starts a do-not-call request whose acknowledgement is awaited through a
        /// RequestWaiterProxy built with the given timeout.
        /// </summary>
        public IAsyncResult BeginDoNotCallRecordMultimedia(IClientChannel channel, IDevice device, IRecord record, string reason, bool applyToChain, KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
        {
            RequestWaiterProxy<IChainRecord> proxy = new RequestWaiterProxy<IChainRecord>(timeOut);
            // The handler is registered before BeginInvoke starts the send, so the proxy is
            // already listening when a reply arrives on the channel.
            RegisterEvents(channel, proxy.OnNewEnvelope);

            IDevice curDevice = device;
            int chainId = record.ChainID;
            int recordHandle = record.RecordHandle;

            // The event name, request type, device, chain id and record handle go to the proxy
            // together with proxyDictionary, which EndDoNotCallRecord later reads by result.
            string eventName = "DoNotCallAcknowledge";
            string agentReqType = "DoNotCall";
            // The chain record found by the record's chain id is cast to the concrete ChainRecord
            // and travels at index 7 of the argument array.
            ChainRecord cr = (ChainRecord)GetChainRecordByChainID(record.ChainID);
            // The delegate type picks the private params-array overload of
            // DoNotCallRecordMultimedia, not the public one with typed parameters.
            RequestWaiterProxy<IChainRecord>.EMethodDelegateM actualOperation = DoNotCallRecordMultimedia;
            // The array layout is fixed: 0 channel, 1 device, 2 record, 3 reason, 4 applyToChain,
            // 5 extension, 6 correlatorData, 7 chain record. The private overloads read these
            // indexes, so the order here and there must stay in step.
            var result = proxy.BeginInvoke(eventName, agentReqType, curDevice, chainId, recordHandle, proxyDictionary, actualOperation, callBack, context/*asyncState*/, correlatorData,
                                           new object[] { channel, device, record, reason, applyToChain, extension, correlatorData, cr });
            // The channel is stored under the result so the End call can unregister the handler
            // from it.
            channelDictionary.Add(result, channel);
            return result;
        }

        /// <summary>
        /// Builds and sends the same Publish payload as the public overload, but unpacks its inputs
        /// from the argument array through GetIndex. It returns the request's Get() value as an
        /// IMessage, which is null when that value is not one.
        /// </summary>
        private IMessage DoNotCallRecordMultimedia(params object[] list)
        {
            int correlationId = -1;
            IClientChannel extactChannel = GetIndex(list, 0) as IClientChannel;
            IEnterpriseProtocol enterpriseProtocol = extactChannel.EnterpriseProtocols["openmedia"];
            IMessage resultMessage = null;
            if (enterpriseProtocol != null)
            {
                IProtocolRequest cmd = enterpriseProtocol.GetProtocolRequest("Publish");
                if (cmd != null)
                {
                    // Index 1 must hold a concrete Device; other IDevice types become null here.
                    Device curdevice = GetIndex(list, 1) as Device;

                    IRecord record = GetIndex(list, 2) as IRecord;
                    string reason = GetIndex(list, 3) as string;
                    // The boxed bool is read as bool?, so a missing or non-bool element gives
                    // null, which counts as false below.
                    bool? applyToChain = GetIndex(list, 4) as bool?;

                    IChainRecord cr = GetIndex(list, 7) as IChainRecord;
                    string destination = curdevice.TenantID + "@" + curdevice.Name;
                    KeyValueCollection attachedData = new KeyValueCollection();
                    attachedData.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
                    attachedData.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
                    OutboundServiceHelper.FillUpCustomerIdVsHandle(record, attachedData, m_Log);
                    if (applyToChain.HasValue && applyToChain.Value)
                    { attachedData.Add("GSW_CHAIN_ATTR", "AllChain"); }
                    attachedData.Add("GSW_CALLING_LIST", record.CallingListName);
                    attachedData.Add("GSW_MESSAGE", reason);
                    attachedData.Add("GSW_AGENT_REQ_TYPE", "DoNotCall");

                    // The extension comes from index 5 and the correlator from index 6. The
                    // explicit string cast lets null through but throws InvalidCastException for a
                    // non-string value.
                    correlationId = cmd.With(new object[] { ((IContextable)curdevice).ClientId,
						                                    destination,    
						                                    attachedData,                      
						                                    false,
						                                    GetIndex(list, 5) }).To(extactChannel, (string)GetIndex(list, 6));
                    // This message is what the proxy gets back from the operation delegate.
                    resultMessage = cmd.Get() as IMessage;
                }
                else { throw new ProtocolException("No Publish command found. Check OpenMedia protocol"); }
            }
            else { throw new ProtocolException("No OpenMedia protocol found"); }
            return resultMessage;
        }

        /// <summary>
        /// The voice counterpart of BeginDoNotCallRecordMultimedia, with the same proxy setup,
        /// argument layout and dictionary entry; only the bound operation differs.
        /// </summary>
        public IAsyncResult BeginDoNotCallRecordVoice(IClientChannel channel, IDevice device, IRecord record, string reason, bool applyToChain, KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
        {
            RequestWaiterProxy<IChainRecord> proxy = new RequestWaiterProxy<IChainRecord>(timeOut);
            RegisterEvents(channel, proxy.OnNewEnvelope);

            IDevice currDevice = device;
            int chainId = record.ChainID;
            int recordHandle = record.RecordHandle;
            string eventName = "DoNotCallAcknowledge";
            string agentReqType = "DoNotCall";
            ChainRecord chainRecord = (ChainRecord)GetChainRecordByChainID(record.ChainID);
            // Binds the private params-array DoNotCallRecordVoice, which reads the same indexes as
            // the multimedia operation.
            RequestWaiterProxy<IChainRecord>.EMethodDelegateM actualOperation = DoNotCallRecordVoice;
            var result = proxy.BeginInvoke(eventName, agentReqType, currDevice, chainId, recordHandle, proxyDictionary, actualOperation, callBack, context/*asyncState*/, correlatorData,
                                           new object[] { channel, device, record, reason, applyToChain, extension, correlatorData, chainRecord });
            channelDictionary.Add(result, channel);
            return result;
        }

        /// <summary>
        /// Builds the DistributeUserEvent payload from the argument array and returns cmd.Get() as
        /// an IMessage. It throws the same ProtocolExceptions as the public voice overload.
        /// </summary>
        private IMessage DoNotCallRecordVoice(params object[] list)
        {
            int correlationId = -1;
            IClientChannel extractedChannel = GetIndex(list, 0) as IClientChannel;
            IProtocolRequest cmd = extractedChannel.EnterpriseProtocols["device"] != null ? 
                extractedChannel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent")
                : null;
            IMessage resultMessage = null;
            if (cmd != null)
            {
                // The device at index 1 is only checked for null; any IDevice is accepted here.
                IDevice extractedDeviceToCall = GetIndex(list, 1) as IDevice;
                if (extractedDeviceToCall != null)
                {
                    IRecord record = GetIndex(list, 2) as IRecord;
                    string reason = GetIndex(list, 3) as string;
                    bool? applyToChain = GetIndex(list, 4) as bool?;
                    IChainRecord cr = GetIndex(list, 7) as IChainRecord;
                    KeyValueCollection userData = new KeyValueCollection();
                    userData.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
                    userData.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
                    OutboundServiceHelper.FillUpCustomerIdVsHandle(record, userData, m_Log);
                    if (applyToChain.HasValue && applyToChain.Value)
                    { userData.Add("GSW_CHAIN_ATTR", "AllChain"); }
                    userData.Add("GSW_CALLING_LIST", record.CallingListName);
                    userData.Add("GSW_MESSAGE", reason);
                    userData.Add("GSW_AGENT_REQ_TYPE", "DoNotCall");
                    // The correlator at index 6 is cast explicitly to string, so a non-string
                    // element throws before anything is sent.
                    correlationId = cmd.With(new object[] { extractedDeviceToCall, userData }).To(extractedChannel, (string)GetIndex(list, 6));
                    resultMessage = cmd.Get() as IMessage;
                }
                else { throw new ProtocolException("No Device found. Check Voice protocol"); }
            }
            else { throw new ProtocolException("No Voice protocol found"); }
            return resultMessage;
        }
        #endregion

        #region IRecordProcessedAsyncRequest Members
        /// <summary>
        /// Reports a record as processed over openmedia Publish. The payload describes the record
        /// in more detail than the do-not-call payload and carries no reason or chain flag. It
        /// throws the same ProtocolExceptions when the protocol or command is missing.
        /// </summary>
        public void RecordProcessedMultimedia(IClientChannel channel, IDevice device, IRecord dataRecord,
            KeyValueCollection extension, string correlatorData)
        {
            IEnterpriseProtocol enterpriseProtocol = channel.EnterpriseProtocols["openmedia"];
            if (enterpriseProtocol != null)
            {
                IProtocolRequest cmd = enterpriseProtocol.GetProtocolRequest("Publish");
                if (cmd != null)
                {
                    Device curdevice = device as Device;
                    string destination = curdevice.TenantID + "@" + curdevice.Name;
                    KeyValueCollection attachedData = new KeyValueCollection();
                    attachedData.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    attachedData.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    attachedData.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    // Unlike the do-not-call payload, the record handle is written explicitly
                    // under GSW_RECORD_HANDLE.
                    attachedData.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    // CallResult is nullable: without a value the key is omitted, and with one its
                    // enum value is stored as an int.
                    if (dataRecord.CallResult.HasValue) attachedData.Add("GSW_CALL_RESULT", (int)dataRecord.CallResult.Value);
                    attachedData.Add("GSW_PHONE", dataRecord.PhoneNumber);
                    attachedData.Add("GSW_PHONE_TYPE", (int)dataRecord.PhoneNumberType);
                    // A negative daily bound leaves its key out, so DailyFrom -1 omits GSW_FROM
                    // while DailyFrom 0 adds it.
                    if (dataRecord.DailyFrom >= 0) attachedData.Add("GSW_FROM", dataRecord.DailyFrom);
                    if (dataRecord.DailyUntil >= 0) attachedData.Add("GSW_UNTIL", dataRecord.DailyUntil);
                    // The custom field definitions are looked up by the record's calling list name
                    // and handed to the helper along with the record and the collection being
                    // filled.
                    IDictionary<string, IOutboundField> customFieldInfo = GetCustomFields(dataRecord.CallingListName);
                    OutboundServiceHelper.FilterOutCustomFieldsTypes(dataRecord, customFieldInfo, attachedData, m_Log);
                    OutboundServiceHelper.FillUpUserData(dataRecord, attachedData);
                    // The request type is added after both helper calls have filled the
                    // collection.
                    attachedData.Add("GSW_AGENT_REQ_TYPE", "RecordProcessed");
                    // The parsed collection, not attachedData itself, is what Publish sends.
                    KeyValueCollection collection = KeyValueCollectionParser.Parse(attachedData);
                    cmd.With(new object[] { ((IContextable)curdevice).ClientId,
						                      destination,
						                      collection,
						                      false,
						                      extension }).To(channel, correlatorData);
                }
                else { throw new ProtocolException("No Publish command found. Check OpenMedia protocol"); }
            }
            else { throw new ProtocolException("No OpenMedia protocol found"); }
        }

        /// <summary>
        /// The voice counterpart of RecordProcessedMultimedia: it builds the same key set and sends
        /// it through DistributeUserEvent, with the same ProtocolExceptions for a missing protocol,
        /// request or device.
        /// </summary>
        public void RecordProcessedVoice(IClientChannel channel, IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            IProtocolRequest cmd = channel.EnterpriseProtocols["device"] != null ?
                channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent")
                : null;
            if (cmd != null)
            {
                IDevice infoDeviceToCall = device;
                if (infoDeviceToCall != null)
                {
                    KeyValueCollection userData = new KeyValueCollection();
                    userData.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    userData.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    userData.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    userData.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    if (dataRecord.CallResult.HasValue) userData.Add("GSW_CALL_RESULT", (int)dataRecord.CallResult.Value);
                    userData.Add("GSW_PHONE", dataRecord.PhoneNumber);
                    userData.Add("GSW_PHONE_TYPE", (int)dataRecord.PhoneNumberType);
                    if (dataRecord.DailyFrom >= 0) userData.Add("GSW_FROM", dataRecord.DailyFrom);
                    if (dataRecord.DailyUntil >= 0) userData.Add("GSW_UNTIL", dataRecord.DailyUntil);
                    IDictionary<string, IOutboundField> customFieldInfo = GetCustomFields(dataRecord.CallingListName);
                    OutboundServiceHelper.FilterOutCustomFieldsTypes(dataRecord, customFieldInfo, userData, m_Log);
                    OutboundServiceHelper.FillUpUserData(dataRecord, userData);
                    userData.Add("GSW_AGENT_REQ_TYPE", "RecordProcessed");
                    // As on the multimedia path, the parsed copy of userData is the collection
                    // that is sent.
                    KeyValueCollection collection = KeyValueCollectionParser.Parse(userData);
                    cmd.With(new object[] { infoDeviceToCall, collection }).To(channel, correlatorData);
                }
                else { throw new ProtocolException("No Device found. Check Voice protocol"); }
            }
            else { throw new ProtocolException("No Voice protocol found"); }
        }

        ///<summary>
        ///Reports a record as processed through the channel of the given interaction.
        ///</summary>
        ///<param name="interaction">interaction we get the channel from</param>
        ///<param name="dataRecord">Record to be reported as processed </param>
        ///<param name="extension">Extension that can be passed to agents</param>
        ///<param name="correlatorData">Data to correlate for event</param>
        public void RecordProcessed(IInteraction interaction, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            // The channel comes from the interaction, as in the interaction overload of
            // DoNotCallRecord.
            IClientChannel channel = SearchChannel( interaction);

            if (channel == null) { throw new ArgumentNullException("channel", "IClientChannel is null"); }
            // Takes the owner's first device, or null when the owner has none; on the voice path
            // null leads to the "No Device found" ProtocolException.
            IDevice currentDevice = interaction.Owner.Device.GetLength(0) > 0 ? interaction.Owner.Device[0] : null;
            // Dispatch by upper-cased protocol name. Any other protocol sends nothing and throws
            // nothing.
            if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                RecordProcessedMultimedia(channel, currentDevice, dataRecord, extension, correlatorData);
            }
            else if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                RecordProcessedVoice(channel, currentDevice, dataRecord, extension, correlatorData);
            }
        }
        ///<summary>
        ///Reports a record as processed through the channel of the given device.
        ///</summary>
        ///<param name="device">device whose channel is used</param>
        ///<param name="dataRecord">Record to be reported as processed </param>
        ///<param name="extension">Extension that can be passed to agents</param>
        ///<param name="correlatorData">Data to correlate for event</param>
        public void RecordProcessed(IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            // The channel manager supplies the device's channel. A null result raises
            // ArgumentNullException before any protocol is examined.
            IClientChannel channel = ((IChannelManager)m_ChannelService).GetChannel(device);
            if (channel == null) { throw new ArgumentNullException("channel", "IClientChannel is null"); }
            if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                RecordProcessedMultimedia(channel, device, dataRecord, extension, correlatorData);
            }
            else if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                RecordProcessedVoice(channel, device, dataRecord, extension, correlatorData);
            }
        }

        ///<summary>
        ///Reports a record as processed and waits for the acknowledgement.
        ///</summary>
        ///<param name="device">device whose channel is used</param>
        ///<param name="dataRecord">Record to be reported as processed </param>
        ///<param name="extension">Extension that can be passed to agents</param>
        ///<param name="correlatorData">Data to correlate for event</param>
        ///<param name="timeOut">TimeOut operation </param>
        ///<returns>IEnvelope</returns>
        public IEnvelope<IChainRecord> RecordProcessed(IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData, int timeOut)
        {
            // Blocking form that pairs a Begin call with EndRecordProcessed at once and returns
            // null for a protocol that is neither name.
            IClientChannel channel = ((IChannelManager)m_ChannelService).GetChannel(device);
            if (channel == null) { throw new ArgumentNullException("channel", "IClientChannel is null"); }
            if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                return EndRecordProcessed(BeginRecordProcessedMultimedia(channel, device, dataRecord, extension, timeOut,  null,  null, correlatorData));
            }
            if (((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                return EndRecordProcessed(BeginRecordProcessedVoice(channel, device, dataRecord, extension, timeOut,  null,  null, correlatorData));
            }
            return null;
        }

        ///<summary>
        ///Reports a record as processed over the channel of the given interaction and waits for the
        ///acknowledgement.
        ///</summary>
        public IEnvelope<IChainRecord> RecordProcessed(IDevice device, IInteraction interaction, IRecord dataRecord, KeyValueCollection extension, string correlatorData, int timeOut)
        {
            // The channel comes from the interaction, while the device parameter, not the owner's
            // first device, is the one sent with the request.
            IClientChannel channel = SearchChannel(interaction);
            if (channel == null) { throw new ArgumentNullException("channel", "IClientChannel is null"); }
            // The protocol name is upper-cased once here and reused for both comparisons below.
            string protocolName = ((IProtocolDescriptionSupport)channel.Protocol).ProtocolDescription.ProtocolName.ToUpperInvariant();
            if (protocolName == "INTERACTIONSERVER")
            {
                return EndRecordProcessed(BeginRecordProcessedMultimedia(channel, device, dataRecord, extension, timeOut, null, null, correlatorData));
            }
            if (protocolName == "TSERVER")
            {
                return EndRecordProcessed(BeginRecordProcessedVoice(channel, device, dataRecord, extension, timeOut, null, null, correlatorData));
            }
            // Reached for any other protocol; nothing was started, so there is nothing to end.
            return null;
        }
        #endregion
    }
}

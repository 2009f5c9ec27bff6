using System;
using System.Collections.Generic;
using System.Linq;

using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Device;
using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Exceptions.Protocol;
using ProtocolException = Torravan.Enterprise.Exceptions.Protocol.ProtocolException;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Strategy;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Services
{
    public partial class OutboundService : CustomSubscriber<IEnvelope<IChainRecord>>, IOutboundService
    {
        #region Get Chained Records
        ///<summary>
        ///This method starts asynchronous operation to get chained records based on specified device and record.
        ///</summary>
        ///<param name="channel">channel to interact</param>
        ///<param name="device">Operation Context</param>
        ///<param name="dataRecord">record object</param>
        ///<param name="extension">client extension fields. Reserved for future use</param>
        ///<param name="timeOut">request timeout in milliseconds; Recommended timeout is minimum 5 sec. for cluster environment.  </param>
        ///<param name="callBack">Callback method</param>
        ///<param name="context">Context</param>
        ///<param name="correlatorData">Correlation identifier associated with operation</param>
        public IAsyncResult BeginGetChainedRecordsVoice(IClientChannel channel, IDevice device, IRecord dataRecord, KeyValueCollection extension, int timeOut, AsyncCallback callBack, Object context, string correlatorData)
        {
            RequestWaiterProxy<IChainRecord> itemProxy = new RequestWaiterProxy<IChainRecord>(timeOut);
            // The handler is registered before the request is sent, so a reply that arrives
            // quickly still reaches the proxy. EndGetChainedRecords removes the handler again.
            RegisterEvents(channel, itemProxy.OnNewEnvelope, new string[0], null);
            // The reply events "ChainedRecordsDataEnd" and "ChainedRecord" are what the proxy
            // waits for. The proxy is stored in proxyDictionary under the returned result, which
            // is how EndGetChainedRecords finds it. The argument array order is a contract with
            // GetChainedRecordsVoice: 0 channel, 1 device, 2 record, 3 extension, 4
            // correlatorData.
            IAsyncResult result = itemProxy.BeginInvoke("ChainedRecordsDataEnd", "ChainedRecord", device, dataRecord.ChainID, dataRecord.RecordHandle, proxyDictionary, new RequestWaiterProxy<IChainRecord>.EMethodDelegateM(GetChainedRecordsVoice), callBack, context, correlatorData, new Object[] { channel, device, dataRecord, extension, correlatorData });
            // add the target channel into channelDictionary
            channelDictionary.Add(result,channel);
            // Each result must later be passed to EndGetChainedRecords exactly once. That call
            // removes the proxy and channel entries, and a second call finds no key and throws.
            return result;
        }
        /// <summary>
        /// Get ChainedRecords operation created by the method BeginGetChainedRecordsVoice
        /// </summary>
        /// <param name="list">arguments</param>
        /// <returns>Pull Message</returns>
        private IMessage GetChainedRecordsVoice(params Object[] list)
        {
            int handle = -1;
            // The positions read here must match the array built in BeginGetChainedRecordsVoice;
            // GetIndex returns the element at that position.
            IClientChannel channel = GetIndex(list, 0) as IClientChannel;
            // req is null when the channel has no "device" protocol or that protocol has no
            // "DistributeUserEvent" request, and both cases raise the same exception below.
            IProtocolRequest req = channel.EnterpriseProtocols["device"] == null ? null : channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent");
            IMessage message = null;
            if (req != null)
            {
                IDevice outgoingDevice = GetIndex(list, 1) as IDevice;
                if (outgoingDevice != null)
                {
                    IRecord dataRecord = GetIndex(list, 2) as IRecord;
                    KeyValueCollection kv = new KeyValueCollection();
                    kv.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    kv.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    kv.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    kv.Add("GSW_AGENT_REQ_TYPE", "ChainedRecordRequest");
                    // Index 4 holds the correlator data passed to Begin, so the reply can be
                    // matched to this request.
                    handle = req.With(outgoingDevice, kv).To(channel, (String)GetIndex(list, 4));
                    // The built message is handed back to the proxy, which sends it and waits for
                    // the reply events.
                    message = req.Get(null) as IMessage;
                }
                else
                    throw new ProtocolException("No Device found. Check Voice protocol");
            }
            else
                throw new ProtocolException("No Voice protocol found");
            return message;
        }
        /// <summary>
        /// This method ends asynchronous operation to get chained records based on specified device and record.
        /// </summary>
        /// <param name="aResult">Asynchronous result</param>
        /// <returns>Envelope</returns>
        public IEnvelope<IChainRecord> EndGetChainedRecords(IAsyncResult aResult)
        {
            // A result that did not come from this service, or was already ended, is not in the
            // dictionary, and the indexer throws KeyNotFoundException.
            RequestWaiterProxy<IChainRecord> itemProxy = proxyDictionary[aResult];
            // This waits until the expected reply arrives or the proxy's timeout expires. If it
            // throws, the lines below are not reached, so the handler and both dictionary entries
            // stay.
            object resultEnvelope = itemProxy.EndInvoke(aResult);
            IClientChannel channel = channelDictionary[aResult];
            // The handler must be removed from the same channel it was registered on, which is why
            // the channel was stored under the result.
            UnRegisterEvents(channel, itemProxy.OnNewEnvelope);
            proxyDictionary.Remove(aResult);
            channelDictionary.Remove(aResult);
            return resultEnvelope as IEnvelope<IChainRecord>;
        }
        #endregion
        #region Cancel Record
        /// <summary>
        /// Cancel Record Multimedia method
        /// </summary>
        /// <param name="channel">Host and Port information</param>
        /// <param name="device">Operation Context</param>
        /// <param name="dataRecord">Record</param>
        /// <param name="applyToChain">Whether to apply to chain</param>
        /// <param name="extension">Client extension</param>
        /// <param name="correlatorData">correlatorData</param>
        public void CancelRecordMultimedia(IClientChannel channel, IDevice device, IRecord dataRecord, bool applyToChain, KeyValueCollection extension, String correlatorData)
        {
            IEnterpriseProtocol servprotocol = channel.EnterpriseProtocols["openmedia"];
            if (servprotocol != null)
            {
                IProtocolRequest req = servprotocol.GetProtocolRequest("Publish");
                if (req != null)
                {
                    // The multimedia request needs TenantID and ClientId from the concrete Device
                    // type. Any other IDevice makes mdevice null, and the next line then throws
                    // NullReferenceException.
                    Device mdevice = device as Device;
                    // Queue name example: tenant 101 and name "agent1" give "101@agent1".
                    string queueName = mdevice.TenantID + "@" + mdevice.Name;
                    KeyValueCollection kvc = new KeyValueCollection();
                    kvc.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    kvc.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    kvc.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    // The chain attribute is added only when applyToChain is true; otherwise the
                    // key is absent rather than set to another value.
                    if (applyToChain)
                        kvc.Add("GSW_CHAIN_ATTR", "AllChain");
                    kvc.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    kvc.Add("GSW_AGENT_REQ_TYPE", "RequestRecordCancel");
                    // This publish is fire-and-forget: no reply is awaited and no result is
                    // returned.
                    req.With(mdevice.ClientId, queueName, kvc, false, extension).To(channel, correlatorData);
                }
                else
                    throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
            }
            else
                throw new ProtocolException("No OpenMedia protocol found");
        }
        /// <summary>
        /// Cancel Record Voice method
        /// </summary>
        /// <param name="channel">Host and Port information</param>
        /// <param name="device">Operation Context</param>
        /// <param name="dataRecord">Record</param>
        /// <param name="applyToChain">Whether to apply to chain</param>
        /// <param name="extension">Client extension</param>
        /// <param name="correlatorData">correlatorData</param>
        public void CancelRecordVoice(IClientChannel channel, IDevice device, IRecord dataRecord, bool applyToChain, KeyValueCollection extension, String correlatorData)
        {
            // The request is looked up without throwing when the "device" protocol is absent; a
            // null req then leads to the exception below.
            IProtocolRequest req = channel.EnterpriseProtocols["device"] == null ? null : channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent");
            if (req != null)
            {
                IDevice mdevice = device;
                if (mdevice != null)
                {
                    KeyValueCollection kvc = new KeyValueCollection();
                    kvc.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    kvc.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    kvc.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    if (applyToChain)
                        kvc.Add("GSW_CHAIN_ATTR", "AllChain");
                    kvc.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    kvc.Add("GSW_AGENT_REQ_TYPE", "RequestRecordCancel");
                    // Sent as a user event on behalf of the given device; nothing here waits for
                    // an acknowledgement.
                    req.With(mdevice, kvc).To(channel, correlatorData);
                }
                else
                    throw new ProtocolException("No Device found. Check Voice protocol");
            }
            else
                throw new ProtocolException("No Voice protocol found");
        }
        /// <summary>
        /// Cancel Record method
        /// </summary>
        /// <param name="interaction">Interaction</param>
        /// <param name="dataRecord">Record</param>
        /// <param name="applyToChain">Whether to apply to chain</param>
        /// <param name="extension">Client extension</param>
        /// <param name="correlatorData">correlatorData</param>
        public void CancelRecord(IInteraction interaction,IRecord dataRecord, bool applyToChain, KeyValueCollection extension, String correlatorData)
        {
            // The channel is resolved from the interaction, and a missing channel is reported as
            // ArgumentNullException.
            IClientChannel channel = SearchChannel(interaction);
            if (channel == null)
                throw new ArgumentNullException("channel", "IClientChannel is null");
            // The name is upper-cased so the comparisons below do not depend on letter case. A
            // protocol other than the two names sends nothing and raises no error.
            string protocolName = channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant();
            // The first device of the interaction owner is used. An owner with no devices passes
            // null, which the voice path reports as a ProtocolException.
            IDevice idevice = interaction.Owner.Device.GetLength(0) > 0 ? interaction.Owner.Device[0] : null;
            if (protocolName == "INTERACTIONSERVER")
                CancelRecordMultimedia(channel, idevice, dataRecord, applyToChain, extension, correlatorData);
            else
            if (protocolName == "TSERVER")
                CancelRecordVoice(channel, idevice, dataRecord, applyToChain, extension, correlatorData);
        }
        /// <summary>
        /// Cancel Record method
        /// </summary>
        /// <param name="device">Device</param>
        /// <param name="dataRecord">Record</param>
        /// <param name="applyToChain">Whether to apply to chain</param>
        /// <param name="extension">Client extension</param>
        /// <param name="correlatorData">correlatorData</param>
        public void CancelRecord(IDevice device, IRecord dataRecord, bool applyToChain, KeyValueCollection extension, String correlatorData)
        {
            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null)
                throw new ArgumentNullException("channel", "IClientChannel is null");
            // The choice of the multimedia or voice path depends only on the protocol of the
            // channel mapped to the device.
            string protocolName = channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant();
            if (protocolName == "INTERACTIONSERVER")
                CancelRecordMultimedia(channel, device, dataRecord, applyToChain, extension, correlatorData);
            else
            if (protocolName == "TSERVER")
                CancelRecordVoice(channel, device, dataRecord, applyToChain, extension, correlatorData);
        }
        /// <summary>
        /// This method to cancel a record
        /// </summary>
        /// <param name="device">device</param>
        /// <param name="dataRecord">Record</param>
        /// <param name="applyToChain">Whether to apply to chain</param>
        /// <param name="extension">Client extension</param>
        /// <param name="correlatorData">correlatorData</param>
        /// <param name="timeOut">request timeout in milliseconds; Recommended timeout is minimum 5 sec. for cluster environment.  </param>
        /// <returns>Envelope</returns>
        public IEnvelope<IChainRecord> CancelRecord(IDevice device, IRecord dataRecord, bool applyToChain, KeyValueCollection extension, String correlatorData, int timeOut)
        {
            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null)
                throw new ArgumentNullException("channel", "IClientChannel is null");
            string protocolName = channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant();
            // With no callback and no state, the call below blocks in EndCancelRecord until the
            // acknowledgement arrives or timeOut expires.
            AsyncCallback callback = null;
            object state = null;
            if (protocolName == "INTERACTIONSERVER")
                return EndCancelRecord(BeginCancelRecordMultimedia(channel, device, dataRecord, applyToChain, extension, timeOut, callback, state, correlatorData));
            else
            if (protocolName == "TSERVER")
                return EndCancelRecord(BeginCancelRecordVoice(channel, device, dataRecord, applyToChain, extension, timeOut, callback, state, correlatorData));
            else
                return null;
        }
        /// <summary>
        /// This method ends asynchronous operation to cancel a record based on the specified device and record.
        /// </summary>
        /// <param name="aResult">Asynchronous result</param>
        /// <returns>Envelope</returns>
        public IEnvelope<IChainRecord> EndCancelRecord(IAsyncResult aResult)
        {
            // This uses the same lookup and cleanup rules as EndGetChainedRecords: each result is
            // ended once, and a second call throws.
            RequestWaiterProxy<IChainRecord> itemProxy = proxyDictionary[aResult];
            object resultEnvelope = itemProxy.EndInvoke(aResult);
            IClientChannel channel = channelDictionary[aResult];
            UnRegisterEvents(channel, itemProxy.OnNewEnvelope);
            proxyDictionary.Remove(aResult);
            channelDictionary.Remove(aResult);
            return resultEnvelope as IEnvelope<IChainRecord>;
        }
        ///<summary>
        ///This method starts asynchronous operation to cancel a record based on the specified device and record from a multimedia channel.
        ///</summary>
        ///<param name="channel">channel to interact</param>
        ///<param name="device">Operation Context</param>
        ///<param name="record">record object</param>
        ///<param name="applyToChain">Whether to apply to chain</param>
        ///<param name="extension">client extension fields. Reserved for future use</param>
        ///<param name="timeOut">request timeout in milliseconds; Recommended timeout is minimum 5 sec. for cluster environment.  </param>
        ///<param name="callBack">Callback method</param>
        ///<param name="context">Context</param>
        ///<param name="correlatorData">Correlation identifier associated with operation</param>
        public IAsyncResult BeginCancelRecordMultimedia(IClientChannel channel, IDevice device, IRecord record, bool applyToChain, KeyValueCollection extension, int timeOut, AsyncCallback callBack, Object context, string correlatorData)
        {
            RequestWaiterProxy<IChainRecord> itemProxy = new RequestWaiterProxy<IChainRecord>(timeOut);
            RegisterEvents(channel, itemProxy.OnNewEnvelope, new string[0], null);
            // The current chain record for the ChainID is looked up when the call starts and
            // travels at index 6. Index 3 carries applyToChain boxed, index 4 the extension and
            // index 5 the correlator data.
            IAsyncResult result = itemProxy.BeginInvoke("RecordCancelAcknowledge", "RequestRecordCancel", device, record.ChainID, record.RecordHandle, proxyDictionary, new RequestWaiterProxy<IChainRecord>.EMethodDelegateM(CancelRecordMultimedia), callBack, context, correlatorData,
                new Object[] { channel, device, record, applyToChain, extension, correlatorData, GetChainRecordByChainID(record.ChainID) });
            // add the target channel into channelDictionary
            channelDictionary.Add(result,channel);
            return result;
        }
        /// <summary>
        /// Cancel Record Multimedia operation created by the method BeginCancelRecordMultimedia
        /// </summary>
        /// <param name="list">arguments</param>
        /// <returns>Pull Message</returns>
        private IMessage CancelRecordMultimedia(params Object[] list)
        {
            int handle = -1;
            IClientChannel channel = GetIndex(list, 0) as IClientChannel;
            // Unlike the voice path, this path needs the "openmedia" protocol and its "Publish"
            // request.
            IEnterpriseProtocol servprotocol = channel.EnterpriseProtocols["openmedia"];
            IMessage message = null;
            if (servprotocol != null)
            {
                IProtocolRequest req = servprotocol.GetProtocolRequest("Publish");
                if (req != null)
                {
                    Device device = GetIndex(list, 1) as Device;
                    IRecord dataRecord = GetIndex(list, 2) as IRecord;
                    // A boxed bool unboxes through "as bool?". Any other value at index 3 gives
                    // null, and then the chain attribute is left out.
                    bool? applyToChain = GetIndex(list, 3) as bool?;
                    IChainRecord existingRecord = GetIndex(list, 6) as IChainRecord;
                    // The publish target queue is "<tenant>@<device name>"; for tenant 101 and
                    // device name "agent1" it is "101@agent1".
                    string queueName = device.TenantID + "@" + device.Name;
                    KeyValueCollection kvc = new KeyValueCollection();
                    kvc.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    kvc.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    kvc.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    // "AllChain" applies the cancel to every record in the chain. Without the key,
                    // only the record named by GSW_RECORD_HANDLE is affected.
                    if (applyToChain.HasValue && applyToChain.Value)
                        kvc.Add("GSW_CHAIN_ATTR", "AllChain");
                    kvc.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    kvc.Add("GSW_AGENT_REQ_TYPE", "RequestRecordCancel");
                    handle = req.With(device == null ? -1 : device.ClientId, queueName, kvc, false, GetIndex(list, 4)).To(channel, (String)GetIndex(list, 5));
                    message = req.Get(null) as IMessage;

                }
                else
                    throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
            }
            else
                throw new ProtocolException("No OpenMedia protocol found");
            return message;
        }

        ///<summary>
        ///This method starts asynchronous operation to cancel a record based on the specified device and record from a voice channel.
        ///</summary>
        ///<param name="channel">channel to interact</param>
        ///<param name="device">Operation Context</param>
        ///<param name="record">record object</param>
        ///<param name="applyToChain">Whether to apply to chain</param>
        ///<param name="extension">client extension fields. Reserved for future use</param>
        ///<param name="timeOut">request timeout in milliseconds; Recommended timeout is minimum 5 sec. for cluster environment.  </param>
        ///<param name="callBack">Callback method</param>
        ///<param name="context">Context</param>
        ///<param name="correlatorData">Correlation identifier associated with operation</param>
        public IAsyncResult BeginCancelRecordVoice(IClientChannel channel, IDevice device, IRecord record, bool applyToChain, KeyValueCollection extension, int timeOut, AsyncCallback callBack, Object context, string correlatorData)
        {
            RequestWaiterProxy<IChainRecord> itemProxy = new RequestWaiterProxy<IChainRecord>(timeOut);
            RegisterEvents(channel, itemProxy.OnNewEnvelope, new string[0], null);
            // The voice variant waits for the same reply events and uses the same argument layout
            // as BeginCancelRecordMultimedia, so EndCancelRecord serves both.
            IAsyncResult result = itemProxy.BeginInvoke("RecordCancelAcknowledge", "RequestRecordCancel", device, record.ChainID, record.RecordHandle, proxyDictionary, new RequestWaiterProxy<IChainRecord>.EMethodDelegateM(CancelRecordVoice), callBack, context, correlatorData, new Object[] { channel, device, record, applyToChain, extension, correlatorData, GetChainRecordByChainID(record.ChainID) });
            // add the target channel into channelDictionary
            channelDictionary.Add(result,channel);
            return result;
        }
        /// <summary>
        /// Cancel Record Voice operation created by the method BeginCancelRecordVoice
        /// </summary>
        /// <param name="list">arguments</param>
        /// <returns>Pull Message</returns>
        private IMessage CancelRecordVoice(params Object[] list)
        {
            int handle = -1;
            IClientChannel channel = GetIndex(list, 0) as IClientChannel;
            IProtocolRequest req = channel.EnterpriseProtocols["device"] == null ? null : channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent");
            IMessage message = null;
            if (req != null)
            {
                IDevice device = GetIndex(list, 1) as IDevice;
                if (device != null)
                {
                    IRecord dataRecord = GetIndex(list, 2) as IRecord;
                    // The same unboxing rule applies here: a value that is not a bool means no
                    // chain attribute.
                    bool? applyToChain = GetIndex(list, 3) as bool?;
                    IChainRecord existingRecord = GetIndex(list, 6) as IChainRecord;
                    KeyValueCollection kvc = new KeyValueCollection();
                    kvc.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    kvc.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    kvc.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    if (applyToChain.HasValue && applyToChain.Value)
                        kvc.Add("GSW_CHAIN_ATTR", "AllChain");
                    kvc.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    kvc.Add("GSW_AGENT_REQ_TYPE", "RequestRecordCancel");
                    // Index 5 is the correlator data given to BeginCancelRecordVoice.
                    handle = req.With(device, kvc).To(channel, (String)GetIndex(list, 5));
                    message = req.Get(null) as IMessage;

                }
                else
                    throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
            }
            else
                throw new ProtocolException("No OpenMedia protocol found");
            return message;
        }

        #endregion
        #region AcceptRecord
        /// <summary>
        /// Accept Record Voice method
        /// </summary>
        /// <param name="channel">IClientChannel</param>
        /// <param name="device">Operation Context</param>
        /// <param name="dataRecord">Record</param>
        /// <param name="extension">Client extension</param>
        /// <param name="correlatorData">correlatorData</param>
        public void AcceptRecordVoice(IClientChannel channel, IDevice device, IRecord dataRecord, KeyValueCollection extension, String correlatorData)
        {
            // The request lookup and device check run before anything else, so a missing protocol
            // or device raises a ProtocolException.
            IProtocolRequest req = channel.EnterpriseProtocols["device"] == null ? null : channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent");
            if (req != null)
            {
                IDevice mdevice = device;
                if (mdevice != null)
                {
                }
                else
                    throw new ProtocolException("No Device found. Check Voice protocol");
            }
            else
                throw new ProtocolException("No Voice protocol found");
        }
        /// <summary>
        /// Accept Record method
        /// </summary>
        /// <param name="device">Device</param>
        /// <param name="dataRecord">Record</param>
        /// <param name="extension">Client extension</param>
        /// <param name="correlatorData">correlatorData</param>
        public void AcceptRecord(IDevice device, IRecord dataRecord, KeyValueCollection extension, String correlatorData)
        {
            // A device with no mapped channel raises ArgumentNullException before any protocol
            // check.
            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null)
                throw new ArgumentNullException("channel", "IClientChannel is null");
            string protocolName = channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant();
            if (protocolName == "INTERACTIONSERVER")
            {
            }
            else
            if (protocolName == "TSERVER")
                AcceptRecordVoice(channel, device, dataRecord, extension, correlatorData);
        }
        #endregion
        #region Reject Record
        /// <summary>
        /// Reject Record Multimedia method
        /// </summary>
        /// <param name="channel">Host and Port information</param>
        /// <param name="device">Operation Context</param>
        /// <param name="dataRecord">Record</param>
        /// <param name="extension">Client extension</param>
        /// <param name="correlatorData">correlatorData</param>
        public void RejectRecordMultimedia(IClientChannel channel, IDevice device, IRecord dataRecord, KeyValueCollection extension, String correlatorData)
        {
            // Rejection goes through the same "openmedia" Publish path as cancellation but carries
            // request type "RecordReject".
            IEnterpriseProtocol servprotocol = channel.EnterpriseProtocols["openmedia"];
            if (servprotocol != null)
            {
                IProtocolRequest req = servprotocol.GetProtocolRequest("Publish");
                if (req != null)
                {
                    // The concrete Device type is required for TenantID and ClientId. Another
                    // IDevice implementation ends in a NullReferenceException on the next line.
                    Device mdevice = device as Device;
                    string queueName = mdevice.TenantID + "@" + mdevice.Name;
                    KeyValueCollection kvc = new KeyValueCollection();
                    kvc.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    kvc.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    kvc.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    kvc.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    // A reject carries no chain attribute, so it always targets only the record
                    // named by GSW_RECORD_HANDLE.
                    kvc.Add("GSW_AGENT_REQ_TYPE", "RecordReject");
                    req.With(mdevice.ClientId, queueName, kvc, false, extension).To(channel, correlatorData);
                }
                else
                    throw new ProtocolException("No Publish command found. Check OpenMedia protocol");
            }
            else
                throw new ProtocolException("No OpenMedia protocol found");
        }
        /// <summary>
        /// Reject Record Voice method
        /// </summary>
        /// <param name="channel">Host and Port information</param>
        /// <param name="device">Operation Context</param>
        /// <param name="dataRecord">Record</param>
        /// <param name="extension">Client extension</param>
        /// <param name="correlatorData">correlatorData</param>
        public void RejectRecordVoice(IClientChannel channel, IDevice device, IRecord dataRecord, KeyValueCollection extension, String correlatorData)
        {
            // A missing "device" protocol or "DistributeUserEvent" request gives a null req and
            // the exception below.
            IProtocolRequest req = channel.EnterpriseProtocols["device"] == null ? null : channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent");
            if (req != null)
            {
                IDevice mdevice = device;
                if (mdevice != null)
                {
                    KeyValueCollection kvc = new KeyValueCollection();
                    kvc.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    kvc.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    kvc.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    kvc.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    // The voice reject uses the same request type as the multimedia one, so both
                    // servers receive the same key set.
                    kvc.Add("GSW_AGENT_REQ_TYPE", "RecordReject");
                    req.With(mdevice, kvc).To(channel, correlatorData);
                }
                else
                    throw new ProtocolException("No Device found. Check Voice protocol");
            }
            else
                throw new ProtocolException("No Voice protocol found");
        }
        #endregion
    }
}

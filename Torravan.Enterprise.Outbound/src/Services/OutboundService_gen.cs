/*
 * Routes reject and update requests for outbound campaign records to one of two paths, chosen from
 * the protocol name of the channel that serves the interaction or device. The multimedia path
 * sends a Publish request on the channel's "openmedia" protocol. The voice path sends a
 * DistributeUserEvent request on its "device" protocol. Each path carries a KeyValueCollection of
 * GSW_ keys that describe the record. The blocking overloads pair a Begin method, which builds a
 * RequestWaiterProxy, subscribes it to the channel and records the channel in channelDictionary
 * under the returned IAsyncResult, with an End method that collects the envelope and removes both
 * the subscription and the entries in proxyDictionary and channelDictionary. A Begin call
 * therefore has to be followed by an End call with the same IAsyncResult, or its subscription and
 * entries stay in place.
 */
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Strategy;
using System;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Interaction;
using System.Collections.Generic;
using System.Linq;
using Torravan.Enterprise.Extensions;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Services
{
	public partial class OutboundService : CustomSubscriber<IEnvelope<IChainRecord>>, IOutboundService, IOutboundDomain, IStrategyManager<IChainRecord>, IEventManager<IOutboundService, IEnvelope<IChainRecord>>, IChannelMonitor<IOutboundService>, IBrokerSubscriber<IEnvelope<IChainRecord>>, IBrokerPublisher, ISubscribeable<IEnvelope<IRequest>>, IPersistable<IChainRecord>
	{
        #region Publication services

        #region RejectRecord Interface methods

        /// <summary>
        /// <para>Reject a record managed by the outbound service.</para>
        /// </summary>
        /// <param name="interaction">The interaction linked to the record</param>
        /// <param name="dataRecord">The record given by the reject event</param>
        /// <param name="extension">Extra parameters</param>
        /// <param name="correlatorData">User data to help you in the arrival of the asynchronous response.</param>
        public void RejectRecord(IInteraction interaction, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            // The channel is resolved from the interaction. A missing channel throws
            // ArgumentNullException with parameter name "channel" before any protocol work starts.
            IClientChannel channel = SearchChannel(interaction);
            if (channel == null) throw new ArgumentNullException("channel", "IClientChannel is null");
            // Only the first device of the interaction owner is used. An owner with an empty
            // Device array gives a null device, which the voice branch later rejects with a
            // ProtocolException.
            IDevice device = interaction.Owner.Device.Length > 0 ? interaction.Owner.Device[0] : null;

            // The name is upper-cased with the invariant culture, so "InteractionServer" and
            // "INTERACTIONSERVER" both match. A name that matches neither branch sends nothing and
            // raises no error.
            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                // Calls the private params overload with five values, so index 5, the owner slot
                // used by the Begin methods, is not supplied on this path.
                RejectRecordMultimedia(channel, device, dataRecord, extension, correlatorData);
            }
            else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                RejectRecordVoice(channel, device, dataRecord, extension, correlatorData);
            }
        }

        /// <summary>
        /// <para>Reject a record managed by the outbound service.</para>
        /// </summary>
        /// <param name="device">The device for which the record has been reserved</param>
        /// <param name="dataRecord">The record given by the reject event</param>
        /// <param name="extension">Extra parameters</param>
        /// <param name="correlatorData">User data to help you in the arrival of the asynchronous response.</param>
        public void RejectRecord(IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            // Unlike the interaction overload, the device is given directly and the channel is
            // looked up from it through m_ChannelService.
            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null) throw new ArgumentNullException("channel", "IClientChannel is null");

            // Same case-insensitive dispatch as the interaction overload. Other protocol names
            // fall through silently.
            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                RejectRecordMultimedia(channel, device, dataRecord, extension, correlatorData);
            }
            else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                RejectRecordVoice(channel, device, dataRecord, extension, correlatorData);
            }
        }

        /// <summary>
        /// <para>Synchronous service to reject a record on an IChainRecord</para>
        /// </summary>
        /// <param name="device">The device for which the record has been reserved</param>
        /// <param name="dataRecord">Record from the event Reject</param>
        /// <param name="extension">Extra parameters</param>
        /// <param name="correlatorData">User data to help you in the arrival of the asynchronous response.</param>
        /// <param name="timeOut">Max period to echo server.</param>
        /// <returns>The reponse of the Server.</returns>
        public IEnvelope<IChainRecord> RejectRecord(IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData, int timeOut)
        {
            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null) throw new ArgumentNullException("channel", "IClientChannel is null");

            // Null callback and context: nothing is notified on completion, because the result is
            // passed straight to EndRejectRecord below.
            AsyncCallback callBack = null;
            object context = null;


            // The Begin result goes directly into EndRejectRecord, so this overload returns
            // whatever envelope the proxy's EndInvoke yields for the "RecordRejectAcknowledge"
            // exchange.
            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                return EndRejectRecord(BeginRejectRecordMultimedia(channel, device, dataRecord, extension, timeOut, callBack, context, correlatorData));
            }
            else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                return EndRejectRecord(BeginRejectRecordVoice(channel, device, dataRecord, extension, timeOut, callBack, context, correlatorData));
            }
            // Reached only when the protocol name is neither INTERACTIONSERVER nor TSERVER;
            // callers get null rather than an exception.
            return null;
        }

        /// <summary>
        /// <para>Processing the response Async RejectRecord from the server.</para>
        /// </summary>
        /// <param name="aResult">The call-back parameter of BeginRejectRecord</param>
        /// <returns>The reponse of the Server.</returns>
        public IEnvelope<IChainRecord> EndRejectRecord(IAsyncResult aResult)
        {
            // The proxy is looked up by the same IAsyncResult that BeginInvoke returned.
            // proxyDictionary was passed into BeginInvoke by the Begin method, so this lookup
            // relies on that call having stored the proxy under this key.
            RequestWaiterProxy<IChainRecord> proxy = proxyDictionary[aResult];

            // The envelope comes back as object and is cast only at the end of the method.
            object envelope = proxy.EndInvoke(aResult);

            // Filled by channelDictionary.Add in the Begin methods. It identifies the channel
            // whose subscription must be removed.
            IClientChannel channel = channelDictionary[aResult];

            // A new delegate over the same proxy and method compares equal to the one created in
            // the Begin method, which lets it identify that registration for removal.
            UnRegisterEvents(channel, new Action<IEnvelope<IChainRecord>>(proxy.OnNewEnvelope));

            // Both entries are removed after EndInvoke. A second End call with the same
            // IAsyncResult therefore finds no proxy or channel for it.
            proxyDictionary.Remove(aResult);

            channelDictionary.Remove(aResult);

            // The "as" cast yields null when EndInvoke returned something that is not an
            // IEnvelope<IChainRecord>.
            return (envelope as IEnvelope<IChainRecord>);
        }

        /// <summary>
        /// Starts a reject on an interaction-server channel without waiting. The returned
        /// IAsyncResult is the key that EndRejectRecord needs.
        /// </summary>
        public System.IAsyncResult BeginRejectRecordMultimedia(IClientChannel channel, IDevice device, IRecord record, KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
        {
            // The timeout given to the proxy is the value passed as timeOut to the blocking
            // RejectRecord overload.
            RequestWaiterProxy<IChainRecord> proxy = new RequestWaiterProxy<IChainRecord>(timeOut);

            // The proxy is subscribed to the channel's envelopes before BeginInvoke, so it is
            // already listening when the request is issued.
            RegisterEvents(channel, new Action<IEnvelope<IChainRecord>>(proxy.OnNewEnvelope), new string[0], null);

            IDevice pDevice = device;
            int pChainID = record.ChainID;
            int pRecordHandle = record.RecordHandle;
            // The proxy is given both the acknowledge name and the request name, together with the
            // device, chain ID and record handle.
            string pAckMessageName = "RecordRejectAcknowledge";
            string pMessageName = "RecordReject";
            // The explicit cast throws InvalidCastException if the lookup returns another
            // IChainRecord implementation. A null result passes through as a null owner.
            ChainRecord pOwner = (ChainRecord)GetChainRecordByChainID(record.ChainID);

            // RejectRecordMultimedia is the delegate the proxy runs to build and send the request.
            RequestWaiterProxy<IChainRecord>.EMethodDelegateM method = new RequestWaiterProxy<IChainRecord>.EMethodDelegateM(RejectRecordMultimedia);

            // The object array order is a contract with RejectRecordMultimedia: 0 channel, 1
            // device, 2 record, 3 extension, 4 correlatorData, 5 owner. Reordering it breaks the
            // GetIndex reads there.
            IAsyncResult result = proxy.BeginInvoke(pAckMessageName,
                                                        pMessageName,
                                                        pDevice,
                                                        pChainID,
                                                        pRecordHandle,
                                                        proxyDictionary,
                                                        method,
                                                        callBack,
                                                        context,
                                                        correlatorData,
                                                        new object[] { channel, device, record, extension, correlatorData, pOwner });
            // Stored only after BeginInvoke returns, because the IAsyncResult it produces is the
            // key.
            channelDictionary.Add(result, channel);
            return result;
        }

        /// <summary>
        /// Builds and sends the openmedia Publish request from the positional argument list, then
        /// returns the message reported by the request.
        /// </summary>
        private IMessage RejectRecordMultimedia(params object[] list)
        {
            int id = -1;
            // The channel at index 0 is required; a null channel fails at the protocol lookup on
            // the next line.
            IClientChannel channel = GetIndex(list, 0) as IClientChannel;
            // A missing "openmedia" protocol throws ProtocolException, and so does a missing
            // Publish request.
            IEnterpriseProtocol protocol = channel.EnterpriseProtocols["openmedia"];
            IMessage r = null;
            if (protocol != null)
            {
                IProtocolRequest rq = protocol.GetProtocolRequest("Publish");
                if (rq != null)
                {
                    // The device is cast to the concrete Core.Device.Device class to reach
                    // TenantID, Name and ClientId. A device of any other type is treated as null.
                    Core.Device.Device dv = GetIndex(list, 1) as Core.Device.Device;
                    IRecord record = GetIndex(list, 2) as IRecord;
                    IChainRecord owner = GetIndex(list, 5) as IChainRecord;

                    // Tenant and name joined by "@", for example TenantID 101 and Name "7001" give
                    // "101@7001". With no device the value is null.
                    string tdn = dv != null ? dv.TenantID + "@" + dv.Name : null;

                    // The payload identifies the record by application ID, campaign name, record
                    // handle and calling list, and marks the request type as "RecordReject".
                    KeyValueCollection kvc = new KeyValueCollection();
                    kvc.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
                    kvc.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
                    kvc.Add("GSW_RECORD_HANDLE", record.RecordHandle);
                    kvc.Add("GSW_CALLING_LIST", record.CallingListName);
                    kvc.Add("GSW_AGENT_REQ_TYPE", "RecordReject");
                    
                    // A missing device sends client ID -1. Index 3, the extension, is the last
                    // argument to With, and index 4 is the correlator string given to To. The cast
                    // to string throws if index 4 holds another type.
                    id = rq.With(dv != null ? dv.ClientId : -1, 
                                      tdn, 
                                      kvc, false, GetIndex(list, 3)).To(channel, (string)GetIndex(list, 4));
                    // The message is read back from the request after sending. A non-IMessage
                    // result becomes null.
                    r = rq.Get(null) as IMessage;
                }
                else
                {
                    throw new Exceptions.Protocol.ProtocolException("No Publish command found. Check OpenMedia protocol");
                }
            }
            else
            {
                throw new Exceptions.Protocol.ProtocolException("No OpenMedia protocol found");
            }
            return r;
        }

        public System.IAsyncResult BeginRejectRecordVoice(IClientChannel channel, IDevice device, IRecord record, KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
        {
            RequestWaiterProxy<IChainRecord> proxy = new RequestWaiterProxy<IChainRecord>(timeOut);

            RegisterEvents(channel, new Action<IEnvelope<IChainRecord>>(proxy.OnNewEnvelope), new string[0], null);

            IDevice pDevice = device;
            int pChainID = record.ChainID;
            int pRecordHandle = record.RecordHandle;
            string pAckMessageName = "RecordRejectAcknowledge";
            string pMessageName = "RecordReject";
            ChainRecord pOwner = (ChainRecord)GetChainRecordByChainID(record.ChainID);

            RequestWaiterProxy<IChainRecord>.EMethodDelegateM method = new RequestWaiterProxy<IChainRecord>.EMethodDelegateM(RejectRecordVoice);

            IAsyncResult result = proxy.BeginInvoke(pAckMessageName,
                                                        pMessageName,
                                                        pDevice,
                                                        pChainID,
                                                        pRecordHandle,
                                                        proxyDictionary,
                                                        method,
                                                        callBack,
                                                        context,
                                                        correlatorData,
                                                        new object[] { channel, device, record, extension, correlatorData, pOwner });
            channelDictionary.Add(result, channel);
            return result;
        }

        /// <summary>
        /// Voice counterpart of RejectRecordMultimedia. It reads the same argument positions and
        /// sends a DistributeUserEvent request on the channel's "device" protocol.
        /// </summary>
        private IMessage RejectRecordVoice(params object[] list)
        {
            int id = -1;
            IMessage r = null;
            IClientChannel channel = GetIndex(list, 0) as IClientChannel;
            // The request is looked up only when the "device" protocol exists; otherwise rq stays
            // null and the method throws below.
            IProtocolRequest rq = (channel.EnterpriseProtocols["device"] != null) ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
            if (rq != null)
            {
                IDevice dv = GetIndex(list, 1) as IDevice;
                // A device is mandatory on this path, because DistributeUserEvent is addressed to
                // the device itself; a null device throws ProtocolException.
                if (dv != null)
                {
                    IRecord record = GetIndex(list, 2) as IRecord;
                    IChainRecord owner = GetIndex(list, 5) as IChainRecord;

                    // Same five keys as the multimedia reject, with the same "RecordReject"
                    // request type.
                    KeyValueCollection kvc = new KeyValueCollection();
                    kvc.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID);
                    kvc.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name);
                    kvc.Add("GSW_RECORD_HANDLE", record.RecordHandle);
                    kvc.Add("GSW_CALLING_LIST", record.CallingListName);
                    kvc.Add("GSW_AGENT_REQ_TYPE", "RecordReject");

                    // Unlike the multimedia path, no tenant string, client ID or extension goes to
                    // With; only the device and the payload are passed.
                    id = rq.With(dv, kvc).To(channel, (string)GetIndex(list, 4));
                    r = rq.Get(null) as IMessage;
                }
                else
                {
                    throw new Exceptions.Protocol.ProtocolException("No Publish command found. Check OpenMedia protocol");
                }
            }
            else
            {
                throw new Exceptions.Protocol.ProtocolException("No OpenMedia protocol found");
            }
            return r;
        }

        #endregion

        #region UpdateRecord Interface methods

        /// <summary>
        /// <para>Update a record managed by the outbound service.</para>
        /// </summary>
        /// <param name="channel">The channel to send the request on</param>
        /// <param name="device">The device for which the record has been reserved</param>
        /// <param name="dataRecord">The record given by the update event</param>
        /// <param name="extension">Extra parameters</param>
        /// <param name="correlatorData">User data to help you in the arrival of the asynchronous response.</param>
        public void UpdateRecordMultimedia(IClientChannel channel, IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            // Sends an update without waiting for an answer. The method returns nothing, and
            // errors surface only as exceptions thrown while building the request.
            var rp = channel.EnterpriseProtocols["openmedia"];
            if (rp != null)
            {
                var pr = rp.GetProtocolRequest("Publish");
                if (pr != null)
                {
                    // As in the reject path, only the concrete Core.Device.Device type supplies
                    // tenant, name and client ID; any other device is treated as absent.
                    Core.Device.Device dv = device as Core.Device.Device;

                    string tdn = dv != null ? dv.TenantID + "@" + dv.Name : null;

                    KeyValueCollection kvc = new KeyValueCollection();
                    kvc.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    kvc.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    kvc.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    kvc.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    // CallResult is nullable. GSW_CALL_RESULT is added only when it has a value,
                    // sent as its Int32 value.
                    if (dataRecord.CallResult.HasValue)
                    {
                        kvc.Add("GSW_CALL_RESULT", (Int32)dataRecord.CallResult.Value);
                    }
                    kvc.Add("GSW_PHONE", dataRecord.PhoneNumber);
                    kvc.Add("GSW_TZ_NAME", dataRecord.TimeZone);
                    kvc.Add("GSW_TZ_OFFSET", dataRecord.TimeZoneOffset);
                    kvc.Add("GSW_PHONE_TYPE", (Int32)dataRecord.PhoneNumberType);
                    // Negative DailyFrom and DailyUntil values are left out of the payload. For
                    // example, -1 omits GSW_FROM, while 0 is sent.
                    if (dataRecord.DailyFrom >= 0) kvc.Add("GSW_FROM", dataRecord.DailyFrom);
                    if (dataRecord.DailyUntil >= 0) kvc.Add("GSW_UNTIL", dataRecord.DailyUntil);
                    kvc.Add("GSW_CHAIN_ID", dataRecord.ChainID);
                    // Custom fields are looked up by the record's calling list name. The helpers
                    // below receive the record, those fields and the payload being built.
                    var outboundFields = GetCustomFields(dataRecord.CallingListName);
                    OutboundServiceHelper.FilterOutCustomFieldsTypes(dataRecord, outboundFields, kvc, m_Log);
                    OutboundServiceHelper.FillUpUserData(dataRecord, kvc);
                    // The request type is added after the helper calls, last among the keys.
                    kvc.Add("GSW_AGENT_REQ_TYPE", "UpdateCallCompletionStats");
                    // The payload sent is the parsed form of kvc, not kvc itself.
                    var recordData = KeyValueCollectionParser.Parse(kvc);
                    // Client ID -1 and a null tenant string go out when no usable device was
                    // resolved, the same fallback as in the reject path.
                    pr.With(dv != null ? dv.ClientId : -1,
                                        tdn,
                                        recordData,
                                        false,
                                        extension).To(channel, correlatorData);
                }
                else
                {
                    throw new Exceptions.Protocol.ProtocolException("No Publish command found. Check OpenMedia protocol");
                }
            }
            else
            {
                throw new Exceptions.Protocol.ProtocolException("No OpenMedia protocol found");
            }
        }

        /// <summary>
        /// <para>Update a record managed by the outbound service.</para>
        /// </summary>
        /// <param name="channel">The channel to send the request on</param>
        /// <param name="device">The device for which the record has been reserved</param>
        /// <param name="dataRecord">The record given by the update event</param>
        /// <param name="extension">Extra parameters</param>
        /// <param name="correlatorData">User data to help you in the arrival of the asynchronous response.</param>
        public void UpdateRecordVoice(IClientChannel channel, IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            // Same lookup rule as RejectRecordVoice: without a "device" protocol or its
            // DistributeUserEvent request, ProtocolException is thrown.
            IProtocolRequest rq = (channel.EnterpriseProtocols["device"] != null) ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
            if (rq != null)
            {
                IDevice dv = device;
                // The device is required on the voice path; a null device throws "No Device found"
                // before any payload is built.
                if (dv != null)
                {
                    // The keys and their conditions are the same as in UpdateRecordMultimedia,
                    // including the rules for call result and daily window.
                    KeyValueCollection kvc = new KeyValueCollection();
                    kvc.Add("GSW_APPLICATION_ID", dataRecord.CampaignInfo.ApplicationID);
                    kvc.Add("GSW_CAMPAIGN_NAME", dataRecord.CampaignInfo.Name);
                    kvc.Add("GSW_CALLING_LIST", dataRecord.CallingListName);
                    kvc.Add("GSW_RECORD_HANDLE", dataRecord.RecordHandle);
                    if (dataRecord.CallResult.HasValue)
                    {
                        kvc.Add("GSW_CALL_RESULT", (Int32)dataRecord.CallResult.Value);
                    }
                    kvc.Add("GSW_PHONE", dataRecord.PhoneNumber);
                    kvc.Add("GSW_TZ_NAME", dataRecord.TimeZone);
                    kvc.Add("GSW_TZ_OFFSET", dataRecord.TimeZoneOffset);
                    kvc.Add("GSW_PHONE_TYPE", (Int32)dataRecord.PhoneNumberType);
                    if (dataRecord.DailyFrom >= 0) kvc.Add("GSW_FROM", dataRecord.DailyFrom);
                    if (dataRecord.DailyUntil >= 0) kvc.Add("GSW_UNTIL", dataRecord.DailyUntil);
                    kvc.Add("GSW_CHAIN_ID", dataRecord.ChainID);
                    var outboundFields = GetCustomFields(dataRecord.CallingListName);
                    OutboundServiceHelper.FilterOutCustomFieldsTypes(dataRecord, outboundFields, kvc, m_Log);
                    OutboundServiceHelper.FillUpUserData(dataRecord, kvc);
                    kvc.Add("GSW_AGENT_REQ_TYPE", "UpdateCallCompletionStats");
                    var recordData = KeyValueCollectionParser.Parse(kvc);
                    // Only the device and the parsed payload go with the event. The extension
                    // parameter is not used on this path.
                    rq.With(dv, recordData).To(channel, correlatorData);
                }
                else
                {
                    throw new Exceptions.Protocol.ProtocolException("No Device found. Check Voice protocol");
                }
            }
            else
            {
                throw new Exceptions.Protocol.ProtocolException("No Voice protocol found");
            }
        }

        /// <summary>
        /// <para>Update a record managed by the outbound service.</para>
        /// </summary>
        /// <param name="dataRecord">The record given by the update event</param>
        /// <param name="interaction">The interaction linked to the record</param>
        /// <param name="extension">Extra parameters</param>
        /// <param name="correlatorData">User data to help you in the arrival of the asynchronous response.</param>
        public void UpdateRecord(IInteraction interaction, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            // The interaction overload resolves the channel and the first owner device exactly as
            // the interaction-based RejectRecord does.
            IClientChannel channel = SearchChannel(interaction);
            if (channel == null) throw new ArgumentNullException("channel", "IClientChannel is null");
            IDevice device = interaction.Owner.Device.Length > 0 ? interaction.Owner.Device[0] : null;

            // Protocol names other than the two below cause no request and no error.
            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                UpdateRecordMultimedia(channel, device, dataRecord, extension, correlatorData);
            }
            else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                UpdateRecordVoice(channel, device, dataRecord, extension, correlatorData);
            }
        }

        /// <summary>
        /// <para>Update a record managed by the outbound service.</para>
        /// </summary>
        /// <param name="dataRecord">The record given by the update event</param>
        /// <param name="device">The device for which the record has been reserved</param>
        /// <param name="extension">Extra parameters</param>
        /// <param name="correlatorData">User data to help you in the arrival of the asynchronous response.</param>
        public void UpdateRecord(IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData)
        {
            // The channel comes from m_ChannelService for the given device; a missing channel
            // throws ArgumentNullException.
            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null) throw new ArgumentNullException("channel", "IClientChannel is null");

            // The update is dispatched on the upper-cased protocol name, and the method returns
            // without waiting for any acknowledgement.
            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                UpdateRecordMultimedia(channel, device, dataRecord, extension, correlatorData);
            }
            else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                UpdateRecordVoice(channel, device, dataRecord, extension, correlatorData);
            }
        }

        /// <summary>
        /// <para>Synchronous service to update a record on an IChainRecord</para>
        /// </summary>
        /// <param name="dataRecord">Record from the event Update</param>
        /// <param name="device">The device for which the record has been reserved</param>
        /// <param name="extension">Extra parameters</param>
        /// <param name="correlatorData">User data to help you in the arrival of the asynchronous response.</param>
        /// <param name="timeOut">Max period to echo server.</param>
        /// <returns>The reponse of the Server.</returns>
        public IEnvelope<IChainRecord> UpdateRecord(IDevice device, IRecord dataRecord, KeyValueCollection extension, string correlatorData, int timeOut)
        {
            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null) throw new ArgumentNullException("channel", "IClientChannel is null");

            // No callback or context is needed, because the End method is called at once on the
            // result.
            AsyncCallback callBack = null;
            object context = null;


            // Each branch returns the envelope from EndUpdateRecord. A protocol matching neither
            // branch returns null.
            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "INTERACTIONSERVER")
            {
                return EndUpdateRecord(BeginUpdateRecordMultimedia(channel, device, dataRecord, extension, timeOut, callBack, context, correlatorData));
            }
            else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() == "TSERVER")
            {
                return EndUpdateRecord(BeginUpdateRecordVoice(channel, device, dataRecord, extension, timeOut, callBack, context, correlatorData));
            }
            return null;
        }

        /// <summary>
        /// <para>Processing the response Async UpdateRecord from the server.</para>
        /// </summary>
        /// <param name="aResult">The call-back parameter of BeginUpdateRecord</param>
        /// <returns>The reponse of the Server.</returns>
        public IEnvelope<IChainRecord> EndUpdateRecord(IAsyncResult aResult)
        {
            // Mirrors EndRejectRecord: the proxy and channel are both found by the IAsyncResult
            // that the Begin method returned.
            RequestWaiterProxy<IChainRecord> proxy = proxyDictionary[aResult];

            object envelope = proxy.EndInvoke(aResult);

            IClientChannel channel = channelDictionary[aResult];

            // Removes the OnNewEnvelope subscription added in the Begin method, so the proxy stops
            // receiving envelopes from this channel.
            UnRegisterEvents(channel, new Action<IEnvelope<IChainRecord>>(proxy.OnNewEnvelope));

            // After removal, the same IAsyncResult cannot be ended a second time through this
            // service.
            proxyDictionary.Remove(aResult);

            channelDictionary.Remove(aResult);

            return (envelope as IEnvelope<IChainRecord>);
        }

        /// <summary>
        /// Starts an update on an interaction-server channel. It follows the same sequence as
        /// BeginRejectRecordMultimedia with update message names.
        /// </summary>
        public System.IAsyncResult BeginUpdateRecordMultimedia(IClientChannel channel, IDevice device, IRecord record, KeyValueCollection extension, int timeOut, AsyncCallback callBack, object context, string correlatorData)
        {
            RequestWaiterProxy<IChainRecord> proxy = new RequestWaiterProxy<IChainRecord>(timeOut);

            // Subscribing before BeginInvoke means the proxy is listening when the update request
            // is issued.
            RegisterEvents(channel, new Action<IEnvelope<IChainRecord>>(proxy.OnNewEnvelope), new string[0], null);

            IDevice pDevice = device;
            int pChainID = record.ChainID;
            int pRecordHandle = record.RecordHandle;
            // The proxy receives the acknowledge name "UpdateCallCompletionStatsAcknowledge" for
            // the "UpdateCallCompletionStats" request.
            string pAckMessageName = "UpdateCallCompletionStatsAcknowledge";
            string pMessageName = "UpdateCallCompletionStats";
            // The same explicit cast rule applies: another IChainRecord type throws, and null
            // passes through.
            ChainRecord pOwner = (ChainRecord)GetChainRecordByChainID(record.ChainID);

            RequestWaiterProxy<IChainRecord>.EMethodDelegateM method = new RequestWaiterProxy<IChainRecord>.EMethodDelegateM(UpdateRecordMultimedia);

            // The argument array keeps the same six-slot order as the reject Begin methods, with
            // the owner in slot 5.
            IAsyncResult result = proxy.BeginInvoke(pAckMessageName,
                                                        pMessageName,
                                                        pDevice,
                                                        pChainID,
                                                        pRecordHandle,
                                                        proxyDictionary,
                                                        method,
                                                        callBack,
                                                        context,
                                                        correlatorData,
                                                        new object[] { channel, device, record, extension, correlatorData, pOwner });
            // Recorded under the returned key so that EndUpdateRecord can find the channel and
            // unsubscribe the proxy.
            channelDictionary.Add(result, channel);
            return result;
        }

        #endregion

        #endregion
	}
}

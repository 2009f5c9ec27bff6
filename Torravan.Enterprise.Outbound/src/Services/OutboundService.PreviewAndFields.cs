using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;

using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Interaction;

namespace Torravan.Enterprise.Services
{
    /// <summary>implements the <see cref="IOutboundService"/>.</summary>
    public partial class OutboundService:
        CustomSubscriber<IEnvelope<IChainRecord>>,
        IOutboundService
    {
        #region ReplySupport methods
        /// <summary>
        /// Ends a pending asynchronous call.
        /// </summary>
        /// <param name="aResult">The IAsyncResult returned by BeginCall.</param>
        public IEnvelope<IChainRecord> EndRecordProcessed(IAsyncResult aResult)
        {
            // Both lookups use the IAsyncResult from a Begin call as key; an unknown or
            // already-ended result throws KeyNotFoundException here, so each result may be ended
            // only once.
            var waiter = this.proxyDictionary[aResult];
            try
            {
                return waiter.EndInvoke(aResult) as IEnvelope<IChainRecord>;
            }
            finally
            {
                // The waiter's handler must be detached from the same channel it was registered on in
                // the Begin call, which is why the channel was stored against the result.
                var channel = this.channelDictionary[aResult];
                this.UnRegisterEvents(channel, waiter.OnNewEnvelope);

                // Both entries are dropped whether EndInvoke returns or throws, so the handler
                // does not stay registered.
                this.proxyDictionary.Remove(aResult);
                this.channelDictionary.Remove(aResult);
            }
        }

        ///<otherparams>
        ///<extensions>
        /// <param name="extension">Extensions parameter.</param>
        ///</extensions>
        ///</otherparams>
        /// <summary>
        /// Begins an asynchronous call to acknowledge on an interaction to update the list state.
        /// </summary>
        /// <param name="channel">The channel on which you invoke the command.</param>
        /// <param name="device">represents the device info.</param>
        /// <param name="record">The details of the record to be processed. defines metadata related to a record</param>
        /// <param name="extension">extensions</param>
        /// <param name="timeOut">The time out to receive the reply.</param>
        /// <param name="callBack">The callback method invoked when all records are received.</param>
        /// <param name="context">Object holding the result of an asynchronous operation</param>
        /// <param name="correlatorData">A correlator is defined by the invoker and most of the time is used to link different activities together e.g. provide a business identifier</param>
        /// <returns>The result of the asynchronous operation</returns>
        public IAsyncResult BeginRecordProcessedMultimedia(IClientChannel channel, IDevice device, IRecord record, KeyValueCollection extension,
            int timeOut, AsyncCallback callBack, Object context, string correlatorData)
        {
            // The waiter is subscribed to channel events before the request is sent, so a reply
            // that arrives at once is not missed.
            var waiter = new RequestWaiterProxy<IChainRecord>(timeOut);
            this.RegisterEvents(channel, waiter.OnNewEnvelope);

            // The order of this object array is the contract with RecordProcessedMultimedia: 0
            // channel, 1 device, 2 record, 3 extension, 4 correlator, 5 chain record. The chain
            // record is looked up now, at begin time, not when the request is built.
            var ret = waiter.BeginInvoke("RecordProcessedAcknowledge", "RecordProcessed", device, record.ChainID, record.RecordHandle,
                this.proxyDictionary, this.RecordProcessedMultimedia, callBack, context, correlatorData, new object[] { channel, device, record, extension, correlatorData, (ChainRecord)GetChainRecordByChainID(record.ChainID) });
            // Add throws if the same result is already present, so each Begin call must yield a
            // fresh IAsyncResult.
            this.channelDictionary.Add(ret, channel);
            
            return ret;
        }

        ///<otherparams>
        ///<param name="list">properties array.</param>
        ///</otherparams>
        /// <summary>
        /// this function is the delegate used within Begin* to invoke right operation.
        /// </summary>
        /// <returns>The equivalent sent message.</returns>
        /// <remarks>
        /// delegate interface must match starting action type
        /// </remarks>
        private IMessage RecordProcessedMultimedia(params object[] list)
        {
            // The invoke id is assigned below but never read; only the built message is returned.
            int invokeID = -1;
            // Indexes follow the array built in BeginRecordProcessedMultimedia; a channel that is
            // not an IClientChannel gives null and fails on the next line.
            var channel = GetIndex(list, 0) as IClientChannel;
            var pro = channel.EnterpriseProtocols["openmedia"];
            if (pro != null)
            {
                var proto = pro.GetProtocolRequest("Publish");
                if (proto != null)
                {
                    // The cast is to the concrete device type; any other IDevice gives null, and
                    // formatting "from" on the next line would then fail before the null check in
                    // the send call is reached.
                    var place = GetIndex(list, 1) as Core.Device.Device;
                    var record = GetIndex(list, 2) as IRecord;
                    var chainrecord = GetIndex(list, 5) as IChainRecord;
                    // The sender is written as tenant@place, for example a tenant 101 and place
                    // Place_1 give "101@Place_1".
                    string from = String.Format("{0}@{1}", place.TenantID, place.Name);
                    var kVCustom = new KeyValueCollection();

                    // The GSW_ keys below are the fields the campaign server reads to update the
                    // record; the call result is sent only when it has a value.
                    kVCustom.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID ); //- campaign
                    kVCustom.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name); //- campaign
                    kVCustom.Add("GSW_CALLING_LIST", record.CallingListName); //- calling list
                    kVCustom.Add("GSW_RECORD_HANDLE", record.RecordHandle); //- record to be updated
                    if (record.CallResult.HasValue)
                    {
                        kVCustom.Add("GSW_CALL_RESULT", (int)record.CallResult.Value);//- call result
                    }
                    kVCustom.Add("GSW_PHONE", record.PhoneNumber); //- phone number to reschedule
                    kVCustom.Add("GSW_PHONE_TYPE", (int)record.PhoneNumberType);//- phone number to reschedule

                    // A negative daily window bound means unset, so the key is left out instead of
                    // sending a negative time.
                    if (record.DailyFrom >= 0) kVCustom.Add("GSW_FROM", record.DailyFrom);
                    if (record.DailyUntil >= 0) kVCustom.Add("GSW_UNTIL", record.DailyUntil);


                    // This returns null when no fields are cached for the calling list; the helper
                    // below receives that null as it is.
                    var tempOutboundFieldDictionary = GetCustomFields(record.CallingListName);

                    // Filter out the custom fields with empty values and also exclude fields incompatible with
                    // outbound custom data types   
                    OutboundServiceHelper.FilterOutCustomFieldsTypes(record, tempOutboundFieldDictionary, kVCustom, m_Log);

                    // Fill up user data
                    OutboundServiceHelper.FillUpUserData(record, kVCustom);

                    // Agent info
                    kVCustom.Add("GSW_AGENT_REQ_TYPE", "RecordProcessed");


                    // The enterprise collection is converted to the protocol collection just
                    // before sending, after every key has been added.
                    var kVResult = KeyValueCollectionParser.Parse(kVCustom);
                    // A null place gives client id -1. Index 3 (extension) goes as the trailing
                    // argument and index 4 (correlator) goes with the send.
                    invokeID = proto.With(place == null ? -1 : place.ClientId, from, kVResult,
                                                   false, // No callback on updating custom fields
                                                   GetIndex(list, 3)).To(channel, (String)GetIndex(list, 4));

                    // The returned message is the one that was sent, which the waiter uses to
                    // match the reply.
                    return proto.Get(null) as IMessage;
                }
                // This is reached only when the protocol has no Publish request, and the next
                // throw only when the channel has no openmedia protocol.
                throw new Exceptions.Protocol.ProtocolException("No Publish command found. Check OpenMedia protocol");
            }
            throw new Exceptions.Protocol.ProtocolException("No OpenMedia protocol found");
        }

        ///<otherparams>
        ///<extensions>
        /// <param name="extension">Extensions parameter.</param>
        ///</extensions>
        ///</otherparams>
        /// <summary>
        /// Begins an asynchronous call to acknowledge on an interaction to update the list state.
        /// </summary>
        /// <param name="channel">The channel on which you invoke the command.</param>
        /// <param name="device">represents the device info.</param>
        /// <param name="record">The details of the record to be processed.defines metadata related to a record.</param>
        /// <param name="extension">extensions</param>
        /// <param name="timeOut">The time out to receive the reply.</param>
        /// <param name="callBack">The callback method invoked when all records are received.</param>
        /// <param name="context">Object holding the result of an asynchronous operation</param>
        /// <param name="correlatorData">A correlator is defined by the invoker and most of the time is used to link different activities together e.g. provide a business identifier</param>
        /// <returns>The result of the asynchronous operation</returns>
        public IAsyncResult BeginRecordProcessedVoice(IClientChannel channel, IDevice device, IRecord record, KeyValueCollection extension,
            int timeOut, AsyncCallback callBack, Object context, string correlatorData)
        {
            // Same order as the multimedia path: subscribe the waiter first, then send.
            var waiter = new RequestWaiterProxy<IChainRecord>(timeOut);
            this.RegisterEvents(channel, waiter.OnNewEnvelope);

            // The argument array has the same layout as in the multimedia path, and
            // RecordProcessedVoice reads it by the same indexes.
            var ret = waiter.BeginInvoke("RecordProcessedAcknowledge", "RecordProcessed", device, record.ChainID, record.RecordHandle,
                this.proxyDictionary, this.RecordProcessedVoice, callBack, context, correlatorData, new object[] { channel, device, record, extension, correlatorData, (ChainRecord)GetChainRecordByChainID(record.ChainID) });
            this.channelDictionary.Add(ret, channel);
            
            return ret;
        }

        ///<otherparams>
        ///<param name="list">properties array.</param>
        ///</otherparams>
        /// <summary>
        /// this function is the delegate used within Begin* to invoke right operation.
        /// </summary>
        /// <returns>The equivalent sent message.</returns>
        /// <remarks>
        /// delegate interface must match starting action type
        /// </remarks>
        private IMessage RecordProcessedVoice(params object[] list)
        {
            // The invoke id is assigned below but never read.
            int invokeID = -1;
            IMessage request = null;
            var channel = GetIndex(list, 0) as IClientChannel;
            // The voice path sends the record update as a DistributeUserEvent on the device
            // protocol; a missing protocol or request leaves proto null.
            var proto = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
            if (proto != null)
            {
                // The device here is taken as the IDevice interface and checked for null before
                // any use.
                var place = GetIndex(list, 1) as IDevice;
                if (place != null)
                {
                    var record = GetIndex(list, 2) as IRecord;
                    var chainrecord = GetIndex(list, 5) as IChainRecord;
                    var kVCustom = new KeyValueCollection();
      
                    kVCustom.Add("GSW_APPLICATION_ID", record.CampaignInfo.ApplicationID); //- campaign
                    kVCustom.Add("GSW_CAMPAIGN_NAME", record.CampaignInfo.Name); //- campaign
                    kVCustom.Add("GSW_CALLING_LIST", record.CallingListName); //- calling list
                    kVCustom.Add("GSW_RECORD_HANDLE", record.RecordHandle); //- record to be updated
                    if (record.CallResult.HasValue)
                    {
                        kVCustom.Add("GSW_CALL_RESULT", (int)record.CallResult.Value);//- call result
                    }
                    kVCustom.Add("GSW_PHONE", record.PhoneNumber); //- phone number to reschedule
                    kVCustom.Add("GSW_PHONE_TYPE", (int)record.PhoneNumberType);//- phone number to reschedule

                    // As on the multimedia path, a negative bound means the window edge is not
                    // sent.
                    if (record.DailyFrom >= 0) kVCustom.Add("GSW_FROM", record.DailyFrom);
                    if (record.DailyUntil >= 0) kVCustom.Add("GSW_UNTIL", record.DailyUntil);

                    var tempOutboundFieldDictionary = GetCustomFields(record.CallingListName);

                    // Filter out the custom fields with empty values and also exclude fields incompatible with
                    // outbound custom data types   
                    OutboundServiceHelper.FilterOutCustomFieldsTypes(record, tempOutboundFieldDictionary, kVCustom, m_Log);

                    // Fill up user data
                    OutboundServiceHelper.FillUpUserData(record, kVCustom);

                    // Agent info
                    kVCustom.Add("GSW_AGENT_REQ_TYPE", "RecordProcessed");

                    var kVResult = KeyValueCollectionParser.Parse(kVCustom);
                    // Unlike the multimedia path, no extension or from address is sent, only the
                    // device, the user data and the correlator.
                    invokeID = proto.With(place, kVResult).To(channel, (String)GetIndex(list, 4));
                    
                    request = proto.Get(null) as IMessage;
                }
                else
                {
                    // This branch is reached when the device at index 1 is null, not when a
                    // command is missing; the message text is the same as on the multimedia path.
                    throw new Exceptions.Protocol.ProtocolException("No Publish command found. Check OpenMedia protocol");
                }
            }
            else
            {
                // Reached when the device protocol or its DistributeUserEvent request is absent.
                throw new Exceptions.Protocol.ProtocolException("No OpenMedia protocol found");
            }
            return request;
        }


        ///<otherparams>
        ///<campaignAndList>
        /// <param name="campaign">Campaign and list information.</param>
        ///</campaignAndList>
        ///</otherparams>
        /// <summary>Requests the next preview record in the indicated campaign. <p>The
        /// invoked function generates, and sends to the OCS Server, an EventInfo event
        /// requesting the next preview record.</p>
        /// </summary>
        /// <remarks>
        /// The ...EventRecordPreviewReady event is used
        /// to inform the agent that the record is available or not.
        /// </remarks>
        /// <exception cref="ArgumentNullException">if the specified campaign param is null or the campaign.Device is null or cannot find a related channel for the campaign</exception>
        public void GetPreviewRecord(ICampaign campaign, string correlatorData)
        {
            if (campaign == null)
            {
                throw new ArgumentNullException("campaign", "campaign cannot be null");
            }
                       
            var device = campaign.device;
            if (device == null)
            {
                throw new ArgumentNullException("campaign", "No device associated to the specified campaign");
            }
            
            var channel = m_ChannelService.GetChannel(device);
            if (channel == null)
            {
                throw new ArgumentNullException("campaign", "No channel associated to the specified campaign");
            }

            // A non-TSERVER channel only logs a warning; execution still continues and attempts
            // the send.
            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() != "TSERVER")
            {
                // Logging is skipped when no logger is set, but the error branch further down
                // calls the logger without this check.
                if (m_Log != null)
                {
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture,
                                             "Cannot process OutboundService method GetPreviewRecord: no Voice Protocol found"));
                }
            }

            // The request is built as a user event carrying the request type, campaign name and
            // application id.
            var pro = channel.EnterpriseProtocols["device"];
            var proto = pro != null ? pro.GetProtocolRequest("DistributeUserEvent") : null;
                    var kVCustom = new KeyValueCollection();
                   
                    // Agent info
                    kVCustom.Add("GSW_AGENT_REQ_TYPE", "PreviewRecordRequest"); 
                    kVCustom.Add("GSW_CAMPAIGN_NAME", campaign.Name); //- campaign
                    kVCustom.Add("GSW_APPLICATION_ID", campaign.ApplicationID); 
                    
            // When the request cannot be found nothing is sent and no exception is raised; the
            // caller gets only a log entry.
            if (proto != null)
            {
                proto.With(device, kVCustom).To(channel,
                    correlatorData);
            }
            else
            {
                m_Log.Error(
                     string.Format(
                         CultureInfo.InvariantCulture,
                         "No Protocol UserEvent found ! cannot send request 'PreviewRecordRequest' for [Campaign] {0} [AppId] {1}",
                         campaign.Name,
                         campaign.ApplicationID)
                     );
                
            }
        }
        #endregion

        #region Implements IOutboundService implementation.
        /// <summary>Gets an outbound preview interaction in a device from a ChainID and a device collection named devicePlace.<p>Will find the first device where an interaction is available</p>
        /// </summary>
        /// <returns>Found Interaction</returns>
        public IOutboundPreviewInteraction GetInteractionByChain(IDevice[] devicePlace, string campaignName, string callingListName, int chainID)
        {
            // A null or empty device array returns null. Only the first device is searched,
            // despite the array.
            if (devicePlace != null && devicePlace.Length > 0)
            {
                if (m_Log != null)
                {
                    if (m_Log.IsDebugEnabled)
                    {
                        String sPlace = String.Empty;
                        foreach (IDevice d in devicePlace)
                        {
                            if (sPlace.Length == 0) sPlace = sPlace + "Place=" + d.Name;
                            else sPlace = sPlace + ";Place=" + d.Name;
                        }
                        m_Log.Debug(String.Format(CultureInfo.InvariantCulture, "[OutboundService] GetInteractionByChain({0},{1},{2},{3})", sPlace, campaignName, callingListName,
                                   chainID.ToString(CultureInfo.InvariantCulture)));
                    }
                }
                // The open media service is resolved by name on each call.
                IOpenMediaService serv = Resolve<IOpenMediaService>("openmediaService");
                IOpenMediaInteraction[] inter = serv.GetInteractions(devicePlace.First());
                foreach (IOpenMediaInteraction inte in inter)
                {
                    // An interaction whose sub media type is not in the outbound media list is
                    // logged as an error and skipped; an empty or null list makes every
                    // interaction take this branch.
                    if((m_OutboundMedialist!=null)&&(m_OutboundMedialist.Count>0)&&(m_OutboundMedialist.Contains(inte.IdType.SubMediaType)))
                    {
                        // The "as" cast gives null for any other interaction type, so matches must
                        // be OutboundPreviewInteraction instances.
                        OutboundPreviewInteraction outInte = inte as OutboundPreviewInteraction;
                        // Campaign and calling list names are compared ordinally, case sensitive;
                        // the first interaction matching all three keys is returned.
                        if (outInte.CampaignName.CompareTo(campaignName) == 0)
                        {
                            if (outInte.CallingListName.CompareTo(callingListName) == 0)
                            {
                                if (outInte.ChainID == chainID)
                                {
                                    return outInte;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (m_Log != null)
                        {
                            m_Log.Error(String.Format(CultureInfo.InvariantCulture, "Outbound Service: Media Type {0} is not configured in outbound preview media collection", inte.IdType.SubMediaType));    
                        }
                        
                    }
                }
            }
            return null;
        }

        /// <summary>Gets an outbound preview interaction in a device from a ChainID, device collection named devicePlace, a campaign name, a calling list name and a recordHandle.<p>Will find the first device where an interaction is available.</p></summary>
        public IOutboundPreviewInteraction GetInteractionByRecord(IDevice[] devicePlace, string campaignName,
                                                           string callingListName, int recordID)
        {
            // Same device rule as GetInteractionByChain: null or empty gives null, and only the
            // first device is searched.
            if (devicePlace != null && devicePlace.Length > 0)
            {

                IOpenMediaService serv = Resolve<IOpenMediaService>("openmediaService");
                IOpenMediaInteraction[] inter = serv.GetInteractions(devicePlace.First());
                foreach (IOpenMediaInteraction inte in inter)
                {
                    if ((m_OutboundMedialist != null) && (m_OutboundMedialist.Count > 0) && (m_OutboundMedialist.Contains(inte.IdType.SubMediaType)))
                    {
                        OutboundPreviewInteraction outInte = inte as OutboundPreviewInteraction;
                        if (outInte.CampaignName.CompareTo(campaignName) == 0)
                        {
                            // A null calling list name matches any list; only campaign and record
                            // handle are then checked.
                            if (callingListName != null)
                            {
                                if (outInte.CallingListName.CompareTo(callingListName) == 0)
                                {
                                    //Check with Record too
                                    ICollection<IRecord> records = outInte.Records;

                                    if (records != null)
                                    {
                                        foreach (IRecord record in records)
                                        {
                                            // The first interaction holding a record with this
                                            // handle is returned, even if a later one also holds
                                            // it.
                                            if (record.RecordHandle == recordID)
                                            {
                                                return outInte;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //Check with Record too
                                ICollection<IRecord> records = outInte.Records;
                                if (records != null)
                                {
                                    foreach (IRecord record in records)
                                    {
                                        if (record.RecordHandle == recordID)
                                        {
                                            return outInte;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (m_Log != null)
                        {
                            m_Log.Error(String.Format(CultureInfo.InvariantCulture, "Outbound Service: Media Type {0} is not configured in outbound preview media collection", inte.IdType.SubMediaType));
                        }

                    }
                }
            }
            // Null means no matching interaction, not an error.
            return null;
        }
        #endregion

		#region IOutboundDomain Members

        /// <summary>
        /// Fields are dumped to the debug log before storing. A later call for the same list
        /// replaces the whole dictionary, not merged, and the caller's dictionary is stored as
        /// given.
        /// </summary>
        public void AddCustomFields(string callingListName, IDictionary<string, IOutboundField> customFields)
        {
            DumpOutboundFields("customFields", callingListName, customFields);

            
            if (m_CustomFieldsByCallingList.ContainsKey(callingListName))
            {
                //Update
                m_CustomFieldsByCallingList[callingListName] = customFields;
            }
            else
            {
                // New
                m_CustomFieldsByCallingList.Add(callingListName, customFields);
            }

            if (m_Log != null)
            {
                m_Log.Debug(String.Format(CultureInfo.InvariantCulture,"Outbound Service: CustomFields have been set {0} for Calling List name {1} ",
                                              customFields,
                                              callingListName));
            }
        }

        public void RemoveCustomFields(string callingListName)
        {
            if (m_Log != null)
            {
                m_Log.Debug(String.Format(CultureInfo.InvariantCulture,"Outbound Service: CustomFields have been removed for Calling List name {0} ",                                              
                                              callingListName));
            }
             // Removing a list that has no entry does nothing.
             if (m_CustomFieldsByCallingList.ContainsKey(callingListName))
            {
                m_CustomFieldsByCallingList.Remove(callingListName);
            }
            else
            {
                
            }
        }

        /// <summary>
        /// Returns null, not an empty dictionary, for an unknown list; the record processed paths
        /// pass that null on.
        /// </summary>
        public IDictionary<string, IOutboundField> GetCustomFields(string callingListName)
        {
            if (m_CustomFieldsByCallingList.ContainsKey(callingListName))
            {
                return m_CustomFieldsByCallingList[callingListName];
            }
            return null;
        }

        /// <summary>
        /// The internal dictionary itself is returned, so changes by the caller change the cache.
        /// </summary>
        public IDictionary<string, IDictionary<string, IOutboundField>> GetAllCustomFields()
        {
            return m_CustomFieldsByCallingList;
        }

        public IOutboundField CreateOutboundField()
        {
            return new OutboundField();
        }

        /// <summary>
        /// Same rule as custom fields: a later set for the list replaces the earlier dictionary as
        /// a whole.
        /// </summary>
        public void AddSystemFields(string callingListName, IDictionary<string, IOutboundField> systemFields)
        {
            DumpOutboundFields("systemFields", callingListName, systemFields);
            if (m_SystemFieldsByCallingList.ContainsKey(callingListName))
            {
                //Update
                m_SystemFieldsByCallingList[callingListName] = systemFields;  
            }
            else
            {
                // New
                m_SystemFieldsByCallingList.Add(callingListName, systemFields);
            }
        
            if (m_Log != null)
            {
                m_Log.Debug(String.Format(CultureInfo.InvariantCulture,"Outbound Service: SystemFields have been set {0} for Calling List name {1} ",
                                              systemFields,
                                              callingListName));
            }
    
        }

        /// <summary>
        /// Runs only with debug logging on. Each field yields one tab separated line, with "?" for
        /// a null custom type.
        /// </summary>
        private void DumpOutboundFields(string updateType, string callingListName, IDictionary<string, IOutboundField> systemFields)
        {
            if (m_Log != null)
            {
                if (m_Log.IsDebugEnabled)
                {
                    if (systemFields.Values != null)
                    {

                        StringBuilder objectsToDump = new StringBuilder();
                        foreach (IOutboundField field in systemFields.Values)
                        {

                            objectsToDump.Append("[Name] ");
                            objectsToDump.Append(field.Name);
                            objectsToDump.Append("\t[Type] ");

                            objectsToDump.Append(field.CustomType != null
                                                     ? field.CustomType.ToString()
                                                     : "?");

                            objectsToDump.Append("\t[IsMandatory] ");
                            objectsToDump.Append(field.IsMandatory);
                            objectsToDump.Append("\t[TenantDBID] ");

                            objectsToDump.Append(field.TenantDBID.ToString(CultureInfo.InvariantCulture));
                            objectsToDump.Append(Environment.NewLine);
                        }

                        m_Log.Debug(
                            String.Format(
                                CultureInfo.InvariantCulture,
                                "[Outbound Service] Setting {0} {1} keys for [CallingList] {2}\r\n{3}",
                                systemFields.Values.Count.ToString(CultureInfo.InvariantCulture),
                                updateType,
                                callingListName,
                                objectsToDump.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Removing an unknown list does nothing.
        /// </summary>
        public void RemoveSystemFields(string callingListName)
        {
            if (m_SystemFieldsByCallingList.ContainsKey(callingListName))
            {
                m_SystemFieldsByCallingList.Remove(callingListName);
            }
            else
            {
            }
        }

        /// <summary>
        /// Unknown list gives null.
        /// </summary>
        public IDictionary<string, IOutboundField> GetSystemFields(string callingListName)
        {
            if (m_SystemFieldsByCallingList.ContainsKey(callingListName))
            {
                return m_SystemFieldsByCallingList[callingListName];
            }
            return null;
        }

        /// <summary>
        /// The internal dictionary is returned, not a copy.
        /// </summary>
        public IDictionary<string, IDictionary<string, IOutboundField>> GetAllSystemFields()
        {
            return m_SystemFieldsByCallingList;
        }

        /// <summary>
        /// A call counts as engaging either when its user data has GSW_CALL_TYPE exactly
        /// "ENGAGING", or, for voice only, when its calling party name equals one of the numbers in
        /// m_ASMCPPs. A null interaction gives false.
        /// </summary>
        public bool IsASM(IInteraction interaction)
        {
            if (interaction != null)
            {
                if (m_Log!=null)
                {
                    m_Log.Debug(String.Format(CultureInfo.InvariantCulture,"[OutboundService] IsASM({0})",
                                             interaction.Id));
                }
                
                
                KeyValueCollection userData = null;
                // The user data entry is read by key and converted to the enterprise collection; a
                // null conversion result skips the user data check.
                var data = ((Torravan.Platform.Commons.Collections.KeyValueCollection) interaction.Data[kUserData].GetAsPSDKCollection());
                if (data != null)
                {
                    userData = KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(data);
                }
                if (userData != null)
                {
                    
                    if (userData["GSW_CALL_TYPE"] != null)
                    {
                        // The value is cast to string, so a non-string value under this key
                        // throws.
                        string val = (string)userData["GSW_CALL_TYPE"];
                        if (val.CompareTo("ENGAGING") == 0)
                        {
                            return true;
                        }
                    }
                }
                // Voice calls also match when the calling party name is an exact, case sensitive
                // match for a configured number.
                if (interaction.IdType.MediaType == MediaContentType.Voice)
                {
                    var parties = interaction.Parties;
                    foreach (var party in parties )
                    {
                        if (party.PartyType ==  PartyInfoType.CallingParty)
                        {
                            if (party.Name != null)
                            {
                                foreach (string asmcppNumber in m_ASMCPPs )
                                {
                                    if (party.Name.CompareTo(asmcppNumber) == 0)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                
            }
            return false;
        }

        /// <summary>Gets the chain record. 
        /// <br/>You have to replay all interaction events, current and new, to build progressively a complete chain history.
        /// In order to simplify this operation, this method can help you</summary>
        public IChainRecord GetChainRecord(IInteraction interaction, KeyValueCollection attachedData)
        {
            // Both arguments are required; a null gives a warning and null is returned.
            if (interaction != null && attachedData != null)
            {
                // The false argument is passed through to the attached data processing.
                return ProcessAttachedDataWithChain(interaction, attachedData, false);
            }
            else
            {
                if (m_Log != null)
                {
                    m_Log.Warn(String.Format(CultureInfo.InvariantCulture,"GetChainRecord, interaction or attached data is null"));
                }
            }
            
            return null;
        }
        /// <summary>Gets the chain record. 
        /// <br/>You have to replay all interaction events, current and new, to build progressively a complete chain history.
        /// In order to simplify this operation, this method can help you</summary>
        public IChainRecord GetChainRecord(IInteraction interaction)
        {
            if (interaction != null)
            {
                if (m_Log!=null)
                {
                    m_Log.Debug(String.Format(CultureInfo.InvariantCulture,"[OutboundService] GetChainRecord({0})",
                                             interaction.Id));
                }
                
                
                // Interactions that are still live are always rebuilt from their current data, so
                // the chain reflects the latest events.
                if (interaction.State == InteractionStateType.WaitingProcessing ||
                    interaction.State == InteractionStateType.InCall ||
                    interaction.State == InteractionStateType.InConversation ||
                    interaction.State == InteractionStateType.Paused)
                {
                    return ProcessInteractionWithChainRecord(interaction); 
                }
                else
                {
                    // For other states a cached chain, kept by interaction id, is preferred, and
                    // the chain is rebuilt only if none is cached.
                    if (m_ChainRecordByInteractionID.ContainsKey(interaction.Id))
                    {
                        return m_ChainRecordByInteractionID[interaction.Id];
                    }
                    else
                    {
                        return ProcessInteractionWithChainRecord(interaction);
                    }
                }
            }
            else
            {
                if (m_Log != null)
                {
                    m_Log.Error(String.Format(CultureInfo.InvariantCulture,"GetChainRecord, interaction is null"));
                }
                
            }
            // Null is returned only for a null interaction.
            return null;
        }

        #endregion
    }
}

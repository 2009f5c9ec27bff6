/*
 * Keeps a set of outbound records for an open-media interaction, built from key-value attached
 * data and keyed by record handle. AttachedDataManagement reads the event name under
 * GSW_USER_EVENT and picks what to do. Record-bearing events call CreateAndFillRecord, which reads
 * the GSW_* keys, turns numeric call-result and phone-type codes and campaign-mode strings into
 * enums through the Convert* helpers, builds the campaign, and copies configured custom fields.
 * Each new record replaces any stored record with the same handle, while cancel and do-not-call
 * acknowledgements remove it. Building a record also overwrites the shared CampaignName,
 * CallingListName and ChainID values, and init must have supplied a field set before records can
 * get custom fields.
 */
#region 

using System;
using System.Collections.Generic;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;

#endregion
 
namespace Torravan.Enterprise.Interaction
{
    /// <summary>
    /// Open-media interaction that holds outbound records keyed by handle, plus the campaign,
    /// calling list and chain values taken from the last record that was built.
    /// </summary>
    public class OutboundPreviewInteraction : OpenMediaInteraction, IOutboundPreviewInteraction
    {

        /// <summary>
        /// Key names looked up in the attached-data collection; each constant's value is the same
        /// text as its own name.
        /// </summary>
        public static readonly string  GSW_CAMPAIGN_DESCRIPTION = "GSW_CAMPAIGN_DESCRIPTION";
        public static readonly string  GSW_CAMPAIGN_GROUP_DESCRIPTION = "GSW_CAMPAIGN_GROUP_DESCRIPTION";
        public static readonly string  GSW_CAMPAIGN_GROUP_NAME = "GSW_CAMPAIGN_GROUP_NAME";
        public static readonly string  GSW_CAMPAIGN_NAME = "GSW_CAMPAIGN_NAME";
        public static readonly string  GSW_CAMPAIGN_MODE = "GSW_CAMPAIGN_MODE";
        public static readonly string  GSW_APPLICATION_ID = "GSW_APPLICATION_ID";
        public static readonly string  GSW_CAMPAIGN_GROUP_DBID = "GSW_CAMPAIGN_GROUP_DBID";
        public static readonly string  GSW_SWITCH_DBID = "GSW_SWITCH_DBID";
        public static readonly string  GSW_USER_EVENT = "GSW_USER_EVENT";
        public static readonly string  GSW_LOGOUT_TIME = "GSW_LOGOUT_TIME";
        public static readonly string  GSW_CALLING_LIST  = "GSW_CALLING_LIST";
        public static readonly string  GSW_CALLING_LIST_DBID = "GSW_CALLING_LIST_DBID";
        public static readonly string  GSW_ERROR_NUMBER = "GSW_ERROR_NUMBER";
        public static readonly string  GSW_ERROR = "GSW_ERROR";
        public static readonly string  GSW_MESSAGE = "GSW_MESSAGE";
        public static readonly string GSW_AGENT_REQ_TYPE = "GSW_AGENT_REQ_TYPE";
        public static readonly string  GSW_CALLBACK_TYPE = "GSW_CALLBACK_TYPE";
        public static readonly string  GSW_RECORD_STATUS = "GSW_RECORD_STATUS";
        public static readonly string  GSW_RECORD_TYPE = "GSW_RECORD_TYPE";
        public static readonly string  GSW_CHAIN_ID  = "GSW_CHAIN_ID";
        public static readonly string  GSW_CHAIN_ATTR = "GSW_CHAIN_ATTR";
        public static readonly string  GSW_CHAIN_N = "GSW_CHAIN_N";
        public static readonly string  GSW_PHONE = "GSW_PHONE";
        public static readonly string  GSW_PHONE_TYPE = "GSW_PHONE_TYPE";
        public static readonly string  GSW_FROM = "GSW_FROM";
        public static readonly string  GSW_TILL = "GSW_TILL";
        public static readonly string GSW_UNTIL = "GSW_UNTIL";
        public static readonly string GSW_TZ_OFFSET = "GSW_TZ_OFFSET";
        public static readonly string  GSW_RECORD_HANDLE = "GSW_RECORD_HANDLE";
        public static readonly string  GSW_ATTEMPT = "GSW_ATTEMPT";
        public static readonly string  GSW_ATTEMPTS = "GSW_ATTEMPTS";
        public static readonly string  GSW_AGENT_ID = "GSW_AGENT_ID";
        public static readonly string  GSW_CALL_RESULT = "GSW_CALL_RESULT";
        public static readonly string  GSW_TZ_NAME = "GSW_TZ_NAME";
        public static readonly string GSW_CALL_ATTEMPT_GUID = "GSW_CALL_ATTEMPT_GUID";
        public static readonly string  GSW_CONTACT_MEDIA_TYPE = "GSW_CONTACT_MEDIA_TYPE";
        public static readonly string  GSW_TENANT_DBID = "GSW_TENANT_DBID";
        public static readonly string  GSW_CALL_TIME = "GSW_CALL_TIME";
        public static readonly string  GSW_CUSTOMER_ID = "GSW_CUSTOMER_ID";
        public static readonly string  GSW_DATE_TIME = "GSW_DATE_TIME";
        public static readonly string  GSW_TREATMENT = "GSW_TREATMENT";
        
        public OutboundPreviewInteraction()
            : base()
        {
        }

        public OutboundPreviewInteraction(IEnumerable<IDevice> deviceList)
            : base(deviceList)
        {
           
        }

        /// <summary>
        /// Sets the id and an interaction type with unknown direction and the given media type
        /// directly, and relies on the implicit parameterless base constructor.
        /// </summary>
        public OutboundPreviewInteraction(string interactionId, MediaContentType mediaType)
        {
            m_Id = interactionId;
            m_IdType = new InteractionType(mediaType, MediaDirectionType.Unknown, false, string.Empty);
        }
        #region Construction

        /// <summary>
        /// DeepCopy uses this constructor; its own body adds nothing beyond what the base
        /// constructor copies from the given interaction.
        /// </summary>
        public OutboundPreviewInteraction(IInteraction interaction, IEnumerable<IDevice> deviceList)
            : base(interaction, deviceList)
        {
            if (interaction != null)
            {
            }
        }
 
        /// <summary>
        /// MemberwiseClone copies field references, so the clone and the source share the same
        /// record map and custom-field sets; adding or removing a record through one shows up in
        /// the other.
        /// </summary>
        public override IInteraction ShallowCopy()
        {
            return this.MemberwiseClone() as IOutboundPreviewInteraction;
        }

        /// <summary>
        /// This class's own constructor body sets neither the record map nor the campaign, list or
        /// chain fields, so the copy holds only what the base constructor carries over from this
        /// instance.
        /// </summary>
        public override IInteraction DeepCopy()
        {
            return new OutboundPreviewInteraction(this, this.Devices);
        }


        #endregion
        private ICollection<IRecord> m_Records = new SafeICollection<IRecord>();
        /// <summary>
        /// The store behind Records, with one record per RecordHandle; a later record with the same
        /// handle replaces the earlier one.
        /// </summary>
        private IDictionary<int, IRecord> m_DictRecords = new SafeIDictionary<int, IRecord>();
 
        public ICollection<IRecord> Records
        {
            get
            {
                // Reads come from the handle-keyed map, so callers see at most one record per
                // handle.
                return m_DictRecords.Values;
            }
            // The setter merges and never clears: a null value is ignored, and records already
            // stored under other handles stay. For example, with handles {1, 2} stored, setting
            // [2', 3] leaves {1, 2', 3}.
            set
            {
                if (value != null)
                {
                    foreach (var record in value)
                    {
                        if (!m_DictRecords.ContainsKey(record.RecordHandle))
                        {
                            m_DictRecords.Add(record.RecordHandle, record);
                        }
                        else
                        {
                            m_DictRecords[record.RecordHandle] = record;
                        }
                    }
                }
            }
        }
        private String m_CampaignName;
        private String m_CallingListName;
        private int m_ChainID;
        private IDictionary<string, IOutboundField> m_CustomFields;
        private IDictionary<string, IDictionary<string, IOutboundField>> m_AllCustomFields;

        object m_omLock = new object();

        /// <summary>
        /// Stores the reference to one field set, used for every record; CreateAndFillRecord
        /// prefers it over the per-list map.
        /// </summary>
        public void init(IDictionary<string, IOutboundField> customFields)
        {
            m_CustomFields = customFields;
        }
        /// <summary>
        /// Stores a map from calling-list name to field set; CreateAndFillRecord uses it only while
        /// the single set is null.
        /// </summary>
        public void init(IDictionary<string, IDictionary<string, IOutboundField>> AllCustomFields)
        {
            m_AllCustomFields = AllCustomFields;
        }

        /// <summary>
        /// Also overwritten by CreateAndFillCampaign with the campaign name of each record it
        /// builds.
        /// </summary>
        public string CampaignName
        {
            get { return m_CampaignName; }
            set { m_CampaignName = value; }
        }

        /// <summary>
        /// Also overwritten by CreateAndFillRecord with each record's calling-list name.
        /// </summary>
        public string CallingListName
        {
            get { return m_CallingListName; }
            set { m_CallingListName = value; }
        }

        /// <summary>
        /// Also overwritten by CreateAndFillRecord with each record's chain id.
        /// </summary>
        public int ChainID
        {
            get { return m_ChainID; }
            set { m_ChainID = value; }
        }

        /// <summary>
        /// Passes the request straight to the base handler; no record bookkeeping happens here.
        /// </summary>
        public override void Handle(IEnvelope<IRequest> obj)
        {
              base.Handle(obj);
        }

        /// <summary>
        /// Updates the record map from one attached-data collection, and the event name decides the
        /// action. Events that carry a record build it with CreateAndFillRecord and store it by
        /// handle. Cancel and do-not-call acknowledgements remove a record. With no event name, a
        /// record is stored only while the interaction is active.
        /// </summary>
        private void AttachedDataManagement(KeyValueCollection userData)
        {
            // A string cast of a null value gives null, which sends control to the state-based
            // branch below.
            var eventType = (string)userData[GSW_USER_EVENT];
            // The handle must be present as a boxed int; unboxing a null value throws before any
            // event is handled.
            var handle = (int)userData[GSW_RECORD_HANDLE];
            // The chain id is optional here and defaults to -1 when the key holds null.
            var chainId = -1;
            if (userData[GSW_CHAIN_ID] != null)
            {
                chainId = (int)userData[GSW_CHAIN_ID];
            }
            // When a chain attribute is present, cancel and do-not-call acknowledgements leave the
            // map untouched.
            string chainAttempt = null;
            if (userData[GSW_CHAIN_ATTR] != null)
            {
                chainAttempt = (string)userData[GSW_CHAIN_ATTR];
            }

            var callingListName = (string)userData[GSW_CALLING_LIST];
            var campaignName = (string)userData[GSW_CAMPAIGN_NAME];
            IRecord record;
            if (eventType != null)
            {
                switch (eventType)
                {
                    // Marks the record as solicited; the cast holds because CreateAndFillRecord
                    // always returns an OutboundRecord.
                    case "ChainedRecord":
                        {
                            record = CreateAndFillRecord(userData);
                            ((OutboundRecord)record).IsSolicited = true;
                            if (!m_DictRecords.ContainsKey(record.RecordHandle))
                            {
                                m_DictRecords.Add(record.RecordHandle, record);
                            }
                            else
                            {
                                m_DictRecords[record.RecordHandle] = record;
                            }
                        }
                        break;
                    // Sets IsScheduled even when the data has no callback type, whereas
                    // CreateAndFillRecord sets it only when that key is present.
                    case "ScheduledCall":
                        {
                            record = CreateAndFillRecord(userData);
                            ((OutboundRecord)record).IsScheduled = true;
                            if (!m_DictRecords.ContainsKey(record.RecordHandle))
                            {
                                m_DictRecords.Add(record.RecordHandle, record);
                            }
                            else
                            {
                                m_DictRecords[record.RecordHandle] = record;
                            }
                        }
                        break;
                    // End-of-chain marker; it changes nothing in the map.
                    case "ChainedRecordsDataEnd":
                        break;
                    // Removes by the handle read at the top rather than by a built record, so no
                    // other keys are needed for this event.
                    case "RecordCancelAcknowledge":
                        {
                            if (chainAttempt == null)
                            {
                                m_DictRecords.Remove(handle);
                            }
                        }
                        break;
                    case "DoNotCallAcknowledge":
                        {
                            if (chainAttempt == null)
                            {
                                m_DictRecords.Remove(handle);
                            }
                        }
                        break;
                    // Add, completion-stats and reschedule acknowledgements all rebuild the record
                    // from the data and replace any stored copy with the same handle.
                    case "AddRecordAcknowledge":
                        {
                            record = CreateAndFillRecord(userData);

                            if (!m_DictRecords.ContainsKey(record.RecordHandle))
                            {
                                m_DictRecords.Add(record.RecordHandle, record);
                            }
                            else
                            {
                                m_DictRecords[record.RecordHandle] = record;
                            }
                        }
                        break;
                    case "UpdateCallCompletionStatsAcknowledge":
                        {
                            record = CreateAndFillRecord(userData);

                            if (!m_DictRecords.ContainsKey(record.RecordHandle))
                            {
                                m_DictRecords.Add(record.RecordHandle, record);
                            }
                            else
                            {
                                m_DictRecords[record.RecordHandle] = record;
                            }
                        }
                        break;
                    // Both event spellings are handled the same way.
                    case "RescheduleRecordAcknowledge":
                    case "RecordRescheduleAcknowledge":
                        {
                            record = CreateAndFillRecord(userData);

                            if (!m_DictRecords.ContainsKey(record.RecordHandle))
                            {
                                m_DictRecords.Add(record.RecordHandle, record);
                            }
                            else
                            {
                                m_DictRecords[record.RecordHandle] = record;
                            }
                        }
                        break;
                    case "ScheduledRecordRescheduleAcknowledge":
                        {
                            record = CreateAndFillRecord(userData);

                            if (!m_DictRecords.ContainsKey(record.RecordHandle))
                            {
                                m_DictRecords.Add(record.RecordHandle, record);
                            }
                            else
                            {
                                m_DictRecords[record.RecordHandle] = record;
                            }
                        }
                        break;
                    // A processed acknowledgement leaves the stored record as it is.
                    case "RecordProcessedAcknowledge":
                        {
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With no event name, data is stored only while the interaction state is Active;
                // in any other state it is dropped.
                if (State == InteractionStateType.Active)
                {
                    record = CreateAndFillRecord(userData);
                    if (!m_DictRecords.ContainsKey(record.RecordHandle))
                    {
                        m_DictRecords.Add(record.RecordHandle, record);
                    }
                    else
                    {
                        m_DictRecords[record.RecordHandle] = record;

                    }
                }
          }
        }


        /// <summary>
        /// Builds an OutboundRecord from attached data. As side effects it updates
        /// m_CallingListName, m_ChainID and, through CreateAndFillCampaign, m_CampaignName. Keys
        /// read with a plain int cast must be present, and a null value for any of them throws.
        /// </summary>
        private IRecord CreateAndFillRecord(KeyValueCollection userData)
        {
            OutboundRecord outboundRecord = new OutboundRecord() ;


            outboundRecord.CallingListName = (string)userData[GSW_CALLING_LIST];
            m_CallingListName = outboundRecord.CallingListName;
            // The value is unboxed to int before the nullable parameter gets it, so a null call
            // result throws here instead of reaching ConvertCallResult's UNKNOWN case.
            outboundRecord.CallResult = ConvertCallResult((int)userData[GSW_CALL_RESULT]);
            outboundRecord.CampaignInfo = CreateAndFillCampaign(userData);
            outboundRecord.ContactMediaType = (string)userData[GSW_CONTACT_MEDIA_TYPE];
            if (m_CustomFields != null)
                SetCustomFieldsToRecord(outboundRecord, userData);
            else
            {
                // When no field set was given for one list, the set for this record's calling list
                // is taken from the per-list map for this record only, so records from another
                // calling list use their own set. The map indexer throws if the list name has no
                // entry.
                if (m_AllCustomFields != null)
                {
                    m_CustomFields = m_AllCustomFields[outboundRecord.CallingListName];
                    SetCustomFieldsToRecord(outboundRecord, userData);
                    m_CustomFields = null;
                }
            }
            // The start of the daily window is required; the end is optional.
            outboundRecord.DailyFrom = (int)userData[GSW_FROM];
            if (userData[GSW_TILL] != null)
                outboundRecord.DailyUntil = (int)userData[GSW_TILL];
            // GSW_UNTIL is assigned after GSW_TILL, so it wins when both are present: TILL 1800
            // with UNTIL 2000 gives 2000.
            if (userData[GSW_UNTIL] != null)
                outboundRecord.DailyUntil = (int)userData[GSW_UNTIL];
            // A present callback type marks the record scheduled even if the parse below fails.
            if (userData[GSW_CALLBACK_TYPE] != null)
            {
                outboundRecord.IsScheduled = true;
                try
                {
                    // The parse ignores case; a name that matches no CallBackType member throws
                    // ArgumentException, which is caught, so ScheduledMode keeps its default.
                    outboundRecord.ScheduledMode =
                        (CallBackType)
                        Enum.Parse(typeof(CallBackType), (string)userData[GSW_CALLBACK_TYPE], true);
                }
                catch (ArgumentException)
                {
                }
            }
            outboundRecord.PhoneNumber = (string)userData[GSW_PHONE];
            // Unlike the call result, the phone type is read as nullable, so a missing value
            // becomes NO_TYPE instead of throwing.
            outboundRecord.PhoneNumberType = ConvertPhoneType((int?)userData[GSW_PHONE_TYPE]);
            outboundRecord.RecordHandle = (int)userData[GSW_RECORD_HANDLE];
            outboundRecord.TimeZone = (string)userData[GSW_TZ_NAME];
            outboundRecord.TimeZoneOffset = (int)userData[GSW_TZ_OFFSET];
            // Here the chain id must be present as an int, while AttachedDataManagement accepts
            // null and uses -1 in that case.
            outboundRecord.ChainID = (int)userData[GSW_CHAIN_ID];
            m_ChainID = outboundRecord.ChainID;
            outboundRecord.Attempts = (int)userData[GSW_ATTEMPTS];
            outboundRecord.AgentID = (string)userData[GSW_AGENT_ID];
			outboundRecord.CallAttemptGUID = (string)userData[GSW_CALL_ATTEMPT_GUID];
			outboundRecord.TenantDBID = (int)userData[GSW_TENANT_DBID];

           return outboundRecord;
        }

        /// <summary>
        /// Copies into a new dictionary every key of the current field set that also appears in the
        /// data, with its raw value. Keys missing from the data are skipped. For example, fields
        /// {A, B} with data holding A and C give {A}. The caller must make sure m_CustomFields is
        /// not null.
        /// </summary>
        private void SetCustomFieldsToRecord(OutboundRecord aRecord, KeyValueCollection userData)
        {
            IDictionary<string, object> customData = new Dictionary<string, object>();
            foreach(String key in m_CustomFields.Keys)
            {
                if (userData.ContainsKey(key))
                {
                    customData.Add(key, userData[key]);
                }
            }
            aRecord.CustomFields = customData;
        }

        /// <summary>
        /// Builds the campaign part of a record. A null collection gives an empty Campaign. The
        /// application id must be an int, while logout time, mode, group DBID and switch DBID are
        /// set only when present.
        /// </summary>
        private ICampaign CreateAndFillCampaign(KeyValueCollection userData)
        {
            Campaign camp = new Campaign();
            if (userData != null)
            {
                camp.ApplicationID = (int)userData[GSW_APPLICATION_ID];
                camp.CampaignEvent = (string)userData[GSW_USER_EVENT];
                camp.Description = (string)userData[GSW_CAMPAIGN_DESCRIPTION];
                camp.DescriptionGroupName = (string)userData[GSW_CAMPAIGN_GROUP_DESCRIPTION];
                camp.GroupName = (string)userData[GSW_CAMPAIGN_GROUP_NAME];
                if (userData[GSW_LOGOUT_TIME] != null)
                    camp.LogoutTime = (int)userData[GSW_LOGOUT_TIME];
                if (userData[GSW_CAMPAIGN_MODE] != null)
                    camp.Mode = ConvertCampaignMode((string)userData[GSW_CAMPAIGN_MODE]);
                camp.Name = (string)userData[GSW_CAMPAIGN_NAME];
                // Each record built overwrites the campaign name shared by the interaction.
                m_CampaignName = camp.Name; 
                if (userData[GSW_CAMPAIGN_GROUP_DBID] != null)
                    camp.GroupDBID = (int)userData[GSW_CAMPAIGN_GROUP_DBID];
                if (userData[GSW_SWITCH_DBID] != null)
                    camp.SwitchDBID = (int)userData[GSW_SWITCH_DBID];
            }
            return camp;
        }


        /// <summary>
        /// Maps mode names with an exact, case-sensitive match. Any unmatched string keeps the
        /// PUSH_PREVIEW default, so "preview" in lower case gives PUSH_PREVIEW rather than PREVIEW.
        /// </summary>
        private CampaignMode ConvertCampaignMode(string campaignMode)
        {
            CampaignMode compaignMode = CampaignMode.PUSH_PREVIEW;
            switch (campaignMode)
            {
                case "PushPreview":
                    compaignMode = CampaignMode.PUSH_PREVIEW;
                    break;
                case "Preview":
                    compaignMode = CampaignMode.PREVIEW;
                    break;
                case "Predictive":
                    compaignMode = CampaignMode.PREDICTIVE;
                    break;
                case "Progressive":
                    compaignMode = CampaignMode.PROGRESSIVE;
                    break;
                case "Engaged Predictive":
                    compaignMode = CampaignMode.ENGAGED_PREDICTIVE;
                    break;
                

                case "Engaged Progressive":
                    compaignMode = CampaignMode.ENGAGED_PROGRESSIVE;
                    break;
           }
            return compaignMode;
        }


        /// <summary>
        /// Maps numeric call-result codes to CallResult. Null, 28 and every code without a case
        /// give UNKNOWN. For example, 7 gives NO_ANSWER and 5 gives UNKNOWN.
        /// </summary>
        private CallResult ConvertCallResult(int? aCallResult)
        {
            CallResult callResult = CallResult.UNKNOWN;
            if (aCallResult != null)
            {
                switch (aCallResult.Value)
                {
                    case 0:
                        return CallResult.OK;
                    case 3:
                        return CallResult.GENERAL_ERROR;
                    case 4:
                        return CallResult.SYSTEM_ERROR;
                    case 6:
                        return CallResult.BUSY;
                    case 7:
                        return CallResult.NO_ANSWER;
                    case 8:
                        return CallResult.SIT_DETECTED;
                    case 9:
                        return CallResult.ANSWERING_MACHINE;
                    case 10:
                        return CallResult.ALL_TRUNKS_BUSY;
                    case 11:
                        return CallResult.SIT_INVALID_NUM;
                    case 12:
                        return CallResult.SIT_VACANT;
                    case 13:
                        return CallResult.SIT_OPERINTERCEPT;
                    case 14:
                        return CallResult.SIT_UNKNOWN;
                    case 15:
                        return CallResult.SIT_NO_CIRCUIT;
                    case 16:
                        return CallResult.SIT_REORDER;
                    case 17:
                        return CallResult.FAXDETECTED;
                    case 21:
                        return CallResult.ABANDONED;
                    case 26:
                        return CallResult.DROPPED;
                    case 27:
                        return CallResult.DROPPED_NO_ANSWER;
                    case 28:
                        return CallResult.UNKNOWN;
                    case 32:
                        return CallResult.SILENCE;
                    case 33:
                        return CallResult.ANSWER;
                    case 34:
                        return CallResult.NUTONE;
                    case 35:
                        return CallResult.NO_DIAL_TONE;
                    case 36:
                        return CallResult.NO_PROGRESS;
                    case 37:
                        return CallResult.NO_RINGBACK;
                    case 38:
                        return CallResult.NO_ESTABLISHED;
                    case 39:
                        return CallResult.PAGER_DETECTED;
                    case 40:
                        return CallResult.WRONG_PARTY;
                    case 41:
                        return CallResult.DIAL_ERROR;
                    case 42:
                        return CallResult.CALL_DROP_ERROR;
                    case 43:
                        return CallResult.SWITCH_ERROR;
                    case 44:
                        return CallResult.NO_FREE_PORT_ERROR;
                    case 45:
                        return CallResult.TRANSFER_ERROR;
                    case 46:
                        return CallResult.STALE;
                    case 47:
                        return CallResult.AGENT_CALLBACK_ERROR;
                    case 48:
                        return CallResult.GROUP_CALLBACK_ERROR;
                    case 51:
                        return CallResult.DO_NOT_CALL;
                    case 52:
                        return CallResult.CANCEL_RECORD;
                    case 53:
                        return CallResult.WRONG_NUMBER;
                    default:
                        return CallResult.UNKNOWN;
                }
            }
            return callResult;
        }
        
        
        /// <summary>
        /// Maps phone-type codes 0 to 11 one to one. Null and any other code give NO_TYPE, so 4
        /// gives MOBILE and 12 gives NO_TYPE.
        /// </summary>
        private PhoneType ConvertPhoneType(int? aPhoneType)
        {
            PhoneType phoneType = PhoneType.NO_TYPE;
            if (aPhoneType != null)
            {
                switch (aPhoneType.Value)
                {
                    case 0:
                        return PhoneType.NO_TYPE;
                    case 1:
                        return PhoneType.HOME_PHONE;
                    case 2:
                        return PhoneType.DIRECT_BUSINESS_PHONE;
                    case 3:
                        return PhoneType.BUSINESS_WITH_EXTENSION;
                    case 4:
                        return PhoneType.MOBILE;
                    case 5:
                        return PhoneType.VACATION_PHONE;
                    case 6:
                        return PhoneType.PAGER;
                    case 7:
                        return PhoneType.MODEM;
                    case 8:
                        return PhoneType.VOICE_MAIL;
                    case 9:
                        return PhoneType.PIN_PAGER;
                    case 10:
                        return PhoneType.EMAIL_ADDRESS;
                    case 11:
                        return PhoneType.INSTANT_MESSAGING;
                    default:
                        return PhoneType.NO_TYPE;
                }
            }
            return phoneType;
        }
    }
}

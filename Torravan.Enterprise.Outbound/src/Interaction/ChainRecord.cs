/*
 * Holds one outbound chain: call records keyed by record handle, plus chain-level campaign name,
 * calling list name, chain id and user data taken from the most recently processed record.
 * Attached key-value data arrives through Handle (from a channel message), ProcessRecordData or
 * UpdateManagement. AttachedDataManagement reads GSW_USER_EVENT and then builds and stores a
 * record with CreateAndFillRecord, removes one, or does nothing. UpdateManagement instead
 * refreshes an existing record in place through UpdateRecord. Both builders pull system and custom
 * fields using the definition maps supplied by init, if any. The converter helpers turn raw
 * integers and strings into enums and ints, using -1 or a default enum member where data is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Services;
using m = Torravan.Enterprise.Model;
using m_IP = Torravan.Enterprise.Model.Interaction;
using m_Req = Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Channel;

namespace Torravan.Enterprise.Interaction
{
	/// <summary>
	/// Provides chain data and management methods of the real contact.
	/// </summary>
	public class ChainRecord : m_IP.IChainRecord, IShallowCopy<m_IP.IChainRecord>, IDeepCopy<m_IP.IChainRecord>, ISerializable
	{
	    #region Public Static Members

	    /// <summary>
	    /// Keys looked up in the attached user-data collections handled below; each constant's
	    /// value is identical to its name.
	    /// </summary>
	    public static readonly string GSW_CAMPAIGN_DESCRIPTION = "GSW_CAMPAIGN_DESCRIPTION";
	    public static readonly string GSW_CAMPAIGN_GROUP_DESCRIPTION = "GSW_CAMPAIGN_GROUP_DESCRIPTION";
	    public static readonly string GSW_CAMPAIGN_GROUP_NAME = "GSW_CAMPAIGN_GROUP_NAME";
	    public static readonly string GSW_CAMPAIGN_NAME = "GSW_CAMPAIGN_NAME";
	    public static readonly string GSW_CAMPAIGN_MODE = "GSW_CAMPAIGN_MODE";
	    public static readonly string GSW_APPLICATION_ID = "GSW_APPLICATION_ID";
	    public static readonly string GSW_CAMPAIGN_GROUP_DBID = "GSW_CAMPAIGN_GROUP_DBID";
	    public static readonly string GSW_SWITCH_DBID = "GSW_SWITCH_DBID";
	    public static readonly string GSW_USER_EVENT = "GSW_USER_EVENT";
	    public static readonly string GSW_LOGOUT_TIME = "GSW_LOGOUT_TIME";
	    public static readonly string GSW_CALLING_LIST = "GSW_CALLING_LIST";
	    public static readonly string GSW_CALLING_LIST_DBID = "GSW_CALLING_LIST_DBID";
	    public static readonly string GSW_ERROR_NUMBER = "GSW_ERROR_NUMBER";
	    public static readonly string GSW_ERROR = "GSW_ERROR";
	    public static readonly string GSW_MESSAGE = "GSW_MESSAGE";
	    public static readonly string GSW_AGENT_REQ_TYPE = "GSW_AGENT_REQ_TYPE";
	    public static readonly string GSW_CALLBACK_TYPE = "GSW_CALLBACK_TYPE";
	    public static readonly string GSW_RECORD_STATUS = "GSW_RECORD_STATUS";
	    public static readonly string GSW_RECORD_TYPE = "GSW_RECORD_TYPE";
	    public static readonly string GSW_CHAIN_ID = "GSW_CHAIN_ID";
	    public static readonly string GSW_CHAIN_ATTR = "GSW_CHAIN_ATTR";
	    public static readonly string GSW_CHAIN_N = "GSW_CHAIN_N";
	    public static readonly string GSW_RECORD_ID = "GSW_RECORD_ID";
	    public static readonly string GSW_PHONE = "GSW_PHONE";
	    public static readonly string GSW_PHONE_TYPE = "GSW_PHONE_TYPE";
	    public static readonly string GSW_FROM = "GSW_FROM";
	    public static readonly string GSW_TILL = "GSW_TILL";
	    public static readonly string GSW_UNTIL = "GSW_UNTIL";
	    public static readonly string GSW_TZ_OFFSET = "GSW_TZ_OFFSET";
	    public static readonly string GSW_RECORD_HANDLE = "GSW_RECORD_HANDLE";
	    public static readonly string GSW_ATTEMPT = "GSW_ATTEMPT";
	    public static readonly string GSW_ATTEMPTS = "GSW_ATTEMPTS";
	    public static readonly string GSW_AGENT_ID = "GSW_AGENT_ID";
	    public static readonly string GSW_CALL_RESULT = "GSW_CALL_RESULT";
	    public static readonly string GSW_TZ_NAME = "GSW_TZ_NAME";
	    public static readonly string GSW_CALL_ATTEMPT_GUID = "GSW_CALL_ATTEMPT_GUID";
	    public static readonly string GSW_CONTACT_MEDIA_TYPE = "GSW_CONTACT_MEDIA_TYPE";
	    public static readonly string GSW_TENANT_DBID = "GSW_TENANT_DBID";
        public static readonly string GSW_CALL_TIME = "GSW_CALL_TIME";
        public static readonly string GSW_CUSTOMER_ID = "GSW_CUSTOMER_ID";
        public static readonly string GSW_DATE_TIME = "GSW_DATE_TIME";
        public static readonly string GSW_TREATMENT = "GSW_TREATMENT";

        #endregion
        #region Members

        /// <summary>
        /// Chain-level identity of the contact; ToString prints a placeholder for each of these
        /// that is null.
        /// </summary>
        private string m_CampaignName;
		private string m_CallingListName;
		private int m_ChainID;
		private string m_InteractionID;

        /// <summary>
        /// The copy constructor copies channel and device by reference, not by deep copy.
        /// </summary>
        private m.Channel.IClientChannel m_ActiveChannel;
		private m.Device.IDevice m_Device;

        #endregion
        #region Private Variable Definitions

        /// <summary>
        /// The attribute excludes this field from serialization; every use checks for null first,
        /// so logging is skipped when it is null.
        /// </summary>
        [NonSerialized]
        protected Platform.Commons.Logging.ILogger m_Log = ELogger.esdkLog;

        /// <summary>
        /// Field definition maps supplied by init, keyed by field name; only the keys, plus
        /// CustomType for custom fields, are used to pick values out of attached data.
        /// </summary>
        private IDictionary<string, m_IP.IOutboundField> m_CustomFields;
        private IDictionary<string, m_IP.IOutboundField> m_SystemFields;
        /// <summary>
        /// Custom field definitions keyed by calling list name; consulted only when no fixed custom
        /// map was given.
        /// </summary>
        private IDictionary<string, IDictionary<string, m_IP.IOutboundField>> m_AllCustomFields;
        /// <summary>
        /// True when the first init overload received a non-null custom map; the second overload
        /// never changes it.
        /// </summary>
        private bool m_FixedCustomFields;

        private KeyValueCollection m_UserData;

        private ICollection<m_IP.IRecord> m_Records = new SafeICollection<m_IP.IRecord>();
        /// <summary>
        /// The chain's records keyed by RecordHandle; this dictionary backs the Records property,
        /// so one handle maps to at most one record.
        /// </summary>
        private IDictionary<int, m_IP.IRecord> m_DictRecords = new SafeIDictionary<int, m_IP.IRecord>();
        /// <summary>
        /// Temporary records keyed by phone number, filled only by StoreTempRecord.
        /// </summary>
        private IDictionary<string, m_IP.IRecord> m_DictTempRecordsByPhone = new SafeIDictionary<string, m_IP.IRecord>();
        /// <summary>
        /// Lock object taken by Handle around message processing.
        /// </summary>
        private object m_omLock = new object();

        #endregion
        #region Public constructor


        /// <summary>
        /// Default constructor
        /// </summary>
        public ChainRecord()
		{
		}

		/// <summary>
		/// Copy constructor. Copy constructor only copies the members about contact data, 
		/// and will not touch any members about connection status.
		/// </summary>
		public ChainRecord(m_IP.IChainRecord chainRecord)
		{
			// A null source leaves an empty instance. Field maps from init and temporary records
			// are not copied, so the copy has no field definitions until init is called on it.
			if (chainRecord != null)
			{
				ActiveChannel = chainRecord.ActiveChannel;
				CallingListName = chainRecord.CallingListName;
				CampaignName = chainRecord.CampaignName;
				ChainID = chainRecord.ChainID;
				Device = chainRecord.Device;
				InteractionID = chainRecord.InteractionID;

				if (chainRecord.Records != null)
				{
					ICollection<m_IP.IRecord> records = new SafeICollection<m_IP.IRecord>();
					foreach (m_IP.IRecord item in chainRecord.Records)
					{
						// Each source record must implement IDeepCopy<IRecord>, otherwise the cast
						// throws InvalidCastException; the copy ends up holding the objects
						// DeepCopy returns, not the source's record objects.
						m_IP.IRecord record = ((IDeepCopy<m_IP.IRecord>)item).DeepCopy();
						records.Add(record);
					}
					// Goes through the Records setter, which upserts by RecordHandle; two source
					// records with the same handle collapse into the later one.
					Records = records;
				}

                // A new KeyValueCollection is built from the source's user data rather than
                // sharing the source's collection object.
                UserData = new KeyValueCollection(chainRecord.UserData);
			}
		}
		#endregion

		#region ISerializable Members
		[SecurityPermissionAttribute(SecurityAction.LinkDemand,Flags=SecurityPermissionFlag.SerializationFormatter)]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Returns a string consists of all the contact information retrieved from the ChainData object. 
		/// This instance is maintained by Core Solution Framework, end-users should not create it on their own, 
		/// otherwise the behavior depends on the environment.
		/// </summary>
		/// <returns>A string represenation of the context</returns>
		public override string ToString()
		{
			// Prints each custom field definition as (name=definition). A null map prints <empty>,
			// but an empty, non-null map runs no iterations and prints nothing, giving
			// CustomFields=[].
			string allFields="";
			string s;
            if (CustomFields != null)
			{
                foreach (string key in CustomFields.Keys)
				{
                    s = "(" + key + "=" + CustomFields[key] + ")";
					allFields += s;
				}
			}
			else
			{
				allFields = "<empty>";
			}

            string allRecords = "";
            string sr;
            // A null or zero-count record collection prints <empty>; otherwise each record's
            // ToString is wrapped in parentheses and concatenated, e.g. (r1)(r2).
            if (Records != null && Records.Count > 0)
            {
                foreach (m_IP.IRecord rec in Records)
                {
                    sr = "(" + rec + ")";
                    allRecords += sr;
                }
            }
            else
            {
                allRecords = "<empty>";
            }

            string s_ChainData = "ChainRecord (";
            // The invariant culture keeps the ChainID digits independent of the thread's culture.
            s_ChainData = s_ChainData + "ChainID=" + ChainID.ToString(CultureInfo.InvariantCulture);
            s_ChainData = s_ChainData + ", CampaignName=" + ((CampaignName != null) ? CampaignName : "<emtpy>");
            s_ChainData = s_ChainData + ", CallingListName=" + ((CallingListName != null) ? CallingListName : "<unknown>");
			s_ChainData = s_ChainData + ", InteractionID=" + ((InteractionID!=null) ? InteractionID : "<unknown>");
			s_ChainData = s_ChainData + ", ActiveChannel=" + ((ActiveChannel != null) ? ActiveChannel.ToString() : "<unknown>");
            s_ChainData = s_ChainData + ", CustomFields=[" + allFields + "]";
            s_ChainData = s_ChainData + ", Records=[" + allRecords + "]";
            s_ChainData = s_ChainData + ", Device=" + ((Device != null) ? Device.ToString() : "<unknown>");
            s_ChainData = s_ChainData + ")";
            
            return s_ChainData;
		}
        /// <summary>
        /// Make a shallow copy of the field of this instance
        /// </summary>

        public m_IP.IChainRecord ShallowCopy()
		{
			// MemberwiseClone copies references, so the clone shares the record dictionaries,
			// field maps and user data with this instance; a record added through one shows up in
			// the other.
			return (MemberwiseClone() as m_IP.IChainRecord);
		}
        /// <summary>
        /// Make a deep copy of this instance.
        /// </summary>

        public m_IP.IChainRecord DeepCopy()
		{
			// Delegates to the copy constructor, so field maps set by init are not carried over to
			// the result.
			return new ChainRecord(this);
		}

        /// <summary>
        /// Must be called before records are built for system and custom fields to be extracted;
        /// when both maps are null, CreateAndFillRecord assigns neither SystemFields nor
        /// CustomFields.
        /// </summary>
        public void init(IDictionary<String, m_IP.IOutboundField> customFields, IDictionary<String, m_IP.IOutboundField> systemFields)
        {
            m_CustomFields = customFields;
            // A non-null custom map fixes custom fields for every record; passing null leaves
            // per-list lookup through the second overload possible.
            m_FixedCustomFields = customFields != null;
            m_SystemFields = systemFields;
        }

        /// <summary>
        /// Supplies custom field maps per calling list. With no fixed custom map, each record then
        /// takes the map for its own calling list name.
        /// </summary>
        public void init(IDictionary<String, IDictionary<string, m_IP.IOutboundField>> AllCustomFields)
        {
            m_AllCustomFields = AllCustomFields;
        }

        /// <summary>
        /// Null data is ignored; otherwise the data is processed exactly like data delivered
        /// through Handle.
        /// </summary>
        public void ProcessRecordData(Platform.Commons.Collections.KeyValueCollection attachedData)
        {
            if (attachedData != null)
            {
                AttachedDataManagement(attachedData);
            }
        }

        /// <summary>
        /// Extracts attached data from the request's current context message and processes it. A
        /// null obj, Header, CurrentContext or msg makes the call do nothing; the channel's
        /// protocol name decides which message id and key are read.
        /// </summary>
        public void Handle(m.Envelope.IEnvelope<m_Req.IRequest> obj, m.Channel.IClientChannel channel)
        {
            // Serializes concurrent Handle calls on this instance, because processing mutates the
            // record dictionary and the chain fields.
            lock (m_omLock)
            {
                Platform.Commons.Protocols.IMessage msg;
                Platform.Commons.Protocols.IMessage raw;
                Platform.Commons.Collections.KeyValueCollection userData;

                if (obj != null)
                {
                    if (obj.Header != null)
                    {
                        if (obj.Header.CurrentContext != null)
                        {
                            msg = obj.Header.CurrentContext.msg;
                            raw = obj.Header.CurrentContext.RawRequest;

                            if (msg != null)
                            {
                                // Protocol names are compared after upper-casing, so
                                // 'InteractionServer' and 'INTERACTIONSERVER' both match.
                                if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant()
                                    == "INTERACTIONSERVER")
                                {
                                    // For this protocol only message id 186 is processed and other
                                    // ids are ignored. The explicit cast throws
                                    // InvalidCastException if PsEventContent holds another type; a
                                    // null entry is skipped.
                                    switch (msg.Id)
                                    {
                                        case 186:
                                            userData = (Platform.Commons.Collections.KeyValueCollection)
                                                       msg["PsEventContent"];
                                            if (userData != null)
                                            {
                                                AttachedDataManagement(userData);
                                            }
                                            break;
                                    }
                                }
                                else if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant()
                                         == "TSERVER")
                                {
                                    // Same pattern for the other protocol: only message id 96 is
                                    // processed, and its UserData entry is read.
                                    switch (msg.Id)
                                    {
                                        case 96:
                                            userData = (Platform.Commons.Collections.KeyValueCollection)
                                                       msg["UserData"];
                                            if (userData != null)
                                            {
                                                AttachedDataManagement(userData);
                                            }
                                            break;
                                    }
                                }
                            }

                        }
                    }
                }
            }
		}

        /// <summary>
        /// Shared path for all attached data. It replaces the chain user data, then acts on
        /// GSW_USER_EVENT: record-producing events upsert into m_DictRecords by RecordHandle, and
        /// cancel and do-not-call acknowledgements remove a record.
        /// </summary>
        private void AttachedDataManagement(Platform.Commons.Collections.KeyValueCollection userData)
        {
            m_UserData = KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(userData);

            // A missing GSW_USER_EVENT gives null, which routes to the else branch below; a
            // non-string value throws InvalidCastException.
            string userEvent = (string)userData[GSW_USER_EVENT];

            int ipHandleRecord = -1;
            string chainAttribute = null;

            if (userData[GSW_CHAIN_ID] != null)
            {
                ipHandleRecord = (int)userData[GSW_CHAIN_ID];
            }

            // chainAttribute is used only by the cancel and do-not-call branches: when it is
            // present, the record stays in the dictionary.
            if (userData[GSW_CHAIN_ATTR] != null)
            {
                chainAttribute = (string)userData[GSW_CHAIN_ATTR];
            }
            string callingList = (string)userData[GSW_CALLING_LIST];
            string campaignName = (string)userData[GSW_CAMPAIGN_NAME];
            m_IP.IRecord drecord;
            if (userEvent != null)
            {
                // Event names are matched exactly and case-sensitively; an event not listed here
                // falls through the switch and changes no record.
                switch (userEvent)
                {
                    // Marks the new record solicited, then upserts it. Upsert example: a second
                    // record with handle 42 replaces the first, so the dictionary never holds two
                    // records for one handle.
                    case "ChainedRecord":
                        drecord = CreateAndFillRecord(userData);
                        ((OutboundRecord) drecord).IsSolicited = true;
                        if (!m_DictRecords.ContainsKey(drecord.RecordHandle))
                        {
                            m_DictRecords.Add(drecord.RecordHandle, drecord);
                        }
                        else
                        {
                            m_DictRecords[drecord.RecordHandle] = drecord;
                        }
                        break;

                    // Same upsert as above, but the record is marked scheduled instead of
                    // solicited.
                    case "ScheduledCall":
                        drecord = CreateAndFillRecord(userData);
                        ((OutboundRecord) drecord).IsScheduled = true;
                        if (!m_DictRecords.ContainsKey(drecord.RecordHandle))
                        {
                            m_DictRecords.Add(drecord.RecordHandle, drecord);
                        }
                        else
                        {
                            m_DictRecords[drecord.RecordHandle] = drecord;
                        }
                        break;

                    // The end-of-data marker changes no record; m_UserData was still replaced at
                    // the top.
                    case "ChainedRecordsDataEnd":
                        break;

                    case "RecordCancelAcknowledge":
                        // GSW_RECORD_HANDLE is unboxed directly, so a missing key throws
                        // NullReferenceException and a non-int value throws InvalidCastException.
                        int cancelledRecordHandle = (int) userData[GSW_RECORD_HANDLE];
                        if (chainAttribute == null)
                        {
                            m_DictRecords.Remove(cancelledRecordHandle);
                        }
                        break;
                    // Handled the same way as a cancel acknowledgement: the record is removed by
                    // handle only when GSW_CHAIN_ATTR is absent.
                    case "DoNotCallAcknowledge":
                        int doNotCallRecordHandle = (int) userData[GSW_RECORD_HANDLE];
                        if (chainAttribute == null)
                        {
                            m_DictRecords.Remove(doNotCallRecordHandle);
                        }
                        break;
                    // Acknowledgements in this group change no record; only m_UserData was
                    // replaced above.
                    case "AddRecordAcknowledge":
                        break;
                    case "UpdateCallCompletionStatsAcknowledge":
                        break;
                    case "RescheduleRecordAcknowledge":
                    case "RecordRescheduleAcknowledge":
                        break;
                    case "ScheduledRecordRescheduleAcknowledge":
                        break;
                    case "RecordProcessedAcknowledge":
                        break;

                    // Handled like ChainedRecord: the record is marked solicited and upserted by
                    // handle.
                    case "PreviewRecord":
                        drecord = CreateAndFillRecord(userData);
                        ((OutboundRecord) drecord).IsSolicited = true;
                        if (!m_DictRecords.ContainsKey(drecord.RecordHandle))
                        {
                            m_DictRecords.Add(drecord.RecordHandle, drecord);
                        }
                        else
                        {
                            m_DictRecords[drecord.RecordHandle] = drecord;
                        }

                        break;
                }
            }
            else
            {
                // With no event name, the record is built and upserted unconditionally.
                // IsSolicited is not set here, and IsScheduled is true only if GSW_CALLBACK_TYPE
                // was present.
                drecord = CreateAndFillRecord(userData);
                if (!m_DictRecords.ContainsKey(drecord.RecordHandle))
                {
                    m_DictRecords.Add(drecord.RecordHandle, drecord);
                }
                else
                {
                    m_DictRecords[drecord.RecordHandle] = drecord;
                }
            }
        }

        /// <summary>
        /// Updates one record from enterprise-format user data: creates it if its handle is
        /// unknown, otherwise refreshes the stored record in place.
        /// </summary>
        public void UpdateManagement(KeyValueCollection userData)
        {
            // Stored as given, whereas AttachedDataManagement stores the result of
            // ConvertToEnterpriseKeyValueCollection.
            m_UserData = userData;

            // Without GSW_RECORD_HANDLE, nothing but m_UserData changes.
            if (userData[GSW_RECORD_HANDLE] != null)
            {
                int recordHandler = (int) userData[GSW_RECORD_HANDLE];
                m_IP.IRecord drecord;
                if (!m_DictRecords.ContainsKey(recordHandler))
                {
                    // The new record's RecordHandle is read from the same GSW_RECORD_HANDLE entry,
                    // so the key it is added under equals recordHandler.
                    drecord = CreateAndFillRecord(KeyValueCollectionHelper.ConvertToPSDKKeyValueCollection(userData));
                    m_DictRecords.Add(drecord.RecordHandle, drecord);
                }
                else
                {
                    // The stored OutboundRecord is changed in place, so references held elsewhere
                    // see the new values; UpdateRecord returns that same instance, so its result
                    // is not needed.
                    drecord = m_DictRecords[recordHandler];
                    UpdateRecord((OutboundRecord) drecord,
                                 KeyValueCollectionHelper.ConvertToPSDKKeyValueCollection(userData));
                }
            }
        }
		#endregion

		#region Private Methods
		private m_IP.IRecord CreateAndFillRecord(Platform.Commons.Collections.KeyValueCollection userData)
        {
            OutboundRecord aRecord = new OutboundRecord();

            // Any exception after a field has been set is logged at Debug level and rethrown, so
            // a partly filled record is not returned. A missing GSW_CALL_RESULT leaves the call
            // result unset.
            try
            {
                // Keeps the whole attached data on the record alongside the typed fields extracted
                // below.
                aRecord.UserData = KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(userData);

                aRecord.CallingListName = (string)userData[GSW_CALLING_LIST];
                // The chain's calling list name follows the latest record built and becomes null
                // when the key is absent.
                m_CallingListName = aRecord.CallingListName;

                // Only a present result is converted; codes without a mapping become
                // CallResult.UNKNOWN.
                if (userData[GSW_CALL_RESULT] != null)
                {
                    aRecord.CallResult = ConvertCallResult((int)userData[GSW_CALL_RESULT]);
                }

                // Built before the field maps are applied; CreateAndFillCampaign logs and swallows
                // its own failures, so they do not reach the catch below.
                aRecord.CampaignInfo = CreateAndFillCampaign(userData);
                aRecord.ContactMediaType = (string)userData[GSW_CONTACT_MEDIA_TYPE];

                if (m_SystemFields != null)
                {
                    SetSystemFieldsToRecord(aRecord, userData);
                }
                // Fixed mode applies when init got a non-null custom map, or when no per-list maps
                // exist. Example: init(null, sys) then init(all) leaves fixed false. After the
                // first lookup m_CustomFields is non-null, but the condition still fails because
                // fixed is false, so every record goes to the per-list branch.
                if (m_CustomFields != null && (m_FixedCustomFields || m_AllCustomFields == null))
                {
                    SetCustomFieldsToRecord(aRecord, userData);
                } 
                else if (m_AllCustomFields != null)
                {
                    // With no fixed custom-field map, the map for this record's calling list is
                    // looked up for each record and kept in m_CustomFields. A list name that is
                    // not a key throws KeyNotFoundException.
                    m_CustomFields = m_AllCustomFields[aRecord.CallingListName];     
                    SetCustomFieldsToRecord(aRecord, userData);             
                }

                // -1 marks a missing daily window bound.
                aRecord.DailyFrom = userData[GSW_FROM] != null ? (int)userData[GSW_FROM] : -1;
                // GSW_TILL wins when both keys are present; ConvertUntil accepts a numeric string
                // or a boxed int.
                if (userData[GSW_TILL] != null)
                {
                    aRecord.DailyUntil = ConvertUntil(userData[GSW_TILL]);
                }
                else if (userData[GSW_UNTIL] != null)
                {
                    aRecord.DailyUntil = ConvertUntil(userData[GSW_UNTIL]);
                }
                else
                {
                    aRecord.DailyUntil = -1;
                }

                // A callback type alone marks the record scheduled, even when parsing it fails.
                // Enum.Parse is called with ignoreCase true, so names that differ only in case
                // give the same member.
                if (userData[GSW_CALLBACK_TYPE] != null)
                {
                    aRecord.IsScheduled = true;
                    try
                    {
                        aRecord.ScheduledMode = (CallBackType)Enum.Parse(typeof(CallBackType), (string)userData[GSW_CALLBACK_TYPE], true);
                    }
                    catch (ArgumentException exc)
                    {
                        // A name that is not a CallBackType member is logged at Error and leaves
                        // ScheduledMode unset by this method; record creation goes on.
                        if (m_Log != null)
                            m_Log.Error(String.Format(CultureInfo.InvariantCulture,
                                                                     "[GSW_CALLBACK_TYPE] Parse exception {0}",
                                                                     exc));
                    }
                }

                // The phone number may be null; PhoneNumberType falls back to NO_TYPE for missing,
                // unparsable or unmapped codes.
                aRecord.PhoneNumber = (string)userData[GSW_PHONE];
                aRecord.PhoneNumberType = ConvertPhoneType(userData[GSW_PHONE_TYPE]);
                // Records without GSW_RECORD_HANDLE get -1, so they all share key -1 in
                // m_DictRecords and each one replaces the previous.
                aRecord.RecordHandle = userData[GSW_RECORD_HANDLE] != null ? (int)userData[GSW_RECORD_HANDLE] : -1;
                // TimeZone is set only when present, so a new record keeps the property's initial
                // value otherwise.
                if (userData[GSW_TZ_NAME] != null)
                {
                    aRecord.TimeZone = (string)userData[GSW_TZ_NAME];
                }
                // TimeZoneOffset, like the chain, record id and attempts below, defaults to -1
                // when absent.
                aRecord.TimeZoneOffset = userData[GSW_TZ_OFFSET] != null ? (int)userData[GSW_TZ_OFFSET] : -1;

                aRecord.ChainID = userData[GSW_CHAIN_ID] != null ? (int)userData[GSW_CHAIN_ID] : -1;
                aRecord.RecordID = userData[GSW_RECORD_ID] != null ? (int)userData[GSW_RECORD_ID] : -1;
                // Like the list and campaign names, the chain id is taken from each record built.
                m_ChainID = aRecord.ChainID;
                aRecord.Attempts = userData[GSW_ATTEMPTS] != null ? (int)userData[GSW_ATTEMPTS] : -1;
                if (userData[GSW_AGENT_ID] != null)
                {
                    aRecord.AgentID = (string)userData[GSW_AGENT_ID];
                }
                if (userData[GSW_CALL_ATTEMPT_GUID] != null)
                {
                    aRecord.CallAttemptGUID = (string)userData[GSW_CALL_ATTEMPT_GUID];
                }
                if (userData[GSW_TENANT_DBID] != null)
                {
                    aRecord.TenantDBID = userData[GSW_TENANT_DBID] != null ? (int) userData[GSW_TENANT_DBID] : -1;
                }
            }
            catch (Exception ex)
            {
                if (m_Log != null)
                    m_Log.Debug(String.Format("ChainRecord: FillRecord Exception Message {0}", ex.Message));
                throw;
            }
            return aRecord;
        }

        /// <summary>
        /// Refreshes an existing record for UpdateManagement. It keeps CallingListName and
        /// ContactMediaType when their keys are absent. With no try/catch, a failed cast propagates
        /// unlogged and leaves the record partly updated.
        /// </summary>
        private m_IP.IRecord UpdateRecord(OutboundRecord aRecord, Platform.Commons.Collections.KeyValueCollection userData)
        {
            aRecord.UserData = KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(userData);

            if (userData[GSW_CALLING_LIST] != null)
            {
                aRecord.CallingListName = (string)userData[GSW_CALLING_LIST];
                m_CallingListName = aRecord.CallingListName;
            }
            if (userData[GSW_CALL_RESULT] != null)
            {
                aRecord.CallResult = ConvertCallResult((int)userData[GSW_CALL_RESULT]);
            }

            // A fresh Campaign replaces the old one, so campaign values absent from this update
            // are dropped and m_CampaignName is overwritten.
            aRecord.CampaignInfo = CreateAndFillCampaign(userData);

            if (userData[GSW_CONTACT_MEDIA_TYPE] != null)
            {
                aRecord.ContactMediaType = (string) userData[GSW_CONTACT_MEDIA_TYPE];
            }

            if (m_SystemFields != null)
            {
                SetSystemFieldsToRecord(aRecord, userData);
            }
            // Same custom-field mode choice as in CreateAndFillRecord.
            if (m_CustomFields != null && (m_FixedCustomFields || m_AllCustomFields == null))
            {
                SetCustomFieldsToRecord(aRecord, userData);
            } 
            else if (m_AllCustomFields != null)
            {
                // The list name may be kept from an earlier build or update when GSW_CALLING_LIST
                // is absent from this data.
                m_CustomFields = m_AllCustomFields[aRecord.CallingListName];
                SetCustomFieldsToRecord(aRecord, userData);
            }

            // DailyFrom and DailyUntil reset to -1 when absent instead of keeping earlier values.
            aRecord.DailyFrom = userData[GSW_FROM] != null ? (int)userData[GSW_FROM] : -1;

            if (userData[GSW_TILL] != null)
            {
                aRecord.DailyUntil = ConvertUntil(userData[GSW_TILL]);
            }
            else if (userData[GSW_UNTIL] != null)
            {
                aRecord.DailyUntil = ConvertUntil(userData[GSW_UNTIL]);
            }
            else
            {
                aRecord.DailyUntil = -1;
            }

            // As in CreateAndFillRecord: a callback type sets IsScheduled, and a parse failure is
            // logged at Error without stopping the update. Without the key, IsScheduled keeps its
            // earlier value.
            if (userData[GSW_CALLBACK_TYPE] != null)
            {
                aRecord.IsScheduled = true;
                try
                {
                    aRecord.ScheduledMode = (CallBackType)Enum.Parse(typeof(CallBackType), (string)userData[GSW_CALLBACK_TYPE], true);
                }
                catch (ArgumentException exc)
                {
                    if (m_Log != null)
                        m_Log.Error(String.Format(CultureInfo.InvariantCulture, "[GSW_CALLBACK_TYPE] Parse exception {0}", exc));
                }
            }

            aRecord.PhoneNumber = (string)userData[GSW_PHONE];
            aRecord.PhoneNumberType = ConvertPhoneType(userData[GSW_PHONE_TYPE]);
            aRecord.RecordHandle = userData[GSW_RECORD_HANDLE] != null ? (int)userData[GSW_RECORD_HANDLE] : -1;
            // Assigned unconditionally, unlike in CreateAndFillRecord, so a missing GSW_TZ_NAME
            // clears the time zone.
            aRecord.TimeZone = (string)userData[GSW_TZ_NAME];
            aRecord.TimeZoneOffset = userData[GSW_TZ_OFFSET] != null ? (int)userData[GSW_TZ_OFFSET] : -1;

            aRecord.ChainID = userData[GSW_CHAIN_ID] != null ? (int)userData[GSW_CHAIN_ID] : -1;
            aRecord.RecordID = userData[GSW_RECORD_ID] != null ? (int)userData[GSW_RECORD_ID] : -1;
            m_ChainID = aRecord.ChainID;
            aRecord.Attempts = userData[GSW_ATTEMPTS] != null ? (int)userData[GSW_ATTEMPTS] : -1;
            // Also unconditional: missing agent id or attempt GUID keys set these properties to
            // null.
            aRecord.AgentID = (string)userData[GSW_AGENT_ID];
            aRecord.CallAttemptGUID = (string)userData[GSW_CALL_ATTEMPT_GUID];

            // TenantDBID is changed only when the key is present; otherwise the earlier value
            // stays.
            if (userData[GSW_TENANT_DBID] != null)
            {
                aRecord.TenantDBID = userData[GSW_TENANT_DBID] != null ? (int)userData[GSW_TENANT_DBID] : -1;
            }
            return aRecord;
        }

        /// <summary>
        /// Builds a new dictionary of this record's custom values from the current definitions in
        /// m_CustomFields, which must be non-null when this is called.
        /// </summary>
        private void SetCustomFieldsToRecord(OutboundRecord aRecord, Platform.Commons.Collections.KeyValueCollection userData)
        {
            IDictionary<string, object> record = new Dictionary<string, object>();         

            foreach (string propertyName in m_CustomFields.Keys)
            {
                // A field is included only when its key exists in userData with a non-null value;
                // definitions with no matching data are skipped.
                if (userData.ContainsKey(propertyName))
                {
                    if (userData[propertyName] != null)
                    {
                        // Fields declared as float, double or long are stored as strings by
                        // Convert.ToString, which uses the current culture: a double 12.5 becomes
                        // "12.5" or "12,5" depending on it. Every other type keeps the raw value.
                        if (m_CustomFields != null && m_CustomFields.ContainsKey(propertyName) &&
                            (m_CustomFields[propertyName].CustomType == typeof(float)      ||
                             m_CustomFields[propertyName].CustomType == typeof(Single)     ||
                             m_CustomFields[propertyName].CustomType == typeof(double)     ||
                             m_CustomFields[propertyName].CustomType == typeof(long)))
                        {
                            record.Add(propertyName, Convert.ToString(userData[propertyName]));
                        }
                        else
                        {
                            record.Add(propertyName, userData[propertyName]);
                        }
                    }
                }
            }
            // Replaces the record's whole custom-field dictionary, so on update any custom field
            // absent from the new data disappears from the record.
            aRecord.CustomFields = record;
        }        

        /// <summary>
        /// Unlike custom fields, a system field is copied whenever its key exists, even with a null
        /// value, and its type is not converted.
        /// </summary>
        private void SetSystemFieldsToRecord(OutboundRecord aRecord, Platform.Commons.Collections.KeyValueCollection userData)
        {
            IDictionary<string, object> record = new Dictionary<string, object>();

            foreach (string name in m_SystemFields.Keys)
            {
                if (userData.ContainsKey(name))
                {
                    record.Add(name, userData[name]);
                }
            }
            aRecord.SystemFields = record ;
        }        

        /// <summary>
        /// Builds a new Campaign, setting each value only when its key is present, except Name,
        /// which is always assigned (null if absent) and copied into m_CampaignName. Any exception,
        /// such as an int key holding a string, is logged at Debug and swallowed, and the campaign
        /// is returned with the values set before the failure. Null userData yields an empty
        /// Campaign.
        /// </summary>
        private m_IP.ICampaign CreateAndFillCampaign(Platform.Commons.Collections.KeyValueCollection userData)
        {

            Campaign aCampaign = new Campaign();
                      
            try
            {
                if (userData != null)
                {
                    if (userData[GSW_APPLICATION_ID] != null)
                    {
                        aCampaign.ApplicationID = (int) userData[GSW_APPLICATION_ID];
                    }
                    if (userData[GSW_USER_EVENT] != null)
                    {
                        aCampaign.CampaignEvent = (string) userData[GSW_USER_EVENT];
                    }
                    if (userData[GSW_CAMPAIGN_DESCRIPTION] != null)
                    {
                        aCampaign.Description = (string) userData[GSW_CAMPAIGN_DESCRIPTION];
                    }
                    if (userData[GSW_CAMPAIGN_GROUP_DESCRIPTION] != null)
                    {
                        aCampaign.DescriptionGroupName = (string) userData[GSW_CAMPAIGN_GROUP_DESCRIPTION];
                    }
                    if (userData[GSW_CAMPAIGN_GROUP_NAME] != null)
                    {
                        aCampaign.GroupName = (string) userData[GSW_CAMPAIGN_GROUP_NAME];
                    }
                    if (userData[GSW_LOGOUT_TIME] != null)
                    {
                        aCampaign.LogoutTime = (int) userData[GSW_LOGOUT_TIME];
                    }
                    if (userData[GSW_CAMPAIGN_MODE] != null)
                    {
                        aCampaign.Mode =
                            ConvertCampaignMode((string) userData[GSW_CAMPAIGN_MODE]);
                    }
                    aCampaign.Name = (string) userData[GSW_CAMPAIGN_NAME];
                    m_CampaignName = aCampaign.Name;

                    if (userData[GSW_CAMPAIGN_GROUP_DBID] != null)
                    {
                        aCampaign.GroupDBID = (int) userData[GSW_CAMPAIGN_GROUP_DBID];
                    }
                    if (userData[GSW_SWITCH_DBID] != null)
                    {
                        aCampaign.SwitchDBID = (int) userData[GSW_SWITCH_DBID];
                    }
                }
            }
            catch (Exception ex)
            {
                if (m_Log != null)
                    m_Log.Debug(String.Format("ChainRecord: FillCampaign Exception Message {0}", ex.Message));
            }
            return aCampaign;
        }

        /// <summary>
        /// Maps exact, case-sensitive mode names to CampaignMode. Null or any other text, e.g.
        /// 'preview', yields PUSH_PREVIEW, the same as 'PushPreview'.
        /// </summary>
        private m_IP.CampaignMode ConvertCampaignMode(string campaignMode)
		{
            m_IP.CampaignMode retCampaignMode = m_IP.CampaignMode.PUSH_PREVIEW;

			switch (campaignMode)
			{
				case "PushPreview":
                    retCampaignMode = m_IP.CampaignMode.PUSH_PREVIEW;	
					break;
				case "Preview":
                    retCampaignMode = m_IP.CampaignMode.PREVIEW;
					break;
				case "Predictive":
                    retCampaignMode = m_IP.CampaignMode.PREDICTIVE;
					break;
				case "Progressive":
                    retCampaignMode = m_IP.CampaignMode.PROGRESSIVE;
					break;
                case "Engaged Predictive":
                    retCampaignMode = m_IP.CampaignMode.ENGAGED_PREDICTIVE;
                    break;
                case "Engaged Progressive":
                    retCampaignMode = m_IP.CampaignMode.ENGAGED_PROGRESSIVE;
					break;
                case "Power GVP":
                    retCampaignMode = m_IP.CampaignMode.POWER_GVP;
                    break;
                case "Progressive GVP":
                    retCampaignMode = m_IP.CampaignMode.PROGRESSIVE_GVP;
                    break;
			}

			return retCampaignMode;
		}

		/// <summary>
		/// Maps numeric call-result codes to CallResult; null returns null. Codes without a case,
		/// such as 1, 2 or 5, return UNKNOWN, the same as 28. Example: 7 gives NO_ANSWER and 53
		/// gives WRONG_NUMBER.
		/// </summary>
		private CallResult? ConvertCallResult(int? aCallResult)
		{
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
            return null;
		}

		/// <summary>
		/// Accepts a numeric string or a boxed int: "4" and 4 both give MOBILE, while "abc" and 12
		/// give NO_TYPE. Any other boxed type, such as a long, throws InvalidCastException when
		/// unboxed.
		/// </summary>
		private PhoneType ConvertPhoneType(object aPhoneType)
		{
			var phoneType = PhoneType.NO_TYPE;
            if (aPhoneType != null)
            {
                int intPhoneType = 0;
                if (aPhoneType is string)
                {
                    try
                    {
                        // Every parse failure, including overflow such as "99999999999", returns
                        // NO_TYPE through the catch.
                        intPhoneType = Int32.Parse((string)aPhoneType);
                    }
                    catch (Exception)
                    {
                        return phoneType;
                    }
                }
                else
                {
                    intPhoneType = (int)aPhoneType;
                }

                switch (intPhoneType)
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

        /// <summary>
        /// Converts a daily-window bound to int: "1800" gives 1800 and a boxed 1800 gives the same.
        /// Null and unparsable or overflowing strings give -1; a boxed value of another type throws
        /// InvalidCastException.
        /// </summary>
        private int ConvertUntil(object aUntil)
        {
            var until = -1;

            if (aUntil != null)
            {
                if (aUntil is string)
                {
                    try
                    {
                        until = Int32.Parse((string) aUntil);
                    }
                    catch (Exception)
                    {
                        return until;
                    }
                }
                else
                {
                    until = (int) aUntil;
                }
            }
            return until;
        }

        /// <summary>
        /// Keeps one temporary record per phone number, and storing a record with the same number
        /// replaces the earlier one. These records stay apart from m_DictRecords and do not appear
        /// in Records.
        /// </summary>
        public void StoreTempRecord(m_IP.IRecord dataRecord)
        {
            if (!m_DictTempRecordsByPhone.ContainsKey(dataRecord.PhoneNumber))
            {
                m_DictTempRecordsByPhone.Add(dataRecord.PhoneNumber, dataRecord);
            }
            else
            {
                m_DictTempRecordsByPhone[dataRecord.PhoneNumber]=dataRecord;
            }
        }
		#endregion

		#region Public Members
        /// <summary>
        /// Gets records list
        /// Sets records list
        /// </summary>
        public ICollection<m_IP.IRecord> Records
        {
            // Returns the values of the handle-keyed dictionary, so Records never lists two
            // records with the same handle.
            get
            {
                return m_DictRecords.Values; 
            }
            // Merges rather than replaces: incoming records are upserted by RecordHandle, records
            // with other handles stay, and null is ignored. Example: holding handles 1 and 2,
            // setting [2', 3] leaves 1, 2' and 3.
            set
            {
                if (value != null)
                {
                    foreach (m_IP.IRecord dataRecord in value)
                    {
                        if (!m_DictRecords.ContainsKey(dataRecord.RecordHandle))
                        {
                            m_DictRecords.Add(dataRecord.RecordHandle, dataRecord);
                        }
                        else
                        {
                            m_DictRecords[dataRecord.RecordHandle] = dataRecord;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets campaign Name
        /// Sets campaign Name
        /// </summary>

		public string CampaignName
		{
			// Also overwritten by CreateAndFillCampaign every time a record is built or updated.
			get{return m_CampaignName;}
			set{m_CampaignName=value;}
		}

        /// <summary>
        /// Gets callinglist Name
        /// Sets callinglist Name
        /// </summary>
        public string CallingListName
        {
            // Overwritten by each CreateAndFillRecord call (null if the list key is absent) and by
            // UpdateRecord only when the key is present.
            get { return m_CallingListName; }
            set { m_CallingListName = value; }
        }

        /// <summary>
        /// Gets chainID
        /// Sets chainID
        /// </summary>
        public int ChainID
        {
            // Overwritten with the ChainID of each record built or updated, -1 when GSW_CHAIN_ID
            // is absent.
            get{ return m_ChainID; }
            set { m_ChainID = value; }
        }
        /// <summary>
        /// Gets the multimedia interaction id
        /// Sets the multimedia interaction id
        /// </summary>
        
        public string InteractionID
        {
            get { return m_InteractionID; }
            set { m_InteractionID = value; }
        }

        /// <summary>
        /// Gets the ClientChannel information.
        /// Sets the ClientChannel information.
        /// </summary>
        public m.Channel.IClientChannel ActiveChannel
        {
            get { return m_ActiveChannel; }
            set { m_ActiveChannel = value; }
        }

		/// <summary>
		/// Gets the device information.
		/// Sets the device information.
		/// </summary>
		public m.Device.IDevice Device
		{
			get{return m_Device;}
			set{m_Device=value;}
		}
        /// <summary>
        /// Gets the user data
        /// Sets the user data.
        /// </summary>
        public KeyValueCollection UserData
        {
            // Replaced on every AttachedDataManagement and UpdateManagement call, so it holds the
            // last data received.
            get { return m_UserData; }
            set { m_UserData = value; }
        }

        /// <summary>
        /// Gets the custom fields.
        /// </summary>
        public IDictionary<string, m_IP.IOutboundField> CustomFields
        {
            // In per-list mode this holds the definition map for the calling list of the last
            // record built or updated; there is no setter, and it changes only through init and
            // the per-list lookup.
            get { return m_CustomFields; }
        }
		#endregion
	}
}

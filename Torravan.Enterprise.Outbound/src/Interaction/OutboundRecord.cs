/*
 * Holds one outbound dialing record: identifiers, campaign and calling-list data, call result,
 * phone and time-zone details, attempt counters, three string-keyed dictionaries (custom fields,
 * system fields, record properties) and a KeyValueCollection of user data. Nearly every property
 * is a plain get/set over a private field with no checks. The copy constructor, used by DeepCopy,
 * reads values through IRecord and rebuilds each dictionary, whereas ShallowCopy leaves the clone
 * sharing every dictionary and collection with the original. GetRecordProperty and
 * SetRecordProperty reach record properties one key at a time, creating the dictionary on first
 * write, and ToString flattens everything into one line.
 */
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Torravan.Enterprise.Commons;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Interaction
{
    /// <summary>
    /// 
    /// </summary>
    public class OutboundRecord
        : Torravan.Enterprise.Model.Interaction.IRecord,
          IShallowCopy<Torravan.Enterprise.Model.Interaction.IRecord>,
          IDeepCopy<Torravan.Enterprise.Model.Interaction.IRecord>,
          ISerializable
    {
        /// <summary>
        /// 
        /// </summary>
        public OutboundRecord()
        { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="record"></param>
        public OutboundRecord(Torravan.Enterprise.Model.Interaction.IRecord record)
        {
            // With a null source nothing is copied and every property keeps its default, including
            // null dictionaries and null UserData.
            if (record != null)
            {
                AgentID = record.AgentID;
                Attempts = record.Attempts;
                CallAttemptGUID = record.CallAttemptGUID;
                CallingListName = record.CallingListName;
                CallResult = record.CallResult;
                CampaignInfo = record.CampaignInfo;
                ChainID = record.ChainID;
				RecordID = record.RecordID;
                ContactMediaType = record.ContactMediaType;
                // The new Dictionary copies the entries, so adding or removing keys on either
                // record leaves the other alone, but mutable values stored in it stay shared
                // between both records. A null source dictionary stays null here rather than
                // becoming an empty one.
                if (record.CustomFields != null)
                {
                    IDictionary < String, Object > tempDictionary = new Dictionary<string, object>(record.CustomFields);
                    CustomFields = tempDictionary;
                }
                DailyFrom = record.DailyFrom;
                DailyUntil = record.DailyUntil;
                IsScheduled = record.IsScheduled;
                PhoneNumber = record.PhoneNumber;
                PhoneNumberType = record.PhoneNumberType;
                RecordHandle = record.RecordHandle;
                // Record properties are copied only when the source IRecord is an
                // OutboundRecord, because RecordProperties exists only on this class.
                if (record is OutboundRecord && ((OutboundRecord)record).RecordProperties != null)
                {
                    IDictionary<String, Object> tempDictionary = new Dictionary<string, object>(((OutboundRecord)record).RecordProperties);
                    RecordProperties = tempDictionary;
                }
                // Same top-level copy as CustomFields: a new key set whose values are still shared
                // with the source.
                if (record.SystemFields != null)
                {
                    IDictionary < String, Object > tempDictionary = new Dictionary<string, object>(record.SystemFields);
                    SystemFields = tempDictionary;
                }
                TenantDBID = record.TenantDBID;
                TimeZone = record.TimeZone;
                TimeZoneOffset = record.TimeZoneOffset;
                // A new KeyValueCollection is built from the source's UserData, so the copy does
                // not hold the source's collection object itself.
                UserData = new KeyValueCollection(record.UserData);
                // IsSolicited and ScheduledMode have internal setters, which this constructor can
                // call as a member of the class; code outside the assembly can read them but not
                // assign them.
                IsSolicited = record.IsSolicited;
                ScheduledMode = record.ScheduledMode;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each dictionary becomes concatenated (key=value) pairs in its enumeration order,
            // e.g. {"Region":"North","Tier":2} gives "(Region=North)(Tier=2)", and a null value
            // prints as "(Region=)". A null dictionary becomes "<empty>" while an empty one
            // becomes an empty string, so the output shows [<empty>] for null and [] for empty.
            string customFieldsString = "";
            string keyString;
            String valueString;
            if (m_CustomFields != null) 
            {
                foreach (string key in m_CustomFields.Keys)
                {
                    keyString = key;
                    valueString = "("+keyString+"="+m_CustomFields[keyString]+")";
                    customFieldsString+= valueString;              
                }
            }
            else
            {
                customFieldsString="<empty>";
            }

            string systemFieldsString = "";
            if (m_SystemFields != null)
            {
                foreach (string key in m_SystemFields.Keys)
                {
                    keyString = key;
                    valueString = "(" + keyString + "=" + m_SystemFields[keyString] + ")";
                    systemFieldsString += valueString;
                }
            }
            else
            {
                systemFieldsString = "<empty>";
            }

            string recordPropertiesString = "";
            if (m_RecordProperties != null)
            {
                foreach (string key in m_RecordProperties.Keys)
                {
                    keyString = key;
                    valueString = "(" + keyString + "=" + m_RecordProperties[keyString] + ")";
                    recordPropertiesString += valueString;
                }
            }
            else
            {
                recordPropertiesString = "<empty>";
            }

            // Scalar fields follow in a fixed order; ints print directly, so an unset RecordID
            // shows -1 and an unset handle or chain id shows 0. Null references print "<empty>",
            // and a CallResult with no value prints "<empty>" too.
            string retValue = "OutboundRecord (";
            retValue = retValue + "RecordHandle=" + m_RecordHandle;
            retValue = retValue + ", ChainID=" + m_ChainID;
            retValue = retValue + ", RecordID=" + m_RecordID;
            retValue = retValue + ", TenantDBID=" + m_TenantDBID;
            retValue = retValue + ", CampaignInfo=" + ((m_CampaignInfo != null) ? m_CampaignInfo.ToString() : "<empty>");
            retValue = retValue + ", CallingList Name=" + ((m_CallingListName != null) ? m_CallingListName.ToString() : "<empty>");
            retValue = retValue + ", Call Result=" + (((m_CallResult != null) && m_CallResult.HasValue) ? m_CallResult.ToString() : "<empty>");
            retValue = retValue + ", Contact MediaType=" + ((m_ContactMediaType != null) ? m_ContactMediaType.ToString() : "<empty>");
            retValue = retValue + ", DailyFrom=" + m_DailyFrom;
            retValue = retValue + ", DailyUntil=" + m_DailyUntil;
            retValue = retValue + ", PhoneNumber=" + ((m_PhoneNumber != null) ? m_PhoneNumber.ToString() : "<empty>");
            retValue = retValue + ", PhoneNumber Type=" + m_PhoneNumberType.ToString();
            retValue = retValue + ", TimeZone=" + ((m_TimeZone != null) ? m_TimeZone.ToString() : "<empty>");
            retValue = retValue + ", TimeZoneOffset=" + m_TimeZoneOffset;
            retValue = retValue + ", Attempts=" + m_Attempts;
            retValue = retValue + ", CallAttemptGUID=" + ((m_CallAttemptGUID != null) ? m_CallAttemptGUID.ToString() : "<empty>");
            retValue = retValue + ", AgentID=" + ((m_AgentID != null) ? m_AgentID.ToString() : "<empty>");
			retValue = retValue + ", IsScheduled=" + m_IsScheduled;
			retValue = retValue + ", CustomFields=[" + customFieldsString + "]";
			retValue = retValue + ", SystemFields=[" + systemFieldsString + "]";
			retValue = retValue + ", RecordProperties=[" + recordPropertiesString + "]";
			retValue = retValue + ")";
			return retValue;
		}

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Torravan.Enterprise.Model.Interaction.IRecord ShallowCopy()
        {
            // MemberwiseClone shares every reference with the original: both records point to the
            // same CustomFields, SystemFields, RecordProperties, UserData and CampaignInfo
            // objects, so changing an entry through one is seen through the other. Assigning a
            // whole new dictionary through a setter on one record leaves the other unchanged.
            return MemberwiseClone() as Torravan.Enterprise.Model.Interaction.IRecord;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Torravan.Enterprise.Model.Interaction.IRecord DeepCopy()
        {
            // The copy constructor gives the new record its own dictionaries and a new
            // KeyValueCollection; CampaignInfo is still the same object, and dictionary values are
            // not themselves copied.
            return new OutboundRecord(this);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Throws on every call, so ISerializable-based serialization of a record cannot
            // complete.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 
        /// </summary>
        public int RecordHandle
        {
            get 
            { 
                return m_RecordHandle; 
            }
            set
            {
                m_RecordHandle = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public ICampaign CampaignInfo
        {
            get 
            {
                return m_CampaignInfo;
            }
            set 
            {
                m_CampaignInfo = value;
            }
            
        }

        /// <summary>
        /// 
        /// </summary>
        public string CallingListName
        {
            get 
            {
                return m_CallingListName;
            }
            set 
            {
                m_CallingListName = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public CallResult? CallResult
        {
            get 
            {
                return m_CallResult;
            }
            set 
            {
                m_CallResult = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string ContactMediaType
        {
            get
            {
                return m_ContactMediaType;
            }
            set
            {
                m_ContactMediaType = value;
            }
        }

        /// <summary>
        /// Custom Fields
        /// </summary>
        public IDictionary<string, Object> CustomFields
        {
            get
            {
                // Returns the stored reference itself, so a caller that adds or removes keys
                // changes this record's dictionary directly.
                return m_CustomFields;
            }
            set
            {
                m_CustomFields = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public IDictionary<string, Object> SystemFields
        {
            get
            {
                return m_SystemFields;
            }
            set
            {
                m_SystemFields = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int DailyFrom
        {
            get
            {
                return m_DailyFrom;
            }
            set
            {
                m_DailyFrom = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int DailyUntil
        {
            get
            {
                return m_DailyUntil;
            }
            set
            {
                m_DailyUntil = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                return m_PhoneNumber;
            }
            set
            {
                m_PhoneNumber = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public PhoneType PhoneNumberType
        {
            get
            {
                return m_PhoneNumberType;
            }
            set
            {
                m_PhoneNumberType = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string TimeZone
        {
            get
            {
                return m_TimeZone;
            }
            set
            {
                m_TimeZone = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int TimeZoneOffset
        {
            get
            {
                return m_TimeZoneOffset;
            }
            set
            {
                m_TimeZoneOffset = value;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        public int ChainID
        {
            get
            {
                return m_ChainID;
            }
            set
            {
                m_ChainID = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int RecordID
        {
            get
            {
                return m_RecordID;
            }
            set
            {
                m_RecordID = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int Attempts
        {
            get
            {
                return m_Attempts;
            }
            set
            {
                m_Attempts = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string AgentID
        {
            get { return m_AgentID; }
            set { m_AgentID = value; }
        }

        /// <summary>
        /// 
        /// </summary>
        public string CallAttemptGUID
        {
            get
            {
                return m_CallAttemptGUID;
            }
            set
            {
                m_CallAttemptGUID = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public int TenantDBID
        {
            get
            {
                return m_TenantDBID;
            }
            set
            {
                m_TenantDBID = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public bool IsScheduled
        {
            get
            {
                return m_IsScheduled;
            }
            set
            {
                m_IsScheduled = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Object GetRecordProperty(string key)
        {
            // Returns null both when the key is missing and when it is stored with a null value,
            // so a null result does not tell which. While the dictionary is still null the key is
            // not examined at all.
            if (m_RecordProperties != null && m_RecordProperties.ContainsKey(key))
                return m_RecordProperties[key];
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool SetRecordProperty(string key, Object value)
        {
            // The dictionary is created on first write, so a record that never sets a property
            // keeps RecordProperties null. On a ShallowCopy clone whose original had no
            // dictionary, this creates one for the clone alone; if the original already had one,
            // the write lands in the shared dictionary.
            if (m_RecordProperties == null)
            {
                m_RecordProperties = new Dictionary<string, object>();
            }
            // An existing key is overwritten and a new one is added, so repeated calls with the
            // same key keep only the last value. With the Dictionary created here, a null key
            // throws ArgumentNullException.
            if (m_RecordProperties.ContainsKey(key))
            {
                m_RecordProperties[key] = value;
            }
            else
            {
                m_RecordProperties.Add(key, value);
            }
            // True on every path that returns; a failure shows up only as an exception.
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        [Obsolete("Do not used. Will be removed. Use SystemFields instead")]
        public IDictionary<string, object> RecordProperties
        {
            get
            {
                // GetRecordProperty and SetRecordProperty reach this same dictionary, so reads and
                // writes through either path see each other.
                return m_RecordProperties;
            }
            set
            {
                m_RecordProperties = value;
            }
        }

        /// <summary>
        /// The getter hands out the stored collection, so changes a caller makes to it are changes
        /// to this record's user data.
        /// </summary>
        public KeyValueCollection UserData
        {
            get { return m_UserData; }
            set { m_UserData = value; }
        }
        
        public bool IsSolicited { get; internal set; }
        
        public CallBackType ScheduledMode { get; internal set; }

        /// <summary>
        /// Initialized to -1, unlike the other int fields, so a record from the default constructor
        /// or a null source reports RecordID -1 while ChainID and RecordHandle are 0.
        /// </summary>
        private int m_RecordID = -1;
        private int m_RecordHandle;
        private ICampaign m_CampaignInfo;
        private string m_CallingListName;
        private CallResult? m_CallResult;
        private string m_ContactMediaType;
        /// <summary>
        /// The three dictionaries are null until assigned; ToString and the record-property methods
        /// test for null before use, while the CustomFields and SystemFields getters hand out null
        /// as is.
        /// </summary>
        private IDictionary<string, Object> m_CustomFields;
        private IDictionary<string, Object> m_SystemFields;
        private int m_DailyFrom;
        private int m_DailyUntil;
        private string m_PhoneNumber;
        private PhoneType m_PhoneNumberType;
        private string m_TimeZone;
        private int m_TimeZoneOffset;
        private int m_ChainID;
        private int m_Attempts;
        private string m_AgentID;
        private string m_CallAttemptGUID;
        private int m_TenantDBID;
        private bool m_IsScheduled;
        private IDictionary<string, Object> m_RecordProperties;
        private KeyValueCollection m_UserData;
    }
}

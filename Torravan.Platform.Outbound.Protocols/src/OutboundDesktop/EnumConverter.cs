/*
 * Converts between the wire forms of eight outbound enums and their typed nullable wrappers. Each
 * converter is a pair of static methods: ToEnum reads the wire value and FromEnum writes it back,
 * and both return null when there is no mapping. Campaign mode, callback type, treatment and chain
 * attribute use fixed text labels. Call result uses a nullable integer, and record status, phone
 * type and record type use decimal strings cast straight to the enum.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop {

    /// <summary>
    /// The labels differ from the member names, for example EngagedPredictive is written "Engaged
    /// Predictive" and PowerGVP is written "Power GVP".
    /// </summary>
    class CampaignModeEnumConverter
    {
        
        /// <summary>
        /// Checks val against each label in turn with ordinal, case-sensitive String.Equals, so
        /// "preview" or "Preview " matches nothing. Because Equals is called on val, it must not be
        /// null.
        /// </summary>
        public static NullableCampaignMode ToEnum(String val) 
        {  
			if (val.Equals("Preview")) {
				return CampaignMode.Preview;
			} 
			
			if (val.Equals("Predictive")) {
				return CampaignMode.Predictive;
			} 
			
			if (val.Equals("Progressive")) {
				return CampaignMode.Progressive;
			} 
			
			if (val.Equals("Engaged Predictive")) {
				return CampaignMode.EngagedPredictive;
			} 
			
			if (val.Equals("Engaged Progressive")) {
				return CampaignMode.EngagedProgressive;
			} 
			
			if (val.Equals("Power")) {
				return CampaignMode.Power;
			} 
			
			if (val.Equals("Push Preview")) {
				return CampaignMode.PushPreview;
			} 
			
			if (val.Equals("Engaged Power")) {
				return CampaignMode.EngagedPower;
			} 
			
			if (val.Equals("Progressive GVP")) {
				return CampaignMode.ProgressiveGVP;
			} 
			
			if (val.Equals("Predictive GVP")) {
				return CampaignMode.PredictiveGVP;
			} 
			
			if (val.Equals("Power GVP")) {
				return CampaignMode.PowerGVP;
			} 
			// Any unlisted label yields null, not an exception.
			return null;
		}
		
        /// <summary>
        /// Inverse of ToEnum: for every member ToEnum can produce, FromEnum returns the same label.
        /// For example, "Push Preview" goes to PushPreview and back to "Push Preview".
        /// </summary>
        public static string FromEnum(NullableCampaignMode val)
        {
			if (val == null) {
				return null;
			}
			
			if (((CampaignMode)val).Equals(CampaignMode.Preview)) {
				return "Preview";
			} 
			
			if (((CampaignMode)val).Equals(CampaignMode.Predictive)) {
				return "Predictive";
			} 
			
			if (((CampaignMode)val).Equals(CampaignMode.Progressive)) {
				return "Progressive";
			} 
			
			if (((CampaignMode)val).Equals(CampaignMode.EngagedPredictive)) {
				return "Engaged Predictive";
			} 
			
			if (((CampaignMode)val).Equals(CampaignMode.EngagedProgressive)) {
				return "Engaged Progressive";
			} 
			
			if (((CampaignMode)val).Equals(CampaignMode.Power)) {
				return "Power";
			} 
			
			if (((CampaignMode)val).Equals(CampaignMode.PushPreview)) {
				return "Push Preview";
			} 
			
			if (((CampaignMode)val).Equals(CampaignMode.EngagedPower)) {
				return "Engaged Power";
			} 
			
			if (((CampaignMode)val).Equals(CampaignMode.ProgressiveGVP)) {
				return "Progressive GVP";
			} 
			
			if (((CampaignMode)val).Equals(CampaignMode.PredictiveGVP)) {
				return "Predictive GVP";
			} 
			
			if (((CampaignMode)val).Equals(CampaignMode.PowerGVP)) {
				return "Power GVP";
			} 
			// A value outside the eleven listed members, such as an arbitrary integer cast to
			// CampaignMode, falls through to null.
			return null;
		}
    }

    class CallbackTypeEnumConverter
    {
        
        public static NullableCallbackType ToEnum(String val) 
        {  
			if (val.Equals("Personal")) {
				return CallbackType.Personal;
			} 
			
			if (val.Equals("Campaign")) {
				return CallbackType.Campaign;
			} 
			return null;
		}
		
        public static string FromEnum(NullableCallbackType val)
        {
			if (val == null) {
				return null;
			}
			
			if (((CallbackType)val).Equals(CallbackType.Personal)) {
				return "Personal";
			} 
			
			if (((CallbackType)val).Equals(CallbackType.Campaign)) {
				return "Campaign";
			} 
			return null;
		}
    }

    /// <summary>
    /// The wire labels carry a RecordTreat prefix that the members lack, so "RecordTreatPersonal"
    /// maps to Treatment.Personal.
    /// </summary>
    class TreatmentEnumConverter
    {
        
        public static NullableTreatment ToEnum(String val) 
        {  
			if (val.Equals("RecordTreatPersonal")) {
				return Treatment.Personal;
			} 
			
			if (val.Equals("RecordTreatCampaign")) {
				return Treatment.Campaign;
			} 
			return null;
		}
		
        public static string FromEnum(NullableTreatment val)
        {
			if (val == null) {
				return null;
			}
			
			if (((Treatment)val).Equals(Treatment.Personal)) {
				return "RecordTreatPersonal";
			} 
			
			if (((Treatment)val).Equals(Treatment.Campaign)) {
				return "RecordTreatCampaign";
			} 
			return null;
		}
    }

    /// <summary>
    /// Call results travel as integers, so no label table is kept.
    /// </summary>
    class CallResultEnumConverter
    {
        
        public static NullableCallResult ToEnum(NullableInt val) 
        {  
			if (val == null) {
				return null;
			}
			// The cast does no range check, so 42 becomes (CallResult)42 even if no member has
			// that number.
			return (CallResult)val.Value;

		}
		
        public static NullableInt FromEnum(NullableCallResult val)
        {
			if (val == null) {
				return null;
			}
			// Returns the underlying integer, so FromEnum(ToEnum(42)) gives 42 again.
			return (int)(CallResult)val;
		}
    }

    class ChainAttributeEnumConverter
    {
        
        public static NullableChainAttribute ToEnum(String val) 
        {  
			if (val.Equals("AllChain")) {
				return ChainAttribute.AllChain;
			} 
			
			if (val.Equals("RecordOnly")) {
				return ChainAttribute.RecordOnly;
			} 
			return null;
		}
		
        public static string FromEnum(NullableChainAttribute val)
        {
			if (val == null) {
				return null;
			}
			
			if (((ChainAttribute)val).Equals(ChainAttribute.AllChain)) {
				return "AllChain";
			} 
			
			if (((ChainAttribute)val).Equals(ChainAttribute.RecordOnly)) {
				return "RecordOnly";
			} 
			return null;
		}
    }

    /// <summary>
    /// Record status is exchanged as the decimal text of the enum's integer value.
    /// </summary>
    class RecordStatusEnumConverter
    {
        
        public static NullableRecordStatus ToEnum(String val) 
        {  
	        int code;
			// TryParse fails on null, empty, non-numeric or out-of-range text such as
			// "99999999999", and each of those gives null. Text like "3" gives (RecordStatus)3
			// without checking that 3 is a defined member.
			if (Int32.TryParse(val, out code)) {
				return (RecordStatus)code;
			}
			else {
			    return null;
			}
		}
		
        public static string FromEnum(NullableRecordStatus val)
        {
			if (val == null) {
				return null;
			}
			else {
				// Writes the integer in decimal, the form ToEnum parses back.
				return ((int)((RecordStatus)val)).ToString();
			}
		}
    }

    /// <summary>
    /// Uses the same decimal-string scheme as record status.
    /// </summary>
    class PhoneTypeEnumConverter
    {
        
        public static NullablePhoneType ToEnum(String val) 
        {  
	        int code;
			if (Int32.TryParse(val, out code)) {
				return (PhoneType)code;
			}
			else {
			    return null;
			}
		}
		
        public static string FromEnum(NullablePhoneType val)
        {
			if (val == null) {
				return null;
			}
			else {
				return ((int)((PhoneType)val)).ToString();
			}
		}
    }

    /// <summary>
    /// Uses the decimal-string scheme again, for record types.
    /// </summary>
    class RecordTypeEnumConverter
    {
        
        public static NullableRecordType ToEnum(String val) 
        {  
	        int code;
			if (Int32.TryParse(val, out code)) {
				return (RecordType)code;
			}
			else {
			    return null;
			}
		}
		
        public static string FromEnum(NullableRecordType val)
        {
			if (val == null) {
				return null;
			}
			else {
				return ((int)((RecordType)val)).ToString();
			}
		}
    }
}

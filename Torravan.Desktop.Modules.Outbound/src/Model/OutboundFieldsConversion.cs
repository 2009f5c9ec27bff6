/*
 * Turns outbound dialing values (configuration field types, phone types, record types, record
 * statuses and call results) into display text for the current UI culture, and parses call-result
 * option strings back into CallResult values. Each IntTo...String method casts a raw integer to
 * its enum with Enum.ToObject and passes it to the matching ...ToString method. That method
 * fetches the LanguageDictionary for LanguageContext.Instance.Culture on every call and switches
 * on the value to pick a resource key and its English default text. The class holds no state; the
 * only shared input is the culture read at call time. OptionStringValueToCallResult goes the other
 * way, returning null for empty or unrecognized text.
 */
using Torravan.Enterprise.Services;
using Torravan.Platform.Configuration.Protocols.Types;
using System;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Outbound.Model
{
  /// <summary>
  /// Every method here is static and reads the culture at call time rather than caching it, so a
  /// culture switch shows in the next call's result.
  /// </summary>
  public static class OutboundFieldsConversion
  {
    /// <summary>
    /// Entry point for callers that hold the field type as a plain integer, such as a value read
    /// from configuration data.
    /// </summary>
    public static string IntToOutboundFieldTypeString(int index)
    {
      // Enum.ToObject does not check that the number names a defined member, so an out-of-range
      // integer becomes an undefined CfgFieldType that matches no case below and ends up as "".
      CfgFieldType fieldType = (CfgFieldType) Enum.ToObject(typeof (CfgFieldType), index);
      // Wrapping in a nullable always gives HasValue true, so this path never reaches the null
      // check in the callee; only undefined numbers, CFGFTNoFieldType and CFGFTCustomField give
      // "".
      return OutboundFieldsConversion.OutboundFieldTypeToString(new CfgFieldType?(fieldType));
    }

    /// <summary>
    /// Returns "" in four situations: null input, CFGFTNoFieldType, CFGFTCustomField and any value
    /// with no case. Callers therefore cannot tell these apart from the string alone. For example,
    /// both IntToOutboundFieldTypeString with an undefined number and a custom field return "".
    /// </summary>
    public static string OutboundFieldTypeToString(CfgFieldType? fieldType)
    {
      // The dictionary is fetched before the null check, so the current culture is looked up even
      // when the method then returns "".
      LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      if (!fieldType.HasValue)
        return "";
      // GetValueOrDefault is safe here because the HasValue test above has already returned for
      // null.
      switch (fieldType.GetValueOrDefault())
      {
        case CfgFieldType.CFGFTCallTime:
          // Each case passes the resource key, the property name "String", the English text and
          // the target type; the "as string" cast yields null rather than throwing if Translate
          // returns something that is not a string.
          return dictionary.Translate("Outbound.FieldType.CallTime", "String", "Call Time", typeof (string)) as string;
        case CfgFieldType.CFGFTDialResult:
          return dictionary.Translate("Outbound.FieldType.DialResult", "String", "Dial Result", typeof (string)) as string;
        case CfgFieldType.CFGFTEmailSubject:
          return dictionary.Translate("Outbound.FieldType.EmailSubject", "String", "Email Subject", typeof (string)) as string;
        case CfgFieldType.CFGFTEmailTemplateID:
          return dictionary.Translate("Outbound.FieldType.EmailTemplateID", "String", "Email Template ID", typeof (string)) as string;
        case CfgFieldType.CFGFTFrom:
          return dictionary.Translate("Outbound.FieldType.From", "String", "From", typeof (string)) as string;
        case CfgFieldType.CFGFTInfoDigits:
          return dictionary.Translate("Outbound.FieldType.InfoDigits", "String", "Info Digits", typeof (string)) as string;
        case CfgFieldType.CFGFTANI:
          return dictionary.Translate("Outbound.FieldType.ANI", "String", "ANI", typeof (string)) as string;
        case CfgFieldType.CFGFTLATA:
          return dictionary.Translate("Outbound.FieldType.LATA", "String", "LATA", typeof (string)) as string;
        // CFGFTMaxFieldType gets its own display text like any other member, so it is shown to the
        // user rather than treated as empty.
        case CfgFieldType.CFGFTMaxFieldType:
          return dictionary.Translate("Outbound.FieldType.MaxFieldType", "String", "Max Field Type", typeof (string)) as string;
        // The enum member spelling and the resource key differ here; the key is
        // "Outbound.FieldType.MediaReference", and any resource file must use that key spelling.
        case CfgFieldType.CFGFTMediaRefference:
          return dictionary.Translate("Outbound.FieldType.MediaReference", "String", "Media Reference", typeof (string)) as string;
        // No-field-type and custom fields deliberately produce no label, the same result as a null
        // input.
        case CfgFieldType.CFGFTNoFieldType:
          return "";
        case CfgFieldType.CFGFTCustomField:
          return "";
        case CfgFieldType.CFGFTGroupDBID:
          return dictionary.Translate("Outbound.FieldType.GroupDBID", "String", "Group DBID", typeof (string)) as string;
        case CfgFieldType.CFGFTAppDBID:
          return dictionary.Translate("Outbound.FieldType.AppDBID", "String", "Application DBID", typeof (string)) as string;
        case CfgFieldType.CFGFTNPA:
          return dictionary.Translate("Outbound.FieldType.NPA", "String", "NPA", typeof (string)) as string;
        case CfgFieldType.CFGFTNPA_NXX:
          return dictionary.Translate("Outbound.FieldType.NPANXX", "String", "NPA NXX", typeof (string)) as string;
        case CfgFieldType.CFGFTNumberInChain:
          return dictionary.Translate("Outbound.FieldType.NumberInChain", "String", "Number in chain", typeof (string)) as string;
        case CfgFieldType.CFGFTNumberOfAttempts:
          return dictionary.Translate("Outbound.FieldType.NumberOfAttempts", "String", "Number of attempts", typeof (string)) as string;
        case CfgFieldType.CFGFTPhone:
          return dictionary.Translate("Outbound.FieldType.Phone", "String", "Phone", typeof (string)) as string;
        case CfgFieldType.CFGFTPhoneType:
          return dictionary.Translate("Outbound.FieldType.PhoneType", "String", "Phone Type", typeof (string)) as string;
        case CfgFieldType.CFGFTRecordID:
          return dictionary.Translate("Outbound.FieldType.RecordId", "String", "Record Id", typeof (string)) as string;
        case CfgFieldType.CFGFTRecordStatus:
          return dictionary.Translate("Outbound.FieldType.RecordStatus", "String", "Record Status", typeof (string)) as string;
        case CfgFieldType.CFGFTRecordType:
          return dictionary.Translate("Outbound.FieldType.RecordType", "String", "Record Type", typeof (string)) as string;
        case CfgFieldType.CFGFTScheduledTime:
          return dictionary.Translate("Outbound.FieldType.ScheduledTime", "String", "Scheduled Time", typeof (string)) as string;
        case CfgFieldType.CFGFTStateCode:
          return dictionary.Translate("Outbound.FieldType.StateCode", "String", "StateCode", typeof (string)) as string;
        case CfgFieldType.CFGFTSwitchID:
          return dictionary.Translate("Outbound.FieldType.SwitchID", "String", "SwitchID", typeof (string)) as string;
        case CfgFieldType.CFGFTTreatments:
          return dictionary.Translate("Outbound.FieldType.Treatments", "String", "Treatments", typeof (string)) as string;
        case CfgFieldType.CFGFTTimeZone:
          return dictionary.Translate("Outbound.FieldType.TimeZone", "String", "TimeZone", typeof (string)) as string;
        case CfgFieldType.CFGFTUntil:
          return dictionary.Translate("Outbound.FieldType.Until", "String", "Until", typeof (string)) as string;
        case CfgFieldType.CFGFTCountryCode:
          return dictionary.Translate("Outbound.FieldType.CountryCode", "String", "Country Code", typeof (string)) as string;
        case CfgFieldType.CFGFTChainID:
          return dictionary.Translate("Outbound.FieldType.ChainId", "String", "Chain Id", typeof (string)) as string;
        case CfgFieldType.CFGFTAgentID:
          return dictionary.Translate("Outbound.FieldType.AgentId", "String", "Agent Id", typeof (string)) as string;
        case CfgFieldType.CFGFTCampaignID:
          return dictionary.Translate("Outbound.FieldType.CampaignID", "String", "Campaign Id", typeof (string)) as string;
        // Undefined or newly added CfgFieldType values fall through to "", not to a translated
        // "unknown" label.
        default:
          return "";
      }
    }

    /// <summary>
    /// T is unconstrained, but Enum.ToObject throws ArgumentException when typeof(T) is not an
    /// enum, so callers must pass an enum type. For example, IntToType&lt;PhoneType&gt;(3) returns
    /// PhoneType value 3 whether or not a member is defined for it.
    /// </summary>
    public static T IntToType<T>(int index)
    {
      // The boxed result of Enum.ToObject is unboxed to T; no range check is done, so undefined
      // numbers pass through silently.
      return (T) Enum.ToObject(typeof (T), index);
    }

    /// <summary>
    /// Same cast-then-translate pattern as the field-type path, but the callee takes a non-nullable
    /// PhoneType, so there is no empty-string result.
    /// </summary>
    public static string IntToPhoneTypeString(int index)
    {
      // An undefined integer becomes a PhoneType with no matching case and is shown by the default
      // branch.
      PhoneType phoneType = (PhoneType) Enum.ToObject(typeof (PhoneType), index);
      return OutboundFieldsConversion.PhoneTypeToString(phoneType);
    }

    /// <summary>
    /// Every input yields a translated string. Unknown values reuse the NO_TYPE key and text, so an
    /// undefined number and NO_TYPE both display as "(None)".
    /// </summary>
    public static string PhoneTypeToString(PhoneType phoneType)
    {
      // Looked up on each call so the label follows whatever culture LanguageContext holds at that
      // moment.
      LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      switch (phoneType)
      {
        // NO_TYPE maps to "(None)" rather than an empty string, which keeps a visible entry for
        // records without a phone type.
        case PhoneType.NO_TYPE:
          return dictionary.Translate("Outbound.PhoneType.NoType", "String", "(None)", typeof (string)) as string;
        case PhoneType.HOME_PHONE:
          return dictionary.Translate("Outbound.PhoneType.HomePhone", "String", "Home Phone", typeof (string)) as string;
        case PhoneType.DIRECT_BUSINESS_PHONE:
          return dictionary.Translate("Outbound.PhoneType.DirectBusinessPhone", "String", "Direct Business Phone", typeof (string)) as string;
        case PhoneType.BUSINESS_WITH_EXTENSION:
          return dictionary.Translate("Outbound.PhoneType.BusinessWithExtension", "String", "Business With Extension", typeof (string)) as string;
        case PhoneType.VACATION_PHONE:
          return dictionary.Translate("Outbound.PhoneType.VacationPhone", "String", "Vacation Phone", typeof (string)) as string;
        case PhoneType.MOBILE:
          return dictionary.Translate("Outbound.PhoneType.Mobile", "String", "Mobile", typeof (string)) as string;
        case PhoneType.PAGER:
          return dictionary.Translate("Outbound.PhoneType.Pager", "String", "Pager", typeof (string)) as string;
        case PhoneType.MODEM:
          return dictionary.Translate("Outbound.PhoneType.Modem", "String", "Modem", typeof (string)) as string;
        case PhoneType.VOICE_MAIL:
          return dictionary.Translate("Outbound.PhoneType.VoiceMail", "String", "Voice Mail", typeof (string)) as string;
        case PhoneType.PIN_PAGER:
          return dictionary.Translate("Outbound.PhoneType.PinPager", "String", "Pin Pager", typeof (string)) as string;
        case PhoneType.EMAIL_ADDRESS:
          return dictionary.Translate("Outbound.PhoneType.EmailAddress", "String", "Email Address", typeof (string)) as string;
        case PhoneType.INSTANT_MESSAGING:
          return dictionary.Translate("Outbound.PhoneType.InstantMessaging", "String", "Instant Messaging", typeof (string)) as string;
        // Falls back to the same key as NO_TYPE, so adding a new PhoneType member without a case
        // here makes it display as "(None)".
        default:
          return dictionary.Translate("Outbound.PhoneType.NoType", "String", "(None)", typeof (string)) as string;
      }
    }

    /// <summary>
    /// Integer entry for record types; Enum.ToObject accepts any number, and unmatched numbers take
    /// the default branch of RecordTypeToString.
    /// </summary>
    public static string IntToRecordTypeString(int index)
    {
      RecordType recordType = (RecordType) Enum.ToObject(typeof (RecordType), index);
      return OutboundFieldsConversion.RecordTypeToString(recordType);
    }

    /// <summary>
    /// Always returns a translation. Undefined values reuse the NORECORDTYPE entry, so they display
    /// exactly like NORECORDTYPE.
    /// </summary>
    public static string RecordTypeToString(RecordType recordType)
    {
      LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      switch (recordType)
      {
        case RecordType.NORECORDTYPE:
          return dictionary.Translate("Outbound.RecordType.NoRecordType", "String", "No Record Type", typeof (string)) as string;
        case RecordType.UNKNOWN:
          return dictionary.Translate("Outbound.RecordType.Unknown", "String", "Unknown", typeof (string)) as string;
        case RecordType.GENERAL:
          return dictionary.Translate("Outbound.RecordType.General", "String", "General", typeof (string)) as string;
        case RecordType.CAMPAIGN_RESCHEDULED:
          return dictionary.Translate("Outbound.RecordType.CampaignRescheduled", "String", "Campaign Rescheduled", typeof (string)) as string;
        // PERSONAL_RESCHEDULED uses the key "Outbound.RecordType.Rescheduled" and the text
        // "Rescheduled", unlike CAMPAIGN_RESCHEDULED, which carries the "Campaign" prefix;
        // resource files must follow these keys.
        case RecordType.PERSONAL_RESCHEDULED:
          return dictionary.Translate("Outbound.RecordType.Rescheduled", "String", "Rescheduled", typeof (string)) as string;
        case RecordType.PERSONAL_CALLBACK:
          return dictionary.Translate("Outbound.RecordType.PersonalCallback", "String", "Personal Callback", typeof (string)) as string;
        case RecordType.CAMPAIGN_CALLBACK:
          return dictionary.Translate("Outbound.RecordType.CampaignCallback", "String", "Campaign Callback", typeof (string)) as string;
        case RecordType.NOCALL:
          return dictionary.Translate("Outbound.RecordType.NoCall", "String", "No Call", typeof (string)) as string;
        // Shares the NORECORDTYPE key, so a new RecordType member without a case here shows as "No
        // Record Type".
        default:
          return dictionary.Translate("Outbound.RecordType.NoRecordType", "String", "No Record Type", typeof (string)) as string;
      }
    }

    /// <summary>
    /// Integer entry for record statuses, with the same unchecked Enum.ToObject cast as the other
    /// IntTo methods.
    /// </summary>
    public static string IntToRecordStatusString(int index)
    {
      RecordStatus recordStatus = (RecordStatus) Enum.ToObject(typeof (RecordStatus), index);
      return OutboundFieldsConversion.RecordStatusToString(recordStatus);
    }

    /// <summary>
    /// Always returns a translation. Unmatched statuses fall back to the NORECORD_STATUS entry, so
    /// they are indistinguishable from it on screen.
    /// </summary>
    public static string RecordStatusToString(RecordStatus recordStatus)
    {
      LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      switch (recordStatus)
      {
        case RecordStatus.NORECORD_STATUS:
          return dictionary.Translate("Outbound.RecordStatus.NoRecordStatus", "String", "No Record Status", typeof (string)) as string;
        case RecordStatus.READY:
          return dictionary.Translate("Outbound.RecordStatus.Ready", "String", "Ready", typeof (string)) as string;
        case RecordStatus.RETRIEVED:
          return dictionary.Translate("Outbound.RecordStatus.Retrieved", "String", "Retrieved", typeof (string)) as string;
        case RecordStatus.UPDATED:
          return dictionary.Translate("Outbound.RecordStatus.Updated", "String", "Updated", typeof (string)) as string;
        case RecordStatus.STALE:
          return dictionary.Translate("Outbound.RecordStatus.Stale", "String", "Stale", typeof (string)) as string;
        case RecordStatus.CANCELLED:
          return dictionary.Translate("Outbound.RecordStatus.Cancelled", "String", "Cancelled", typeof (string)) as string;
        case RecordStatus.AGENTERROR:
          return dictionary.Translate("Outbound.RecordStatus.AgentError", "String", "Agent Error", typeof (string)) as string;
        case RecordStatus.CHAINUPDATED:
          return dictionary.Translate("Outbound.RecordStatus.ChainUpdated", "String", "Chain Updated", typeof (string)) as string;
        case RecordStatus.MISSEDCALLBACK:
          return dictionary.Translate("Outbound.RecordStatus.MissedCallback", "String", "Missed Callback", typeof (string)) as string;
        // Reuses the NORECORD_STATUS key and text as the fallback for any value without a case.
        default:
          return dictionary.Translate("Outbound.RecordStatus.NoRecordStatus", "String", "No Record Status", typeof (string)) as string;
      }
    }

    /// <summary>
    /// Integer entry for call results; the value is wrapped in a nullable, so the callee's
    /// empty-string path for null is never taken from here.
    /// </summary>
    public static string IntToCallResultString(int index)
    {
      CallResult callResult = (CallResult) Enum.ToObject(typeof (CallResult), index);
      // For an undefined number the wrapped value has HasValue true and no matching case, so the
      // result is the translated "Not Specified" text, not "".
      return OutboundFieldsConversion.CallResultToString(new CallResult?(callResult));
    }

    /// <summary>
    /// Distinguishes two kinds of "no result": null input returns "", while a value with no case
    /// returns the translated "Not Specified" entry. This pairs with OptionStringValueToCallResult,
    /// whose null output for empty or unrecognized text becomes "" here.
    /// </summary>
    public static string CallResultToString(CallResult? callResult)
    {
      LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
      // The dictionary is already fetched by this point, but a null input still returns before any
      // translation is done.
      if (!callResult.HasValue)
        return "";
      // Safe to unwrap because the null case has already returned.
      switch (callResult.GetValueOrDefault())
      {
        case CallResult.BUSY:
          return dictionary.Translate("Outbound.CallResult.Busy", "String", "Busy", typeof (string)) as string;
        case CallResult.DROPPED:
          return dictionary.Translate("Outbound.CallResult.Dropped", "String", "Dropped", typeof (string)) as string;
        case CallResult.UNKNOWN:
          return dictionary.Translate("Outbound.CallResult.Unknown", "String", "Unknown", typeof (string)) as string;
        case CallResult.NO_ANSWER:
          return dictionary.Translate("Outbound.CallResult.NoAnswer", "String", "No Answer", typeof (string)) as string;
        case CallResult.ANSWER:
          return dictionary.Translate("Outbound.CallResult.Answered", "String", "Answered", typeof (string)) as string;
        case CallResult.SIT_DETECTED:
          return dictionary.Translate("Outbound.CallResult.SitDetected", "String", "Sit Detected", typeof (string)) as string;
        case CallResult.FAXDETECTED:
          return dictionary.Translate("Outbound.CallResult.FaxDetected", "String", "Fax Detected", typeof (string)) as string;
        case CallResult.PAGER_DETECTED:
          return dictionary.Translate("Outbound.CallResult.PagerDetected", "String", "Pager Detected", typeof (string)) as string;
        case CallResult.NUTONE:
          return dictionary.Translate("Outbound.CallResult.NuTone", "String", "Nu Tone", typeof (string)) as string;
        case CallResult.SIT_INVALID_NUM:
          return dictionary.Translate("Outbound.CallResult.SitInvalidNum", "String", "Sit Invalid Num", typeof (string)) as string;
        case CallResult.SIT_VACANT:
          return dictionary.Translate("Outbound.CallResult.SitVacant", "String", "Sit Vacant", typeof (string)) as string;
        case CallResult.SIT_OPERINTERCEPT:
          return dictionary.Translate("Outbound.CallResult.SitOperintercept", "String", "Sit Operintercept", typeof (string)) as string;
        case CallResult.SIT_UNKNOWN:
          return dictionary.Translate("Outbound.CallResult.SitUnknown", "String", "Sit Unknown", typeof (string)) as string;
        case CallResult.SIT_NO_CIRCUIT:
          return dictionary.Translate("Outbound.CallResult.SitNoCircuit", "String", "Sit No Circuit", typeof (string)) as string;
        case CallResult.SIT_REORDER:
          return dictionary.Translate("Outbound.CallResult.SitReorder", "String", "Sit Reorder", typeof (string)) as string;
        case CallResult.NO_DIAL_TONE:
          return dictionary.Translate("Outbound.CallResult.NoDialTone", "String", "No Dial Tone", typeof (string)) as string;
        case CallResult.NO_PROGRESS:
          return dictionary.Translate("Outbound.CallResult.NoProgress", "String", "No Progress", typeof (string)) as string;
        case CallResult.NO_RINGBACK:
          return dictionary.Translate("Outbound.CallResult.NoRingback", "String", "No Ringback", typeof (string)) as string;
        case CallResult.NO_ESTABLISHED:
          return dictionary.Translate("Outbound.CallResult.NoEstablished", "String", "No Established", typeof (string)) as string;
        case CallResult.WRONG_PARTY:
          return dictionary.Translate("Outbound.CallResult.WrongParty", "String", "Wrong Party", typeof (string)) as string;
        case CallResult.ANSWERING_MACHINE:
          return dictionary.Translate("Outbound.CallResult.AnsweringMachine", "String", "Answering Machine", typeof (string)) as string;
        case CallResult.ALL_TRUNKS_BUSY:
          return dictionary.Translate("Outbound.CallResult.AllTrunksBusy", "String", "All Trunks Busy", typeof (string)) as string;
        case CallResult.DIAL_ERROR:
          return dictionary.Translate("Outbound.CallResult.DialError", "String", "Dial Error", typeof (string)) as string;
        case CallResult.CALL_DROP_ERROR:
          return dictionary.Translate("Outbound.CallResult.CallDropError", "String", "Call Drop Error", typeof (string)) as string;
        case CallResult.SWITCH_ERROR:
          return dictionary.Translate("Outbound.CallResult.SwitchError", "String", "Switch Error", typeof (string)) as string;
        case CallResult.NO_FREE_PORT_ERROR:
          return dictionary.Translate("Outbound.CallResult.NoFreePortError", "String", "No Free Port Error", typeof (string)) as string;
        case CallResult.TRANSFER_ERROR:
          return dictionary.Translate("Outbound.CallResult.TransferError", "String", "Transfer Error", typeof (string)) as string;
        case CallResult.STALE:
          return dictionary.Translate("Outbound.CallResult.Stale", "String", "Stale", typeof (string)) as string;
        case CallResult.AGENT_CALLBACK_ERROR:
          return dictionary.Translate("Outbound.CallResult.AgentCallbackError", "String", "Agent Callback Error", typeof (string)) as string;
        case CallResult.GROUP_CALLBACK_ERROR:
          return dictionary.Translate("Outbound.CallResult.GroupCallbackError", "String", "Group Callback Error", typeof (string)) as string;
        case CallResult.SILENCE:
          return dictionary.Translate("Outbound.CallResult.Silence", "String", "Silence", typeof (string)) as string;
        case CallResult.ABANDONED:
          return dictionary.Translate("Outbound.CallResult.Abandoned", "String", "Abandoned", typeof (string)) as string;
        case CallResult.GENERAL_ERROR:
          return dictionary.Translate("Outbound.CallResult.GeneralError", "String", "General Error", typeof (string)) as string;
        case CallResult.SYSTEM_ERROR:
          return dictionary.Translate("Outbound.CallResult.SystemError", "String", "System Error", typeof (string)) as string;
        case CallResult.DROPPED_NO_ANSWER:
          return dictionary.Translate("Outbound.CallResult.DroppedNoAnswer", "String", "Dropped No Answer", typeof (string)) as string;
        case CallResult.OK:
          return dictionary.Translate("Outbound.CallResult.Ok", "String", "Ok", typeof (string)) as string;
        case CallResult.DO_NOT_CALL:
          return dictionary.Translate("Outbound.CallResult.DoNotCall", "String", "Do Not Call", typeof (string)) as string;
        case CallResult.CANCEL_RECORD:
          return dictionary.Translate("Outbound.CallResult.CancelRecord", "String", "Cancel Record", typeof (string)) as string;
        case CallResult.WRONG_NUMBER:
          return dictionary.Translate("Outbound.CallResult.WrongNumber", "String", "Wrong Number", typeof (string)) as string;
        // Unlike the phone, record type and record status methods, this fallback has its own key,
        // "Outbound.CallResult.NotSpecified", rather than reusing an existing member's entry.
        default:
          return dictionary.Translate("Outbound.CallResult.NotSpecified", "String", "Not Specified", typeof (string)) as string;
      }
    }

    /// <summary>
    /// Parses a call-result option value into a CallResult. Matching uses the switch's exact,
    /// case-sensitive string comparison, so "busy" or " Busy" return null. Each member that
    /// CallResultToString names has one case here. Apart from the NO_ESTABLISHED case, each case
    /// label equals the last segment of that member's display key. For example, "AllTrunksBusy"
    /// gives ALL_TRUNKS_BUSY, which CallResultToString shows through
    /// "Outbound.CallResult.AllTrunksBusy".
    /// </summary>
    public static CallResult? OptionStringValueToCallResult(string callResultOptionStringValue)
    {
      // Null and empty text both give an empty nullable, which CallResultToString then renders as
      // "".
      if (string.IsNullOrEmpty(callResultOptionStringValue))
        return new CallResult?();
      switch (callResultOptionStringValue)
      {
        case "Ok":
          return new CallResult?(CallResult.OK);
        case "Abandoned":
          return new CallResult?(CallResult.ABANDONED);
        case "AgentCallbackError":
          return new CallResult?(CallResult.AGENT_CALLBACK_ERROR);
        case "AllTrunksBusy":
          return new CallResult?(CallResult.ALL_TRUNKS_BUSY);
        case "AnsweringMachine":
          return new CallResult?(CallResult.ANSWERING_MACHINE);
        case "Busy":
          return new CallResult?(CallResult.BUSY);
        case "CallDropError":
          return new CallResult?(CallResult.CALL_DROP_ERROR);
        case "DroppedNoAnswer":
          return new CallResult?(CallResult.DROPPED_NO_ANSWER);
        case "DialError":
          return new CallResult?(CallResult.DIAL_ERROR);
        case "Dropped":
          return new CallResult?(CallResult.DROPPED);
        case "FaxDetected":
          return new CallResult?(CallResult.FAXDETECTED);
        case "GeneralError":
          return new CallResult?(CallResult.GENERAL_ERROR);
        case "GroupCallbackError":
          return new CallResult?(CallResult.GROUP_CALLBACK_ERROR);
        case "NoAnswer":
          return new CallResult?(CallResult.NO_ANSWER);
        // The option text is "Answered" while the enum member is ANSWER, matching the display key
        // "Outbound.CallResult.Answered" rather than the member name.
        case "Answered":
          return new CallResult?(CallResult.ANSWER);
        case "NoDialTone":
          return new CallResult?(CallResult.NO_DIAL_TONE);
        // This case label must spell the option value exactly as the option gives it. The
        // display key for the same member is "Outbound.CallResult.NoEstablished", so the option
        // value and the resource key differ on purpose.
        case "NoExtablished":
          return new CallResult?(CallResult.NO_ESTABLISHED);
        case "NoFreePortError":
          return new CallResult?(CallResult.NO_FREE_PORT_ERROR);
        case "NoProgress":
          return new CallResult?(CallResult.NO_PROGRESS);
        case "NuTone":
          return new CallResult?(CallResult.NUTONE);
        case "NoRingback":
          return new CallResult?(CallResult.NO_RINGBACK);
        case "PagerDetected":
          return new CallResult?(CallResult.PAGER_DETECTED);
        case "Silence":
          return new CallResult?(CallResult.SILENCE);
        case "SitDetected":
          return new CallResult?(CallResult.SIT_DETECTED);
        case "SitInvalidNum":
          return new CallResult?(CallResult.SIT_INVALID_NUM);
        case "SitNoCircuit":
          return new CallResult?(CallResult.SIT_NO_CIRCUIT);
        case "SitOperintercept":
          return new CallResult?(CallResult.SIT_OPERINTERCEPT);
        case "SitReorder":
          return new CallResult?(CallResult.SIT_REORDER);
        case "SitUnknown":
          return new CallResult?(CallResult.SIT_UNKNOWN);
        case "SitVacant":
          return new CallResult?(CallResult.SIT_VACANT);
        case "Stale":
          return new CallResult?(CallResult.STALE);
        case "SwitchError":
          return new CallResult?(CallResult.SWITCH_ERROR);
        case "SystemError":
          return new CallResult?(CallResult.SYSTEM_ERROR);
        case "TransferError":
          return new CallResult?(CallResult.TRANSFER_ERROR);
        case "Unknown":
          return new CallResult?(CallResult.UNKNOWN);
        case "WrongNumber":
          return new CallResult?(CallResult.WRONG_NUMBER);
        case "WrongParty":
          return new CallResult?(CallResult.WRONG_PARTY);
        case "CancelRecord":
          return new CallResult?(CallResult.CANCEL_RECORD);
        case "DoNotCall":
          return new CallResult?(CallResult.DO_NOT_CALL);
        // Any unrecognized text also gives an empty nullable, so callers cannot tell a missing
        // option from a misspelled one by the result alone.
        default:
          return new CallResult?();
      }
    }
  }
}

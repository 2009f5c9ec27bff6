/*
 * Turns a numeric error code into a message text in the current UI culture, or falls back to the
 * caller's message for codes it does not know. Codes 101 through 119 each map to a dictionary key
 * with an English default text. For any other code, a timeout message ending in "ms" has its
 * number rewritten: values above 1000 become whole seconds with an "s" suffix, and fractional
 * values are rounded to whole milliseconds. Any other message, or one whose number will not parse,
 * is returned unchanged.
 */
using System;
using System.Globalization;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.Outbound.Windows.OutboundRecord
{
    public static class OCSErrors
    {
        public static string GetErrorMessage(int ocsErrorCode, string defaultErrorMessage)
        {
            // The dictionary is fetched on every call, so the text follows whatever culture is
            // active at that moment.
            LanguageDictionary dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            switch (ocsErrorCode)
            {
                case 101:
                    // Translate is given the key, the "Text" value name, the English text to use
                    // as a default, and the expected type. The `as string` cast yields null rather
                    // than throwing if the result is not a string.
                    return dictionary.Translate("Outbound.OutboundRecord.InvalidRequest", "Text", "Request received has the wrong request type", typeof (string)) as string;
                case 102:
                    return dictionary.Translate("Outbound.OutboundRecord.AttributeNotFound", "Text", "Mandatory attribute cannot be found", typeof(string)) as string;
                case 103:
                    return dictionary.Translate("Outbound.OutboundRecord.InvalidAttributeValue", "Text", "Attribute has the wrong value", typeof(string)) as string;
                case 104:
                    return dictionary.Translate("Outbound.OutboundRecord.AgentNotFound", "Text", "Agent does not own the record anymore", typeof(string)) as string;
                case 105:
                    return dictionary.Translate("Outbound.OutboundRecord.CampaignGroupNotFound", "Text", "Specified campaign group was not found", typeof(string)) as string;
                case 106:
                    return dictionary.Translate("Outbound.OutboundRecord.NoActiveCampaigns", "Text", "Cannot execute request because no campaign was loaded", typeof(string)) as string;
                case 107:
                    return dictionary.Translate("Outbound.OutboundRecord.NoRunningPreviewCampaigns", "Text", "Cannot execute request because no preview campaign was started", typeof(string)) as string;
                case 108:
                    return dictionary.Translate("Outbound.OutboundRecord.NoRecordsAvailable", "Text", "No records available", typeof(string)) as string;
                case 109:
                    return dictionary.Translate("Outbound.OutboundRecord.RecordNotFound", "Text", "Record does not exist or has already been processed", typeof(string)) as string;
                case 110:
                    return dictionary.Translate("Outbound.OutboundRecord.InvalidTime", "Text", "Invalid time", typeof(string)) as string;
                case 111:
                    return dictionary.Translate("Outbound.OutboundRecord.InvalidTimeFormat", "Text", "Cannot convert the string to a time", typeof(string)) as string;
                case 112:
                    return dictionary.Translate("Outbound.OutboundRecord.NoCallFoundForTheRecordHandle", "Text", "Record has already been processed", typeof(string)) as string;
                case 113:
                    return dictionary.Translate("Outbound.OutboundRecord.DBError", "Text", "Database error", typeof(string)) as string;
                case 114:
                    return dictionary.Translate("Outbound.OutboundRecord.ChainedRecordsNotFound", "Text", "Received request refers to an absent chain of records", typeof(string)) as string;
                case 115:
                    return dictionary.Translate("Outbound.OutboundRecord.RecordAlreadyExists", "Text", "Attempted to add a record that already exists", typeof(string)) as string;
                case 116:
                    return dictionary.Translate("Outbound.OutboundRecord.AddRecordError", "Text", "Cannot add the record", typeof(string)) as string;
                case 117:
                    return dictionary.Translate("Outbound.OutboundRecord.ScheduledRecordNotFound", "Text", "Scheduled record not found", typeof(string)) as string;
                case 118:
                    return dictionary.Translate("Outbound.OutboundRecord.PreviewModeAlreadyStarted", "Text", "Preview mode has already been started", typeof(string)) as string;
                case 119:
                    return dictionary.Translate("Outbound.OutboundRecord.PreviewModeNotStarted", "Text", "Preview mode has not been started", typeof(string)) as string;
                default:
                    // Only codes outside 101–119 reach this point. A null defaultErrorMessage
                    // would throw here.
                    if (defaultErrorMessage.Contains("timed out") && defaultErrorMessage.EndsWith("ms"))
                    {
                        string errorMessage = defaultErrorMessage;

                        char[] charsToRemove = new[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
                        // The number is taken as the span from the first digit to the last digit.
                        // For "Request timed out after 2500 ms" that span is "2500". If the
                        // message has digits elsewhere, the span also takes in the text between
                        // them, so it fails to parse.
                        int firstIndex = errorMessage.IndexOfAny(charsToRemove);
                        if (firstIndex != -1)
                        {
                            int lastIndex = errorMessage.LastIndexOfAny(charsToRemove);
                            if (lastIndex != -1)
                            {
                                string number = errorMessage.Substring(firstIndex, lastIndex - firstIndex + 1);
                                // A comma is read as a decimal point, so "1234,5" parses as 1234.5
                                // under the invariant culture.
                                string normalizedNumber = number.Replace(",", ".");
                                try
                                {
                                    // Parse throws a FormatException when the span holds
                                    // non-numeric text. The empty catch below swallows it, and the
                                    // original message is returned.
                                    double parsedNumber = double.Parse(normalizedNumber, CultureInfo.InvariantCulture);
                                    if (parsedNumber > 1000)
                                    {
                                        // This converts milliseconds to whole seconds using
                                        // banker's rounding. For example, 2500 becomes 2.5, which
                                        // rounds to 2, while 3500 becomes 3.5, which rounds to 4.
                                        // Replace swaps every occurrence of the span, not just the
                                        // first one.
                                        double roundedNumber = Math.Round(parsedNumber / 1000.0, MidpointRounding.ToEven);
                                        errorMessage = errorMessage.Replace(number, roundedNumber.ToString());
                                        // The EndsWith check guarantees the last two characters
                                        // are "ms". Cutting them and appending "s" turns "…after 2
                                        // ms" into "…after 2 s".
                                        errorMessage = errorMessage.Remove(errorMessage.Length - 2) + "s";
                                        return errorMessage;
                                    }
                                    // Only values of 1000 or less reach this point. A fractional
                                    // value such as 12.5 rounds to 12 and keeps its "ms" unit. A
                                    // whole number such as 800 has no decimal point and falls
                                    // through unchanged.
                                    if (normalizedNumber.Contains("."))
                                    {
                                        double roundedNumber = Math.Round(parsedNumber, MidpointRounding.ToEven);
                                        errorMessage = errorMessage.Replace(number, roundedNumber.ToString());
                                        return errorMessage;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    // This covers unknown codes whose message is not a timeout, spans that failed
                    // to parse, and whole-number timeouts of 1000 ms or less.
                    return defaultErrorMessage;
            }
        }
    }
}

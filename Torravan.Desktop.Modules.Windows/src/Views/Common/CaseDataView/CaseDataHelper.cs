/*
 * Prepares and validates case-data fields shown for interactions: it copies field definitions,
 * checks entered values against the display type and limits in each field's advanced
 * configuration, discards edits that fail, and recognises a fixed set of system attributes. The
 * constructor builds two lookup tables, one for multimedia and one for voice system attributes,
 * keyed by attribute name, and every system-attribute method reads them. Validation runs from
 * IsCaseDataListValid through IsValidAnyFormat, which picks the string, int or float check by the
 * configured display type. AreInteractionsClosable joins this to the UI by asking the user once
 * before discarding invalid edits across a list of interactions. CaseDataCfg holds the
 * configuration key names and type names these checks read.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;
using Application = System.Windows.Application;
using CultureInfo = System.Globalization.CultureInfo;
using DateTime = System.DateTime;
using NumberStyles = System.Globalization.NumberStyles;
using Visibility = System.Windows.Visibility;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView
{
    public class CaseDataHelper : ICaseDataHelper
    {
        protected ILogger log;

        /// <summary>
        /// Maps each multimedia system attribute name to its own preset configuration (ReadOnly
        /// flag, display type and, for dates, format and UTC flag); filled once by
        /// InitSystemCaseDataProperties.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>>
            multimediaSystemCaseDataProperties;

        /// <summary>
        /// Same shape as the multimedia table but for voice attributes; methods that consult both
        /// tables check the multimedia one first.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>>
            voiceSystemCaseDataProperties;

        public CaseDataHelper(ILogger log)
        {
            // The log argument must be non-null, since CreateChildLogger is called on it before
            // anything else.
            this.log = log.CreateChildLogger("CaseDataHelper");
            // Has to run here: the system-attribute methods read both tables without a null check
            // on the tables themselves.
            InitSystemCaseDataProperties();
        }

        /// <summary>
        /// Creates a new CaseData instance using the properties of a existing one.
        /// </summary>
        /// <param name="caseData">The existing CaseData instance.</param>
        public CaseData ExtractAdditionalCaseData(CaseData caseData)
        {
            if (caseData == null)
            {
                return null;
            }

            // Differs from CloneConfigurationCaseData only in being flagged additional and
            // collapsed; DiscardEditedValues returns uncommitted additional entries instead of
            // resetting them.
            CaseData additionalCaseData = new CaseData(log);

            if (caseData.AdvancedConfig != null)
            {
                // A new dictionary, so adding or replacing keys on the copy leaves the source's
                // configuration untouched; the stored values themselves are shared, not copied.
                additionalCaseData.AdvancedConfig =
                    new Dictionary<string, object>(caseData.AdvancedConfig);
            }
            else
            {
                additionalCaseData.AdvancedConfig = new Dictionary<string, object>();
            }

            additionalCaseData.IsAdditional = true;
            additionalCaseData.Visibility = Visibility.Collapsed;
            // Only definition properties are carried over; the data and graphic values are not
            // copied here.
            additionalCaseData.DisplayName = caseData.DisplayName;
            additionalCaseData.IsAttachedData = caseData.IsAttachedData;
            additionalCaseData.Key = caseData.Key;
            additionalCaseData.ReadOnly = caseData.ReadOnly;

            return additionalCaseData;
        }

        /// <summary>
        /// Creates a new CaseData instance using the properties of a existing one without adding configuration data.
        /// </summary>
        /// <param name="caseData">The existing CaseData instance.</param>
        public CaseData CloneConfigurationCaseData(CaseData caseData)
        {
            if (caseData == null)
            {
                return null;
            }

            CaseData configurationCaseData = new CaseData(log);

            if (caseData.AdvancedConfig != null)
            {
                // Copied into a new dictionary for the same reason as in
                // ExtractAdditionalCaseData; IsAdditional and Visibility are left unset on this
                // copy.
                configurationCaseData.AdvancedConfig =
                    new Dictionary<string, object>(caseData.AdvancedConfig);
            }
            else
            {
                configurationCaseData.AdvancedConfig = new Dictionary<string, object>();
            }

            configurationCaseData.DisplayName = caseData.DisplayName;
            configurationCaseData.IsAttachedData = caseData.IsAttachedData;
            configurationCaseData.Key = caseData.Key;
            configurationCaseData.ReadOnly = caseData.ReadOnly;

            return configurationCaseData;
        }

        public string GetDisplayType(Dictionary<string, object> caseDataConfig)
        {
            // Returns null when the config is null, lacks display-type, or holds a non-string
            // value there, and IsValidAnyFormat then accepts every value.
            object displayType = null;
            if (caseDataConfig != null &&
                caseDataConfig.TryGetValue(CaseDataCfg.DisplayType, out displayType))
            {
                return displayType as string;
            }
            return null;
        }

        public int GetStringFormatMaxLength(Dictionary<string, object> caseDataConfig)
        {

            // Returns the configured limit when it is positive and -1 otherwise; the limit may be
            // stored as a string such as "40" or as a boxed int, and any missing, non-numeric,
            // zero or negative value gives -1.
            if (caseDataConfig != null)
            {
                object stringMaxLength;
                if (caseDataConfig.TryGetValue(CaseDataCfg.StringMaxLength, out stringMaxLength))
                {
                    if (stringMaxLength as string != null &&
                        !string.IsNullOrEmpty(stringMaxLength as string))
                    {
                        int maxLength;
                        if (int.TryParse(stringMaxLength as string, out maxLength))
                        {
                            // Example: a configured "0" parses to 0 and yields -1, the same as no
                            // limit at all.
                            if (maxLength <= 0)
                            {
                                return -1;
                            }
                            return maxLength;
                        }
                        return -1;
                    }
                    else if (stringMaxLength is int)
                    {
                        int maxLength = (int)stringMaxLength;
                        if (maxLength <= 0)
                        {
                            return -1;
                        }
                        return maxLength;
                    }
                    return -1;
                }
                return -1;
            }
            return -1;
        }

        public bool IsValidStringFormatMaxLength(object value, Dictionary<string, object> caseDataConfig)
        {
            // -1 means no usable limit, so a default of 255 applies; with no config a
            // 300-character string fails and a 255-character one passes.
            int stringMaxLength = GetStringFormatMaxLength(caseDataConfig);
            if (stringMaxLength < 0)
            {
                stringMaxLength = 255;
            }

            // Null passes, but a value that is not a string fails here regardless of its length.
            if (value == null ||
                (value is string && ((string)value).Length <= stringMaxLength))
            {
                return true;
            }
            return false;
        }

        public bool IsValidStringFormatRegex(object value, Dictionary<string, object> caseDataConfig)
        {
            // Empty or non-string values pass, as does any value when no pattern is configured or
            // the config is null.
            object stringRegEx = null;
            if (caseDataConfig != null)
            {
                caseDataConfig.TryGetValue(CaseDataCfg.StringRegEx, out stringRegEx);
            }

            string stringRegExValue = stringRegEx as string;
            string stringValue = value as string;

            if (string.IsNullOrEmpty(stringValue))
            {
                return true;
            }
            if (!string.IsNullOrEmpty(stringRegExValue))
            {
                try
                {
                    // IsMatch looks for a match anywhere in the value unless the pattern itself
                    // uses ^ and $; for example the pattern \d+ accepts "ab1".
                    Regex regEx = new Regex(stringRegExValue);
                    return regEx.IsMatch(stringValue);
                }
                catch (ArgumentException)
                {
                    // A pattern that does not compile lets the value pass rather than blocking
                    // input.
                    return true;
                }
            }
            return true;
        }

        public bool IsValidIntFormat(object value, Dictionary<string, object> caseDataConfig)
        {
            decimal decimalValue = 0;

            if (value == null)
            {
                return true;
            }
            // Only boxed ints and strings are checked; a boxed long, double or other type takes
            // the else branch below and passes unchecked.
            if (value is int)
            {
                decimalValue = (int)value;
            }
            else if (value is string)
            {
                if (string.IsNullOrEmpty(value as string))
                {
                    return true;
                }
                // Strings are parsed as decimal with current-culture rules, so "3.5" is accepted
                // at this step and only the range check below can reject it.
                if (!decimal.TryParse(value as string, out decimalValue))
                {
                    return false;
                }
            }
            else
            {
                // unable to determine how to convert value to integer
                return true;
            }

            // Bounds count only when stored as strings; a missing or non-string min becomes 0, so
            // negative numbers fail unless int.min-value is set, and a missing or unparsable max
            // becomes long.MaxValue.
            object intMinValue = null;
            object intMaxValue = null;

            if (caseDataConfig != null)
            {
                caseDataConfig.TryGetValue(CaseDataCfg.IntMinValue, out intMinValue);
                caseDataConfig.TryGetValue(CaseDataCfg.IntMaxValue, out intMaxValue);
            }

            long longMinValue = 0;
            if (!long.TryParse(intMinValue as string, out longMinValue))
            {
                longMinValue = 0;
            }

            long longMaxValue = 0;
            if (!long.TryParse(intMaxValue as string, out longMaxValue))
            {
                longMaxValue = long.MaxValue;
            }

            // Comparing as decimal keeps large values exact; for example "-5" with no config fails
            // because the default minimum 0 is greater than -5, while "12" with int.max-value "10"
            // fails on the upper bound.
            if ((decimal)longMinValue > decimalValue || (decimal)longMaxValue < decimalValue)
            {
                return false;
            }

            return true;
        }

        public bool IsValidFloatFormat(object value, Dictionary<string, object> caseDataConfig)
        {
            float floatValue = 0;
            float floatMinValue = 0;
            object floatMinValueConfig = null;
            object floatMaxValueConfig = null;

            if (value == null)
            {
                return true;
            }
            // Only boxed floats and strings are checked; a boxed double or int takes the else
            // branch and passes unchecked.
            if (value is float)
            {
                floatValue = (float)value;
            }
            else if (value is string)
            {
                if (string.IsNullOrEmpty(value as string))
                {
                    return true;
                }
                // The value is parsed with current-culture rules, while the bounds below are
                // parsed with en-US rules.
                if (!float.TryParse(value as string, out floatValue))
                {
                    return false;
                }
            }
            else
            {
                // unable to determine how to convert value to float
                return true;
            }

            if (caseDataConfig != null)
            {
                caseDataConfig.TryGetValue(CaseDataCfg.FloatMinValue, out floatMinValueConfig);
                caseDataConfig.TryGetValue(CaseDataCfg.FloatMaxValue, out floatMaxValueConfig);
            }

            // Bounds may be stored in any object form; each is turned to text, the current
            // culture's decimal separator is replaced by '.', and the result parsed with en-US
            // rules. In a culture using ',' as separator, a stored "1,5" becomes "1.5" and parses
            // to 1.5.
            CultureInfo ci = new CultureInfo("en-US", false);
            System.Globalization.NumberFormatInfo nfi = ci.NumberFormat;
            string floatMinDecimalValue;
            if (floatMinValueConfig != null)
            {
                floatMinDecimalValue = floatMinValueConfig.ToString().Replace(
                    CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                if (!float.TryParse(floatMinDecimalValue, NumberStyles.Any, nfi, out floatMinValue))
                {
                    // An unparsable or missing minimum stays 0, so negative values fail unless
                    // float.min-value is set, as in the int check.
                    floatMinValue = 0;
                }
            }

            float floatMaxValue = float.MaxValue;
            if (floatMaxValueConfig != null)
            {
                string floatMaxDecimalValue = floatMaxValueConfig.ToString().Replace(
                    CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                if (!float.TryParse(floatMaxDecimalValue, NumberStyles.Any, nfi, out floatMaxValue))
                {
                    // An unparsable maximum falls back to float.MaxValue, leaving the upper side
                    // unbounded.
                    floatMaxValue = float.MaxValue;
                }
            }

            if (floatMinValue > floatValue || floatMaxValue < floatValue)
            {
                return false;
            }

            return true;
        }

        public bool IsValidAnyFormat(object value, Dictionary<string, object> caseDataConfig)
        {
            // Date, bool, enum, list and time types, and a missing display type, all fall to the
            // default and are accepted.
            switch (GetDisplayType(caseDataConfig))
            {
                case CaseDataCfg.StringType:
                    // The length check runs first; the regex is only evaluated for values within
                    // the limit.
                    if (IsValidStringFormatMaxLength(value, caseDataConfig))
                    {
                        return IsValidStringFormatRegex(value, caseDataConfig);
                    }
                    else return false;

                case CaseDataCfg.IntType:
                    return IsValidIntFormat(value, caseDataConfig);

                case CaseDataCfg.FloatType:
                    return IsValidFloatFormat(value, caseDataConfig);

                default:
                    return true;
            }
        }

        public bool IsCaseDataListValid(IList<CaseData>[] listOfCaseDataArray)
        {
            // The array itself must be non-null; null lists inside it are skipped.
            foreach (IList<CaseData> listOfCaseData in listOfCaseDataArray)
            {
                if (listOfCaseData != null)
                {
                    foreach (CaseData caseData in listOfCaseData)
                    {
                        // Read-only fields are never validated; the first editable field whose
                        // converted graphic value fails IsValidAnyFormat makes the whole set
                        // invalid.
                        if (!caseData.ReadOnly && !IsValidAnyFormat(
                            caseData.GetConvertedGraphicDataToData(),
                            caseData.AdvancedConfig))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public IList<CaseData> DiscardEditedValues(IList<CaseData>[] listOfCaseDataArray)
        {
            // Collects uncommitted additional fields with pending edits; these are returned rather
            // than reset, and all other edited editable fields are reset from their stored values.
            List<CaseData> addedCaseDataList = new List<CaseData>();
            foreach (IList<CaseData> listOfCaseData in listOfCaseDataArray)
            {
                if (listOfCaseData != null)
                {
                    foreach (CaseData caseData in listOfCaseData)
                    {
                        // A field counts as edited only when its displayed and stored values are
                        // out of sync; read-only fields are left as they are.
                        if (!caseData.ReadOnly &&
                            !caseData.AreGraphicAndDataSynchronized())
                        {
                            if (caseData.IsAdditional && 
                                !caseData.IsCommittedToBackEnd)
                            {
                                addedCaseDataList.Add(caseData);
                            }
                            else
                            {
                                caseData.ResetGraphicDataValueFromDataValue();
                            }
                        }
                    }
                }
            }
            return addedCaseDataList;
        }

        /// <summary>
        /// Indicates whether interaction is closable, containing invalid data or already restoring or not.
        /// </summary>
        public bool AreInteractionsClosable(IList<IInteraction> interactions)
        {
            // A null list returns true; false is returned only when the user answers No to the
            // discard prompt.
            if (interactions != null)
            {
                bool discardIncorrectInfo = false;
                foreach (IInteraction i in interactions)
                {
                    bool isEditableInfoValid = true;
                    // The view models are looked up in each interaction's UserData by fixed keys,
                    // and either or both may be absent.
                    IGenericDataViewModel caseDataViewModel = i.UserData.
                        TryGetValue<string, object>("CaseDataViewModel") as IGenericDataViewModel;
                    IGenericDataViewModel outboundRecordViewModel = i.UserData.
                        TryGetValue<string, object>("OutboundRecordViewModel") as IGenericDataViewModel;

                    // Because of the else-if, the outbound record is not checked when case data is
                    // already invalid; both are still discarded below once discarding has been
                    // agreed.
                    if (caseDataViewModel != null && !caseDataViewModel.IsCaseDataListValid())
                    {
                        log.Info("CaseDataViewModel contains invalid editable data");
                        isEditableInfoValid = false;
                    }
                    else if (outboundRecordViewModel != null && !outboundRecordViewModel.IsCaseDataListValid())
                    {
                        log.Info("OutboundRecordViewModel contains invalid editable data");
                        isEditableInfoValid = false;
                    }

                    // An interaction that is restoring counts as valid, so it never triggers the
                    // prompt by itself.
                    if (!isEditableInfoValid && i.IsRestoring)
                    {
                        log.Info("Interaction is IsRestoring");
                        isEditableInfoValid = true;
                    }

                    // The prompt appears at most once per call; after a Yes, discardIncorrectInfo
                    // stays true and edits are discarded for this and every later interaction in
                    // the list, including ones whose data is valid or that are restoring.
                    if (!isEditableInfoValid && !discardIncorrectInfo)
                    {
                        IWMessageBoxResult messageBoxResult = IWMessageBoxResult.None;
                        LanguageDictionary langDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                        var message = langDictionary.Translate(
                           "Windows.CaseView.DiscardMalformedCaseInfo", "String",
                           "Incorrect information in editable fields will be discarded. Are you sure that you want to proceed?", typeof(String)) as String;

                        // Dispatcher.Invoke runs the dialog on the UI thread and blocks until the
                        // delegate returns, so messageBoxResult is set before it is read below.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            messageBoxResult = IWMessageBoxView.Show(message, IWMessageBoxButtons.YesNo,
                                MessageBoxIcon.Question);
                            IWMessageBoxView.DestroyBoxResult();
                        }));

                        // Only an explicit No cancels; any other result, including None, is taken
                        // as agreement.
                        if (messageBoxResult == IWMessageBoxResult.No)
                        {
                            return false;
                        }
                        discardIncorrectInfo = true;
                    }

                    if (discardIncorrectInfo)
                    {
                        if (caseDataViewModel != null)
                        {
                            caseDataViewModel.DiscardEditedValues();
                        }
                        if (outboundRecordViewModel != null)
                        {
                            outboundRecordViewModel.DiscardEditedValues();
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Applies a system attribute's preset configuration to caseData, looking in the multimedia
        /// table first; returns false for null caseData, keys in neither table, or any exception,
        /// which is logged.
        /// </summary>
        public bool UpdateSystemCaseDataAdvancedConfig(KeyValueCollection userProperties,
            CaseData caseData)
        {
            if (caseData != null)
            {
                try
                {
                    if (multimediaSystemCaseDataProperties.ContainsKey(caseData.Key))
                    {
                        Dictionary<string, object> properties =
                            multimediaSystemCaseDataProperties[caseData.Key];

                        FillCaseData(caseData, properties, userProperties);

                        return true;
                    }
                    else if (voiceSystemCaseDataProperties.ContainsKey(caseData.Key))
                    {
                        Dictionary<string, object> properties =
                            voiceSystemCaseDataProperties[caseData.Key];

                        FillCaseData(caseData, properties, userProperties);

                        return true;
                    }
                }
                catch (Exception e)
                {
                    log.Error("UpdateSystemCaseDataAdvancedConfig Exception", e);
                }
            }
            return false;
        }

        private void FillCaseData(CaseData caseData, Dictionary<string,object> properties, KeyValueCollection userProperties)
        {
            // Every preset except ReadOnly is written into AdvancedConfig, replacing any existing
            // value under the same key; the ReadOnly preset sets the property directly.
            foreach (string key in properties.Keys)
            {
                if (key == "ReadOnly")
                {
                    caseData.ReadOnly = (bool)properties[key];
                }
                else
                {
                    if (caseData.AdvancedConfig == null)
                    {
                        caseData.AdvancedConfig = new Dictionary<string, object>();
                    }
                    caseData.AdvancedConfig[key] = properties[key];
                }
            }
            // Among the built-in presets only ScheduledAt lacks ReadOnly, so only it lets the
            // user's "interaction-workspace" "read-only" option decide; a missing, empty or
            // unparsable option leaves ReadOnly unchanged.
            if (!properties.ContainsKey("ReadOnly"))
            {
                if (userProperties != null &&
                    userProperties.ContainsKey("interaction-workspace"))
                {
                    KeyValueCollection options =
                        userProperties.GetAsKeyValueCollection("interaction-workspace");
                    string readOnly = options["read-only"] as string;
                    bool accessMode = false;
                    if (!string.IsNullOrEmpty(readOnly))
                    {
                        // bool.TryParse accepts "true" or "false" in any letter case; anything
                        // else leaves the flag as it was.
                        if (bool.TryParse(readOnly, out accessMode))
                        {
                            caseData.ReadOnly = accessMode;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the value of the system caseData in the Interaction.
        /// If different, updates the caseData value.
        /// Return true if the value is updated.
        /// </summary>
        public bool UpdateSystemCaseDataValue(IInteraction interaction, CaseData caseData)
        {
            // Returns true whenever the interaction has a non-null value for a system key and it
            // has been passed to SetSystemCaseDataValue, without comparing it with the field's
            // current value; null arguments, non-system keys and exceptions give false.
            if (interaction != null && caseData != null)
            {
                try
                {
                    if (multimediaSystemCaseDataProperties.ContainsKey(caseData.Key) ||
                        voiceSystemCaseDataProperties.ContainsKey(caseData.Key))
                    {
                        // The value is read from the interaction under the field's key, so the
                        // table key names must match the interaction's attribute names.
                        object caseDataValue = interaction.GetAttributeInteraction(caseData.Key);
                        if (caseDataValue != null)
                        {
                            SetSystemCaseDataValue(caseData, caseDataValue);
                            return true;
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("UpdateSystemCaseDataValue Exception", e);
                }
            }
            return false;
        }

        public void SetSystemCaseDataValue(CaseData caseData, object caseDataValue)
        {
            // Null arguments, non-system keys and exceptions leave DataValue untouched; exceptions
            // are logged.
            if (caseData != null && caseDataValue != null)
            {
                try
                {
                    if (multimediaSystemCaseDataProperties.ContainsKey(caseData.Key) ||
                        voiceSystemCaseDataProperties.ContainsKey(caseData.Key))
                    {
                        // Booleans and enums are stored as integer text; for date fields this
                        // value may be replaced just below.
                        caseData.DataValue = GetCorrectSystemValue(caseDataValue);

                        DateTime result;
                        // Here, we apply the correct format for the displayed date just in
                        // case the automatic conversion didn't succeed.
                        if (caseData.AdvancedConfig !=null &&
                            caseData.AdvancedConfig.ContainsKey("display-type") &&
                            caseData.AdvancedConfig.ContainsKey("date.time-format") &&
                            caseData.AdvancedConfig["display-type"].ToString() ==
                            CaseDataCfg.DateType &&
                            !DateTime.TryParseExact(caseDataValue.ToString(), 
                                caseData.AdvancedConfig["date.time-format"].ToString(), 
                                CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result) && 
                            DateTime.TryParse(caseDataValue.ToString(), out result))
                        {
                            // Runs only for date fields whose value does not already match
                            // date.time-format exactly but still parses with current-culture
                            // rules; the parsed date is then rewritten in the configured format.
                            caseData.DataValue =
                            result.ToString(
                                caseData.AdvancedConfig["date.time-format"].ToString());
                        }
                    }
                }
                catch (Exception e)
                {
                    log.Error("SetSystemCaseDataValue Exception", e);
                }
            }
        }

        public string GetCorrectSystemValue(object caseDataValue)
        {
            string result = null;
            // Null input, or a failure while converting, returns null.
            if (caseDataValue != null)
            {
                try
                {
                    // Booleans and enums become their integer text, so true gives "1" and an enum
                    // member with underlying value 3 gives "3"; an enum value beyond the int range
                    // throws inside and yields null.
                    if (caseDataValue is Boolean || caseDataValue is Enum)
                    {
                        result = Convert.ToInt32(caseDataValue).ToString();
                    }
                    else
                    {
                        result = caseDataValue.ToString();
                    }
                }
                catch (Exception e)
                {
                    log.Error("GetCorrectSystemValue Exception", e);
                }
            }
            return result;

        }

        public bool AreSystemCaseDataValuesEqual(CaseData caseData, object caseDataValue1, object caseDataValue2)
        {
            bool result = false;
            // Any null argument, or an exception, gives false.
            if (caseData != null && caseDataValue1 != null && caseDataValue2 != null)
            {
                try
                {
                    // For date fields, each side that does not match date.time-format exactly but
                    // parses with current-culture rules is rewritten in that format first, so two
                    // spellings of the same instant compare equal.
                    if (caseData.AdvancedConfig != null && caseData.AdvancedConfig.ContainsKey("display-type") &&
                            caseData.AdvancedConfig.ContainsKey("date.time-format") &&
                            caseData.AdvancedConfig["display-type"].ToString() ==
                            CaseDataCfg.DateType)
                    {
                        DateTime result1;
                        if (!DateTime.TryParseExact(caseDataValue1.ToString(),
                                                    caseData.AdvancedConfig["date.time-format"].ToString(),
                                                    CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result1) && 
                            DateTime.TryParse(caseDataValue1.ToString(), out result1))
                        {
                            caseDataValue1 = result1.ToString(caseData.AdvancedConfig["date.time-format"].ToString());
                        }

                        DateTime result2;
                        if (!DateTime.TryParseExact(caseDataValue2.ToString(),
                                                    caseData.AdvancedConfig["date.time-format"].ToString(),
                                                    CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out result2) &&
                            DateTime.TryParse(caseDataValue2.ToString(), out result2))
                        {
                            caseDataValue2 = result2.ToString(caseData.AdvancedConfig["date.time-format"].ToString());
                        }
                    }

                    // The final comparison is ordinal on the string forms, so values of different
                    // types match when their text matches.
                    result = caseDataValue1.ToString() == caseDataValue2.ToString();
                }
                catch (Exception e)
                {
                    log.Error("AreSystemCaseDataValuesEqual Exception", e);
                }
            }
            return result;
        }

        /// <summary>
        /// Checks if the value of the system caseData of the Interaction is valid to
        /// replace its container.
        /// </summary>
        public bool IsSystemCaseDataValid(IInteraction interaction, CaseData caseData)
        {
            // Multimedia keys are valid for every interaction type except InteractionVoice and
            // InteractionIM, and voice keys only for those two; keys in neither table, null
            // arguments and exceptions give false.
            if (interaction != null && caseData != null)
            {
                try
                {
                    if (multimediaSystemCaseDataProperties.ContainsKey(caseData.Key) &&
                        interaction.Type != "InteractionVoice" &&
                        interaction.Type != "InteractionIM")
                    {
                        return true;
                    }
                    if (voiceSystemCaseDataProperties.ContainsKey(caseData.Key) &&
                        (interaction.Type == "InteractionVoice" ||
                        interaction.Type == "InteractionIM"))
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    log.Error("IsSystemCaseDataValid Exception", e);
                }
            }
            return false;
        }

        public bool IsCaseDataSystem(CaseData caseData)
        {
            if (caseData != null)
            {
                try
                {
                    // True when the key is in either table; a null Key throws in ContainsKey,
                    // which is logged and gives false.
                    if (multimediaSystemCaseDataProperties.ContainsKey(caseData.Key) ||
                        voiceSystemCaseDataProperties.ContainsKey(caseData.Key))
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    log.Error("IsCaseDataSystem Exception", e);
                }
            }
            return false;

        }

        public IList<string> GetAllSystemProperties()
        {
            // A new list on each call: multimedia names first, then voice names, each in its
            // dictionary's enumeration order.
            List<string> allSystemProperties = new List<string>();

            foreach (string property in
                multimediaSystemCaseDataProperties.Keys)
            {
                allSystemProperties.Add(property);
            }

            foreach (string property in
                voiceSystemCaseDataProperties.Keys)
            {
                allSystemProperties.Add(property);
            }

            return allSystemProperties;
        }

        private void InitSystemCaseDataProperties()
        {
            Dictionary<string, object> systemProperties = null;

            // Fresh tables on every call; Dictionary.Add throws on a repeated name, so each name
            // may appear only once per table.
            multimediaSystemCaseDataProperties = new Dictionary<string, Dictionary<string, object>>();
            voiceSystemCaseDataProperties = new Dictionary<string, Dictionary<string, object>>();

            #region multimedia
            string[] multimediaGroupDateTimeProperties =
            {
                "AbandonedAt",
                "DeliveredAt",
                "MovedToQueueAt",
                "PlacedInQueueAt",
                "ReceivedAt",
                "SubmittedAt",
                "HeldAt",
                "CompletedAt",
                "AssignedAt",
            };

            string[] multimediaStringProperties =
            {
                "ExternalId",
                "InQueues",
                "InteractionId",
                "InteractionSubtype",
                "InteractionType",
                "MediaType",
                "OutQueues",
                "ParentId",
                "Queue",
                "SubmittedBy",
                "Workbin",
                "WorkbinAgentGroupId",
                "WorkbinAgentId",
                "WorkbinPlaceGroupId",
                "WorkbinPlaceId",
                "AssignedTo",
                "InteractionState",
                "IsLocked",
                "IsOnline",
                "PlaceInQueueSeq",
                "SubmitSeq",
                "TenantId"
            };

            foreach (string propertyName in multimediaGroupDateTimeProperties)
            {
                // Each attribute gets its own dictionary, so its presets can differ from those of
                // other attributes.
                systemProperties = new Dictionary<string, object>();
                systemProperties.Add("ReadOnly", true);
                systemProperties.Add(CaseDataCfg.DisplayType, CaseDataCfg.DateType);
                // T and Z are not .NET custom format specifiers and are copied literally, so the Z
                // in formatted output is fixed text and does not depend on the value's
                // DateTimeKind.
                systemProperties.Add(CaseDataCfg.DateTimeFormat, "yyyy-MM-ddTHH:mm:ssZ");
                systemProperties.Add(CaseDataCfg.DateUTCTimeZone, "true");

                multimediaSystemCaseDataProperties.Add(propertyName, systemProperties);
            }

            //ScheduledAt doesn't have ReadOnly property
            systemProperties = new Dictionary<string, object>();
            systemProperties.Add(CaseDataCfg.DisplayType, CaseDataCfg.DateType);
            systemProperties.Add(CaseDataCfg.DateTimeFormat, 
                "yyyy-MM-ddTHH:mm:ssZ");
            systemProperties.Add(CaseDataCfg.DateUTCTimeZone, "true");

            multimediaSystemCaseDataProperties.Add("ScheduledAt", systemProperties);

            foreach (string propertyName in multimediaStringProperties)
            {
                systemProperties = new Dictionary<string, object>();
                // String attributes set no max length or pattern, and being read-only they are
                // skipped by IsCaseDataListValid.
                systemProperties.Add("ReadOnly", true);
                systemProperties.Add(CaseDataCfg.DisplayType, CaseDataCfg.StringType);

                multimediaSystemCaseDataProperties.Add(propertyName, systemProperties);
            }
            #endregion

            #region voice
            string[] voiceStringProperties =
            {
                "ANI",
                "CallID",
                "ConnID",
                "CustomerID",
                "DNIS",
                "NetworkCallID",
                "NetworkNodeID",
                "PreviousConnID",
                "Server",
                "ThisDN"
            };

            foreach (string propertyName in voiceStringProperties)
            {
                // Voice attributes get the same read-only string preset as the multimedia string
                // attributes.
                systemProperties = new Dictionary<string, object>();
                systemProperties.Add("ReadOnly", true);
                systemProperties.Add(CaseDataCfg.DisplayType, CaseDataCfg.StringType);

                voiceSystemCaseDataProperties.Add(propertyName, systemProperties);
            }
            #endregion
        }
    }

    /// <summary>
    /// Key names read from a field's advanced configuration and the display-type values compared
    /// against them; being abstract and holding only constants, it is never instantiated.
    /// </summary>
    public abstract class CaseDataCfg
    {
        #region Constants
        public const string DisplayType = "display-type";
        public const string Display = "display";
        public const string DisplayName = "display-name";

        public const string BoolType = "bool";
        public const string BoolFalseValue = "bool.false-value";
        public const string BoolTrueValue = "bool.true-value";

        public const string IntType = "int";
        /// <summary>
        /// IsValidIntFormat honours these bounds only when they are stored as strings.
        /// </summary>
        public const string IntMaxValue = "int.max-value";
        public const string IntMinValue = "int.min-value";
        public const string IntStorageType = "int.storage-type";

        public const string FloatType = "float";
        /// <summary>
        /// IsValidFloatFormat reads these bounds from any object through ToString.
        /// </summary>
        public const string FloatMaxValue = "float.max-value";
        public const string FloatMinValue = "float.min-value";

        public const string DateType = "date";
        public const string DateTimeFormat = "date.time-format";
        public const string DateUTCTimeZone = "date.utc-time-zone";

        public const string EnumType = "enum";
        public const string EnumBusinessAttribute = "enum.business-attribute";

        public const string ListType = "list";
        public const string ListDefaultValue = "list-default-value";

        public const string StringType = "string";
        /// <summary>
        /// Read by GetStringFormatMaxLength, which accepts either a string or a boxed int.
        /// </summary>
        public const string StringMaxLength = "string.max-length";
        public const string StringRegEx = "string.expression";
        public const string StringRegExInstructions = "string.expression-instructions";

        /// <summary>
        /// Not the "ReadOnly" key used in the system presets, which FillCaseData applies to the
        /// property instead of storing in AdvancedConfig.
        /// </summary>
        public const string ReadOnly = "read-only";

        public const string ExpressionURL = "expression.url";

        public const string URLPreviewEnable = "url-preview.enable";

        public const string URLPreviewSize = "url-preview.size";

        public const string IsDefaultValue = "isDefault";
        
        public const string TimeType = "time";

        #endregion
    }
}

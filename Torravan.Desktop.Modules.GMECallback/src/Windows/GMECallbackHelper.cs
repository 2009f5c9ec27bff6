/*
 * Turns the callback-related attached data of an interaction into typed values and read-only
 * display rows. GMECallbackPreviewProperties and GMECallbackProperties each read a fixed set of
 * keys from a KeyValueCollection into properties, clearing them first in Initialise. The helper's
 * private builders walk the field-name lists configured in GMECallbackOptions.Default and emit one
 * localized CaseData row per recognised name, in the configured order. Static lookups return the
 * session id stored under an "ORSI:"-prefixed key, the service name and the time shift, and test
 * whether callback data is present. Further helpers match a minute offset to a system time zone
 * and test a string against the configured phone number pattern.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.GMECallback.Windows
{
    /// <summary>
    /// GMECallbackPreviewProperties class 
    /// Used to retrieve preview values from interaction attached Datas
    /// </summary>
    class GMECallbackPreviewProperties
    {
        /// <summary>
        /// These strings serve twice: as attached-data keys, and as the names recognised in
        /// GMECallbackPreviewInformationContent by GetCallbackPreviewInformationToDisplay.
        /// </summary>
        public const string ATTACHED_DATA_KEY_1 = "1";
        public const string ATTACHED_DATA_KEY_2 = "2";
        public const string ATTACHED_DATA_KEY_3 = "3";
        public const string ATTACHED_DATA_KEY_4 = "4";
        public const string ATTACHED_DATA_KEY_5 = "5";

        /// <summary>
        /// Key '1'
        /// </summary>
        public String ValueForKey1 { get; private set; }

        /// <summary>
        /// Key '2'
        /// </summary>
        public String ValueForKey2 { get; private set; }

        /// <summary>
        /// Key '3'
        /// </summary>
        public String ValueForKey3 { get; private set; }

        /// <summary>
        /// Key '4'
        /// </summary>
        public String ValueForKey4 { get; private set; }

        /// <summary>
        /// Key '5'
        /// </summary>
        public String ValueForKey5 { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="attributes"></param>
        public GMECallbackPreviewProperties(KeyValueCollection attributes)
        {
            // Both constructors funnel into Initialise, which can also be called later to reload
            // an existing instance from other data.
            Initialise(attributes);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="interaction"></param>
        public GMECallbackPreviewProperties(IInteraction interaction)
        {
            // Reads from the interaction's full attached data; if that collection is null, every
            // value stays null.
            Initialise(interaction.GetAllAttachedData());
        }

        /// <summary>
        /// Initialize with attached data values
        /// </summary>
        /// <param name="attributes"></param>
        public void Initialise(KeyValueCollection attributes)
        {
            // Values are cleared first, so a reload from a collection that lacks a key does not
            // keep the value from an earlier load.
            ValueForKey1 = null;
            ValueForKey2 = null;
            ValueForKey3 = null;
            ValueForKey4 = null;
            ValueForKey5 = null;

            if (attributes != null)
            {
                // Values are kept exactly as GetAsString returns them, with no trimming or
                // defaulting in this class.
                ValueForKey1 = attributes.GetAsString(ATTACHED_DATA_KEY_1);
                ValueForKey2 = attributes.GetAsString(ATTACHED_DATA_KEY_2);
                ValueForKey3 = attributes.GetAsString(ATTACHED_DATA_KEY_3);
                ValueForKey4 = attributes.GetAsString(ATTACHED_DATA_KEY_4);
                ValueForKey5 = attributes.GetAsString(ATTACHED_DATA_KEY_5);
            }
        }

    }

    /// <summary>
    /// GMECallbackProperties class 
    /// Used to retrieve ORSI sessionId from interaction attached Datas
    /// </summary>
    class GMECallbackProperties
    {
        /// <summary>
        /// The GMS_ keys hold the callback data. "ORSI:" is matched only as a key prefix, "Session"
        /// is looked up inside the nested collection under such a key, and "time_shift" is read
        /// only by GetCustomerTimeShift.
        /// </summary>
        public const string ATTACHED_DATA_KEY_GMS_Call_Direction        = "GMS_Call_Direction";
        public const string ATTACHED_DATA_KEY_GMS_Cb_Desired_Time       = "GMS_Cb_Desired_Time";
        public const string ATTACHED_DATA_KEY_GMS_Cb_Type               = "GMS_Cb_Type";
        public const string ATTACHED_DATA_KEY_GMS_Customer_Number       = "GMS_Customer_Number";
        public const string ATTACHED_DATA_KEY_GMS_ServiceName           = "GMS_ServiceName";
        public const string ATTACHED_DATA_KEY_Customer_Time_Shift       = "time_shift";
        public const string ATTACHED_DATA_KEY_PREFIX_ORSI               = "ORSI:";
        public const string ATTACHED_DATA_KEY_Session                   = "Session";
        public const string ATTACHED_DATA_KEY_IW_GMECallbackInstructions = "IW_GMECallbackInstructions";

        /// <summary>
        /// Key 'GMS_Call_Direction'
        /// </summary>
        public String GMSCallDirection { get; private set; }

        /// <summary>
        /// Key 'GMS_Cb_Desired_Time'
        /// </summary>
        public DateTime GMSCallbackDesiredTime { get; private set; }

        /// <summary>
        /// Key 'GMS_Cb_Type'
        /// </summary>
        public String GMSCallbackType { get; private set; }

        /// <summary>
        /// Key 'GMS_Customer_Number'
        /// </summary>
        public String GMSCustomerNumber { get; private set; }

        /// <summary>
        /// Key 'IW_GMECallbackInstructions'
        /// </summary>
        public String IW_GMECallbackInstructions { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="attributes"></param>
        public GMECallbackProperties(KeyValueCollection attributes)
        {
            Initialise(attributes);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="interaction"></param>
        public GMECallbackProperties(IInteraction interaction)
        {
            Initialise(interaction.GetAllAttachedData());
        }

        /// <summary>
        /// Initialize with attached data values
        /// </summary>
        /// <param name="attributes"></param>
        public void Initialise(KeyValueCollection attributes)
        {
            GMSCallDirection = null;
            // With null attributes, the desired time stays at the moment Initialise ran rather
            // than a value taken from the callback.
            GMSCallbackDesiredTime = DateTime.Now;
            GMSCallbackType = null;
            GMSCustomerNumber = null;
            IW_GMECallbackInstructions = null;

            if (attributes != null)
            {
                GMSCallDirection = attributes.GetAsString(ATTACHED_DATA_KEY_GMS_Call_Direction); ;
                // Convert.ToDateTime parses with the current culture. A null string gives
                // DateTime.MinValue, and text that is not a date throws FormatException out of
                // Initialise and so out of the constructor.
                GMSCallbackDesiredTime = Convert.ToDateTime(attributes.GetAsString(ATTACHED_DATA_KEY_GMS_Cb_Desired_Time));
                GMSCallbackType = attributes.GetAsString(ATTACHED_DATA_KEY_GMS_Cb_Type);
                GMSCustomerNumber = attributes.GetAsString(ATTACHED_DATA_KEY_GMS_Customer_Number); ;
                
                IW_GMECallbackInstructions  = attributes.GetAsString(ATTACHED_DATA_KEY_IW_GMECallbackInstructions);

            }
        }

        /// <summary>
        /// Gets the ORS callback session id
        /// </summary>
        public static string GetORSCallbackSessionId(KeyValueCollection attributes)
        {
            if (attributes == null)
            {
                return null;
            }

            // Returns the Session of the first key, in the collection's enumeration order, that
            // starts with "ORSI:". The prefix test is case-sensitive, so a key such as "orsi:abc"
            // is not taken, and later matching keys are ignored.
            foreach (string attributeKey in attributes.Keys)
            {
                if (attributeKey.StartsWith(ATTACHED_DATA_KEY_PREFIX_ORSI))
                {
                    // The value under the prefixed key is read as a nested collection, and the
                    // Session entry inside it is the result.
                    KeyValueCollection orsiAttachedData = attributes.GetAsKeyValueCollection(attributeKey);
                    string sessionId = orsiAttachedData.GetAsString(ATTACHED_DATA_KEY_Session);
                    return sessionId;
                }
            }

            return null;
        }

        public static string GetGMSServiceName(KeyValueCollection attributes)
        {
            if (attributes == null)
            {
                return null;
            }
            return attributes.GetAsString(ATTACHED_DATA_KEY_GMS_ServiceName);
        }

        public static string GetCustomerTimeShift(KeyValueCollection attributes)
        {
            if (attributes == null)
            {
                return null;
            }
            return attributes.GetAsString(ATTACHED_DATA_KEY_Customer_Time_Shift);
        }

        public static bool ContainsGMSKey(KeyValueCollection attributes)
        {
            if (attributes == null)
            {
                return false;
            }

            // A non-empty GMS_Cb_Type alone marks the data as callback data; the other GMS keys
            // are not checked.
            string callbackType = attributes.GetAsString(ATTACHED_DATA_KEY_GMS_Cb_Type);
            return !string.IsNullOrEmpty(callbackType);
        }
    }

    public static class GMECallbackHelper
    {
        /// <summary>
        /// Gets the case datas to display (CallbackPreviewInformation).
        /// </summary>
        /// <param name="gmeCbPreviewProperties">the gme callback properties</param>
        /// <returns></returns>
        private static ObservableCollection<Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData> GetCallbackPreviewInformationToDisplay(
                                GMECallbackPreviewProperties gmeCbPreviewProperties)
        {
            // For null properties an empty collection is returned, so callers always get a list
            // they can bind.
            ObservableCollection<Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData> caseDataCollection = 
                                                                new ObservableCollection<Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData>();

            if (gmeCbPreviewProperties != null)
            {
                // Rows follow the order of the configured name list: a list of "3","1" puts the
                // key-3 row first. Names outside "1" to "5" are skipped, and a name listed twice
                // yields two rows.
                foreach (string name in GMECallbackOptions.Default.GMECallbackPreviewInformationContent)
                {
                    switch (name)
                    {
                        case GMECallbackPreviewProperties.ATTACHED_DATA_KEY_1:
                            // Each row's label is fetched from the localization dictionary by
                            // resource key, with property "Text". The row is read-only and not
                            // flagged as attached data, and its value is null when the key was
                            // absent.
                            caseDataCollection.Add(
                                new Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData()
                                {
                                    Key = GMECallbackPreviewProperties.ATTACHED_DATA_KEY_1,
                                    DisplayName = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackPreviewInformation.ValueForKey1", "Text"),
                                    IsAttachedData = false,
                                    DataValue = gmeCbPreviewProperties.ValueForKey1,
                                    ReadOnly = true
                                });
                            break;
                        case GMECallbackPreviewProperties.ATTACHED_DATA_KEY_2:
                            caseDataCollection.Add(
                                new Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData()
                                {
                                    Key = GMECallbackPreviewProperties.ATTACHED_DATA_KEY_2,
                                    DisplayName = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackPreviewInformation.ValueForKey2", "Text"),
                                    IsAttachedData = false,
                                    DataValue = gmeCbPreviewProperties.ValueForKey2,
                                    ReadOnly = true
                                });
                            break;
                        case GMECallbackPreviewProperties.ATTACHED_DATA_KEY_3:
                            caseDataCollection.Add(
                                new Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData()
                                {
                                    Key = GMECallbackPreviewProperties.ATTACHED_DATA_KEY_3,
                                    DisplayName = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackPreviewInformation.ValueForKey3", "Text"),
                                    IsAttachedData = false,
                                    DataValue = gmeCbPreviewProperties.ValueForKey3,
                                    ReadOnly = true
                                });
                            break;
                        case GMECallbackPreviewProperties.ATTACHED_DATA_KEY_4:
                            caseDataCollection.Add(
                                new Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData()
                                {
                                    Key = GMECallbackPreviewProperties.ATTACHED_DATA_KEY_4,
                                    DisplayName = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackPreviewInformation.ValueForKey4", "Text"),
                                    IsAttachedData = false,
                                    DataValue = gmeCbPreviewProperties.ValueForKey4,
                                    ReadOnly = true
                                });
                            break;
                        case GMECallbackPreviewProperties.ATTACHED_DATA_KEY_5:
                            caseDataCollection.Add(
                                new Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData()
                                {
                                    Key = GMECallbackPreviewProperties.ATTACHED_DATA_KEY_5,
                                    DisplayName = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackPreviewInformation.ValueForKey5", "Text"),
                                    IsAttachedData = false,
                                    DataValue = gmeCbPreviewProperties.ValueForKey5,
                                    ReadOnly = true
                                });
                            break;
                    }
                }
            }

            return caseDataCollection;
        }

        /// <summary>
        /// Gets the case datas to display (CallbackInformation).
        /// </summary>
        /// <param name="gmeCbProperties">the gme callback properties</param>
        /// <returns></returns>
        private static ObservableCollection<Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData> GetCallbackInformationToDisplay(
                                GMECallbackProperties gmeCbProperties)
        {
            ObservableCollection<Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData> caseDataCollection =
                                                                new ObservableCollection<Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData>();

            if (gmeCbProperties != null)
            {
                // The recognised names here are DesiredTime, Type, Number and Instructions; any
                // other configured name is skipped, and duplicates yield repeated rows.
                foreach (string name in GMECallbackOptions.Default.GMECallbackInformationContent)
                {
                    switch (name)
                    {
                        case "DesiredTime":
                            // The row's value is the DateTime itself rather than text, so how it
                            // reads depends on how the row is shown. With null attributes it is
                            // the load time.
                            caseDataCollection.Add(
                                new Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData()
                                {
                                    Key = GMECallbackProperties.ATTACHED_DATA_KEY_GMS_Cb_Desired_Time,
                                    DisplayName = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackInformation.DesiredTime", "Text"),
                                    IsAttachedData = false,
                                    DataValue = gmeCbProperties.GMSCallbackDesiredTime,
                                    ReadOnly = true
                                });
                            break;
                        case "Type":
                            // The raw type passes through FormatCallbackType, so the two known
                            // types show localized text and any other value shows as received.
                            caseDataCollection.Add(
                                new Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData()
                                {
                                    Key = GMECallbackProperties.ATTACHED_DATA_KEY_GMS_Cb_Type,
                                    DisplayName = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackInformation.Type", "Text"),
                                    IsAttachedData = false,
                                    DataValue = FormatCallbackType(gmeCbProperties.GMSCallbackType),
                                    ReadOnly = true
                                });
                            break;
                        case "Number":
                            caseDataCollection.Add(
                                new Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData()
                                {
                                    Key = GMECallbackProperties.ATTACHED_DATA_KEY_GMS_Customer_Number,
                                    DisplayName = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackInformation.Number", "Text"),
                                    IsAttachedData = false,
                                    DataValue = gmeCbProperties.GMSCustomerNumber,
                                    ReadOnly = true

                                });
                            break;
                        case "Instructions":
                            // Unlike the other rows, Instructions is left out entirely when its
                            // text is null or empty; Number, for instance, is added even with a
                            // null value.
                            if (!string.IsNullOrEmpty(gmeCbProperties.IW_GMECallbackInstructions))
                            {
                                caseDataCollection.Add(
                                    new Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData()
                                    {
                                        Key = GMECallbackProperties.ATTACHED_DATA_KEY_IW_GMECallbackInstructions,
                                        DisplayName = Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackInformation.Instructions", "Text"),
                                        IsAttachedData = false,
                                        DataValue = gmeCbProperties.IW_GMECallbackInstructions,
                                        ReadOnly = true
                                    });
                            }
                            break;
                    }
                }
            }

            return caseDataCollection;
        }


        /// <summary>
        /// Gets the interaction case datas to display (CallbackInformation).
        /// </summary>
        /// <param name="interaction">the interaction</param>
        /// <returns></returns>
        public static ObservableCollection<Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData> GetGMECallbackInformationToDisplay(
                                IInteraction interaction)
        {
            // Builds the properties from the interaction's attached data and then the rows; an
            // unparsable desired time throws here, before any row is built.
            return GetCallbackInformationToDisplay(new GMECallbackProperties(interaction));
        }

        /// <summary>
        /// Gets the predictive caller case datas to display (CallbackInformation).
        /// </summary>
        /// <param name="attributes">the attached datas</param>
        /// <returns></returns>
        public static ObservableCollection<Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.CaseData> GetGMECallbackInformationToDisplay(
                                KeyValueCollection attributes)
        {
            // Same as the interaction overload, but reads a collection the caller already holds.
            return GetCallbackInformationToDisplay(new GMECallbackProperties(attributes));
        }

        /// <summary>
        /// Format Callback Type
        /// </summary>
        /// <param name="cbType"></param>
        /// <returns></returns>
        public static string FormatCallbackType(string cbType)
        {
            // The comparison is exact and case-sensitive: "immediate" and "scheduled" map to
            // localized labels, while "Immediate" is returned unchanged.
            if (cbType == "immediate")
            {
                return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackInformation.Type.Immediate", "Text"); ;
            }
            else if (cbType == "scheduled")
            {
                return Tomers.WPF.Localization.LanguageDictionary.Current.Translate<string>("GMECallback.CallbackInformation.Type.Scheduled", "Text"); ;
            }

            // Any other type is shown as received; a null type gives a null value.
            return cbType;
        }

        /// <summary>
        /// HasInteractionGMECallbackInformation
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public static bool HasInteractionGMECallbackInformation(IInteraction interaction)
        {
            // A null interaction gives false; otherwise the answer is ContainsGMSKey over all of
            // the interaction's attached data.
            if (interaction == null)
            {
                return false;
            }

            return GMECallbackProperties.ContainsGMSKey(interaction.GetAllAttachedData());
        }

        /// <summary>
        /// GetGMECallbackSessionId
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public static string GetGMECallbackSessionId(IInteraction interaction)
        {
            // This lookup and the two after it return null for a null interaction and otherwise
            // delegate to the matching GMECallbackProperties method on all attached data.
            if (interaction == null)
            {
                return null;
            }

            return GMECallbackProperties.GetORSCallbackSessionId(interaction.GetAllAttachedData());
        }

        /// <summary>
        /// GetGMECallbackServiceName
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public static string GetGMECallbackServiceName(IInteraction interaction)
        {
            if (interaction == null)
            {
                return null;
            }

            return GMECallbackProperties.GetGMSServiceName(interaction.GetAllAttachedData());
        }


        /// <summary>
        /// GetCustomerTimeShift
        /// </summary>
        /// <param name="interaction"></param>
        /// <returns></returns>
        public static string GetCustomerTimeShift(IInteraction interaction)
        {
            if (interaction == null)
            {
                return null;
            }

            return GMECallbackProperties.GetCustomerTimeShift(interaction.GetAllAttachedData());
        }

        /// <summary>
        /// GetGMECallbackOptions
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static GMECallbackOptions GetGMECallbackOptions(IUnityContainer container, IConfigManager configManager)
        {
            // Starts from the shared default options and replaces them with a fresh instance built
            // from configManager when one is given; a null configManager yields
            // GMECallbackOptions.Default itself.
            GMECallbackOptions options = GMECallbackOptions.Default;

            if (configManager != null)
            {
                options = GMECallbackOptions.CreateNewInstance(configManager);
            }

            return options;
        }

        /// <summary>
        /// Convert a timeshif (int) into a TimeZoneInfo
        /// </summary>
        /// <param name="timeShift"></param>
        /// <returns></returns>
        public static TimeZoneInfo GetTimeZoneInfo(int timeShift)
        {
            // timeShift is in minutes and its sign is flipped: 300 gives an offset of -05:00, and
            // -60 gives +01:00.
            TimeSpan utcOffset = new TimeSpan(0, (-1 * timeShift), 0);

            ReadOnlyCollection<TimeZoneInfo> timeZoneInfoCollection = TimeZoneInfo.GetSystemTimeZones();
            // Returns the first system zone, in GetSystemTimeZones order, whose standard offset
            // equals that value. Daylight saving is ignored, and null comes back when no zone has
            // the offset, for example for a shift of 7.
            foreach (TimeZoneInfo timeZoneInfo in timeZoneInfoCollection)
            {
                if (timeZoneInfo.BaseUtcOffset == utcOffset)
                {
                    return timeZoneInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// Convert a timeshif (int) into a TimeZoneInfo
        /// </summary>
        /// <param name="timeShift"></param>
        /// <returns></returns>
        public static TimeZoneInfo GetTimeZoneInfo(int timeShift, DateTime? referenceDate)
        {
            TimeSpan utcOffset = new TimeSpan(0, (-1 * timeShift), 0);

            ReadOnlyCollection<TimeZoneInfo> timeZoneInfoCollection = TimeZoneInfo.GetSystemTimeZones();
            foreach (TimeZoneInfo timeZoneInfo in timeZoneInfoCollection)
            {
                if (referenceDate != null)
                {
                    // With a reference date, the zone's actual offset on that date is compared,
                    // daylight saving included. A shift of 240 gives -04:00, which on a summer
                    // date can match a zone whose standard offset is -05:00.
                    if (timeZoneInfo.GetUtcOffset(referenceDate.Value) == utcOffset)
                    {
                        return timeZoneInfo;
                    }
                }
                else
                {
                    // Without a date, this falls back to the standard offset, as in the
                    // one-argument overload.
                    if (timeZoneInfo.BaseUtcOffset == utcOffset)
                    {
                        return timeZoneInfo;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Check string to validate if it is a PhoneNumber as per the Configured Setting.
        /// </summary>
        /// <returns>bool true/false</returns>
        public static bool IsStringValidPhoneNumber(string phoneNumberStr)
        {
            // Returns true only when a pattern could be built and matched the string; every other
            // path, including any exception, ends in false.
            try
            {
                // If unable to get CoreOptions (should not be)
                // then Regular Expression can't be created
                // Check if regular expression is available else return false
                System.Text.RegularExpressions.Regex regularExpr = null;
                if (CoreOptions.Default != null)
                {
                    // The pattern is read from
                    // CoreOptions.Default.ExpressionPhoneNumberTeamCommunicator and compiled again
                    // on every call.
                    regularExpr = new System.Text.RegularExpressions.Regex(CoreOptions.Default.ExpressionPhoneNumberTeamCommunicator);
                }

                // IsMatch succeeds on a match anywhere in the string unless the pattern is
                // anchored, so "abc123" passes the pattern \d+.
                if (regularExpr != null && regularExpr.IsMatch(phoneNumberStr))
                {
                    return true;
                }
            }
            catch (Exception )
            {
                // Error determining if string match a RegEx PhoneNumber
                // Should not fail but return false as false values in config RegEx lead to exception
            }

            // An invalid pattern or a null input makes the Regex calls throw; that exception is
            // swallowed and the method falls through to false.
            return false;
        }
    }

}

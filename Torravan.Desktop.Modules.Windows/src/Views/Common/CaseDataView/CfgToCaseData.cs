/*
 * Turns case-data field options into typed settings and converts field values between their stored
 * text form and the typed objects the editor works with. LoadCfgCaseData runs first: it copies the
 * options of one field into CaseData.AdvancedConfig and, for enumerated fields, fetches business
 * attribute values from the configuration server into a "list" dictionary and a
 * "list-default-value" entry. DataToGraphicData, GraphicDataToData and GetDefaultValue then read a
 * dictionary of that shape, passed in as advancedConfig. Based on it, they decide how to parse a
 * stored value for display, how to write an edited value back, and what to show when there is no
 * value. These three readers keep no state between calls, so they can be called in any order once
 * the dictionary is filled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Config;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Windows.Views.Common.GenericDataView;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView
{
    /// <summary>
    /// Implements ICfgToCaseData; its only instance state is the injected services and the logger,
    /// so one instance can convert values for many fields.
    /// </summary>
    public class CfgToCaseData : ICfgToCaseData
    {
        /// <summary>
        /// Child logger created in the constructor; the enumeration lookup checks IsDebugEnabled
        /// before logging around its server round trip.
        /// </summary>
        private readonly ILogger log;

        readonly IAgent agent;
        readonly IConfigManager configManager;
        /// <summary>
        /// Supplies the working tenant and runs the enumerator queries in LoadCfgCaseData.
        /// </summary>
        readonly IConfigurationService configurationService;

        /// <summary>
        /// All dependencies come from injection; the given logger is replaced by a child logger
        /// named "CaseDataViewModel", so messages from this class appear under that name.
        /// </summary>
        public CfgToCaseData(IAgent agent, IConfigManager configManager, IConfigurationService configurationService, ILogger log)
        {
            this.log = log.CreateChildLogger("CaseDataViewModel");
            this.log.Debug("CfgToCaseData");

            this.agent = agent;
            this.configManager = configManager;
            this.configurationService = configurationService;
        }


        /// <summary>
        /// Fills caseData from one field's option collection. The whole collection is ignored
        /// unless it holds "display-type", so a section without that key leaves caseData untouched.
        /// Keys are handled in the collection's own order, and AdvancedConfig is created by
        /// whichever key needs it first.
        /// </summary>
        public void LoadCfgCaseData(CaseData caseData, KeyValueCollection collection)
        {
            if (collection.ContainsKey("display-type"))
            {
                foreach (string key in collection.AllKeys)
                {
                    // Every value is read as a string; a value of another type becomes null here,
                    // so the default branch stores null for it.
                    object val = collection[key] as string;
                    switch (key)
                    {
                        case "read-only":
                            bool bReadOnly;
                            // A value that is not "true" or "false" (case-insensitively) leaves
                            // ReadOnly as it was rather than resetting it.
                            if (bool.TryParse(val as string, out bReadOnly))
                                caseData.ReadOnly = bReadOnly;
                            break;
                        case "display-type":
                            string s = val as string;
                            if (caseData.AdvancedConfig == null)
                                caseData.AdvancedConfig = new Dictionary<string, object>();
                            // Dictionary.Add throws ArgumentException if "display-type" is already
                            // present, for example when AdvancedConfig was filled by an earlier
                            // call on the same caseData; the "list" entry below also uses Add,
                            // while the other keys use the indexer and simply overwrite.
                            caseData.AdvancedConfig.Add("display-type", s);
                            break;
                        case "enum.business-attribute":
                            string sEnumAttribut = val as string;
                            if (caseData.AdvancedConfig == null)
                                caseData.AdvancedConfig = new Dictionary<string, object>();

                            // An empty attribute name stops here, after AdvancedConfig exists but
                            // before any "list" entry is added, so the converters see an enum
                            // field with no list.
                            if (string.IsNullOrEmpty(sEnumAttribut)) break;

                            var dico = new Dictionary<string, string>();

                            // The list is registered before the server is queried, so a failed or
                            // empty lookup still leaves an empty "list" entry; entries added later
                            // fill this same dictionary object.
                            caseData.AdvancedConfig.Add("list", dico);

                            try
                            {

                            // Looks up the enumerator by name within the working tenant; a null
                            // result skips everything below and leaves the list empty.
                            var cfgEnumeratorQuery = new CfgEnumeratorQuery();
                            cfgEnumeratorQuery.TenantDbid = configurationService.WorkingTenant;
                            cfgEnumeratorQuery.Name = sEnumAttribut;

                            var enumObject = configurationService.RetrieveObject<CfgEnumerator>(cfgEnumeratorQuery);

                            if (enumObject != null)
                            {
                                // retrieve order information from User Properties
                                var OrderInformation = "";
                                // The optional ordering rule comes from the "order" option in the
                                // "interaction-workspace" section of the enumerator's user
                                // properties; when either is absent, OrderInformation stays empty
                                // and is still passed to the sorter.
                                if (enumObject.UserProperties.ContainsKey("interaction-workspace"))
                                {
                                    var propertyUser = enumObject.UserProperties.GetAsKeyValueCollection("interaction-workspace");
                                    if (propertyUser != null)
                                    {
                                        if (propertyUser.ContainsKey("order"))
                                        {
                                            OrderInformation = propertyUser.GetAsString("order");
                                        }
                                    }
                                }

                                // Values are fetched in one call by the enumerator's DBID, again
                                // scoped to the working tenant.
                                var enumValueQuery = new CfgEnumeratorValueQuery();
                                enumValueQuery.EnumeratorDbid = enumObject.DBID;
                                enumValueQuery.TenantDbid = configurationService.WorkingTenant;

                                if (log.IsDebugEnabled)
                                   log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                                var enumValues = configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(enumValueQuery);
                                if (log.IsDebugEnabled)
                                    log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
                                if (enumValues != null)
                                {
                                    if (enumValues.Count > 0)
                                    {
                                        // Marks the first value actually added to the list, which
                                        // becomes the provisional default.
                                        bool first = true;

                                        // SortableEnumeratorValues.Sort returns either the values
                                        // in the configured order or null; null selects the first
                                        // branch, which keeps the server's order and filters on
                                        // state itself.
                                        List<EnumeratorValuesOrder> enumOrderedList = SortableEnumeratorValues.Sort(OrderInformation, enumValues);
                                        if (enumOrderedList == null)
                                        {
                                            
                                            foreach (CfgEnumeratorValue value in enumValues)
                                            {
                                                // Only enabled values with a non-empty Name and
                                                // DisplayName are listed; skipped values do not
                                                // affect the default. Example: values A (disabled),
                                                // B and C (IsDefault) give a list of B and C, with
                                                // "list-default-value" first set to B and then
                                                // replaced by C.
                                                if (value.State == CfgObjectState.CFGEnabled && value.State!=null && value.Name!="" && value.Name!=null && value.DisplayName!="" && value.DisplayName!=null)
                                                {
                                                    // A fresh formatter is resolved from the container
                                                    // for each value and released once its
                                                    // FormattedString has been read, so no formatter is
                                                    // kept between iterations.
                                                    IFormattedCfgBusinessAttribute attribute =
                                                        ContainerAccessPoint.Container.Resolve<IFormattedCfgBusinessAttribute>();
                                                    attribute.Name = value.Name;
                                                    attribute.DisplayName = value.DisplayName;
                                                    attribute.Description = value.Description;
                                                    attribute.Parent = cfgEnumeratorQuery.Name;
                                                    // The annex value comes from the enumerator value's
                                                    // own user properties, interpreted by the
                                                    // formatter's GetAnnexValue.
                                                    attribute.AnnexValue = attribute.GetAnnexValue(value.UserProperties);

                                                    string sValue = attribute.FormattedString;

                                                    attribute.Release();

                                                    if (first)
                                                    {
                                                        // The indexer is used for the default so that the
                                                        // later IsDefault check can overwrite it; if no
                                                        // value is flagged, the first listed value stays the
                                                        // default.
                                                        caseData.AdvancedConfig["list-default-value"] = value.Name;
                                                        first = false;
                                                    }
                                                    // Keys are value names and values are formatted
                                                    // display strings; a repeated name makes Add throw,
                                                    // which ends the loop in the catch below with only
                                                    // the earlier entries listed.
                                                    dico.Add(value.Name, sValue);

                                                    // If several values carry the default flag, the last
                                                    // one listed wins, because each one overwrites the
                                                    // previous default.
                                                    if (value.IsDefault == CfgFlag.CFGTrue)
                                                    {
                                                        caseData.AdvancedConfig["list-default-value"] = value.Name;
                                                    }

                                                }
                                            }
                                        }
                                        else
                                        {
                                            // This ordered branch checks only Name and DisplayName
                                            // on the sorter's EnumeratorValuesOrder entries; no
                                            // state test is made here.
                                            foreach (EnumeratorValuesOrder enumValue in enumOrderedList)
                                            {
                                                if (!string.IsNullOrEmpty(enumValue.Name)
                                                    && !string.IsNullOrEmpty(enumValue.DisplayName))
                                                {
                                                    IFormattedCfgBusinessAttribute attribute =
                                                        ContainerAccessPoint.Container.Resolve<IFormattedCfgBusinessAttribute>();
                                                    attribute.Name = enumValue.Name;
                                                    attribute.DisplayName = enumValue.DisplayName;
                                                    attribute.Parent = cfgEnumeratorQuery.Name;

                                                    // get the corresponding CfgEnumeratorValue for AnnexValue
                                                    foreach (CfgEnumeratorValue value in enumValues)
                                                    {
                                                        // The annex value is taken from the first retrieved
                                                        // CfgEnumeratorValue with the same name; if none
                                                        // matches, AnnexValue is left as the resolved
                                                        // formatter provides it.
                                                        if (value.Name == enumValue.Name)
                                                        {
                                                            attribute.AnnexValue = attribute.GetAnnexValue(value.UserProperties);
                                                            break;
                                                        }
                                                    }

                                                    string sValue = attribute.FormattedString;

                                                    attribute.Release();

                                                    if (first)
                                                    {
                                                        // Same default rule as the unordered branch: the
                                                        // first listed entry is provisional, and a later
                                                        // entry with IsDefault set replaces it.
                                                        caseData.AdvancedConfig["list-default-value"] = enumValue.Name;
                                                        first = false;
                                                    }

                                                    // add name and formatted string into the dictionary
                                                    dico.Add(enumValue.Name, sValue);

                                                    // IsDefault is a plain bool on the ordered entry,
                                                    // unlike the CfgFlag compared in the unordered
                                                    // branch.
                                                    if (enumValue.IsDefault)
                                                    {
                                                        caseData.AdvancedConfig["list-default-value"] = enumValue.Name;
                                                    }

                                                   
                                                }
                                            }

                                        }
                                    }

                                }
                            }
                            }
                                catch (ProtocolException configException)
                                {
                                    // A protocol failure with the configuration server is logged
                                    // as a warning, and any other exception only at debug level.
                                    // In both cases the switch breaks normally, the remaining keys
                                    // are still processed, and the list keeps whatever entries
                                    // were added before the failure.
                                    log.WarnFormat( "LoadCfgCaseData: Connection Config Server Exception: {0}",configException.Message);
                                }
                                catch (Exception ex)
                            {
                                log.Debug("Cannot get the CaseData BusinessAttribute from the configuration server. " + ex);
                            }

                            break;

                        default:
                            if (caseData.AdvancedConfig == null)
                                caseData.AdvancedConfig = new Dictionary<string, object>();
                            // Any other key is copied as read (string or null) under its own name,
                            // overwriting an earlier value; options such as "bool.true-value",
                            // "date.time-format" or "int.min-value" reach the converters this way.
                            caseData.AdvancedConfig[key] = val;
                            break;
                    }
                }
            }
        }




        /// <summary>
        /// Converts a stored value into the object the editor shows, chosen by
        /// advancedConfig["display-type"]. Each type branch tries one or more parses in turn and
        /// returns on the first that succeeds. Values that fit no parse, unrecognised types, and
        /// configurations without a string display type mostly end as a CustString wrapping
        /// value.ToString(). A null value returns null before the configuration is examined.
        /// </summary>
        public object DataToGraphicData(Dictionary<string, object> advancedConfig, object value)
        {
            if (value == null)
            {
                log.DebugFormat("[.CaseData.] DataToGraphicData... entry value is null, return null");
                return null;
            }

            if (advancedConfig != null && advancedConfig.ContainsKey("display-type"))
            {
                object type = null;
                if (advancedConfig.TryGetValue("display-type", out type) && type is string)
                {
                    var si = type as string;
                    log.DebugFormat("[.CaseData.] DataToGraphicData... type = " + si);

                    // For bool, the configured true-value (default "true") is compared
                    // case-insensitively with the value's text and wins first. Otherwise a plain
                    // "true"/"false" string is parsed, and anything else gives false. Example:
                    // with true-value "Y", "y" gives true, "True" gives true through the parse,
                    // and "N" gives false.
                    if (si == "bool")
                    {
                        object oBooFalse = null;
                        if (!advancedConfig.TryGetValue("bool.false-value", out oBooFalse))
                            oBooFalse = "false";

                        object oBooTrue = null;
                        if (!advancedConfig.TryGetValue("bool.true-value", out oBooTrue))
                            oBooTrue = "true";

                        if (oBooTrue is string && string.Compare(oBooTrue.ToString(), value.ToString(), true) == 0)
                        {
                            log.DebugFormat("[.CaseData.Bool.] DataToGraphicData... return true");
                            return true;
                        }

                        bool iBool;
                        if (bool.TryParse(value as string, out iBool))
                        {
                            log.DebugFormat("[.CaseData.Bool.] DataToGraphicData... return false");
                            return iBool;
                        }

                        log.DebugFormat("[.CaseData.Bool.] DataToGraphicData... fallback... return false");
                        return false;

                    }
                    else if (si == "int")
                    {
                        // For int, numbers that are already int or long pass through unchanged.
                        // Text is parsed as a long in the current culture, so "42" returns 42L,
                        // while "4.2" or an empty string returns an empty CustString.
                        object oIntVal = null;
                        if (!advancedConfig.TryGetValue("int.storage-type", out oIntVal))
                            oIntVal = "string";

                        if (value is int || value is long)
                        {
                            log.DebugFormat("[.CaseData.Int.] DataToGraphicData... return value = {0}", value);
                            return value;
                        }

                        long iValue;
                        if (long.TryParse(value.ToString(), out iValue))
                        {
                            log.DebugFormat("[.CaseData.Int.] DataToGraphicData... return iValue = {0}", iValue);
                            return iValue;
                        }

                        log.Debug("[.CaseData.Int.] DataToGraphicData... return CustString()");
                        return new CustString(""); //Not input checking, menas that report value is not int  
                    }
                    else if (si == "date")
                    {
                        // For date, the value's text is tried in this order: against the
                        // configured "date.time-format", by an offset-aware parse when
                        // "date.utc-time-zone" is "true", by a general current-culture parse, and
                        // finally as whole seconds since the Unix epoch. The first success returns
                        // a DateTime; if every attempt fails, the text comes back as a CustString.
                        log.Debug("[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType...");

                        object oTimeZone = null;
                        bool bTimeZone = false;
                        if (advancedConfig.TryGetValue("date.utc-time-zone", out oTimeZone))
                        {
                            log.Debug(
                                "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateUTCTimeZone found...");
                            // A utc-time-zone setting that is not a parseable bool string counts
                            // as false.
                            if (!bool.TryParse(oTimeZone as string, out bTimeZone))
                                bTimeZone = false;
                        }
                        log.Debug(
                            "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... bTimeZone = " +
                            bTimeZone);

                        object oFormat = null;

                        // first try to use a format string in the cddirectory configuration!
                        if (advancedConfig.TryGetValue("date.time-format", out oFormat))
                        {
                            log.Debug(
                                "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateTimeFormat found...");
                            string sFormat = oFormat as string;

                            if (!string.IsNullOrEmpty(sFormat))
                            {

                                // When times are kept in UTC the stored text carries an offset, so
                                // " zzz" is appended to any format without a 'z'; for example
                                // "yyyy-MM-dd HH:mm" becomes "yyyy-MM-dd HH:mm zzz", matching what
                                // GraphicDataToData writes.
                                if (bTimeZone && !sFormat.Contains("z"))
                                {
                                    sFormat += " zzz";
                                    log.Debug(
                                        "[.CaseData.Date.] DataToGraphicData... obj is DateTime... CaseDataCfg.DateTimeFormat found... but doesn't contains z for TZ while bTimeZone is true! Add it to the format!");
                                }
                            }

                            log.Debug(
                                "[.CaseData.TimeFormat.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateTimeFormat found... format = " +
                                sFormat);

                            if (!string.IsNullOrEmpty(sFormat))
                            {
                                DateTime dt;
                                try
                                {
                                    // The invariant culture is used; AssumeLocal treats text
                                    // without an offset as local time, while text with an offset
                                    // is converted to local time.
                                    if (DateTime.TryParseExact(value.ToString(), sFormat, CultureInfo.InvariantCulture,
                                                               DateTimeStyles.AssumeLocal, out dt))
                                    {
                                        log.Debug(
                                            "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateTimeFormat not empty... TryParseExact with AssumeLocal returns : " +
                                            dt + ", kind = " + dt.Kind);
                                        return dt;
                                    }
                                    // A failed exact parse falls through to the later attempts
                                    // instead of returning.
                                    log.Debug(
                                        "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateTimeFormat not empty... failed to TryParseExact value : " +
                                        value + " with format : " + sFormat + "");
                                }
                                catch (Exception e)
                                {
                                    log.Debug(
                                        "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateTimeFormat not empty... TryParseExact with AssumeLocal value : " +
                                        value + " with format : " + oFormat + ".... Exception : " + e);
                                }
                            }
                        }

                        if (bTimeZone)
                        {
                            log.Debug(
                                "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateUTCTimeZone found and is true...");
                            // TimeZone: we want to get a proper DateTime so we use DTO, TryParse and DTO.LocalDateTime
                            try
                            {
                                log.Debug(
                                    "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateUTCTimeZone found and is true... use RoundtripKind style and DTO to parse string from UTC... value = " +
                                    value);
                                DateTimeOffset dto;
                                // RoundtripKind keeps an explicit offset or 'Z' from the text, and
                                // LocalDateTime converts the result to the machine's local time
                                // for the editor.
                                if (DateTimeOffset.TryParse(value.ToString(), null, DateTimeStyles.RoundtripKind,
                                                            out dto))
                                {
                                    log.Debug(
                                        "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateUTCTimeZone found and is true... use RoundtripKind style and DTO to parse string from UTC returns true... and get LocalDateTime");
                                    DateTime dt = dto.LocalDateTime;
                                    log.Debug("[.CaseData.Date.]                dto.LocalDateTime " + dt + ", kind = " +
                                                dt.Kind);
                                    return dt;
                                }
                                log.Debug(
                                    "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateUTCTimeZone found and is true... use RoundtripKind style and DTO to parse string from UTC failed!");
                            }
                            catch (Exception e)
                            {
                                log.Debug(
                                    "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... CaseDataCfg.DateUTCTimeZone found and is true... use RoundtripKind style and DTO to parse string from UTC... EXCEPTION!! ",
                                    e);
                            }
                        }

                        // We have a good string with format and TZ included
                        // or
                        // We don't have anything except a basic string in value so this is an ObsoleteDateTime
                        // so we try simple parse of this value string

                        DateTime dtAlmostClean;
                        // The general parse uses the current culture and returns its result
                        // without any time-zone handling.
                        if (DateTime.TryParse(value.ToString(), out dtAlmostClean))
                        {
                            log.Debug(
                                "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... NO Format AND NO Time Zone (or parse failed) TryParse == true... return : " +
                                dtAlmostClean + ", kind = " + dtAlmostClean.Kind);
                            return dtAlmostClean;
                        }

                        // if it doesn't work, old and depreciated way!

                        if (value is string)
                        {
                            // try to read from obsolete format
                            try
                            {
                                // Legacy storage holds whole seconds since the Unix epoch in UTC;
                                // a numeric text such as "86400" that the earlier parses rejected
                                // becomes one day past the epoch, converted to local time.
                                // long.Parse throws on non-numeric or overflowing text, and the
                                // catch below sends that case to the CustString fallback.
                                long seconds = long.Parse(value as string);
                                if (seconds > 0)
                                {
                                    var dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
                                        .AddSeconds(seconds).ToLocalTime();

                                    log.DebugFormat(
                                        "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... o is string... Value = {0} DataValue = {1}",
                                        value, dt);
                                    return dt;
                                }

                                log.DebugFormat(
                                    "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... o is string but < 0 ... Value = {0} DataValue = {1}",
                                    value, dtAlmostClean);
                                // Zero or negative second counts return an empty plain string, not
                                // a CustString.
                                return "";
                            }
                            catch
                            {
                                log.DebugFormat("[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... o is string but catch... ");
                                //fall through!
                            }
                        }
                        else
                        {
                            log.DebugFormat("[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... o is NOT string... ");
                        }

                        log.Debug(
                            "[.CaseData.Date.] DataToGraphicData... type == CaseDataCfg.DateType... nothing works... return value : " +
                            value);
                        // Reached when every parse failed, including a non-string value whose text
                        // did not parse.
                        return new CustString(value.ToString()); // in some case, report value would be a date and not a string!

                    }
                    else if (si == "string")
                    {
                        log.Debug(
                            "[.CaseData.String.] DataToGraphicData... type == CaseDataCfg.StringType... return value : " +
                            value);
                        // For string, the text is wrapped in a CustString without any parsing.
                        return new CustString(value.ToString()); // in some case, report value would be a string!
                    }
                    else if (si == "enum")
                    {
                        // For enum, a fresh selector is resolved on each call. Its selection is
                        // set to the value's text (null when value is not a string), and its
                        // options are taken from the "list" entry built by LoadCfgCaseData.
                        var selectList =
                            ContainerAccessPoint.Container.Resolve<ISelectFromList>();

                        selectList.SelectedId = value as string;

                        object oDico;
                        if (advancedConfig.TryGetValue("list", out oDico) && oDico as Dictionary<string, string> != null)
                            selectList.List = oDico as Dictionary<string, string>;

                        // A value that is not among the list's keys is added as an option mapping
                        // to itself and is selected, so a stored value missing from the business
                        // attribute still displays; an empty value adds nothing.
                        if (selectList.SelectedDisplayName == null)
                        {

                            string s = value.ToString();
                            if (!string.IsNullOrEmpty(s))
                            {
                                selectList.List[s] = s;
                                selectList.Selected = new KeyValuePair<string, string>(s, s);
                            }
                        }

                        log.Debug(
                            "[.CaseData.Enum.] DataToGraphicData... type == CaseDataCfg.EnumType... return : " + selectList);
                        return selectList;
                    }
                    else if (si == "float")
                    {
                        object retValue;
                        // For float, a float passes through unchanged. Other values are parsed
                        // from their text in the current culture, so a double is reparsed, and
                        // unparseable text becomes an empty CustString.
                        if (value is float)
                        {
                            retValue = value;
                        }
                        else
                        {
                            float iValue;
                            if (float.TryParse(value.ToString(), out iValue))
                            {
                                retValue = iValue;
                            }
                            else
                            {
                                retValue = new CustString("");
                            }
                        }

                        log.Debug(
                            "[.CaseData.Float.] DataToGraphicData... type == CaseDataCfg.FloatType... return value : " +
                            retValue);
                        return retValue;
                    }
                    else if (si == "time")
                    {
                        // For time, iValue holds a duration in seconds, and -1 means that no
                        // number was found.
                        int iValue = -1; // seconds

                        bool bFound = false;

                        if (value is string)
                        {
                            string s = value.ToString();

                            // Text with a colon is read as "hours:minutes", split at the first
                            // colon. A pair within 0–23 and 0–59 is returned as the original text,
                            // so "9:05" stays "9:05"; an out-of-range pair such as "25:00" leaves
                            // iValue at -1 and ends in the CustString fallback.
                            int iFormatInit = s.IndexOf(":");
                            if ((iFormatInit != -1) && (iFormatInit < s.Length))
                            {
                                int iHour, iMinute;
                                if (int.TryParse(s.Substring(0, iFormatInit), out iHour) && int.TryParse(s.Substring(iFormatInit + 1, s.Length - iFormatInit - 1), out iMinute)
                                    && (0 <= iHour) && (iHour < 24) && (0 <= iMinute) && (iMinute < 60))
                                {
                                    log.Debug(
                                        "[.CaseData.Time.] DataToGraphicData... type == CaseDataCfg.TimeType... hr and mn found are in a good time format... return value : " +
                                        s);
                                    return s;
                                }
                                else
                                {
                                    log.Debug(
                                        "[.CaseData.Time.] DataToGraphicData... new value is a string containing ':'... but hours and mn found are NOT in a good time format!");
                                }
                            }
                            else if (iFormatInit == -1)
                            {
                                // may be a string containing the number of seconds !
                                log.Debug("[.CaseData.Time.] DataToGraphicData... new value is a string but does NOT contain ':'!");
                                try
                                {
                                    // Text without a colon is read as a number of seconds.
                                    bFound = int.TryParse(s, out iValue);
                                }
                                catch
                                {
                                    log.Debug("[.CaseData.Time.] DataToGraphicData... new value is a string without ':', but can't parse it into Int value !");
                                }
                            }
                        }

                        // An int value is used as seconds only when no text parse already
                        // succeeded.
                        if (!bFound)
                            if (value is int)
                                iValue = (int) value;

                        if (iValue != -1)
                        {
                            // Seconds are shown as zero-padded hours and minutes, and leftover
                            // seconds are dropped: 3725 gives "01:02". Hours are not wrapped at
                            // 24, so 90000 gives "25:00".
                            int hours = iValue / 3600;
                            int minutes = (iValue % 3600) / 60;

                            string retValue = string.Format("{0:D2}:{1:D2}", hours, minutes);
                            log.Debug(
                                "[.CaseData.Time.] DataToGraphicData... type == CaseDataCfg.TimeType... int value converted into Time... return value : " +
                                retValue);
                            return retValue;
                        }
                    }
                }
                else
                {
                    log.DebugFormat("[.CaseData.] DataToGraphicData... advancedConfig.TryGetValue(CaseDataCfg.DisplayType) returns false or oType is not a string " + type);
                }

                {
                    // Fallback for an unrecognised or non-string display type, and for a "time"
                    // value that produced no duration.
                    var retValue = new CustString(value.ToString()); // in some case, report value would not be a string!
                    log.Debug("[.CaseData.] DataToGraphicData... fallback#1... return value : " + retValue);
                    return retValue;
                }
            }
            else
            {
                {
                    // Without a configuration or a "display-type" key, the value is only wrapped
                    // as text.
                    var retValue = new CustString(value.ToString()); // in some case, report value would not be a string!
                    log.Debug("[.CaseData.] DataToGraphicData... fallback#2... return value : " + retValue);
                    return retValue;
                }
            }
        }


        /// <summary>
        /// Converts an edited value back into its stored form, dispatching on the runtime type of
        /// obj rather than on "display-type". The bool, integer and DateTime branches read
        /// advancedConfig without a null check, so those inputs need a non-null dictionary; other
        /// inputs never touch it. Selectors return their selected id, other objects return their
        /// text, and null returns an empty string.
        /// </summary>
        public object GraphicDataToData(Dictionary<string, object> advancedConfig, object obj)
        {
            // The cast is done up front, but obj is tested against bool, integer and DateTime
            // first, so the selector branch is reached only after those checks fail.
            var selecteFromList = obj as SelectFromList;


            if (obj is bool)
            {

                // no parameter? use default values

                object oBooFalse = null;
                if (!advancedConfig.TryGetValue("bool.false-value", out oBooFalse))
                    oBooFalse = "false";

                object oBooTrue = null;
                if (!advancedConfig.TryGetValue("bool.true-value", out oBooTrue))
                    oBooTrue = "true";

                bool bValue = (bool) obj;

                // True maps to the configured true-value (default "true") and false maps to the
                // false-value (default "false"); with "Y" and "N" configured, true gives "Y" and
                // false gives "N". A true-value that is not a string makes true fall through to
                // the false-value as well.
                if (oBooTrue is string)
                {
                    if (bValue)
                    {
                        string sr = oBooTrue as string;
                        log.DebugFormat("[.CaseData.Bool.] GraphicDataToData... return {0}",oBooTrue);
                        return sr;
                    }
                }

                // A configured false-value that is not a string comes back as null.
                string sf = oBooFalse as string ;
                log.DebugFormat("[.CaseData.Bool.] GraphicDataToData... return {0}",oBooFalse);
                return sf;
            }
            else if (obj is int || obj is long)
            {
                object oStorageType = null;

                if (!advancedConfig.TryGetValue("int.storage-type", out oStorageType))
                    oStorageType = "string";

                // Numbers stay numeric only when "int.storage-type" is "int", compared
                // case-insensitively; with no setting or any other setting they are stored as
                // text, so 42 becomes "42".
                if (oStorageType is string && string.Compare(oStorageType.ToString(), "int", true) == 0)
                {
                    log.DebugFormat("[.CaseData.Int.] GraphicDataToData... return obj = {0}", obj);
                    return obj;
                }

                log.DebugFormat("[.CaseData.Int.] GraphicDataToData... return obj.ToString() = {0}", obj.ToString());
                return obj.ToString();
            }
            else if (obj is DateTime)
            {
                log.Debug("[.CaseData.Date.] GraphicDataToData... obj is DateTime...");

                var dt = (DateTime) obj;
                log.Debug(
                    "[.CaseData.Date.] GraphicDataToData... obj is DateTime... (DateTime)obj != null... Kind = " +
                    dt.Kind);

                object oTimeZone = null;
                bool bTimeZone = false;
                // When "date.utc-time-zone" is "true", the editor's time is converted to UTC
                // before it is written. ConvertTimeToUtc treats Local and Unspecified kinds as
                // local time and leaves Utc values unchanged; a failed conversion is logged and
                // keeps the original time.
                if (advancedConfig.TryGetValue("date.utc-time-zone", out oTimeZone))
                {
                    log.Debug(
                        "[.CaseData.Date.] GraphicDataToData... obj is DateTime... (DateTime)obj != null... CaseDataCfg.DateUTCTimeZone found...");
                    if (bool.TryParse(oTimeZone as string, out bTimeZone))
                    {
                        if (bTimeZone)
                        {
                            // we have the string that should have the TZ if set in properties in oFormat
                            // UI has no idea of TZ so we need to give him and UTC (all time ref must) be UTC

                            try
                            {
                                dt = TimeZoneInfo.ConvertTimeToUtc(dt);
                                log.Debug(
                                    "[.CaseData.Date.] GraphicDataToData... obj is DateTime... (DateTime)obj != null... CaseDataCfg.DateUTCTimeZone found and is true... ConvertTimeToUtc... kind = " +
                                    dt.Kind);
                            }
                            catch (Exception e)
                            {
                                log.Debug(
                                    "[.CaseData.Date.] GraphicDataToData... obj is DateTime... (DateTime)obj != null... CaseDataCfg.DateUTCTimeZone found and is true... ConvertTimeToUtc EXCEPTION!! " +
                                    e);
                            }
                        }
                    }
                    // else no interpretable value so we fall throug native mode
                }

                // first try to use a format string in the cddirectory configuration!
                object oFormat = null;
                if (advancedConfig.TryGetValue("date.time-format", out oFormat))
                {
                    var sFormat = oFormat as string;
                    log.Debug(
                        "[.CaseData.Date.] GraphicDataToData... obj is DateTime... CaseDataCfg.DateTimeFormat found... format = " +
                        sFormat);
                    if (!string.IsNullOrEmpty(sFormat))
                    {
                        // The same " zzz" rule as in DataToGraphicData keeps the written and read
                        // formats in step; after the UTC conversion, the offset prints as +00:00.
                        if (bTimeZone && !sFormat.Contains("z"))
                        {
                            sFormat += " zzz";
                            log.Debug(
                                "[.CaseData.Date.] GraphicDataToData... obj is DateTime... CaseDataCfg.DateTimeFormat found... but doesn't contains z for TZ while bTimeZone is true! Add it to the format! " +
                                sFormat);
                        }

                        try
                        {
                            // Formatting uses the invariant culture, matching the invariant exact
                            // parse on the way in; if formatting throws, for example on an invalid
                            // format string, the code falls through to the default forms below.
                            var dto = new DateTimeOffset(dt);
                            String s = dto.ToString(sFormat, CultureInfo.InvariantCulture);
                            log.Debug(
                                "[.CaseData.Date.] GraphicDataToData... obj is DateTime... CaseDataCfg.DateTimeFormat found... use DTO with format string  to return :" +
                                s);
                            return s;
                        }
                        catch (Exception e)
                        {
                            log.Debug(
                                "[.CaseData.Date.] GraphicDataToData... obj is DateTime... CaseDataCfg.DateTimeFormat found... use DTO with format string ... EXCEPTION!! " +
                                e);
                            // fallthrough!
                        }
                    }
                }

                // if no string format use local settings
                if (bTimeZone)
                {
                    // Without a usable format, a UTC value is written in DateTimeOffset's default
                    // current-culture form, which includes the offset that the offset-aware parse
                    // in DataToGraphicData reads back.
                    string s = new DateTimeOffset(dt).ToString();
                    log.Debug(
                        "[.CaseData.Date.] GraphicDataToData... obj is DateTime... (DateTime)obj != null... No format (or error) and bTimeZone use DTO to return : " +
                        s);
                    return s;
                }

                log.Debug(
                    "[.CaseData.Date.] GraphicDataToData... obj is DateTime... (DateTime)obj != null... no format nor timeZone (or error) return : " +
                    dt.ToString());
                // Otherwise the current-culture default text is stored, which DataToGraphicData
                // reads back with its general parse.
                return dt.ToString();
            }

            if (selecteFromList != null)
            {
                log.Debug("[.CaseData.] GraphicDataToData... selecteFromList != null... return id: " +
                           selecteFromList.SelectedId);
                // Enum fields are stored by their key in the "list" dictionary, not by their
                // display text.
                return selecteFromList.SelectedId;


            }
            else if (obj != null)
            {
                log.Debug("[.CaseData.] GraphicDataToData... obj != null... return : " + obj.ToString());
                return obj.ToString();
            }
            else
            {
                log.Debug("[.CaseData.] GraphicDataToData... fallback case... return <empty> ");
                // Null input is stored as an empty string.
                return "";
            }
        }

        /// <summary>
        /// Returns the value to show for a field with no data, chosen by "display-type". The return
        /// type differs per display type: a long for int, a float for float, a DateTime for date,
        /// and otherwise the configured or empty value. Unrecognised display types and a missing
        /// configuration give an empty string.
        /// </summary>
        public object GetDefaultValue(Dictionary<string, object> advancedConfig)
        {
            if (advancedConfig != null && advancedConfig.ContainsKey("display-type"))
            {
                object type = null;
                if (advancedConfig.TryGetValue("display-type", out type) && type is string)
                {
                    var si = type as string;

                    if (si == "bool")
                    {
                        object oBooFalse = null;
                        if (!advancedConfig.TryGetValue("bool.false-value", out oBooFalse))
                            oBooFalse = "false";

                        // The raw configured object is returned, so a non-string false-value comes
                        // back unchanged.
                        return oBooFalse;
                    }
                    else if (si == "int")
                    {
                        // Starts at 0 and is reset to 0 on a failed parse, so "abc" or an empty
                        // setting gives 0, while "5" gives 5L.
                        long iMinValue = 0;

                        object oMinValue;
                        if (advancedConfig.TryGetValue("int.min-value", out oMinValue))
                        {
                            var sMinValue = oMinValue as string;
                            if (!string.IsNullOrEmpty(sMinValue))
                                if (!long.TryParse(sMinValue, out iMinValue))
                                    iMinValue = 0;
                        }

                        return iMinValue;

                    }
                    else if (si == "date")
                    {
                        // default return a date now time
                        return DateTime.Now.ToLocalTime();
                    }
                    else if (si == "string")
                    {
                        // default returns empty string
                        return "";
                    }
                    else if (si == "enum")
                    {
                        // return default value
                        object oListDefaultValue;
                        // Written by LoadCfgCaseData as the first listed enumerator value, or the
                        // last one flagged as default.
                        if (advancedConfig.TryGetValue("list-default-value", out oListDefaultValue))
                        {
                            var sListDefaultValue = oListDefaultValue as string;
                            if (!string.IsNullOrEmpty(sListDefaultValue))
                            {
                                return sListDefaultValue;
                            }
                        }

                        return "";
                    }
                    else if (si == "float")
                    {
                        float fMinValue = 0;

                        object oMinValue;
                        if (advancedConfig.TryGetValue("float.min-value", out oMinValue))
                        {
                            var sMinValue = oMinValue as string;
                            if (!string.IsNullOrEmpty(sMinValue))
                            {
                                // The setting may use the current culture's decimal separator,
                                // which is turned into "." and then parsed with US number rules;
                                // in a culture that uses a comma, "1,5" becomes "1.5" and gives
                                // 1.5f. Unparseable text gives 0.
                                var usCulture = new CultureInfo("en-US", false).NumberFormat;
                                string sWindowsMinValue = sMinValue.Replace(
                                    CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");


                                if (!float.TryParse(sWindowsMinValue, NumberStyles.Any, usCulture, out fMinValue))
                                    fMinValue = 0;
                            }
                        }

                        return fMinValue;
                    }
                }
            }

            // Reached for "time" and unrecognised display types as well as for a missing
            // configuration.
            return "";
        }
      
    }
}

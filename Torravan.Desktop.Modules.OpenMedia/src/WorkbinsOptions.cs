/*
 * Reads workbin settings from a configuration manager, writes some of them back, and exposes them
 * through one shared instance. CreateInstance must run before Default is used. The constructor
 * also loads custom-attribute enumerator values from the configuration service into a
 * WorkbinCustomAttribute. Possible columns fall back from the per-workbin option to the per-media
 * option and then to built-in defaults, with the mandatory column placed first. The user's saved
 * column lists and header sizes live under "customized.workbin.<media>.<workbin>" keys:
 * SetDisplayedColumns writes them and GetDisplayedColumns reads them back. Per-workbin search,
 * pagination, notification and sort options are keyed by the workbin name, and several fall back
 * to global "workbins." options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.OpenMedia;
using Torravan.Desktop.Modules.OpenMedia.Config;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using System.Globalization;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia
{
    /// <summary>
    /// Pairs a column header name with its width, both kept as strings; "-1.0" is the width used
    /// when no stored width could be parsed.
    /// </summary>
    public class columnInfo
    {
        /// <summary>
        /// The name comes first and the size second, so swapping the arguments at a call site would
        /// store a width as the header name.
        /// </summary>
        public columnInfo(string name, string size)
        {
            HeaderSize = size;
            HeaderName = name;
        }
        public string HeaderSize { get; set; }
        public string HeaderName { get; set; }
    }
    /// <summary>
    /// Provides convenient access to workbin options.
    /// </summary>
    public class WorkbinsOptions : Options
    {
        /// <summary>
        /// Stays null until CreateInstance runs. SetDisplayedColumns, SetWBSortingField and
        /// SetIFSortingField write through Default.configManager rather than this instance's field,
        /// so they also need CreateInstance to have run.
        /// </summary>
        public static WorkbinsOptions Default { get; private set; }
        private IConfigManager configManager;
        private IConfigurationService configurationService;
        private ILogger log;
        /// <summary>
        /// Filled with the "interaction-workspace" section of the application options using `as`,
        /// so it is null when that entry is not a KeyValueCollection.
        /// </summary>
        private KeyValueCollection AppOptions;

        /// <summary>
        /// Assigned once by ReadCustomAttributes during construction. It is set even when retrieval
        /// fails, and then wraps a null list, so lookups fall back to the raw attribute name.
        /// </summary>
        public WorkbinCustomAttribute customAttributes { get; private set; }

        /// <summary>
        /// Private, so instances come only from CreateInstance. configurationService.MyApplication
        /// is used directly, and ReadCustomAttributes queries the configuration service before the
        /// constructor returns.
        /// </summary>
        private WorkbinsOptions(IConfigManager configManager, ILogger log, IConfigurationService configurationService)
            : base(configManager)
        {
            this.configManager = configManager;
            this.configurationService = configurationService;
            this.log = log;
            this.AppOptions = configurationService.MyApplication.Options["interaction-workspace"] as KeyValueCollection;
            ReadCustomAttributes();

        }

        /// <summary>
        /// Each call builds a new instance, rereads the custom attributes and replaces any earlier
        /// Default.
        /// </summary>
        public static void CreateInstance(IConfigManager configManager, ILogger log, IConfigurationService configurationService)
        {
            WorkbinsOptions.Default = new WorkbinsOptions(configManager, log, configurationService);
        }

        /// <summary>
        /// Returns "" when the option is not configured; the next getter behaves the same way.
        /// </summary>
        public string workbinEmailDraft { get { return configManager.GetValueAsString("workbin.email.draft", ""); } }

        public string workbinEmailInProgress { get { return configManager.GetValueAsString("workbin.email.in-progress", ""); } }
        public string workbinGenericOptionScript
        {
            get
            {
                // The key is looked up exactly as written, placeholders included; no media type or
                // nickname is substituted into it.
                return configManager.GetValueAsString("workbin.<media-type>.<workbin-nickname>", "");
            }
        }
        public string workbinGenericOptionColumns
        {
            get
            {
                return configManager.GetValueAsString("workbin.<media-type>.<workbin-nickname>.displayed-columns", "");
            }
        }
        /// <summary>
        /// workbin.<media-type>.in-progress - The name of the Template the WB will use
        /// </summary>
        public string workbinWorkitemInProgressScript
        {
            get
            {
                return configManager.GetValueAsString("workbin.<media-type>.in-progress", "");
            }
        }
        /// <summary>
        /// workbin.<media-type>.in-progress.displayed-columns - This is the list of Attribuet defined to use in the WB
        /// </summary>
        public string workbinWorkitemInProgressOptionColumns
        {
            get
            {
                return configManager.GetValueAsString("workbin.<media-type>.in-progress.displayed-columns", "");
            }
        }

        /// <summary>
        /// Return possible columns displayed in Workbins view, for a given media
        /// </summary>
        public string[] GetWorkbinsDisplayedColumnsPossible(string media, string workbin)
        {
            // Example for media "email" and workbin "draft": try
            // "workbin.email.draft.displayed-columns", then "workbin.email.displayed-columns",
            // then WorkbinsDisplayedColumnsDefault. The mandatory column is not added here;
            // GetWorkbinsDisplayedColumns does that.
            return configManager.GetValueAsStringArray("workbin." + media + "." + workbin + ".displayed-columns", configManager.GetValueAsStringArray("workbin." + media + ".displayed-columns", WorkbinsDisplayedColumnsDefault));
        }

        /// <summary>
        /// Scans every configuration key. It keeps keys that begin with "workbin." plus the media
        /// name, ignoring case under the current culture, and whose last dot-separated part starts
        /// with "displayed-columns-possible". It returns all of their values concatenated,
        /// duplicates included.
        /// </summary>
        private List<String> GetAllPossibleForMedia(string media)
        {
            List<String> result = new List<string>();
            foreach (string key in configManager.AllKeys)
            {
                if (key.StartsWith("workbin." + media, StringComparison.CurrentCultureIgnoreCase))
                {
                    string[] splittedKeys = key.Split('.');
                    if ((splittedKeys.Length >= 3) && splittedKeys[splittedKeys.Length - 1].StartsWith("displayed-columns-possible", StringComparison.CurrentCultureIgnoreCase))
                    {
                        string[] foundColumns = configManager.GetValueAsStringArray(key, new string[0]);
                        foreach (string col in foundColumns)
                        {
                            result.Add(col);
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Return possible columns of all medias
        /// </summary>
        /// <returns>A list of possibles columns name</returns>
        private List<String> GetPossibleColumnsForAllMedias()
        {
            // Columns from the six fixed media names are merged in first-seen order, and a column
            // already collected from an earlier media is skipped.
            string[] medias = { "email", "chat", "voice", "im", "workitem", "fax" };
            List<String> res = new List<string>();
            foreach (string media in medias)
            {
                foreach (string col in GetAllPossibleForMedia(media))
                {
                    if (!res.Contains(col))
                    {
                        res.Add(col);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Return default displayed columns in Workbins view
        /// </summary>
        public string[] WorkbinsDisplayedColumnsDefault
        {
            get
            {
                // A new array is built on each access, so a caller that changes it does not affect
                // other callers.
                return new string[] { "MessageType", "From", "To", "Subject", "Received" };
            }
        }


        /// <summary>
        /// Return the displayed columns for the workbin "in progress" of email
        /// </summary>
        public string[] WorkbinsInPrgrsEmailDisplayedColumns
        {
            get
            {
                // Used only when "workbin.email.in-progress.displayed-columns" is not configured;
                // the draft property below works the same way with its own fallback list.
                return configManager.GetValueAsStringArray("workbin.email.in-progress.displayed-columns", new string[] { "From", "Subject", "Received", "Submitted", "Queued" });
            }
        }
        /// <summary>
        /// Return the displayed columns for the workbin "draft" of email
        /// </summary>
        public string[] WorkbinsDraftEmailDisplayedColumns
        {
            get
            {
                return configManager.GetValueAsStringArray("workbin.email.draft.displayed-columns", new string[] { "To", "Subject", "Received", "Submitted", "Queued" });
            }
        }

        /// <summary>
        /// Return real displayed columns (including mandatories) in Workbins view
        /// </summary>
        public string[] GetWorkbinsDisplayedColumns(string media, string workbin)
        {
            // Starts from the mandatory columns and then appends the possible columns not already
            // present, using case-sensitive string equality. Example: possible
            // {"From","MessageType","Subject"} gives {"MessageType","From","Subject"}.
            log.DebugFormat("GetWorkbinsDisplayedColumns [{0}] media: {1}", workbin, media);
            List<String> res = new List<string>();
            string[] poss = GetWorkbinsDisplayedColumnsPossible(media, workbin);

            foreach (string s in this.WorkbinsDisplayedColumnsMandatory)
            {
                res.Add(s);
            }
            foreach (string s in poss)
            {

                if (!res.Contains(s))
                {
                    res.Add(s);
                }
            }

            return res.ToArray();
        }


        /// <summary>
        /// Return real displayed columns (including mandatories) in Workbins view
        /// </summary>
        public string[] GetWorkbinsAllDisplayedColumns(Dictionary<string, eMedia> medias, string workbin)
        {
            // Same merge as GetWorkbinsDisplayedColumns, repeated for every media key in the
            // dictionary. The eMedia values are not read, and the column order follows the
            // dictionary's key enumeration.
            List<String> res = new List<string>();

            foreach (string s in this.WorkbinsDisplayedColumnsMandatory)
            {
                res.Add(s);
            }
            foreach (string s in medias.Keys)
            {
                log.DebugFormat("GetWorkbinsDisplayedColumns [{0}] media: {1}", workbin, s);
                string[] colsPoss = GetWorkbinsDisplayedColumnsPossible(s, workbin);

                foreach (string possibleColumn in colsPoss)
                {

                    if (!res.Contains(possibleColumn))
                    {
                        res.Add(possibleColumn);
                    }
                }
            }

            return res.ToArray();
        }
        public string GetDraftWorkbinOptionName(string Mediatype)
        {
            // Lower-cases the media type, so "Email" gives "workbin.email.draft". A null media
            // type throws here.
            return "workbin." + Mediatype.ToLowerInvariant() + ".draft";
        }
        public string GetInProgressWorkbinOptionName(string Mediatype)
        {
            return "workbin." + Mediatype.ToLowerInvariant() + ".in-progress";
        }
        public string GetDraftWorkbinId(string Mediatype)
        {
            // Returns "" when no draft workbin is configured for the media; GetInProgressWorkbinId
            // does the same for in-progress.
            return configManager.GetValueAsString(GetDraftWorkbinOptionName(Mediatype), "");
        }
        public string GetInProgressWorkbinId(string Mediatype)
        {
            return configManager.GetValueAsString(GetInProgressWorkbinOptionName(Mediatype), "");
        }

        public Dictionary<string, string> WorkbinsDisplayed_ex
        {
            get
            {
                // Keeps keys that start with "workbin." (case-sensitive) and have exactly three
                // dot-separated parts. The "<media-type>" template keys and ".recent-sort-by" keys
                // are excluded. Example: "workbin.email.draft" is kept with its value, while
                // "workbin.email.draft.displayed-columns" has four parts and is skipped.
                Dictionary<String, String> list = new Dictionary<string, string>();
                foreach (string key in configManager.AllKeys)
                {
                    if (key.StartsWith("workbin.") && !key.StartsWith("workbin.<media-type>.") && !key.EndsWith(".recent-sort-by"))
                    {
                        if (key.Split('.').Length == 3)
                        {
                            list.Add(key, configManager.GetValueAsString(key, ""));
                        }
                    }
                }
                return list;
            }
        }


        /// <summary>
        /// Return mandatory columns displayed in Workbins view
        /// </summary>
        public string[] WorkbinsDisplayedColumnsMandatory
        {
            get
            {
                return new string[] { "MessageType" };
            }
        }

        public int MaxRows
        {
            get
            {
                // The configured page size is returned only if it appears in ListMaxRows.
                // Otherwise "10" wins if it is listed, else the first listed size. Examples:
                // configured 20 with {5,10,25,50} gives 10, and configured 20 with {25,50} gives
                // 25.
                int resultAsInt = configManager.GetValueAsInt("workbins.default-interaction-page-size", 10);
                foreach (string s in ListMaxRows)
                {
                    // The match is done on text, so a listed entry such as "010" does not match a
                    // configured 10.
                    if (resultAsInt.ToString() == s)
                    {
                        return resultAsInt;
                    }
                }
                if (ListMaxRows.Length > 0)
                {
                    if (ListMaxRows.Contains("10"))
                    {
                        return 10;
                    }
                    // int.Parse cannot fail here because ListMaxRows keeps only strings that parse
                    // to positive integers.
                    return int.Parse(ListMaxRows[0]);
                }

                return 10;
            }
            // The value is stored without checking it against ListMaxRows; the getter maps any
            // unlisted value back to an allowed size.
            set
            {
                // Can not call SetAndSaveValue, as AppOption is not an object of type ConfigOption
                configManager["workbins.default-interaction-page-size"] = value.ToString();
            }
        }

        public string[] ListMaxRows
        {
            get
            {
                List<string> res = new List<string>();
                // Only entries that parse to an integer above zero are kept. If none survive, the
                // same four defaults are used, so {"0","abc","-5"} becomes {"5","10","25","50"}
                // and the result is never empty.
                string[] results = configManager.GetValueAsStringArray("workbins.available-interaction-page-sizes", new string[] { "5", "10", "25", "50" });
                int val;
                foreach (string s in results)
                {
                    if (int.TryParse(s, out val) && (val > 0))
                    {
                        res.Add(s);
                    }
                }
                if (res.Count < 1)
                {
                    res.Add("5");
                    res.Add("10");
                    res.Add("25");
                    res.Add("50");
                }
                string[] resAsArrayStr = new string[res.Count];
                int i = 0;
                foreach (string s in res)
                {
                    resAsArrayStr[i] = s;
                    i++;
                }
                return resAsArrayStr;
            }
        }

        /// <summary>
        /// Rebuilds the user's column layout for the given medias and workbin from the saved
        /// customized options.
        /// </summary>
        public List<columnInfo> GetDisplayedColumns(Dictionary<string, eMedia> medias, string workbin)
        {
            List<columnInfo> res = new List<columnInfo>();
            List<String> setRes = new List<string>();
            foreach (string s in medias.Keys)
            {
                log.DebugFormat("[WorkbinOptions]GetDisplayedColumns[{0}] for \"{1}\"", workbin, s);
                // workbins will always appear with customized suffix since the column display preference is not related to interaction mgmt
                string optionName = "customized.workbin." + s + "." + workbin + ".displayed-columns";
                string optionSize = "customized.workbin." + s + "." + workbin + ".header-size-displayed-columns";
                // When no customized list is saved, the computed displayed columns are used, so
                // cols equals posscols.
                string[] cols = configManager.GetValueAsStringArray(optionName, GetWorkbinsDisplayedColumns(s, workbin));
                string[] posscols = GetWorkbinsDisplayedColumns(s, workbin);
                // When no sizes are saved, the first four columns get "0" and any further columns
                // get "-1.0" through the index check below.
                string[] sizes = configManager.GetValueAsStringArray(optionSize, new string[] { "0", "0", "0", "0" });
                log.DebugFormat("GetCustomizableDisplayedColumns for media {0} on workbin {1} ({2}={3})", s.ToString(), workbin, optionName, configManager.GetValueAsString(optionName, "Null"));

                // A saved column is kept only if an earlier media has not already taken it and it
                // is still among the current possible columns, so names no longer allowed are
                // dropped. Its width is read from the same index in sizes.
                for (int i = 0; i < cols.Length; i++)
                {
                    string str = cols[i];
                    if (!setRes.Contains(str) && cols.Contains(str))
                    {
                        double size = -1;
                        string sizeForColumn;
                        // Widths are parsed with the invariant culture. A missing or unparsable
                        // width becomes "-1.0". Example: saved "MessageType,From,Gone" with sizes
                        // "30,120" and possible {"MessageType","From","Subject"} yields
                        // (MessageType,30) and (From,120), and Gone is dropped.
                        if ((sizes != null) && (i < sizes.Length) && double.TryParse(sizes[i], NumberStyles.Float, CultureInfo.InvariantCulture, out size))
                        {
                            sizeForColumn = size.ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            sizeForColumn = "-1.0";
                        }

                        if (posscols.Contains(str))
                        {
                            res.Add(new columnInfo(str, sizeForColumn));
                            setRes.Add(str);
                        }
                    }
                }
            }
            // OnlyIfPossible delegates to InsertIfMandatoryMissing, so after these two calls any
            // mandatory column absent from the saved layout sits once at the front with width
            // "-1.0".
            res = OnlyIfPossible(res);
            res = InsertIfMandatoryMissing(res);
            return res;

        }
        /*
         * Insert columnInfo if not already in list
         * */
        private List<columnInfo> InsertIfMandatoryMissing(List<columnInfo> list)
        {
            // Missing mandatory columns go before all existing entries, while a mandatory column
            // that is already present keeps its position. A new list is returned and the input
            // list is left unchanged.
            List<columnInfo> res = new List<columnInfo>();
            foreach (string s in WorkbinsDisplayedColumnsMandatory)
            {
                bool present = false;
                foreach (columnInfo info in list)
                {
                    if (info.HeaderName == s)
                    {
                        present = true;
                        break;
                    }
                }
                if (!present)
                {
                    res.Add(new columnInfo(s, "-1.0"));
                }
            }
            foreach (columnInfo info2 in list)
            {
                res.Add(info2);
            }
            return res;
        }


        public string[] GetPossibleForMedia(Dictionary<string, eMedia> medias, string workbin)
        {
            // Union of the displayed columns of every media key, with the mandatory column first
            // and the rest in first-seen order.
            List<String> possCols = new List<string>();

            foreach (string s in medias.Keys)
            {
                log.DebugFormat("[WorkbinOptions]GetPermittedColumns for media {0}", s);
                // workbins will always appear with customized suffix since the column display preference is not related to interaction mgmt
                string[] colsForWB = GetWorkbinsDisplayedColumns(s, workbin);
                for (int i2 = 0; i2 < colsForWB.Length; i2++)
                {
                    if (!possCols.Contains(colsForWB[i2]))
                    {
                        possCols.Add(colsForWB[i2]);
                    }
                }
            }
            return possCols.ToArray();
        }

        private List<columnInfo> OnlyIfPossible(List<columnInfo> list)
        {
            // Does no filtering of its own and returns InsertIfMandatoryMissing's result.
            return this.InsertIfMandatoryMissing(list);

        }

        protected bool IsInListColumnInfo(List<columnInfo> list, string columnToTest)
        {
            // Linear scan comparing HeaderName with case-sensitive equality.
            foreach (columnInfo info in list)
            {
                if (info.HeaderName == columnToTest)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins the names and the widths with commas in list order and writes the same two strings
        /// under every media's keys. Example: [(MessageType,30),(From,-1.0)] is stored as
        /// "MessageType,From" and "30,-1.0". An empty list writes nothing, so the earlier values
        /// remain.
        /// </summary>
        public void SetDisplayedColumns(Dictionary<string, eMedia> medias, string workbin, List<columnInfo> value)
        {
            foreach (string s in medias.Keys)
            {
                // workbins will always appear with customized suffix since the column display preference is not related to interaction mgmt
                string optionName = "customized.workbin." + s + "." + workbin + ".displayed-columns";
                string optionSize = "customized.workbin." + s + "." + workbin + ".header-size-displayed-columns";
                StringBuilder headerNames = null, headerSizes = null;
                foreach (columnInfo col in value)
                {
                    if (headerNames == null)
                    {
                        headerNames = new StringBuilder(col.HeaderName);
                        headerSizes = new StringBuilder(col.HeaderSize);
                    }
                    else
                    {
                        headerNames.Append(",");
                        headerNames.Append(col.HeaderName);
                        headerSizes.Append(",");
                        headerSizes.Append(col.HeaderSize);
                    }
                }
                if (headerNames != null)
                {
                    Default.configManager[optionName] = headerNames.ToString();
                }
                if (headerSizes != null)
                {
                    Default.configManager[optionSize] = headerSizes.ToString();
                }
            }
        }


        public string InteractionManagementSelected
        {
            get
            {
                // Returns null when the option is absent or its value is not a string.
                return configManager["interaction-management.tab-selected"] as string;
            }
            set
            {
                // A null value is stored as "", so clearing the selection saves an empty string;
                // the two selection properties below behave the same way.
                if (value == null)
                {
                    value = "";
                }
                configManager["interaction-management.tab-selected"] = value.ToString(); ;
            }
        }

        public string WorkbinSelected
        {
            get
            {
                return configManager["workbins.workbin-selected"] as string;
            }
            set
            {
                if (value == null)
                {
                    value = "";
                }
                configManager["workbins.workbin-selected"] = value.ToString(); ;
            }
        }
        public string MyTeamWorkbinSelected
        {
            get
            {
                return configManager["workbins.my-team-workbin-selected"] as string;
            }
            set
            {
                if (value == null)
                {
                    value = "";
                }
                configManager["workbins.my-team-workbin-selected"] = value.ToString(); ;
            }
        }
        public string SizeSecondPanelMainWorkbins
        {
            get
            {
                return configManager["workbins.size-second-panel-main-workbins"] as string;
            }
            set
            {
                // There is no null check here, so a null value throws from ToString;
                // SizePrimaryPanelMainWorkbins behaves the same way.
                configManager["workbins.size-second-panel-main-workbins"] = value.ToString(); ;
            }
        }

        public string SizePrimaryPanelMainWorkbins
        {
            get
            {
                return configManager["workbins.size-primary-panel-main-workbins"] as string;
            }
            set
            {
                configManager["workbins.size-primary-panel-main-workbins"] = value.ToString(); ;
            }
        }

        private void ReadCustomAttributes()
        {
            // Looks up the enumerator named "InteractionCustomProperties" in the working tenant
            // and then all of its values. A ProtocolException is logged as a warning and any other
            // exception as an error. In every case customAttributes is assigned, with a null list
            // when the enumerator is missing or retrieval failed.
            ICollection<CfgEnumeratorValue> listAnnex = null;
            try
            {
                CfgEnumeratorQuery query = new CfgEnumeratorQuery();
                query.Name = "InteractionCustomProperties";
                query.TenantDbid = configurationService.WorkingTenant;

                CfgEnumerator mappings = configurationService.RetrieveObject<CfgEnumerator>(query);

                if (mappings != null)
                {
                    CfgEnumeratorValueQuery q = new CfgEnumeratorValueQuery();
                    q.EnumeratorDbid = mappings.DBID;
                    q.TenantDbid = configurationService.WorkingTenant;
                    listAnnex = configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(q);
                }
            }
            catch (ProtocolException exC)
            {
                log.WarnFormat("ReadCustomAttributes: Connection Config Server Exception: {0}", exC.Message);
            }
            catch (Exception e)
            {
                log.Error("ReadCustomAttributes Exception", e);
            }

            this.customAttributes = new WorkbinCustomAttribute(listAnnex);
        }

        public string[] DefaultWBQuickSearchAttributes
        {
            // The default is an array holding one empty string, not an empty array;
            // IsSearchDisabled treats a blank first entry as "no attributes".
            get { return configManager.GetValueAsStringArray("workbins.quick-search-attributes", new string[] { "" }); }
        }
        public string[] DefaultWBAdvancedSearchAttributes
        {
            get { return configManager.GetValueAsStringArray("workbins.advanced-search-attributes", new string[] { "" }); }
        }
        public bool UseNotificationUpdate
        {
            get { return configManager.GetValueAsBoolean("workbins.auto-update", true); }
        }


        //filtering per workbin
        private string getOpt(string WBName)
        {
            // Returns the name unchanged, so per-workbin options are keyed directly by the workbin
            // name, for example "Drafts.use-pagination".
            return WBName;
        }
        public string[] GetWBQuickSearchAttributes(string WBName)
        {
            // Falls back to the global quick-search attributes when the workbin has no option of
            // its own.
            string opt = String.Format("{0}.quick-search-attributes", getOpt(WBName));
            return configManager.GetValueAsStringArray(opt, DefaultWBQuickSearchAttributes);
        }
        public string[] GetWBAdvancedSearchAttributes(string WBName)
        {
            // Ignores WBName and always returns the global advanced-search attributes.
            return DefaultWBAdvancedSearchAttributes;
        }
        public bool IsPaginationUsed(string WBName)
        {
            string opt = getOpt(WBName) + ".use-pagination";
            return configManager.GetValueAsBoolean(opt, false);
        }
        public bool IsSearchDisabled(string WBName)
        {
            // Search is off whenever both attribute lists are empty or start with a blank entry,
            // whatever ".search-disabled" says. Otherwise that per-workbin option decides,
            // defaulting to false.
            if ((GetWBQuickSearchAttributes(WBName).Length == 0 || string.IsNullOrWhiteSpace(GetWBQuickSearchAttributes(WBName)[0])) &&
                (GetWBAdvancedSearchAttributes(WBName).Length == 0 || string.IsNullOrWhiteSpace(GetWBAdvancedSearchAttributes(WBName)[0])))
            {
                return true;
            }
            string opt = getOpt(WBName) + ".search-disabled";
            return configManager.GetValueAsBoolean(opt, false);
        }

        public bool IsNotifyEnabled(string WBName)
        {
            string opt = getOpt(WBName) + ".auto-update";
            // The per-workbin ".auto-update" option falls back to the global
            // "workbins.auto-update", which itself defaults to true.
            return configManager.GetValueAsBoolean(opt, UseNotificationUpdate);
        }



        public int DBRelatedErrorRetryInitialTimeout
        {
            get { return configManager.GetValueAsInt("workbins.ixn-svr-db-error.retry-initial-timeout", 10); }
        }

        public int DBRelatedErrorRetryMaxTimeout
        {
            get { return configManager.GetValueAsInt("workbins.ixn-svr-db-error.retry-max-timeout", 60); }
        }

        public int[] DBRelatedErrorCodes
        {
            get
            {
                List<int> err = new List<int>();
                // Entries that int.Parse rejects, including values too large for an int, are
                // logged and skipped, so "27,x,28" yields [27,28].
                string[] errorCodes = configManager.GetValueAsStringArray("workbins.ixn-svr-db-error.applicable-error-codes", new string[] { "27", "28", "37", "82", "104", "112" });
                foreach (string error in errorCodes)
                {
                    try
                    {
                        err.Add(int.Parse(error));
                    }
                    catch
                    {
                        //ignore wrongly specified error codes
                        log.WarnFormat("Ignoring error code '{0}' from option 'workbins.ixn-svr-db-error.applicable-error-codes'", error);
                    }
                }
                return err.ToArray();
            }
        }

        public int SyncLoadingTimeout
        {
            get { return configManager.GetValueAsInt("workbins.content-loading-timeout", 50); }
        }


        public int MaxResults(string WBName)
        {
            string opt = getOpt(WBName) + ".max-results";
            // Returns 50 when the workbin has no ".max-results" option.
            return configManager.GetValueAsInt(opt, 50);
        }

        public string GetWBSortingField(string WB, string Parameter)
        {
            // Parameter is appended straight after the workbin name with no dot, so any separator
            // must be part of Parameter. "--shared--", matched ignoring case, instead selects
            // "workbin.<WB>.recent-sort-by"; for example "Drafts" gives
            // "workbin.Drafts.recent-sort-by". A null Parameter throws at Equals.
            string opt = "workbin." + getOpt(WB) + Parameter + ".recent-sort-by";
            if (Parameter.Equals("--shared--", StringComparison.InvariantCultureIgnoreCase))
            {
                opt = "workbin." + getOpt(WB) + ".recent-sort-by";
            }
            return configManager.GetValueAsString(opt, "");
        }

        public void SetWBSortingField(string WB, string Parameter, string value)
        {
            // Builds the key with the same rule as GetWBSortingField, so a value set here is read
            // back there. The write goes through Default.
            string opt = "workbin." + getOpt(WB) + Parameter + ".recent-sort-by";
            if (Parameter.Equals("--shared--", StringComparison.InvariantCultureIgnoreCase))
            {
                opt = "workbin." + getOpt(WB) + ".recent-sort-by";
            }
            Default.configManager[opt] = value;
        }

        public string GetIFSortingField(string OptionName)
        {
            // The option name is used exactly as given, for both reading and writing.
            return configManager.GetValueAsString(OptionName, "");
        }

        public void SetIFSortingField(string OptionName, string value)
        {
            Default.configManager[OptionName] = value;
        }

        public bool SplitSharedWBForGroups
        {
            get { return configManager.GetValueAsBoolean("workbins.split-shared-wb-for-groups", false); }
        }
    }

    /// <summary>
    /// Looks up configured custom attribute values by exact, case-sensitive Name using a linear
    /// scan. A null list makes every lookup miss.
    /// </summary>
    public class WorkbinCustomAttribute
    {
        /// <summary>
        /// Same enumerator name that ReadCustomAttributes queries.
        /// </summary>
        public const string CUSTOM_BUSINESS_ATTRIBUTE_NAME = "InteractionCustomProperties";

        private ICollection<CfgEnumeratorValue> list { get; set; }

        public WorkbinCustomAttribute(ICollection<CfgEnumeratorValue> l)
        {
            list = l;
        }

        /// <summary>
        /// Returns the first value whose Name matches, or null when there is none or the list is
        /// null.
        /// </summary>
        private CfgEnumeratorValue getEnumeratorValue(string Att)
        {
            if (list == null)
            {
                return null;
            }
            foreach (CfgEnumeratorValue attr in list)
            {
                if (attr.Name == Att)
                {
                    return attr;
                }
            }
            return null;
        }

        /// <summary>
        /// For a known attribute, resolves a new formatter from the DI container on each call,
        /// fills it from the enumerator value, reads FormattedString and then releases it. An
        /// unknown attribute name is returned unchanged.
        /// </summary>
        public string GetDisplayName(string att)
        {
            CfgEnumeratorValue nfo = getEnumeratorValue(att);
            if (nfo != null)
            {
                Core.DisplayFormat.IFormattedCfgBusinessAttribute formattedObject = Infrastructure.DependencyInjection.ContainerAccessPoint.Container.Resolve<Core.DisplayFormat.IFormattedCfgBusinessAttribute>();
                formattedObject.Name = nfo.Name;
                formattedObject.DisplayName = nfo.DisplayName;
                formattedObject.Description = nfo.Description;
                formattedObject.Parent = CUSTOM_BUSINESS_ATTRIBUTE_NAME;
                formattedObject.AnnexValue = formattedObject.GetAnnexValue(nfo.UserProperties);
                String res = formattedObject.FormattedString;
                formattedObject.Release();

                return res;
            }
            return att;
        }

        /// <summary>
        /// Reads "translate-to" from the "translation" section of the value's user properties. When
        /// the attribute, its user properties or that section is missing, the attribute name itself
        /// is returned.
        /// </summary>
        public string GetTranslatedValue(string att)
        {
            CfgEnumeratorValue nfo = getEnumeratorValue(att);
            if (nfo != null)
            {
                if (nfo.UserProperties != null)
                {
                    var customkeyvaluecollection = nfo.UserProperties.GetAsKeyValueCollection("translation");
                    if (customkeyvaluecollection != null)
                        return customkeyvaluecollection.GetAsString("translate-to");
                }
            }
            return att;
        }

        /// <summary>
        /// True only when the "translation" section exists and contains "translate-to".
        /// </summary>
        public Boolean HasTranslatedValue(string att)
        {
            CfgEnumeratorValue nfo = getEnumeratorValue(att);
            if (nfo != null)
            {
                if (nfo.UserProperties != null)
                {
                    var customkeyvaluecollection = nfo.UserProperties.GetAsKeyValueCollection("translation");
                    if (customkeyvaluecollection != null)
                        return customkeyvaluecollection.ContainsKey("translate-to");
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike getEnumeratorValue, this keeps scanning and uses the last value with a matching
        /// name. Whenever anything is missing it returns "" rather than the attribute name.
        /// </summary>
        public string GetTranslateToValueIfExist(string att)
        {
            if (list == null)
            {
                return "";
            }

            CfgEnumeratorValue ourAnnex = null;
            foreach (CfgEnumeratorValue attr in list)
            {
                if (attr.Name == att)
                {
                    ourAnnex = attr;
                }
            }

            if (ourAnnex == null)
            {
                return "";
            }

            if (ourAnnex.UserProperties != null)
            {
                KeyValueCollection customKeyValueCollection = ourAnnex.UserProperties.GetAsKeyValueCollection("translation");
                if (customKeyValueCollection != null)
                {

                    if (customKeyValueCollection.ContainsKey("translate-to"))
                    {
                        return customKeyValueCollection.GetAsString("translate-to");
                    }
                }
            }
            return "";
        }
    }
}

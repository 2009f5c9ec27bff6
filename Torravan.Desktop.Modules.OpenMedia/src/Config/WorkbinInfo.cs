/*
 * Describes one workbin backed by a CfgScript. The constructor loads the script by name and
 * tenant, marks the bin invalid when the name is empty or the script is missing, and keeps the
 * script's Namespace section for the display name. setType then follows the script's
 * "Workbin"/"View" option to a second view script and picks the owner type from its condition
 * keys; Validate later lets the live workbin's type override that choice. The bin also holds a set
 * of media names with their eMedia values and a default owner group that the collection assigns.
 * Static helpers convert between media strings and eMedia.
 */
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;

namespace Torravan.Desktop.Modules.OpenMedia.Config
{
    class WorkbinInfo : IWorkbinInfo
    {
        private const string IW = "interaction-workspace";
        private readonly ILogger log;
        /// <summary>
        /// Maps each media name, as given to setMedia, to its eMedia; the constructor creates it
        /// empty, so it is never null.
        /// </summary>
        private Dictionary<string, eMedia> ContainedMedias { get; set; }
        private string PastDueTout
        {
            get
            {
                return "not implemented yet";
            }
        }
        
        public string ConfigurationOption { get; set; }
        /// <summary>
        /// Maps a media string to eMedia without regard to case. null gives None, and any
        /// unrecognised string, such as "sms", falls through to Workitem, so None comes only from
        /// null.
        /// </summary>
        public static eMedia StringMediaToEnumMedia(string stringTabMedia)
        {
            if (stringTabMedia == null)
            {
                return eMedia.None;
            }
            switch (stringTabMedia.ToLower())
            {
                case "email":
                    return eMedia.Email;
                case "chat":
                    return eMedia.Chat;
                case "im":
                    return eMedia.IM;
                case "fax":
                    return eMedia.Fax;
                case "video":
                    return eMedia.Video;
                case "workitem":
                default:
                    return eMedia.Workitem;
            }
        }

        /// <summary>
        /// Reverses StringMediaToEnumMedia for the named media; None and any other value give
        /// "workitem".
        /// </summary>
        public static string enumMediaToStringMedia(eMedia Media)
        {
            switch (Media)
            {
                case eMedia.Email:
                    return "email";
                case eMedia.Chat:
                    return "chat";
                case eMedia.Fax:
                    return "fax";
                case eMedia.IM:
                    return "im";
                case eMedia.Video:
                    return "video";
                case eMedia.Workitem:
                default:
                    return "workitem";
            }
        }

        /// <summary>
        /// Joins the media names in the dictionary's enumeration order with " ; " after a leading
        /// space. For example, email and chat give " email ; chat", and an empty set gives "".
        /// </summary>
        public string GetDisplayedMedia()
        {
            if (ContainedMedias == null || ContainedMedias.Count == 0)
            {
                return "";
            }
            var displayedMedia = new StringBuilder(" ");
            // The first name is written without a separator, and sep is cleared after it.
            bool sep = true;
            foreach (string key in ContainedMedias.Keys)
            {
                if (sep)
                {
                    sep = false;
                }
                else
                {
                    displayedMedia.Append(" ; ");
                }
                displayedMedia.Append(key);
            }

            return displayedMedia.ToString();
        }

        private string Name { get; set; }
        private string ScriptName { get; set; }
        private string DefaultGroup { get; set; }
        public int getBinPastDueTimeout()
        {
            return -1;
        }

        /// <summary>
        /// Matches by eMedia value, while the string overload below matches the stored names
        /// exactly, including case.
        /// </summary>
        public bool checkMedia(eMedia type)
        {
            if (ContainedMedias.Count == 0)
            {
                return false;
            }
            return ContainedMedias.Values.Contains(type);
        }

        public bool checkMedia(string type)
        {
            if (ContainedMedias.Count == 0)
            {
                return false;
            }
            return ContainedMedias.Keys.Contains(type);
        }


        /// <summary>
        /// Keys compare case-sensitively, so "Email" and "email" become two entries with the same
        /// eMedia; adding the same name twice is ignored.
        /// </summary>
        public void setMedia(string media)
        {
            if (checkMedia(media))
            {
                return;
            }
            ContainedMedias.Add(media, StringMediaToEnumMedia(media));
        }

        /// <summary>
        /// Removes by exact name; an unknown name does nothing.
        /// </summary>
        public void removeMedia(String media)
        {
            if (ContainedMedias.Keys.Contains(media))
            {
                ContainedMedias.Remove(media);
            }
        }

        /// <summary>
        /// Cache for DisplayName; null means it has not been computed yet.
        /// </summary>
        private string displayName = null;
        int TenantDBID;
        /// <summary>
        /// Looks up ConfigurationOption as a key in the language dictionary for the current
        /// culture; returns null when no option is set.
        /// </summary>
        private string tryToGetDisplayNameFromDictionary()
        {
            if (!String.IsNullOrEmpty(ConfigurationOption))
            {
                var langDico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                return langDico.Translate(ConfigurationOption.ToString(), "String", "", typeof(string)) as string;
            }
            return null;
        }

        /// <summary>
        /// Returns the "Name" option of the script's Namespace section when it is present and
        /// non-empty, otherwise null.
        /// </summary>
        private string tryToGetDisplayNameFromScriptNamespace()
        {
            if (Namespace != null && !string.IsNullOrEmpty(Namespace["Name"] as string))
                return Namespace.GetAsString("Name");
            return null;
        }

        /// <summary>
        /// Computed on first read from the Namespace name, with ScriptName as the fallback. If both
        /// are null, the cache stays null and the value is recomputed on every read.
        /// </summary>
        public string DisplayName {
            get
            {
                if (displayName == null)
                {
                    displayName = tryToGetDisplayNameFromScriptNamespace();
                    if (string.IsNullOrEmpty(displayName))
                    {
                        displayName = this.ScriptName;
                    }
                }
                return displayName;
            }
        }

        public string IsDisplayIdInDico()
        {
            return ConfigurationOption;
        }

        private KeyValueCollection Namespace { get; set; }
        private CfgScript the_script { get; set; }

        public string GetName()
        {
            return Name;
        }

        public string GetDisplayName()
        {
            return DisplayName;
        }

        private WorkbinType Type { get; set; }
        public string GetDefaultAgentGroup()
        {
            return DefaultGroup;
        }

        public void SetDefaultAgentGroup(string group)
        {
            DefaultGroup = group;
        }
        public Dictionary<string, eMedia> getMedias()
        {
            return ContainedMedias;
        }

        /// <summary>
        /// Set true by the constructor and by Validate, and false by Invalidate; the collection
        /// drops bins that are invalid after construction.
        /// </summary>
        public bool isValid { get; set; }

        public void SetOwnerType(WorkbinType T)
        {
            this.Type = T;
        }

        public string getScriptName()
        {
            return ScriptName;
        }
        public bool IsIxnServerObject { get; set; }
        /// <summary>
        /// For an option with exactly three dot-separated parts, such as "a.email.drafts", returns
        /// "drafts"; otherwise returns the cached display name that DisplayName fills.
        /// </summary>
        public string getCfgName()
        {
            string[] tab = ConfigurationOption.Split('.');
            if (tab != null && tab.Length == 3)
                return tab[2];
            return displayName;
        }
        public WorkbinType getType()
        {
            return Type;
        }

        private readonly IConfigurationService configurationService;

        /// <summary>
        /// Starts from Agent, reads the "View" option of the script's "Workbin" section, loads the
        /// CfgScript with that name in the same tenant and inspects its "View" section. The first
        /// condition key present decides, in the order agent_id, agent_group_id, place_id,
        /// place_group_id, so a view with both agent_id and place_id gives Agent. A missing
        /// section, a missing view script or no condition key leaves Agent.
        /// </summary>
        public void setType()
        {
            Type = WorkbinType.Agent;
            if (the_script != null)
            {
                var workBinSection = the_script.UserProperties.GetAsKeyValueCollection("Workbin");
                if (workBinSection == null)
                {
                    log.Error("Workbin Script Configuration Error:(Workbin is  not configured - section \"Workbin\" not found)Type is set to default - Agent");
                    return;
                }
                string view_reference = workBinSection.GetAsString("View");
                if (view_reference == null)
                {
                    log.WarnFormat("({0}):View reference not found, type is set to default(Agent)", this.ScriptName);
                    return;
                }
                var view_query = new CfgScriptQuery { TenantDbid = TenantDBID, Name = view_reference };
                CfgScript BinView= configurationService.RetrieveObject<CfgScript>(view_query);
                var scriptcollection = BinView != null ? BinView.UserProperties["View"] as KeyValueCollection : null;
                if (scriptcollection != null)
                {
                    if (scriptcollection.ContainsKey("Condition.agent_id"))
                    {
                        Type = WorkbinType.Agent;
                    }
                    else if (scriptcollection.ContainsKey("Condition.agent_group_id"))
                    {
                        Type = WorkbinType.AgentGroup;
                    }
                    else if (scriptcollection.ContainsKey("Condition.place_id"))
                    {
                        Type = WorkbinType.Place;
                    }
                    else if (scriptcollection.ContainsKey("Condition.place_group_id"))
                    {
                        Type = WorkbinType.PlaceGroup;
                    }
                }

                log.DebugFormat("({0}):Type detected set to {1}", this.ScriptName, Type.ToString());
            }
            else
            {
                log.DebugFormat("Configuration Error:Script \"{0}\" not found ", ScriptName);
            }
            
        }

        public void Invalidate()
        {
            isValid = false;
        }

        /// <summary>
        /// The live workbin's type wins over the configured one. The cast maps enum values by
        /// number, so both enumerations must share the same numbering. The bin is then marked
        /// valid.
        /// </summary>
        public void Validate(Torravan.Enterprise.Model.Interaction.IWorkbin online)
        {
            if (this.Type != (WorkbinType)online.Type)
            {
                log.DebugFormat("WorkbinTypeConflict IW->{0} IxnSrv->{1} in configuration. using online information ...", this.Type.ToString(), online.Type.ToString());
                this.Type = (WorkbinType) online.Type;
            }
            isValid = true;
        }

        /// <summary>
        /// Starts valid with no media. It becomes invalid when the script name is empty or no
        /// CfgScript of that name exists in the tenant. Name, the service, the default Agent type
        /// and the Namespace section are set only when the script is found.
        /// </summary>
        public WorkbinInfo(int TenantDBID,string ScriptName, string CfgOption, ILogger log, IConfigurationService configurationService)
        {
            isValid = true;
            IsIxnServerObject = false;
            ContainedMedias = new Dictionary<string, eMedia>();
            this.ConfigurationOption = CfgOption;
            this.ScriptName = ScriptName;
            this.TenantDBID = TenantDBID;
            this.log = log.CreateChildLogger("WorkbinInfo");

            // When the script name is empty or missing, the service and the name are
            // never set. Later calls that use them depend on them being set.
            if (!String.IsNullOrEmpty(ScriptName))
            {
                var script_query = new CfgScriptQuery { TenantDbid = TenantDBID, Name = ScriptName };
                the_script = configurationService.RetrieveObject<CfgScript>(script_query);

                if (the_script == null)
                {
                    log.ErrorFormat("Workbin Script {0} not found in configuration. invalidating...", ScriptName);
                    Invalidate();
                    return;
                }

                var iwsection = the_script.UserProperties[IW];
                var namespaceSection = the_script.UserProperties["Namespace"] as KeyValueCollection;

                Name = ScriptName;
                this.configurationService = configurationService;
                Type = WorkbinType.Agent;
                this.log.DebugFormat("WorkbinInfo({0})", ScriptName);
                Namespace = namespaceSection;
                // Building this text reads DisplayName, which fills the display name cache from
                // the Namespace section during construction.
                this.log.Debug(DebugPrintContent());
            }
            else
            {
                log.InfoFormat("Found undefined workbin in configuration ({0}). invalidating...", CfgOption);
                Invalidate();
            }
        }

        /// <summary>
        /// Builds a one-line summary that shows "null" for a missing name or script name; the text
        /// always labels the type as not yet validated.
        /// </summary>
        public string DebugPrintContent()
        {

            string name = GetName();
            if (name == null)
                name = "null";
            string shownName = GetDisplayName();
            if (shownName == null)
                displayName = "null";
            string sctipName = getScriptName();
            if (sctipName == null)
                sctipName = "null";
            string txt = "Workbin \"" + name + "\"  displayed as \"" + shownName + "\" based on CfgScript \"" + sctipName + "\" found";
            txt += ": type(not validated yet, set to default):" + Type.ToString();
            return txt;
        }
        /// <summary>
        /// Returns the script's own user properties, or null for a bin whose script was not found.
        /// </summary>
        public KeyValueCollection GetUserProperties()
        {
            if (the_script != null)
                return the_script.UserProperties;
            return null;
        }
    }
}

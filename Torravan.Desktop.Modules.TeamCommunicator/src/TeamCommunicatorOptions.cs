/*
 * Exposes Team Communicator settings as typed properties read from the IConfigManager given at
 * construction, each with a fallback default for when the key is missing. Most getters query the
 * configuration on every access, so later configuration changes are seen. ListFilterShowing is the
 * exception: it computes its result once into a static field shared by every instance and returns
 * that array from then on. Some properties also have setters that write a string form back through
 * the configManager indexer. Instances come only from CreateInstance, which stores one in Default,
 * or from CreateNewInstance, which returns one without storing it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.TeamCommunicator.Extension;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Model.Contact;

#endregion Using Directives

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public class TeamCommunicatorOptions : Options
    {
        #region Properties

        /// <summary>
        /// Null until CreateInstance runs. Calling CreateInstance again replaces it, and instances
        /// from CreateNewInstance are never stored here.
        /// </summary>
        public static TeamCommunicatorOptions Default { get; private set; }

        /// <summary>
        /// Per-instance converter that TeamCommunicatorPopupWidth passes the configured width
        /// through.
        /// </summary>
        private RelativeSizeUsingFontSizeRatioOptionConverter fontSizeRatioConverter = new RelativeSizeUsingFontSizeRatioOptionConverter();
        /// <summary>
        /// Fixed list of six media types, not read from configuration. MediaTypeAllowed hands out
        /// this same array, so a caller that edits an element changes it for every later reader of
        /// this instance.
        /// </summary>
        private eMedia[] mediaTypeAllowed = new eMedia[] { eMedia.Voice, eMedia.Email, eMedia.Chat, eMedia.IM, eMedia.Workitem, eMedia.Sms };

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Private so that instances are created only through the two factory methods below.
        /// </summary>
        private TeamCommunicatorOptions(IConfigManager configManager)
            : base(configManager)
        {
        }

        public static void CreateInstance(IConfigManager oConfigManager)
        {
            Default = new TeamCommunicatorOptions(oConfigManager);
        }

        public static TeamCommunicatorOptions CreateNewInstance(IConfigManager configManager)
        {
            return new TeamCommunicatorOptions(configManager);
        }

        #endregion Constructors

        #region TeamCommunicator

        public int RecentMaxRecords
        {
            get
            {
                // Falls back to 10 when the key is missing, with no range check on the stored
                // value.
                int recentMaxRecords = configManager.GetValueAsInt("teamcommunicator.recent-max-records", 10);

                return recentMaxRecords;
            }
        }

        public bool TeamCommunicatorPhotoContactIsVisible
        {
            get
            {
                return configManager.GetValueAsBoolean("teamcommunicator.photo.isvisible", false);
            }
        }

        public bool TeamCommunicatorMoreDetailIfSelected
        {
            get
            {
                return configManager.GetValueAsBoolean("teamcommunicator.show-details-on-selection", false);
            }
        }

        /// <summary>
        /// Cache for ListFilterShowing. Because it is static, whichever instance reads the property
        /// first fills it, and it is never reset. Later configuration changes to the filter list,
        /// or a different configManager in another instance, are therefore not seen.
        /// </summary>
        static private string[] TabReturn = null;

        public string[] ListFilterShowing
        {
            get
            {
                if (TabReturn == null)
                {
                    List<string> ret = new List<string>();
                    // When the key is missing, the configured list is the full built-in set.
                    string[] configvalue = configManager.GetValueAsStringArray("teamcommunicator.list-filter-showing", eSelectorFilter.DefaultSelectorFilters);

                    foreach (string sel in configvalue)
                    {
                        // The first pass keeps configured names that are built-in filters, in
                        // configured order. Names that are not built-in are not added by this
                        // pass.
                        if (eSelectorFilter.DefaultSelectorFilters.Contains(sel))
                        {
                            ret.Add(sel);
                        }
                    }

                    // Resolved here on the first read, so the extension manager must already be
                    // registered in the container by then.
                    ITeamComExternalSourceExtensionManager extmanager = ContainerAccessPoint.Container.Resolve<ITeamComExternalSourceExtensionManager>();

                    var ListFilterFound = extmanager.GetSearchFilters();

                    // The second pass appends configured names that the extension manager reports
                    // as search filters, after all the built-in ones. Example: configured {B1, E1,
                    // B2}, where B1 and B2 are built-in and E1 comes from an extension, gives {B1,
                    // B2, E1}. A name found in both sets is added once by each pass.
                    foreach (string sel in configvalue)
                    {
                        if (ListFilterFound.Contains(sel))
                        {
                            ret.Add(sel);
                        }
                    }
                    // If no configured name survives either pass, every built-in filter is used
                    // instead, so the cached list is never empty.
                    if (ret.Count == 0)
                    {
                        ret.AddRange(eSelectorFilter.DefaultSelectorFilters);
                    }

                    TabReturn = ret.ToArray();
                }
                return TabReturn;
            }
        }


        public string TeamCommunicatorMainSelectorFilter
        {
            get
            {
                string[] list = ListFilterShowing;
                string ret = configManager.GetValueAsString("teamcommunicator.mainSelectorFilter", "ShowAll");

                // A stored filter is returned only if ListFilterShowing contains it. Otherwise a
                // one-entry list forces its only entry, and a longer list gives "ShowAll", even
                // when "ShowAll" is not in the list. Example: with list {X}, a stored "Y" returns
                // "X".
                if (list.Contains(ret))
                {
                    return ret;
                }
                else
                {
                    if (list.Length == 1)
                    {
                        return list[0];
                    }
                    return "ShowAll";
                }
            }
            // Writes the name without checking it against the list; the getter applies that check
            // on each read.
            set { configManager["teamcommunicator.mainSelectorFilter"] = value.ToString(); }
        }

        public string TeamCommunicatorInteractionSelectorFilter
        {
            get
            {
                string[] list = ListFilterShowing;
                string ret = configManager.GetValueAsString("teamcommunicator.interactionSelectorFilter", "ShowAll");

                // Same selection rule as the main selector filter, applied to its own
                // configuration key.
                if (list.Contains(ret))
                {
                    return ret;
                }
                else
                {
                    if (list.Length == 1)
                    {
                        return list[0];
                    }
                    return "ShowAll";
                }
            }
            set { configManager["teamcommunicator.interactionSelectorFilter"] = value.ToString(); }
        }

        public ModeTeamCommunicator TeamCommunicatorMainShowMode
        {
            get
            {
                // A missing key yields "defaultMode", which parses to the same member the fallback
                // below returns.
                string configValue = configManager.GetValueAsString("teamcommunicator.mainShowMode", "defaultMode");
                // The name is matched ignoring case; a value that is not a member name fails to parse
                // and reaches the default below.
                ModeTeamCommunicator parsed;
                if (Enum.TryParse(configValue, true, out parsed))
                {
                    return parsed;
                }

                // default value
                return ModeTeamCommunicator.defaultMode;
            }
            // Stores the enum member name, which the getter parses back ignoring case.
            set { configManager["teamcommunicator.mainShowMode"] = value.ToString(); }
        }

        public ModeTeamCommunicator TeamCommunicatorInteractionShowMode
        {
            get
            {
                string configValue = configManager.GetValueAsString("teamcommunicator.interactionShowMode", "defaultMode");
                // Same parsing rule as the main show mode: an unknown name falls back to the
                // default.
                ModeTeamCommunicator parsed;
                if (Enum.TryParse(configValue, true, out parsed))
                {
                    return parsed;
                }

                // default value
                return ModeTeamCommunicator.defaultMode;
            }
            set { configManager["teamcommunicator.interactionShowMode"] = value.ToString(); }
        }

        public bool TeamCommunicatorMainShowByGroup
        {
            get
            {
                return configManager.GetValueAsBoolean("teamcommunicator.mainShowByGroup", false);
            }
            // Stored as the string form of the bool under the same key the getter reads.
            set { configManager["teamcommunicator.mainShowByGroup"] = value.ToString(); }
        }

        public bool TeamCommunicatorInteractioShowByGroup
        {
            get
            {
                return configManager.GetValueAsBoolean("teamcommunicator.InteractionShowByGroup", false);
            }
            set { configManager["teamcommunicator.InteractionShowByGroup"] = value.ToString(); }
        }


        public string TeamCommunicatorInteractionQueues
        {
            get
            {
                // Empty string when the key is missing.
                string currentValue = configManager.GetValueAsString("teamcommunicator.interaction-queues", "");

                return currentValue;
            }
            set { configManager["teamcommunicator.interaction-queues"] = value.ToString(); }
        }

        public eMedia[] MediaTypeAllowed
        {
            get { return mediaTypeAllowed; }
        }

        public int MaxElementFoundReturn
        {
            get
            {
                int size = configManager.GetValueAsInt("teamcommunicator.max-suggestion-size", 10);

                return size;
            }
        }
        public int RequestStartTimer
        {
            get
            {
                // Falls back to 300 when unset; the value is returned as stored, with no range
                // check.
                int timer = configManager.GetValueAsInt("teamcommunicator.request-start-timer", 300);

                return timer;
            }
        }
        public bool AlwaysClearTextboxOnInteraction
        {
            get
            {
                bool update = configManager.GetValueAsBoolean("teamcommunicator.always-clear-textbox-on-new-interaction", true);

                return update;
            }
        }
        public string[] FieldVisibleForFavoriteCustomContact
        {
            get
            {
                // When the key is missing, five default field names are used. The favorite-contact
                // list below uses the same five.
                string[] size = configManager.GetValueAsStringArray("teamcommunicator.custom-favorite-fields", new[] { "Category", "FirstName", "LastName", "PhoneNumber", "EmailAddress" });

                return size;
            }
        }
        public string[] FieldVisibleForFavoriteContact
        {
            get
            {
                string[] size = configManager.GetValueAsStringArray("teamcommunicator.contact-favorite-fields", new[] { "Category", "FirstName", "LastName", "PhoneNumber", "EmailAddress" });

                return size;
            }
        }
        public string[] FieldVisibleForConfigFavorite
        {
            get
            {
                // The default holds only two fields, fewer than the two contact favorite lists.
                string[] size = configManager.GetValueAsStringArray("teamcommunicator.internal-favorite-fields", new[] { "Category", "DisplayName" });

                return size;
            }
        }

        public bool SimulatorFakeValue
        {
            get
            {
                return configManager.GetValueAsBoolean("teamcommunicator.simulatorfakevalue", false);
            }
        }

        public string SourceDirectoryPhotoContact
        {
            get
            {
                // The default is a path string starting with a backslash.
                return configManager.GetValueAsString("teamcommunicator.sourcedirectoryphotocontact", "\\trombinoscope");
            }
        }

        public bool NewFeature
        {
            get
            {
                return configManager.GetValueAsBoolean("teamcommunicator.newfeature", false);
            }
        }

        public bool LoadLuceneAtStartup
        {
            get { return configManager.GetValueAsBoolean("teamcommunicator.load-at-startup", true); }
        }

        public string[] ReachableStatusList
        {
            get
            {
                string configValue = configManager.GetValueAsString("teamcommunicator.list-status-reachable", "NotReady");
                // Trim and lowercase apply to the whole string before splitting, so entries keep
                // any spaces next to commas. For example, "NotReady, Ready" gives {"notready", "
                // ready"}, and the default gives {"notready"}.
                return configValue.Trim().ToLower().Split(',');
            }
        }

        public string[] CorporateFavorites
        {
            // Null rather than an empty array when the key is missing, so callers must check for
            // null.
            get { return configManager.GetValueAsStringArray("teamcommunicator.corporate-favorites", (string[])null);  }

        }

        public int MaxFavoritesFoundReturn
        {
            get
            {
                // Falls back to 50 when unset, a larger default than the suggestion size.
                int size = configManager.GetValueAsInt("teamcommunicator.max-favorites-size", 50);

                return size;
            }
        }

        public string TeamCommunicatorCorporateFavoritesFile
        {
            get
            {
                string currentValue = configManager.GetValueAsString("teamcommunicator.corporate-favorites-file", "");

                return currentValue;
            }
        }

        public string[] TeamCommunicatorFavoriteCollapsedGroups
        {
            get
            {
                // Null when nothing has been stored.
                string[] collaspedgroup = configManager.GetValueAsStringArray("teamcommunicator.favoriteCollapsedGroups", (string[])null);

                return collaspedgroup;
            }
            set
            {
                StringBuilder sb = new StringBuilder();

                // A null value leaves the stored setting unchanged instead of clearing it.
                if (value == null)
                {
                    return;
                }

                foreach (string s in value)
                {
                    // The separator is added before the entry is checked, so empty entries after
                    // the first text still produce commas: {"A", "", "B"} becomes "A,,B". Empty
                    // entries before any text add nothing, so {"", "B"} becomes "B".
                    if (sb.Length > 0)
                    {
                        sb.Append(",");
                    }
                    if (!string.IsNullOrEmpty(s))
                    {
                        sb.Append(s);
                    }
                }

                // An empty array stores an empty string.
                configManager["teamcommunicator.favoriteCollapsedGroups"] = sb.ToString();
            }
        }

        public string[] VoiceRecentFilter
        {
            get 
            { 
                // Null when the key is missing.
                return configManager.GetValueAsStringArray("teamcommunicator.add-recent-filters.voice", (string[])null);
            }
        }

        public double TeamCommunicatorPopupWidth
        {
            get
            {
                // Configured width, 400 by default, before conversion.
                double currentValue = configManager.GetValueAsDouble("teamcommunicator.popup.width", 400.0);

                // The converter is called with no target type, parameter or culture, and its
                // result is cast to double, so it must return a boxed double or this cast throws.
                currentValue = (double)this.fontSizeRatioConverter.Convert(currentValue, null, null, null);

                return currentValue;
            }
        }

        #endregion TeamCommunicator
    }
}

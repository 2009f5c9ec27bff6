/*
 * Exposes the contacts module's settings as typed properties and methods. Most of them read a key
 * from the configuration manager each time they are accessed, and this class keeps no copy of the
 * values. Instances come only from the static factories. CreateInstance sets the shared Default,
 * while CreateNewInstance and GetContextualInstance build an instance over an interaction's
 * contextual manager and fall back to Default when no manager or interaction is supplied. Most
 * getters pass a hard-coded default to the manager, and some then normalise the raw value by
 * mapping it case-insensitively to an enum, clamping it, validating it or merging lists. A few
 * setters write values back through the manager's indexer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.SyntaxControler;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts.ContactHistory;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// Configuration options for the contacts module.
    /// </summary>
    public class ContactsOptions : Options
    {
        /// <summary>
        /// Tokens for the directory view mode. DirectoryDefaultMode and DirectoryEnabledModes
        /// lower-case the configured text before comparing it with these, so both constants must
        /// stay lower-case or they can never match.
        /// </summary>
        public const string ContactDirectoryListViewMode = "listview";
        public const string ContactDirectoryGridViewMode = "gridview";
        /// <summary>
        /// Search-type tokens. Some of them supply the defaults for DirectorySearchTypes,
        /// HistorySearchTypes and CustomAttsSearchTypes; for example, the directory default is the
        /// pair "begins-with" and "is".
        /// </summary>
        public const string directorySearchType_Contains = "contains";
        public const string directorySearchType_BeginsWith = "begins-with";
        public const string directorySearchType_Is = "is";
        public const string directorySearchType_Exact = "exact";

        public const string directorySearchType_On = "on";
        public const string directorySearchType_Between = "between";
        public const string directorySearchType_OnOrAfter = "onorafter";
        public const string directorySearchType_Before = "before";
        public const string directorySearchType_All = "all";

        public const string directorySearchType_Done = "done";
        public const string directorySearchType_InProgress = "inprogress";

        /// <summary>
        /// Time-filter codes for MyHistoryDefaultTimeFilterMain. They are matched against the
        /// lower-cased configured value, so "1W" and "1w" both select OneWeek.
        /// </summary>
        public const string ContactMyHistoryAllTimeFilterMain = "all";
        public const string ContactMyHistoryOneMonthTimeFilterMain = "1m";
        public const string ContactMyHistoryOneWeekTimeFilterMain = "1w";
        public const string ContactMyHistoryOneDayTimeFilterMain = "1d";

        /// <summary>
        /// Internal constant, visible within this assembly only; nothing in this class reads it.
        /// </summary>
        internal const string mediaOutbound = "voice-campaign";

        /// <summary>
        /// Format for the per-media key read by ContactEnableCreateUCSInteraction. With mediaType
        /// "email" it becomes "contact.ucs-interaction.email.enable-create".
        /// </summary>
        private const string ContactEnableCreateUCSInteractionFormat = "contact.ucs-interaction.{0}.enable-create";
        /// <summary>
        /// Public format for the per-media use-server-date key. The two constants that follow are
        /// its prefix and suffix as separate strings: prefix + "chat" + suffix gives the same key
        /// as formatting this with "chat".
        /// </summary>
        public const string ContactUseServerDateUCSInteractionFormat = "contact.ucs-interaction.{0}.use-server-date";
        public const string CONTACT_UCS_INTERACTION = "contact.ucs-interaction.";
        public const string CONTACT_USE_SERVER_DATE = ".use-server-date";

        /// <summary>
        /// Format for the per-media lookup key read by ContactEnableUCSInteraction, for example
        /// "contact.ucs-interaction.voice.enable-lookup".
        /// </summary>
        private const string ContactEnableUCSInteractionFormat = "contact.ucs-interaction.{0}.enable-lookup";

        /// <summary>
        /// Key names for the three shortcut properties below. They are public so the same keys can
        /// be referred to by name.
        /// </summary>
        public const string ShortcutContactSaveKey = "keyboard.shortcut.contact.save";
        public const string ShortcutContactResetKey = "keyboard.shortcut.contact.reset";
        public const string ShortcutAssignContactKey = "keyboard.shortcut.contact.assigncontact";

        /// <summary>
        /// Key prefix for history filter settings. The tokens after it are literal marker strings;
        /// EditableAttributes uses the "$All$" one as its whole default list.
        /// </summary>
        public const string HistoryCustomFilters = "contact.history.filters-";
        public const string HistoryCustomFiltersALL = "$All$";
        public const string HistoryCustomFiltersOther = "$Other$";
        public const string HistoryCustomFiltersAttribute = "<attribute>";

        /// <summary>
        /// Time-filter codes shared by HistoryDefaultTimeFilterMain and
        /// GlobalDefaultTimeFilterMain. Their values equal the ContactMyHistory codes above.
        /// </summary>
        public const string ContactHistoryAllTimeFilterMain = "all";
        public const string ContactHistoryOneMonthTimeFilterMain = "1m";
        public const string ContactHistoryOneWeekTimeFilterMain = "1w";
        public const string ContactHistoryOneDayTimeFilterMain = "1d";

        public const string ContactCustomFilters = "contact.directory-permissions.";

        /// <summary>
        /// The Configuration option name format of a history search attribute group.
        /// </summary>
        public const string CustomSearchAttributeGroup = @"contact.history-search-attribute-group.{0}";
        /// <summary>
        /// The Configuration option name prefix of history search attribute groups.
        /// </summary>
        public const string CustomSearchAttributeGroupBaseline = @"contact.history-search-attribute-group.";
        /// <summary>
        /// Generic group name placeholder, ignored when listing groups.
        /// </summary>
        public const string CustomSearchAttributeGroupGenericPattern = @"<group-name>";
        /// <summary>
        /// Gets the default instance of ContactsOptions.
        /// </summary>
        public static ContactsOptions Default { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ContactsOptions class.
        /// </summary>
        private ContactsOptions(IConfigManager configManager, ILogger oLog)
            : base(configManager, oLog)
        {
            // Replaces the logger in the inherited log field with a child logger named
            // "ContactsOptions", so this class's messages carry that name.
            log = log.CreateChildLogger("ContactsOptions");
        }

        /// <summary>
        /// Creates the default instance of ContactsOptions given a configuration manager.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This method can't be split in smaller pieces.")]
        public static void CreateInstance(IConfigManager theConfigManager)
        {
            // Each call overwrites Default. Until it has been called, Default is null, and so is
            // anything the fallbacks below return. The logger is resolved from the global
            // dependency-injection container at that point, so the container must already be set
            // up.
            Default = new ContactsOptions(theConfigManager, ContainerAccessPoint.Container.Resolve<ILogger>());
        }

        /// <summary>
        /// Creates and returns a new instance of ContactsOptions given a configuration manager.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This method can't be split in smaller pieces.")]
        public static ContactsOptions CreateNewInstance(IConfigManager theConfigManager)
        {
            // With no manager, the shared Default is returned instead of a new instance. Callers
            // may therefore receive the global instance and not one bound to a context.
            if (theConfigManager == null)
            {
                return Default;
            }
            // A fresh instance is built on every call, so callers that need per-interaction
            // settings should keep the result rather than call this again for each read.
            return new ContactsOptions(theConfigManager, ContainerAccessPoint.Container.Resolve<ILogger>());
        }

        /// <summary>
        /// Creates and returns the instance of ContactsOptions associated with given interaction.
        /// </summary>
        public static ContactsOptions GetContextualInstance(IInteraction interaction)
        {
            // Starts from the shared instance. A null interaction returns Default, and so does a
            // non-null interaction whose ContextualConfigManager is null, because
            // CreateNewInstance also falls back to Default.
            ContactsOptions result = Default;
            if (interaction != null)
            {
                result = ContactsOptions.CreateNewInstance(interaction.ContextualConfigManager);
            }
            return result;
        }

        /// <summary>
        /// Get The Contact Attributes Value of Business Attribute.
        /// </summary>
        public string ContactAttributesValueBusinessAttribute
        {
            get
            {
                // Supplies the name of the business attribute to look up. It falls back to
                // "ContactAttributes" when the key is not configured.
                return configManager.GetValueAsString("contact.contact-attributes.value-business-attribute", "ContactAttributes");
            }
        }

        /// <summary>
        /// Get The Interaction Attributes Value of Business Attribute.
        /// </summary>
        public string InteractionAttributesValueBusinessAttribute
        {
            get
            {
                return configManager.GetValueAsString("contact.interaction-attributes.value-business-attribute", "InteractionAttributes");
            }
        }

        /// <summary>
        /// Get The Media Type Value of Business Attribute.
        /// </summary>
        public string MediaTypeValueBusinessAttribute
        {
            get
            {
                return configManager.GetValueAsString("contact.media-type.value-business-attribute", "MediaType");
            }
        }

        /// <summary>
        /// Maps "contact.directory-default-mode" to a view mode. An empty value, or any text other
        /// than the two mode tokens after lower-casing, yields ListView. The value is not trimmed,
        /// so " gridview" also falls back to ListView.
        /// </summary>
        public ModeListView DirectoryDefaultMode
        {
            get
            {
                string value = configManager.GetValueAsString("contact.directory-default-mode", ContactDirectoryListViewMode);
                if (string.IsNullOrEmpty(value))
                {
                    return ModeListView.ListView;
                }
                // Lower-casing makes "GridView" and "GRIDVIEW" both match the "gridview" constant.
                string valueToLower = value.ToLowerInvariant();
                switch (valueToLower)
                {
                    case ContactDirectoryListViewMode:
                        return ModeListView.ListView;
                    case ContactDirectoryGridViewMode:
                        return ModeListView.GridView;
                }

                // for falling back properly -);
                return ModeListView.ListView;
            }
        }

        /// <summary>
        /// Gets the value of directory enabled modes configuration option.
        /// </summary>
        public List<ModeListView> DirectoryEnabledModes
        {
            get
            {
                // Builds the enabled-mode list in configured order. Entries that are neither token
                // are skipped, and a repeated token is added twice. If no entry matches, the
                // result is an empty list.
                List<ModeListView> theListModeListViewEnabled = new List<ModeListView>();
                string[] theModeListViewEnabled = configManager.GetValueAsStringArray("contact.directory-enabled-modes", new string[] { "ListView", "GridView" });
                for (int i = 0; i < theModeListViewEnabled.Length; i++)
                {
                    // Trimming here, unlike in DirectoryDefaultMode, lets a list written as
                    // "ListView, GridView" match its second entry despite the leading space.
                    string valueToLower = theModeListViewEnabled[i].ToLowerInvariant().Trim();
                    if (valueToLower == ContactDirectoryListViewMode)
                    {
                        theListModeListViewEnabled.Add(ModeListView.ListView);
                    }
                    else if (valueToLower == ContactDirectoryGridViewMode)
                    {
                        theListModeListViewEnabled.Add(ModeListView.GridView);
                    }
                }
                return theListModeListViewEnabled;
            }
        }

        /// <summary>
        /// Gets the value of directory displayed columns configuration option.
        /// </summary>
        public string[] DirectoryDisplayedColumns
        {
            get
            {
                return (configManager.GetValueAsStringArray("contact.directory-displayed-columns", new string[] { "LastName", "FirstName", "PhoneNumber", "EmailAddress" }));
            }
        }

        /// <summary>
        /// Gets the value of directory search attributes configuration option.
        /// </summary>
        public string[] DirectorySearchAttributes
        {
            get
            {
                return (configManager.GetValueAsStringArray("contact.directory-search-attributes", new string[] { "LastName", "FirstName", "PhoneNumber", "EmailAddress" }));
            }
        }

        /// <summary>
        /// Gets the value of displayed attributes configuration option.
        /// </summary>
        public string[] DisplayedAttributes
        {
            get
            {
                string[] defaultValue = new string[] { "Title", "FirstName", "LastName", "PhoneNumber", "EmailAddress" };

                return configManager.GetValueAsStringArray(
                    "contact.displayed-attributes",
                    defaultValue);
            }
        }

        /// <summary>
        /// Gets the value of editable attributes configuration option.
        /// </summary>
        public string[] EditableAttributes
        {
            get
            {
                // The default is a one-element list holding the "$All$" marker rather than any
                // attribute names.
                return (configManager.GetValueAsStringArray("contact.editable-attributes", new string[] { HistoryCustomFiltersALL }));
            }
        }

        /// <summary>
        /// Gets the value of mandatory attributes configuration option.
        /// </summary>
        public string[] MandatoryAttributes
        {
            get
            {
                return (configManager.GetValueAsStringArray("contact.mandatory-attributes", new string[] { "FirstName", "LastName" }));
            }
        }

        /// <summary>
        /// Gets the value of AdditionalGroupInformation configuration option.
        /// </summary>
        public string[] AdditionalGroupInformation
        {
            get
            {
                return configManager.GetValueAsStringArray(
                    "contact.multiple-value-attributes",
                    new string[] { "EmailAddress", "PhoneNumber" });
            }
        }

        /// <summary>
        /// Gets the value of directory search types configuration option.
        /// </summary>
        public string[] DirectorySearchTypes
        {
            get
            {
                return configManager.GetValueAsStringArray("contact.directory-search-types", new string[] { directorySearchType_BeginsWith, directorySearchType_Is });
            }
        }
        /// <summary>
        /// Gets the value of history search types configuration option.
        /// </summary>
        public string[] HistorySearchTypes
        {
            get
            {
                return configManager.GetValueAsStringArray("contact.history-search-types", new string[] { directorySearchType_BeginsWith });
            }
        }

        /// <summary>
        /// Gets the value of maxDataRow configuration option.
        /// </summary>
        public int MaxRows
        {
            get
            {
                // The page size is returned as configured, with no range check. ListMaxRows
                // inserts this same value into its list.
                int defaultValue = 10;

                int value = configManager.GetValueAsInt(
                        "contact.default-directory-page-size",
                        defaultValue);

                return value;
            }
        }
        /// <summary>
        /// Gets the list of available directory page sizes, including the default one.
        /// </summary>
        public string[] ListMaxRows
        {
            get
            {
                // Builds the page-size choices from "contact.available-directory-page-sizes". It
                // keeps only the entries that parse as positive integers, in their original text.
                // If none survive, it uses 5, 10, 25, 50. If the text of MaxRows is not already
                // there, it inserts that text before the first entry whose number is larger, or
                // appends it at the end.
                List<string> myList = new List<string>();
                string[] defaultValue = new string[] { "5", "10", "25", "50" };
                int myValue;
                string[] theListValues = configManager.GetValueAsStringArray(
                        "contact.available-directory-page-sizes",
                        defaultValue);
                foreach (string myItemString in theListValues)
                {
                    // Drops entries like "abc", "0" or "-5". Surviving entries keep their original
                    // text, so "010" stays "010".
                    if (int.TryParse(myItemString, out myValue)
                        && myValue > 0)
                    {
                        myList.Add(myItemString);
                    }
                }
                if (myList.Count == 0)
                {
                    myList.Add("5");
                    myList.Add("10");
                    myList.Add("25");
                    myList.Add("50");
                }
                int sizeList = myList.Count;
                bool added = false;
                // The check compares strings. With MaxRows 10 and a list holding "010", the check
                // fails and "10" is inserted as well. MaxRows is read again from configuration
                // each time it is used here.
                if (!myList.Contains(MaxRows.ToString()))
                {
                    added = true;
                    sizeList++;
                }
                // The array length is the surviving entry count, plus one when MaxRows still has
                // to be placed.
                String[] result = new String[sizeList];
                int i = 0;
                foreach (string myItemString in myList)
                {
                    // While MaxRows is still pending, each entry is compared before it is copied.
                    // Example: the list 5, 10, 25, 50 with MaxRows 20 writes "20" just before
                    // "25", giving 5, 10, 20, 25, 50. A MaxRows of 0 lands first.
                    if (added)
                    {
                        myValue = 0;
                        int.TryParse(myItemString, out myValue);
                        if (myValue > MaxRows)
                        {
                            result[i++] = MaxRows.ToString();
                            // Clearing the flag ensures that MaxRows is inserted only once and
                            // that the remaining entries are copied without comparison.
                            added = false;
                        }
                    }
                    // The current entry is always written after any inserted value, so the
                    // inserted value sits before the first larger entry.
                    result[i] = myItemString;
                    i++;
                }
                if (added)
                {
                    // Reached when no entry was larger than MaxRows. Example: MaxRows 100 over 5,
                    // 10, 25, 50 gives 5, 10, 25, 50, 100. The placement follows list order, so an
                    // unsorted list such as 50, 5 with MaxRows 20 gives 20, 50, 5.
                    result[i++] = MaxRows.ToString();
                }
                return result;
            }
        }

        /// <summary>
        /// Read and write flag. The setter stores the bool's ToString text ("True" or "False")
        /// under the same key that the getter reads.
        /// </summary>
        public bool ContactDirectoryTotalCountAvailable
        {
            get
            {
                return configManager.GetValueAsBoolean("contact.directory-count-available", false);
            }

            set
            {
                configManager["contact.directory-count-available"] = value.ToString();
            }
        }

        /// <summary>
        /// Read and write in the same way as ContactDirectoryTotalCountAvailable, under its own
        /// key, with a default of false.
        /// </summary>
        public bool ContactDirectoryLastPageAvailable
        {
            get
            {
                return configManager.GetValueAsBoolean("contact.directory-last-page-available", false);
            }

            set
            {
                configManager["contact.directory-last-page-available"] = value.ToString();
            }
        }

        /// <summary>
        /// Gets the value of NbPageInCache configuration option.
        /// </summary>
        public int NbPageInCache
        {
            get
            {
                int defaultValue = 5;

                int value = configManager.GetValueAsInt(
                    "contact.nb-page-in-cache",
                        defaultValue);

                return value;
            }
        }

        /// <summary>
        /// Gets the value of TreeViewAverageInxPerThreadInCache configuration option.
        /// </summary>
        public int TreeViewAverageInxPerThreadInCache
        {
            get
            {
                int defaultValue = 5;

                int value = configManager.GetValueAsInt(
                    "contact.treeview-average-inx-per-thread-in-cache",
                        defaultValue);
                return value;
            }
        }


        /// <summary>
        /// Gets the value of TimeoutDelay configuration option.
        /// </summary>
        public int TimeoutDelay
        {
            get
            {
                int defaultValue = 60;


                int value = configManager.GetValueAsInt(
                        "contact.timeout-delay",
                        defaultValue);
                // Clamps the delay to the range 1 to 3600. For example, 0 becomes 1, 7200 becomes
                // 3600 and 90 is kept.
                if (value < 1)
                {
                    value = 1;
                }
                if (value > 3600)
                {
                    value = 3600;
                }
                return value;
            }
        }

        /// <summary>
        /// Gets the value of CacheTimeoutDelay configuration option.
        /// </summary>
        public int CacheTimeoutDelay
        {
            get
            {
                int defaultValue = 600;

                // Unlike TimeoutDelay, this value is returned without any range check.
                int value = configManager.GetValueAsInt(
                        "contact.cache-timeout-delay",
                        defaultValue);

                return value;
            }
        }

        /// <summary>
        /// Gets the value of HistoryDisplayedColumns configuration option.
        /// </summary>
        public string[] HistoryDisplayedColumns
        {
            get
            {
                return configManager.GetValueAsStringArray("contact.history-displayed-columns", new string[] { "Status", "Subject", "StartDate", "EndDate", "OwnerId" });
            }
        }

        /// <summary>
        /// Gets the value of MyHistoryDisplayedColumns configuration option.
        /// </summary>
        public string[] MyHistoryDisplayedColumns
        {
            get
            {
                return configManager.GetValueAsStringArray("contact.myhistory-displayed-columns", new string[] { "Status", "Subject", "StartDate", "EndDate" });
            }
        }

        /// <summary>
        /// Gets the value of GlobalHistoryDisplayedColumns configuration option.
        /// </summary>
        public string[] GlobalHistoryDisplayedColumns
        {
            get
            {
                return configManager.GetValueAsStringArray("contact.all-interactions-displayed-columns", new string[] { "Status", "Subject", "StartDate", "EndDate" });
            }
        }

        /// <summary>
        /// Gets the value of HistoryDisplayedTree configuration option.
        /// </summary>
        public string[] HistoryDisplayedTree
        {
            get
            {
                return configManager.GetValueAsStringArray("contact.history-displayed-columns-treeview", new string[] { "Status", "Subject", "StartDate" });
            }
        }

        /// <summary>
        /// Gets the value of MyHistoryDisplayedTree configuration option.
        /// </summary>
        public string[] MyHistoryDisplayedTree
        {
            get
            {
                return configManager.GetValueAsStringArray("contact.myhistory-displayed-columns-treeview", new string[] { "Status", "Subject", "StartDate" });
            }
        }

        /// <summary>
        /// Gets the value of MyHistoryDefaultTimeFilterMain configuration option.
        /// </summary>
        public eTimePeriod MyHistoryDefaultTimeFilterMain
        {
            get
            {
                // An empty value, or any code other than all, 1m, 1w or 1d after lower-casing,
                // yields OneWeek. So "1M" selects OneMonth, while "2w" falls back to OneWeek.
                string value = configManager.GetValueAsString("contact.myhistory-default-time-filter-main", "1w");
                if (string.IsNullOrEmpty(value))
                {
                    return eTimePeriod.OneWeek;
                }
                string valueToLower = value.ToLowerInvariant();
                switch (valueToLower)
                {
                    case ContactMyHistoryAllTimeFilterMain:
                        return eTimePeriod.All;
                    case ContactMyHistoryOneMonthTimeFilterMain:
                        return eTimePeriod.OneMonth;
                    case ContactMyHistoryOneWeekTimeFilterMain:
                        return eTimePeriod.OneWeek;
                    case ContactMyHistoryOneDayTimeFilterMain:
                        return eTimePeriod.OneDay;
                }

                // for falling back properly -);
                return eTimePeriod.OneWeek;
            }
        }

        /// <summary>
        /// Gets the value of HistorySearchAttributes configuration option.
        /// </summary>
        public string[] HistorySearchAttributes
        {
            get
            {
                return (configManager.GetValueAsStringArray("contact.history-search-attributes", new string[] { "Status", "StartDate", "EndDate", "Subject" }));
            }
        }

        /// <summary>
        /// Gets the value of DateSearchTypes configuration option.
        /// </summary>
        public string[] DateSearchTypes
        {
            get
            {
                // Passes the default list and the pattern "[^a-zA-Z0-9]", a regular expression
                // matching any character that is not an ASCII letter or digit, to the manager's
                // formatting reader.
                return (configManager.GetListStringFormated("contact.date-search-types", new string[] { "On", "OnOrAfter", "Before" }, "[^a-zA-Z0-9]"));
            }
        }

        /// <summary>
        /// Gets the value of ContactViewReadOnly configuration option.
        /// </summary>
        public bool ContactViewReadOnly
        {
            get
            {
                return (configManager.GetValueAsBoolean("contact.contactview.readonly", false));
            }
        }

        /// <summary>
        /// Gets the value of ContactLookupEnable configuration option.
        /// </summary>
        public bool ContactLookupEnable
        {
            get
            {
                return (configManager.GetValueAsBoolean("contact.lookup.enable", true));
            }
        }

        /// <summary>
        /// Gets the value of ContactLookupEnableCreateContact configuration option.
        /// </summary>
        public bool ContactLookupEnableCreateContact
        {
            get
            {
                return (configManager.GetValueAsBoolean("contact.lookup.enable-create-contact", true));
            }
        }

        /// <summary>
        /// Gets the IM value of MediaHistoy configuration option.
        /// </summary>
        public string MediaIM
        {
            get
            {
                return (configManager.GetValueAsString("contact.im-history-media-type", "imchat"));
            }
        }

        /// <summary>
        /// Returns a nullable result with no default, unlike ContactLookupEnable, which defaults to
        /// true. For mediaType "voice" the key is "contact.lookup.voice.enable".
        /// </summary>
        public bool? ContactLookupMediapEnable(string mediaType)
        {
            return (configManager.GetValueAsNullableBoolean(string.Format("contact.lookup.{0}.enable", mediaType)));
        }

        /// <summary>
        /// Per-media variant of ContactLookupEnableCreateContact, read as a nullable bool from
        /// "contact.lookup.{mediaType}.enable-create-contact".
        /// </summary>
        public bool? ContactLookupMediaEnableCreateContact(string mediaType)
        {
            return (configManager.GetValueAsNullableBoolean(string.Format("contact.lookup.{0}.enable-create-contact", mediaType)));
        }

        /// <summary>
        /// Defaults to true when the per-media key is unset, so creation is on unless it is turned
        /// off for that media type.
        /// </summary>
        public bool ContactEnableCreateUCSInteraction(string mediaType)
        {
            return (configManager.GetValueAsBoolean(string.Format(ContactEnableCreateUCSInteractionFormat, mediaType),true));
        }

        /// <summary>
        /// Defaults to true, in the same way as the create option above, but reads the
        /// enable-lookup key for the media type.
        /// </summary>
        public bool ContactEnableUCSInteraction(string mediaType)
        {
            return (configManager.GetValueAsBoolean(string.Format(ContactEnableUCSInteractionFormat, mediaType),true));
        }

        public bool ContactEnableThreadingUCSInteraction
        {
            get
            {
                return (configManager.GetValueAsBoolean("contact.threading-ucs-interaction.enable",true));
            }
        }

        public int ContactAttributeFieldDefaultMaxLength
        {
            get
            {
                //256 is the maximum attribut size
                int defaultValue = 256;

                // Accepts values from 1 to 256. Anything outside that range resets to 256 rather
                // than being clamped, so both 0 and 300 give 256, while 100 is kept.
                int value = configManager.GetValueAsInt(
                        "contact.ucs-contact.attributefielddefaultmaxlength",
                        defaultValue);

                if (value < 1 || value > 256)
                {
                    value = defaultValue;
                }
                return value;
            }
        }

        /// <summary>
        /// Gets the value of ShortcutContactSave configuration option.
        /// If the option cannot be found, defaults to "Ctrl+S".
        /// </summary>
        public KeyGesture ShortcutContactSave
        {
            get
            {
                // A new KeyGestureConverter parses text such as "Ctrl+S" into a modifier and a key
                // each time this is read. The "as" cast gives null if the converter returns
                // anything other than a KeyGesture.
                return (new KeyGestureConverter().ConvertFromString(configManager.GetValueAsString(ShortcutContactSaveKey, "Ctrl+S")) as KeyGesture);
            }
        }

        /// <summary>
        /// Gets the value of ShortcutContactReset configuration option.
        /// If the option cannot be found, defaults to "Ctrl+R".
        /// </summary>
        public KeyGesture ShortcutContactReset
        {
            get
            {
                return (new KeyGestureConverter().ConvertFromString(configManager.GetValueAsString(ShortcutContactResetKey, "Ctrl+R")) as KeyGesture);
            }
        }

        /// <summary>
        /// Gets the value of ShortcutAssignContact configuration option.
        /// If the option cannot be found, defaults to "Ctrl+A".
        /// </summary>
        public KeyGesture ShortcutAssignContact
        {
            get
            {
                return (new KeyGestureConverter().ConvertFromString(configManager.GetValueAsString(ShortcutAssignContactKey, "Ctrl+A")) as KeyGesture);
            }
        }

        /// <summary>
        /// Gets the value of DirectoryAdvancedDefault configuration option.
        /// </summary>
        public string[] DirectoryAdvancedDefault
        {
            get
            {
                return (configManager.GetValueAsStringArray("contact.directory-advanced-default", new string[] { "LastName", "PhoneNumber" }));
            }
        }

        /// <summary>
        /// Gets the value of HistoryAdvancedDefault configuration option.
        /// </summary>
        public string[] HistoryAdvancedDefault
        {
            get
            {
                return (configManager.GetValueAsStringArray("contact.history-advanced-default", new string[] { "Status", "StartDate" }));
            }
        }

        public string[] GetPersistentHistoryAdvancedDefault(String scope)
        {
            // The key is built from the scope and uses the "contact-history." prefix rather than
            // "contact.". For example, scope "myhistory" gives
            // "contact-history.myhistory.advanced-search.recent-attributes". If the key is unset,
            // an empty array is returned.
            string keyName = string.Format("contact-history.{0}.advanced-search.recent-attributes", scope);
            return configManager.GetValueAsStringArray(keyName, new string[] { });
        }

        public void SetPersistentHistoryAdvancedDefault(String scope, String value)
        {
            string keyName = string.Format("contact-history.{0}.advanced-search.recent-attributes", scope);
            // Stores the string as given under the key that GetPersistentHistoryAdvancedDefault
            // reads back as an array.
            configManager[keyName] = value;
        }
        /// <summary>
        /// Gets the value of AllowExistingValue configuration option.
        /// </summary>
        public bool AllowExistingValue
        {
            get
            {
                return (configManager.GetValueAsBoolean("contact.allow-existing-value", true));
            }
        }

        /// <summary>
        /// Gets the value of ActiveMinSize configuration option.
        /// </summary>
        public bool ActivedMinSize
        {
            get
            {
                return (configManager.GetValueAsBoolean("contact.active-min-size", false));
            }
        }

        /// <summary>
        /// Stores and returns raw strings. The getter's "as" cast yields null when the stored
        /// object is not a string. The setter calls ToString on its value, so assigning null throws
        /// NullReferenceException; the same holds for the panel and dialog size properties below.
        /// </summary>
        public string OrientationMainContact
        {
            get
            {
                return configManager["contact.orientation-main-contact"] as string;
            }
            set
            {
                configManager["contact.orientation-main-contact"] = value.ToString();
            }
        }
        public string VisibilitySecondPanelMainContact
        {
            get
            {
                return configManager["contact.visibility-second-panel-main-contact"] as string;
            }
            set
            {
                configManager["contact.visibility-second-panel-main-contact"] = value.ToString();
            }
        }
        public string SizeSecondPanelMainContact
        {
            get
            {
                return configManager["contact.size-second-panel-main-contact"] as string;
            }
            set
            {
                configManager["contact.size-second-panel-main-contact"] = value.ToString();
            }
        }
        public string SizePrimaryPanelMainContact
        {
            get
            {
                return configManager["contact.size-primary-panel-main-contact"] as string;
            }
            set
            {
                configManager["contact.size-primary-panel-main-contact"] = value.ToString();
            }
        }
        public string SizeDialogMergeContact
        {
            get
            {
                return configManager["contact.size-dialog-merge-contact"] as string;
            }
            set
            {
                configManager["contact.size-dialog-merge-contact"] = value.ToString();
            }
        }
        public string SizeDialogMergeInteraction
        {
            get
            {
                return configManager["contact.size-dialog-merge-interaction"] as string;
            }
            set
            {
                configManager["contact.size-dialog-merge-interaction"] = value.ToString();
            }
        }
        public string PathTempAttachment
        {
            get
            {
                // Does not read configuration. It returns the temporary folder that
                // Path.GetTempPath takes from the environment.
                return Path.GetTempPath();
            }
        }

        /// <summary>
        ///  Gets a value indicating whether InteractionsInProgress management is enabled for metric notification.
        /// </summary>
        public bool ContactMetricsEnableInteractionsInProgress
        {
            get
            {
                return (configManager.GetValueAsBoolean("contact.metrics.enable-interactions-in-progress", true));
            }
        }

        /// <summary>
        /// Gets the ContactNotificationTimeFrame.
        /// </summary>
        public int ContactNotificationTimeFrame
        {
            get
            {
                // Read through GetValueAsUInt with a default of 1, and returned as an int.
                return (configManager.GetValueAsUInt("contact.metrics.time-frame-customer-notification", 1));
            }
        }

        /// <summary>
        /// Gets the ContactNotificationMaxElements.
        /// </summary>
        public int ContactNotificationMaxElements
        {
            get
            {
                return (configManager.GetValueAsUInt("contact.metrics.max-elements-customer-notification", 5));
            }
        }

        /// <summary>
        /// Gets the value of history configuration option.
        /// </summary>
        public string[] HistoryMediaFiltersAllowed
        {
            get
            {
                return (configManager.GetValueAsStringArray("contact.history.media-filters", new string[] { "voice", "email", "chat", "sms" }));
            }
        }

        /// <summary>
        /// Gets the value of history configuration option.
        /// </summary>
        public string[] HistoryMediaFilterDefinition(string media, string[] tabChoicePossible)
        {
            // An empty or null media name returns null rather than an empty array.
            if (string.IsNullOrEmpty(media))
            {
                return null;
            }
            // The raw configured list is read first with a null default, so it stays null when the
            // key is unset. It is used only to detect the single-expression form below.
            string[] defaultValue = configManager.GetValueAsStringArray("contact.history.media-filters." + media, null);
            string[] defaultForAlias;
            // Builds the default used by the filtered reader. "sms" widens to sms, smssession and
            // mms, while any other media name defaults to itself alone.
            switch (media)
            {
                case "sms":
                    defaultForAlias = new string[] { "sms", "smssession", "mms" };
                    break;
                default:
                    defaultForAlias = new string[] { media };
                    break;
            }

            // Reads the same key again through GetListStringAllowed, passing the alias default and
            // the caller's allowed choices in tabChoicePossible. This is returned unless the
            // expression check below succeeds.
            string[] bRes = configManager.GetListStringAllowed("contact.history.media-filters." + media, defaultForAlias, tabChoicePossible, false);
            // Only a single-entry value containing "$" is treated as an expression. Lists with two
            // or more entries always go through the filtered result.
            if (defaultValue != null && defaultValue.Length == 1)
            {
                if (defaultValue[0].StartsWith("$") || defaultValue[0].Contains("$"))
                {
                    // Splitting on '$' and checking only the last piece means that for "$x=a|y!=b"
                    // the parts are "" and "x=a|y!=b", and only "x=a|y!=b" is validated.
                    string[] syntaxToSplit = (defaultValue[0]).ToString().Split('$');
                    if (syntaxToSplit != null && syntaxToSplit.Length >= 1)
                    {
                        int valueToCheck = syntaxToSplit.Length - 1;
                       string[] syntaxExpression = new String[]{"|", "&"};
                       // Validates the piece with "|" and "&" as joining operators, "=" and "!="
                       // as comparisons, and the same non-alphanumeric pattern as DateSearchTypes.
                       // On success the raw entry is returned unfiltered. On failure execution
                       // falls through to the filtered list.
                       if (SyntaxExpressionControler.IsSyntaxExpressionCorrect(syntaxExpression, new string[] { "=", "!=" }, "[^a-zA-Z0-9]", syntaxToSplit[valueToCheck].ToString()))
                        {
                            //syntax should be correct => use this !
                            return defaultValue;
                        }
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// Gets the value of HistoryDefaultTimeFilterMain configuration option.
        /// </summary>
        public eTimePeriod HistoryDefaultTimeFilterMain
        {
            get
            {
                // Same mapping as the my-history filter, but the default and the fallback for
                // empty or unknown codes is OneMonth.
                string value = configManager.GetValueAsString("contact.history-default-time-filter-main", "1m");
                if (string.IsNullOrEmpty(value))
                {
                    return eTimePeriod.OneMonth;
                }
                string valueToLower = value.ToLowerInvariant();
                switch (valueToLower)
                {
                    case ContactHistoryAllTimeFilterMain:
                        return eTimePeriod.All;
                    case ContactHistoryOneMonthTimeFilterMain:
                        return eTimePeriod.OneMonth;
                    case ContactHistoryOneWeekTimeFilterMain:
                        return eTimePeriod.OneWeek;
                    case ContactHistoryOneDayTimeFilterMain:
                        return eTimePeriod.OneDay;
                }

                // for falling back properly -);
                return eTimePeriod.OneMonth;
            }
        }

        public bool NewFeature
        {
            get
            {
                // This key and the next use the "contacts." prefix rather than the "contact."
                // prefix used elsewhere.
                return (configManager.GetValueAsBoolean("contacts.newfeature", false));
            }
        }

        public bool WaitForIndexPropertiesForever
        {
            get
            {
                return (configManager.GetValueAsBoolean("contacts.wait-index-forever", true));
            }
        }

        public SolidColorBrush ChatAgentTextColor
        {
            get
            {
                // Colour getters pass a default written as a #AARRGGBB hex string, which the
                // manager turns into a SolidColorBrush when the key is unset.
                return configManager.GetValueAsSolidColorBrush("chat.agent.text-color", "#FF385078");
            }
        }
        public SolidColorBrush ChatAgentPromptColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("chat.agent.prompt-color", "#FF385078");
            }
        }
        public SolidColorBrush ChatOtherAgentTextColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("chat.other-agent.text-color", "#FFD88000");
            }
        }
        public SolidColorBrush ChatOtherAgentPromptColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("chat.other-agent.prompt-color", "#FFD88000");
            }
        }
        public SolidColorBrush ChatClientPromptColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("chat.client.prompt-color", "#FF166FFF");
            }
        }
        public SolidColorBrush ChatClientTextColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("chat.client.text-color", "#FF166FFF");
            }
        }
        public SolidColorBrush ChatSystemTextColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("chat.system.text-color", "#FF8C8C8C");
            }
        }
        public bool ChatTimeStamp
        {
            get
            {
                return (configManager.GetValueAsBoolean("chat.time-stamp", true));
            }
        }

        /// <summary>
        /// The SMS colours follow the same pattern as the chat colours under "sms." keys. Each
        /// property reads the key string written in its own getter, which is not always the one its
        /// name suggests.
        /// </summary>
        public SolidColorBrush SmsAgentTextColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("sms.agent.text-color", "#FF385078");
            }
        }
        public SolidColorBrush SmsAgentPromptColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("sms.agent.prompt-color", "#FF385078");
            }
        }
        public SolidColorBrush SmsOtherAgentTextColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("sms.other-agent.text-color", "#FFD88000");
            }
        }
        public SolidColorBrush SmsClientPromptColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("sms.other-agent.prompt-color", "#FF166FFF");
            }
        }
        public SolidColorBrush SmsClientTextColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("sms.client.text-color", "#FF166FFF");
            }
        }
        public SolidColorBrush SmsOtherAgentPromptColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("sms.client.prompt-color", "#FFD88000");
            }
        }
        public SolidColorBrush SmsSystemTextColor
        {
            get
            {
                return configManager.GetValueAsSolidColorBrush("sms.system.text-color", "#FF8C8C8C");
            }
        }
        public bool SmsTimeStamp
        {
            get
            {
                return (configManager.GetValueAsBoolean("sms.time-stamp", true));
            }
        }

        public bool ContactLastCalledAgentEnable
        {
            get
            {
                return (configManager.GetValueAsBoolean("contact.last-called-agent.enable", true));
            }
        }
        /// <summary>
        /// Nullable per-media counterpart of ContactLastCalledAgentEnable, for example
        /// "contact.last-called-agent.chat.enable".
        /// </summary>
        public bool? ContactLastCalledAgentMediaEnable(string mediaType)
        {
            return (configManager.GetValueAsNullableBoolean(string.Format("contact.last-called-agent.{0}.enable", mediaType)));
        }

        /// <summary>
        /// Gets the configured values of a custom history attribute.
        /// </summary>
        public string[] CustomAttributeEnum(string name)
        {
            // Reads a comma-separated string. An unset or empty value returns null rather than an
            // empty array. Parts are not trimmed, so "a, b" gives "a" and " b".
            string attributeEnums = configManager.GetValueAsString("contact.history-custom-attribute-values." + name, "");
            if (!string.IsNullOrEmpty(attributeEnums))
            {
                return attributeEnums.Split(',');
            }
            return null;
        }

        public string[] GlobalHistoryQuickSearchAttributes
        {
            get
            {
                // When this key is unset, the fallback is whatever HistorySearchAttributes
                // returns, including its own configured value. That property is evaluated on every
                // read, before this key is looked up. The two properties below fall back in the
                // same way.
                return (configManager.GetValueAsStringArray("contact.all-interactions-quick-search-attributes", HistorySearchAttributes));
            }
        }

        public string[] MyHistoryQuickSearchAttributes
        {
            get
            {
                return (configManager.GetValueAsStringArray("contact.myhistory-quick-search-attributes", HistorySearchAttributes));
            }
        }

        public string[] ContactHistoryQuickSearchAttributes
        {
            get
            {
                return (configManager.GetValueAsStringArray("contact.history-quick-search-attributes", HistorySearchAttributes));
            }
        }

        /// <summary>
        /// Gets the attributes of a history search attribute group.
        /// </summary>
        public string[] CustomGroupAttributeEnum(string name, string scope)
        {
            // Builds the key from the group prefix plus the name, for example
            // "contact.history-search-attribute-group.vip". It splits the value on commas without
            // trimming and returns null when the value is empty.
            string attributeEnums = configManager.GetValueAsString(CustomSearchAttributeGroupBaseline + name, "");
            if (!string.IsNullOrEmpty(attributeEnums))
            {
                return attributeEnums.Split(',');
            }
            return null;
        }


        public string[] CustomGroups(string scope)
        {
            List<string> list = new List<string>();
            // Collects group names from every key under the group prefix, in the order the manager
            // lists its keys.
            foreach (string key in configManager.AllKeys)
            {
                if (key.StartsWith(CustomSearchAttributeGroupBaseline))
                {
                    string suffix = "";
                    // The prefix itself contains two dots, so the group name is the third
                    // dot-separated segment. "contact.history-search-attribute-group.vip" gives
                    // "vip", and a key ending in "a.b" contributes only "a".
                    string[] split = key.Split('.');
                    if (split.Length > 2)
                        suffix = split[2];

                    // Skips blank names, names already collected and the literal "<group-name>"
                    // placeholder, so each group appears once even when several keys share it.
                    if (!String.IsNullOrWhiteSpace(suffix) && !list.Contains(suffix) && !CustomSearchAttributeGroupGenericPattern.Equals(suffix))
                        list.Add(suffix);
                }
            }
            return list.ToArray();
        }

        public string[] CustomAttsSearchTypes
        {
            get
            {
                return (configManager.GetValueAsStringArray("contact.history-custom-attributes-search-types", new string[] { directorySearchType_Is }));
            }
        }

        public eTimePeriod GlobalDefaultTimeFilterMain
        {
            get
            {
                // Same mapping as MyHistoryDefaultTimeFilterMain, using the ContactHistory codes,
                // which hold the same values. The default and the fallback are OneWeek.
                string value = configManager.GetValueAsString("contact.all-interactions-default-time-filter-main", "1w");
                if (string.IsNullOrEmpty(value))
                {
                    return eTimePeriod.OneWeek;
                }
                string valueToLower = value.ToLowerInvariant();
                switch (valueToLower)
                {
                    case ContactHistoryAllTimeFilterMain:
                        return eTimePeriod.All;
                    case ContactHistoryOneMonthTimeFilterMain:
                        return eTimePeriod.OneMonth;
                    case ContactHistoryOneWeekTimeFilterMain:
                        return eTimePeriod.OneWeek;
                    case ContactHistoryOneDayTimeFilterMain:
                        return eTimePeriod.OneDay;
                }

                // for falling back properly -);
                return eTimePeriod.OneWeek;
            }
        }
        public bool IsEnabledGetHistoricCommandThreadId
        {
            get
            {
                return (configManager.GetValueAsBoolean("contact.gethistoric.threadid.enable", false));
            }
        }
        /// <summary>
        /// Gets a value indicating whether history actions are enabled by pull privileges.
        /// </summary>
        public bool ContactHistoryActionsEnabledByPullPrivileges
        {
            get
            {
                return configManager.GetValueAsBoolean("contact.history-actions-enabled-by-pull-privileges", true);
            }
        }

        /// <summary>
        /// Gets the characters excluded from directory searches.
        /// </summary>
        public string ContactDirectorySearchExcludedChar
        {
            get
            {
                // Returns the excluded characters as one string, with "*" as the default.
                return configManager.GetValueAsString("contact.directory-search-excluded-char", "*");
            }
        }
    }
}

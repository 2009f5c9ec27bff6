/*
 * Holds two static tables of configuration key names. One is a set of exact keys; the other maps a
 * readable key template to a Regex that matches a whole family of concrete keys. Both are built
 * once, at type initialization. The properties hand out the same instances, so a change made
 * through them is seen by every later caller.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Torravan.Desktop.Modules.Core.Configuration
{
	class Setters
	{
		/// <summary>
		/// HashSet uses its default, case-sensitive comparer here, so a lookup must match the case
		/// exactly. For example, "teamcommunicator.InteractionShowByGroup" is found only with its
		/// capital I, unlike its neighbour "teamcommunicator.mainShowByGroup". Some of these keys
		/// also fit an advanced pattern; "gadget.window-location", for instance, matches
		/// ".+?\.window-location".
		/// </summary>
		static HashSet<string> simpleSetters = new HashSet<string>
        {
            "contact.directory-count-available",
            "contact.directory-last-page-available",
            "contact.orientation-main-contact",
            "contact.visibility-second-panel-main-contact",
            "contact.size-second-panel-main-contact",
            "contact.size-primary-panel-main-contact",
            "contact.size-dialog-merge-contact",
            "contact.size-dialog-merge-interaction",
            "email.last-font-family",
            "email.last-font-size",
            "email.last-font-color",
            "workbins.default-interaction-page-size",
            "interaction-management.tab-selected",
            "workbins.workbin-selected",
            "workbins.my-team-workbin-selected",
            "workbins.size-second-panel-main-workbins",
            "workbins.size-primary-panel-main-workbins",
            "campaign.displayed-columns",
            "campaign.displayed-columns-widths",
            "sipendpoint.speaker.volume",
            "sipendpoint.microphone.volume",
            "standard-response.visibility-details-panel",
            "standard-response.list.columns",
            "standard-response.tree.columns",
            "gadget-statistics.topmost",
            "gadget-statistics.window-location",
            "gadget-statistics.non-scrolling-stats",
            "teamcommunicator.mainSelectorFilter",
            "teamcommunicator.interactionSelectorFilter",
            "teamcommunicator.mainShowMode",
            "teamcommunicator.interactionShowMode",
            "teamcommunicator.mainShowByGroup",
            "teamcommunicator.InteractionShowByGroup",
            "teamcommunicator.interaction-queues",
            "teamcommunicator.favoriteCollapsedGroups",
            "voice-most-recent-quick-call",
            "gui.theme",
            "gui.editor-zoom",
            "gadget.topmost",
            "gadget.window-location",
            "toolbar.window-location",
            "toolbar.window-docked",
            "toolbar.window-autohide",
            "internal-communication.information-panel-width",
            "internal-communication.show-information-panel",
            "main-window.topmost",
            "main-window.show-worksheet",
            "main-window.last-worksheet-view",
            "main-window.height-with-worksheet-opened",
            "video.window-location",
            "application.last-layout",
            "spellchecker.personal-dictionary",
            "spellchecker.current-dictionary",
            "spellchecker.auto-at-start",
            "workbins.details-panel-height",
            "SRL.list-panel-height",
            "SRL.details-panel-height",
            "interaction.top-panel-height",
            "interaction.bottom-panel-height",
            "history.list-panel-height",
            "history.details-panel-height",
            "history.visibility-details-panel",
            "printing.margins",
            "printing.orientation",
            "printing.show-page-number",
            "printing.print-preview-height",
            "printing.print-preview-width",
            "printing.print-preview-window-state",
        };
        /// <summary>
        /// Returns the static set itself rather than a copy.
        /// </summary>
        public static ICollection<string> SimpleSetters
        {
            get
            {
                return simpleSetters;
            }
        }

        /// <summary>
        /// The dictionary keys are only descriptive templates, and the Regex values do the
        /// matching. No pattern has ^ or $, so a match can begin or end inside a longer key:
        /// "a.b.window-location.x" matches ".+?\.window-location". In the customized.workbin entry
        /// the alternation binds loosest. That pattern therefore matches either
        /// "customized.workbin.&lt;something&gt;.displayed-columns" or the text
        /// "header-size-displayed-columns" anywhere in a key, such as
        /// "foo.header-size-displayed-columns".
        /// </summary>
        static Dictionary<string, Regex> advancedSetters = new Dictionary<string, Regex>{
            { "contact-history.scope.advanced-search.recent-attributes", new Regex(@"contact-history\..+?\.advanced-search\.recent-attributes", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
            { "interaction-bar.quick-access-modes.setting.media-type",   new Regex(@"interaction-bar\.quick-access-modes\.setting\..+", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
            { "customized.workbin.media-type.displayed-columns",         new Regex(@"customized\.workbin\..+?\.(displayed-columns)|(header-size-displayed-columns)", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
            { "workbin.name.recent-sort-by",                             new Regex(@"workbin\..+?\.recent-sort-by", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
            { "interaction-filter.name.recent-sort-by",                  new Regex(@"interaction-filter\..+?\.recent-sort-by", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
            { "type.window-location",                                    new Regex(@".+?\.window-location", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
            { "type.show-information-panel",                             new Regex(@".+?\.show-information-panel", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
            { "type.last-information-panel",                             new Regex(@".+?\.last-information-panel", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
            { "type.information-panel-width",                            new Regex(@".+?\.information-panel-width", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
            { "type.base-panel-width",                                   new Regex(@".+?\.base-panel-width", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
            { "gadget-myworkspace-view-name.window-location",            new Regex(@"gadget-myworkspace-.+?\.window-location", RegexOptions.Singleline | RegexOptions.CultureInvariant) },
        };
        /// <summary>
        /// Returns the static dictionary itself, with the same live Regex instances.
        /// </summary>
        public static IDictionary<string, Regex> AdvancedSetters
        {
            get
            {
                return advancedSetters;
            }
        }
	}
}

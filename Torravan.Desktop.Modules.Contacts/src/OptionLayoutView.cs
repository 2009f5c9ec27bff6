/*
 * Abstract holder of eight string constants, each equal to its own name: five layout modes and
 * three detail-panel placements.
 */
using System.Windows;

namespace Torravan.Desktop.Modules.Contacts
{
    public abstract class OptionLayoutView
    {
        protected OptionLayoutView() { }

        public const string ModeListView = "ModeListView";
        public const string ModeGridView = "ModeGridView";
        public const string ModeCardView = "ModeCardView";
        public const string ModeTreeView = "ModeTreeView";
        public const string ModeFlatView = "ModeFlatView";

        /// <summary>
        /// The placement values do not share the Mode prefix, so a check for that prefix will not
        /// match them.
        /// </summary>
        public const string ShowDetailsPanelRight = "ShowDetailsPanelRight";
        public const string ShowDetailsPanelBottom = "ShowDetailsPanelBottom";
        public const string HideDetailsPanel = "HideDetailsPanel";

    }
}

namespace Torravan.Desktop.Modules.Windows
{
    /// <summary>
    /// Names of the regions of the main toolbar and of the gadget.
    /// </summary>
    public static class RegionNames
    {
        public const string CustomGadgetAgentStatusTooltipRegion = "CustomGadgetAgentStatusTooltipRegion";
        public const string GadgetCustomTrayRegion = "GadgetCustomTrayRegion";
        public const string GadgetDialerRegion = "GadgetDialerRegion";
        public const string GadgetInteractionBarRegion = "GadgetInteractionBarRegion";
        public const string GadgetMyWorkspaceMenuItemsRegion = "GadgetMyWorkspaceMenuItemsRegion";
        public const string GadgetSplitButtonRegion = "GadgetSplitButtonRegion";
        public const string MainSplitButtonRegion = "MainSplitButtonRegion";
        public const string ToolbarWorksheetRegion = "ToolbarWorksheetRegion";
    }

    /// <summary>
    /// Target, context and actions of the generic view events the toolbar worksheet handles.
    /// </summary>
    public static class ToolbarViewTarget
    {
        public const string ContainerView = "ContainerView";
    }

    public static class ToolbarViewContext
    {
        public const string ToolbarWorksheet = "ToolbarWorksheet";
    }

    public static class ToolbarViewAction
    {
        public const string ActionDim = "ActionDim";
        public const string ActivedThisPanel = "ActivedThisPanel";
        public const string DeactiveThisPanel = "DeactiveThisPanel";
        public const string ShowHidePanelRight = "ShowHidePanelRight";
    }

    public static class ToolbarWorksheetView
    {
        public static readonly object MainToolbarInteractionContainerView = "MainToolbarInteractionContainerView";
    }
}

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container
{
    /// <summary>
    /// Const for QuickAccess view
    /// </summary>
    public class QuickAccessConst
    {
        /// <summary>
        /// Quick access handle the media type
        /// </summary> 
        public static string ContextQuickAccess = "ContextQuickAccess";

        /// <summary>
        /// Keys of the view context and the region of the cases, as the views read them
        /// </summary>
        public static string CasesRegion = "CasesRegion";
        public static string InteractionContainerType = "InteractionContainerType";
        public static string InteractionsWindowType = "InteractionsWindowType";
        public static string MainInteractionType = "MainInteractionType";
    }

    /// <summary>
    /// Kinds of interactions window, as the view context carries them
    /// </summary>
    public static class InteractionsWindowType
    {
        public const string Case = "Case";
    }
}

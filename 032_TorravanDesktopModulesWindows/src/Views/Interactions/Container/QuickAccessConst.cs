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
    }
}

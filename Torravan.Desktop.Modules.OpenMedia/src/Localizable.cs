namespace Torravan.Desktop.Modules.OpenMedia
{
    /// <summary>
    /// Names of the localized properties passed to LanguageDictionary.TranslateFormat.
    /// </summary>
    internal static class Localizable
    {
        public const string Text = "Text";
        public const string ToolTip = "ToolTip";
    }
}

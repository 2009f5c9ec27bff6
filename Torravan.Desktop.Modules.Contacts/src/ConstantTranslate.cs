namespace Torravan.Desktop.Modules.Contacts
{
    /// <summary>
    /// The value ids a translation is looked up under (the second argument of Translate), and the
    /// target an alert's text goes to.
    /// </summary>
    public static class ConstantTranslate
    {
        public const string ATTRIBUTE_HEADER = "Header";
        public const string ATTRIBUTE_STRING = "String";
        public const string ATTRIBUTE_TEXT = "Text";
    }
}

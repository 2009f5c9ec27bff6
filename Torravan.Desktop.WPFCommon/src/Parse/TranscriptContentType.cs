namespace Torravan.Desktop.WPFCommon.Parse
{
    /// <summary>
    /// The kind of a part of a transcript; Text is what no pattern matched.
    /// </summary>
    public enum TranscriptContentType
    {
        Text,
        Emoji,
        URL,
        EmailAddress,
        PhoneNumber,
        PlainTextCustomFontSHORT,
        TEXT = Text,
        PlainText = Text,
        Link = URL,
        ADDRESS = EmailAddress,
        PHONE = PhoneNumber
    }
}

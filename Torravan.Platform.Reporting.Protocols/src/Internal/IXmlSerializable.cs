namespace Torravan.Platform.Reporting.Protocols.Internal
{
    /// <summary>
    /// Marks a statistic value type that StatObjectXmlEngine writes and reads property by property
    /// (the properties that carry XmlSerializable).
    /// </summary>
    public interface IXmlSerializable
    {
    }
}

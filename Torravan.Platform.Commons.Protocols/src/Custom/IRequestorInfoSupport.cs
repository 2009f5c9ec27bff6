namespace Torravan.Platform.Commons.Protocols.Custom
{
    /// <summary>
    /// A message that carries information about the application that sent it.
    /// </summary>
    public interface IRequestorInfoSupport
    {
        RequestorInfo RequestorInfo { get; set; }
    }
}

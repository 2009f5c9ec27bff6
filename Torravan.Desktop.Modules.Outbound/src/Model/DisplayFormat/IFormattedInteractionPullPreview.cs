using Torravan.Desktop.Modules.Core.DisplayFormat;

namespace Torravan.Desktop.Modules.Outbound.Model.DisplayFormat
{
    /// <summary>
    /// Display form of a pull preview record.
    /// </summary>
    public interface IFormattedInteractionPullPreview : IFormattedInteraction
    {
    }

    /// <summary>
    /// Display form of a push preview record.
    /// </summary>
    public interface IFormattedInteractionPushPreview : IFormattedInteraction
    {
    }
}

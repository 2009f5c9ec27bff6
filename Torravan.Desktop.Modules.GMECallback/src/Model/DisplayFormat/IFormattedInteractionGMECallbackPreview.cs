using Torravan.Desktop.Modules.Core.DisplayFormat;

namespace Torravan.Desktop.Modules.GMECallback.Model.DisplayFormat
{
    /// <summary>
    /// Display form of a callback preview interaction.
    /// </summary>
    public interface IFormattedInteractionGMECallbackPreview : IFormattedInteraction
    {
    }
}

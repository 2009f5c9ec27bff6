using Torravan.Desktop.Modules.Core.DisplayFormat;

namespace Torravan.Desktop.Modules.Callback.Model.DisplayFormat
{
    /// <summary>
    /// Display form of a callback interaction.
    /// </summary>
    public interface IFormattedInteractionCallback : IFormattedInteraction
    {
    }
}

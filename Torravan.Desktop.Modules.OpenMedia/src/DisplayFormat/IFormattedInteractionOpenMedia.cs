using Torravan.Desktop.Modules.Core.DisplayFormat;

namespace Torravan.Desktop.Modules.OpenMedia.DisplayFormat
{
    /// <summary>
    /// Label formatters of the open media interactions, one per media; each reads its template
    /// from its own option.
    /// </summary>
    public interface IFormattedInteractionChat : IFormattedInteraction
    {
    }

    public interface IFormattedInteractionEmail : IFormattedInteraction
    {
    }

    public interface IFormattedInteractionSms : IFormattedInteraction
    {
    }

    public interface IFormattedInteractionWorkItem : IFormattedInteraction
    {
    }
}

/*
 * Formats an interaction workbin with a name and display name; DictionaryValue is read-only and
 * AnnexValue is settable.
 */
namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    using Torravan.Desktop.Infrastructure.ObjectFormat;

    public interface IFormattedCfgInteractionWorkbin
        : IFormattedObject
    {
        string Name { get; set; }

        string DisplayName { get; set; }

        string DictionaryValue { get; }

        string AnnexValue { get; set; }
    }
}

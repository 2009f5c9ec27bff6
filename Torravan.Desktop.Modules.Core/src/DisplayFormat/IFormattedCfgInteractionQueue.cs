/*
 * Formats an interaction queue with a name, display name and Media string, plus a read-only
 * DictionaryValue and a settable AnnexValue.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedCfgInteractionQueue
        : IFormattedObject
    {
        string Name { get; set; }

        string DisplayName { get; set; }

        string Media { get; set; }

        string DictionaryValue { get; }

        string AnnexValue { get; set; }
    }
}

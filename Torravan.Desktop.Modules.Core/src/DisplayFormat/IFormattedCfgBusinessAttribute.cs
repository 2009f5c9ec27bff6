/*
 * Formats a business attribute with a name, display name, parent and description, plus a read-only
 * DictionaryValue and a settable AnnexValue.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedCfgBusinessAttribute
        : IFormattedObject
    {
        string Name { get; set; }

        string DisplayName{ get; set; }

        string Parent { get; set; }

        string Description { get; set; }

        string DictionaryValue { get; }

        string AnnexValue { get; set; }
    }
}

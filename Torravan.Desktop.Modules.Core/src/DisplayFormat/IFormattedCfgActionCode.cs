/*
 * Formats an action code by Name; DictionaryValue is read-only and AnnexValue can be set.
 */
namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    using Torravan.Desktop.Infrastructure.ObjectFormat;

    public interface IFormattedCfgActionCode
        : IFormattedObject
    {
        string Name { get; set; }

        string DictionaryValue { get; }

        string AnnexValue { get; set; }
    }
}

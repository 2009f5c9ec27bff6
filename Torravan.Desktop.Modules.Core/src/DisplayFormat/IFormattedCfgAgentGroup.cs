/*
 * Formats an agent group as a cloneable object with a Name, a read-only DictionaryValue and a
 * settable AnnexValue.
 */
namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    using Torravan.Desktop.Infrastructure.ObjectFormat;

    public interface IFormattedCfgAgentGroup
        : IFormattedObject, IFormattedObjectClone
    {
        string Name { get; set; }

        string DictionaryValue { get; }

        string AnnexValue { get; set; }
    }
}

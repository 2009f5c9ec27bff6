/*
 * Formats a skill as a cloneable object with a Name, a read-only DictionaryValue and a settable
 * AnnexValue.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedfgSkill
        : IFormattedObject, IFormattedObjectClone
    {
        string Name { get; set; }

        string DictionaryValue { get; }

        string AnnexValue { get; set; }
    }
}

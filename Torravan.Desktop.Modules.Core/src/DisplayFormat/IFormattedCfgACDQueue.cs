/*
 * Formats an ACD queue as a cloneable object with alias, number and location; DictionaryValue is
 * read-only and AnnexValue is settable.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedCfgACDQueue
        : IFormattedObject, IFormattedObjectClone
    {
        string Alias { get; set; }

        string Number { get; set; }

        string Location { get; set; }

        string DictionaryValue { get; }

        string AnnexValue { get; set; }
    }
}

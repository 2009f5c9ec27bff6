/*
 * Formats a routing point as a cloneable object with alias, number and location, a read-only
 * DictionaryValue and a settable AnnexValue.
 */
namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    using Torravan.Desktop.Infrastructure.ObjectFormat;

    public interface IFormattedCfgRoutingPoint
        : IFormattedObject, IFormattedObjectClone
    {
        string Alias { get; set; }

        string Number { get; set; }

        string Location { get; set; }

        string DictionaryValue { get; }

        string AnnexValue { get; set; }
    }
}

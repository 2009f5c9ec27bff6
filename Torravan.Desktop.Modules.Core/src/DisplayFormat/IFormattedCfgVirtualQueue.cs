/*
 * Formats a virtual queue with the same cloneable alias, number, location and value members that
 * the routing point and ACD queue contracts declare.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedCfgVirtualQueue : IFormattedObject, IFormattedObjectClone
    {
        string Alias { get; set; }

        string Number { get; set; }

        string Location { get; set; }

        string DictionaryValue { get; }

        string AnnexValue { get; set; }
    }
}

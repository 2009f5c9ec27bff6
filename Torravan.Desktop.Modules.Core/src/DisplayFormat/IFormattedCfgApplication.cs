/*
 * Formats an application with a name, a title and a separate TitleKey, all of them settable
 * strings.
 */
using Torravan.Desktop.Infrastructure.ObjectFormat;

namespace Torravan.Desktop.Modules.Core.DisplayFormat
{
    public interface IFormattedCfgApplication
        : IFormattedObject
    {
        string Name { get; set; }

        string Title { get; set; }

        string TitleKey { get; set; }
    }
}

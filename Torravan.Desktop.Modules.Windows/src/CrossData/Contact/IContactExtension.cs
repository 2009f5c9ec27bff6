/*
 * Exposes a name and a get-only list of additional contact attribute strings.
 */
using System.Collections.Generic;
namespace Torravan.Desktop.Modules.Windows.CrossData.Contact
{
    public interface IContactExtension
    {
        IList<string> AdditionalContactAttributes { get; }
        string Name { get; }
    }
}

/*
 * Lists the search modes; the members take the values 0 through 3 in order, with ModeUCS as 0.
 */
using Torravan.Desktop.Modules.Contacts.Requests;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Modularity;

namespace Torravan.Desktop.Modules.Contacts.Events
{
    public enum ModeSearch
    {
        ModeUCS,
        ModeLucent,
        ListMode,
        searchDirectory
    }
}

/*
 * Has the same shape as IContactExtension: a name plus a list of additional contact attribute
 * strings.
 */
using System.Collections.Generic;
namespace Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator
{
    public interface ITeamCommunicatorContactObjectExtension
    {
        IList<string> AdditionalContactAttributes { get; }
        string Name { get; }
    }
}

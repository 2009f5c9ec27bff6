/*
 * A named contact whose attributes come through a get-only list of
 * ITeamCommunicatorContactAttributeInfo values.
 */
using System.Collections.Generic;
namespace Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator
{
    public interface ITeamCommunicatorDataContact
    {
        string Name { get; set; }
        IList<ITeamCommunicatorContactAttributeInfo> AttributeInfo { get; }
    }
}

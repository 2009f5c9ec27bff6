/*
 * Holds a single settable string Value for one contact attribute.
 */
namespace Torravan.Desktop.Modules.Windows.CrossData.TeamCommunicator
{
    public interface ITeamCommunicatorContactAttributeInfo
    {
        string Value { get; set; }
    }
}

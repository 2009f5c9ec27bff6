/*
 * Media kinds an entry can use. None is the default value.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public enum eMedia
    {
        None,
        Voice,
        Email,
        Chat,
        IM,
        Video,
        Workitem,
        Sms,
    }
}

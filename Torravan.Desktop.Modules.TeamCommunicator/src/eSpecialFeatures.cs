/*
 * Special display features. None is the default value.
 */
namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public enum eSpecialFeatures
    {
        None,
        Color,
        Highlight,
    }
}

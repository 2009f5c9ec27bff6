/*
 * The mode values None, Primary and Backup, which IClientChannel exposes through its Mode
 * property.
 */
namespace Torravan.Enterprise.Model.Channel
{
    public enum ChannelModeType
    {
        None = 0,
        Primary = 1,
        Backup = 2,
    }
}

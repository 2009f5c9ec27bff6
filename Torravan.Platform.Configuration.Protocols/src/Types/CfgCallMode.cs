/*
 * Sync is 0 and the default; Async follows as 1.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgCallMode
    {
        CFGSync = 0,
        CFGAsync
    };
}

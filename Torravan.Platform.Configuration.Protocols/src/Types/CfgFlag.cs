/*
 * A tri-state flag: 0 for no flag, 1 false, 2 true; the default is 0.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgFlag
    {
        CFGNoFlag = 0,
        CFGFalse = 1,
        CFGTrue = 2
    };
}

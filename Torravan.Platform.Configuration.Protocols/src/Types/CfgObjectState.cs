/*
 * Defines two object states as integer values: none (0) and enabled (1).
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgObjectState
    {
        CFGNoObjectState = 0,
        CFGEnabled = 1
    };
}

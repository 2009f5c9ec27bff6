/*
 * Component kinds; only Unknown is explicit, so the rest number 1 to 4 in order.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgAppComponentType
    {
        CFGAppComponentUnknown = 0,
        CFGAppComponentSubProcess,
        CFGAppComponentService,
        CFGAppComponent,
        CFGAppComponentAccessPoint
    };
}

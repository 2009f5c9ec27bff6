/*
 * Action code kinds with explicit values 0 to 14: call kinds come first, then on/off pairs from
 * Login/Logout at 6/7 to ForwardOn/ForwardOff at 12/13, and Max ends at 14.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgActionCodeType
    {
        CFGNoActionCode = 0,
        CFGInboundCall = 1,
        CFGOutboundCall = 2,
        CFGInternalCall = 3,
        CFGTransfer = 4,
        CFGConference = 5,
        CFGLogin = 6,
        CFGLogout = 7,
        CFGReady = 8,
        CFGNotReady = 9,
        CFGBusyOn = 10,
        CFGBusyOff = 11,
        CFGForwardOn = 12,
        CFGForwardOff = 13,
        CFGMaxActionCodeType = 14
    };
}

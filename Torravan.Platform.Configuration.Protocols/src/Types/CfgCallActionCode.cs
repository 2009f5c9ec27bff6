/*
 * Call action codes implicitly numbered from 0: Connect is 1, SendEmail 9 and
 * CFGCACMaxCallActionCode 10, so inserting a member shifts later values.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgCallActionCode
    {
        CFGCACNoCallActionCode = 0,
        CFGCACConnect,
        CFGCACDrop,
        CFGCACMuteTransfer,
        CFGCACTransfer,
        CFGCACRoute,
        CFGCACPlayMessage,
        CFGCACSendFax,
        CFGCACSendPage,
        CFGCACSendEmail,
        CFGCACMaxCallActionCode
    };
}

/*
 * Record action codes 1 to 4, for rescheduling, retry and attempt reset; 0 is none.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgRecActionCode
    {
        CFGNoRecActionCode = 0,
        CFGRACReschedule = 1,
        CFGRACRescheduleRel = 2,
        CFGRACRetryRel = 3,
        CFGRACResetAttempt = 4
    };
}

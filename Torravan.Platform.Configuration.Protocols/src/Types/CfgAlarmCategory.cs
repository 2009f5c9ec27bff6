/*
 * Alarm severities 1 to 3, critical to minor, between 0 and Max 4.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgAlarmCategory
    {
        CFGACNoAlarmCategory = 0,
        CFGACCritical = 1,
        CFGACMajor = 2,
        CFGACMinor = 3,
        CFGACMaxAlarmCategory = 4
    };
}

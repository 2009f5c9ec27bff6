/*
 * Codes naming the enumeration types of the configuration schema, each set explicitly. The
 * numbering has gaps, with 32, 34, 46, 48, 49, 53 and 54 unused, and ends at CfgMaxEnumType, 68.
 * CfgPermissions sits apart at 1002 and carries an Obsolete attribute, so any use raises a warning
 * at build time.
 */
using System;

namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgEnumType
    {
        CfgObjectState = 0,
        CfgSwitchType = 1,
        CfgLinkType = 2,
        CfgTargetType = 3,
        CfgRouteType = 4,
        CfgDNType = 5,
        CfgAppType = 6,
        CfgRank = 7,
        CfgDNGroupType = 8,
        CfgFlag = 9,
        CfgChargeType = 10,
        CfgOSType = 11,
        CfgHostType = 12,
        CfgScriptType = 13,
        CfgActionCodeType = 14,
        CfgTableType = 15,
        CfgDataType = 16,
        CfgFieldType = 17,
        GctiCallState = 18,
        CfgRecActionCode = 19,
        CfgCallActionCode = 20,
        CfgDialMode = 21,
        CfgOperationMode = 22,
        CfgOptimizationMethod = 23,
        CfgIVRType = 24,
        CfgTransactionType = 25,
        CfgSolutionType = 26,
        CfgAlarmCategory = 27,
        CfgObjectType = 28,
        CfgHAType = 29,
        CfgTraceMode = 30,
        CfgSelectionMode = 31,
        /// <summary>
        /// 32 is skipped here and 34 below; no member takes either value.
        /// </summary>
        CfgStartupType = 33,
        CfgStatTableType = 35,
        CfgErrorType = 36,
        CfgObjectProperty = 37,
        CfgCallMode = 38,
        CfgOperationalMode = 39,
        CfgGroupType = 40,
        CfgPackCodeType = 41,
        CfgPersonType = 42,
        GctiRecordType = 43,
        GctiRecordStatus = 44,
        GctiContactType = 45,
        CfgLanguage = 47,
        CfgAccessGroupType = 50,
        CfgEnumeratorObjectType = 51,
        CfgMediaType = 52,
        CfgDNRegisterFlag = 55,
        CfgEnumeratorType = 56,
        CfgUpdatePackageStatus = 57,
        CfgResourceType = 58,
        CfgFolderClass = 59,
        CfgStatDayType = 60,
        CfgIVRProfileType = 61,
        CfgTaskType = 62,
        CfgObjectiveTableType = 63,
        CfgDIDGroupType = 64,
        CfgAppComponentType = 65,
        CfgCTILinkType = 66,
        CfgStructureType = 67,
        /// <summary>
        /// 68 is the largest value in the schema run; only CfgPermissions lies above it.
        /// </summary>
        CfgMaxEnumType = 68,
        /// <summary>
        /// Kept at 1002, well above 68, so it does not collide with any schema type code.
        /// </summary>
        [Obsolete("This type is a bit mask, but not a plain configuration schema enumeration")]
        CfgPermissions = 1002
    };
}

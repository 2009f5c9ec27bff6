/*
 * Class codes in two implicitly numbered runs: configuration object classes from 0 and further
 * classes from 1000, with CFGUndefined set apart at -99. Both runs count on declaration order, so
 * adding, removing or moving a member changes every later value in its run.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgClassType
    {
        /// <summary>
        /// -99 lies outside both runs, so it cannot collide with any class code.
        /// </summary>
        CFGUndefined = -99,
        /// <summary>
        /// Starts the first run at 0: CFGSwitch is 1, CFGDN 2, CFGPerson 3, and so on down to
        /// CFGMaxObjectType.
        /// </summary>
        CFGNoObject = 0,
        CFGSwitch,
        CFGDN,
        CFGPerson,
        CFGPlace,
        CFGAgentGroup,
        CFGPlaceGroup,
        CFGTenant,
        CFGService,
        CFGApplication,
        CFGHost,
        CFGPhysicalSwitch,
        CFGScript,
        CFGSkill,
        CFGActionCode,
        CFGAgentLogin,
        CFGTransaction,
        CFGDNGroup,
        CFGStatDay,
        CFGStatTable,
        CFGAppPrototype,
        CFGAccessGroup,
        CFGFolder,
        CFGField,
        CFGFormat,
        CFGTableAccess,
        CFGCallingList,
        CFGCampaign,
        CFGTreatment,
        CFGFilter,
        CFGTimeZone,
        CFGVoicePrompt,
        CFGIVRPort,
        CFGIVR,
        CFGAlarmCondition,
        CFGEnumerator,
        CFGEnumeratorValue,
        CFGObjectiveTable,
        CFGCampaignGroup,
        CFGGVPReseller,
        CFGGVPCustomer,
        CFGGVPIVRProfile,
        CFGScheduledTask,
        CFGRole,
        CFGPersonLastLogin,
        /// <summary>
        /// Value 45, one past CFGPersonLastLogin at 44.
        /// </summary>
        CFGMaxObjectType,

        /// <summary>
        /// Restarts numbering at 1000, so CFGLibAttribute is 1001 and CFGGroup, eleven members on,
        /// is 1011.
        /// </summary>
        CFGLibSyntax = 1000,
        CFGLibAttribute,
        CFGLibProperty,
        CFGLibClass,
        CFGLibMessageAttribute,
        CFGLibMessageParam,
        CFGLibMessage,
        CFGLibEnumPair,
        CFGLibEnumerator,
        CFGLibError,
        CFGLibSchema,
        CFGGroup,
        CFGSAgentInfo,
        CFGSAddress,
        CFGSPhones,
        CFGSOSInfo,
        CFGSOwnerID,
        CFGSwitchAccess,
        CFGDelSwitchAccess,
        CFGDNAccessNumber,
        CFGAPPRank,
        CFGSkillLevel,
        CFGAgentLoginInfo,
        CFGDNInfo,
        CFGTServiceInfo,
        CFGAppServicePermission,
        CFGServer,
        CFGSubcode,
        CFGStatInterval,
        CFGCallingListInfo,
        CFGCampaignGroupInfo,
        CFGAlarmEvent,
        CFGSolutionComponent,
        CFGID,
        CFGACE,
        CFGACL,
        CFGServerHostID,
        CFGServerVersion,
        CFGConnInfo,
        CFGLibFilter,
        CFGSolutionComponentDef,
        CFGObjectiveTableRecord,
        CFGUpdatePackageRecord,
        CFGLibLink,
        CFGObjectResource,
        CFGPortInfo,
        CFGRoleMember,
        CFGPasswordHistory,
        /// <summary>
        /// Value 1048, one past CFGPasswordHistory at 1047.
        /// </summary>
        CFGMaxSubtype
    };
}

namespace Torravan.Platform.Configuration.Protocols.Types
{
    /// <summary>
    /// Configuration object types: the object range of CfgClassType, with the same numbers.
    /// CFGLastObjectType is the bound that the codecs check type ids against.
    /// </summary>
    public enum CfgObjectType
    {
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
        CFGLastObjectType
    };
}

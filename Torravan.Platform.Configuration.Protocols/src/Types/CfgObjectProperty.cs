namespace Torravan.Platform.Configuration.Protocols.Types
{
    /// <summary>
    /// Property ids of object attributes: the "libid" of each attribute in the metadata schema
    /// (Internal/Schemas/cfglibschema.xml), and the high part of a server error code.
    /// </summary>
    public enum CfgObjectProperty
    {
        CFGNoProperty = 0,
        CFGDBID,
        CFGTenantDBID,
        CFGFirstName,
        CFGLastName,
        CFGUserName,
        CFGEmployeeID,
        CFGEmailAddress,
        CFGIsAgent,
        CFGState,
        CFGUserProperties,
        CFGName,
        CFGPassword,
        CFGType,
        CFGIPaddress,
        CFGIsPrimary,
        CFGRedundancyType,
        CFGHostDBID,
        CFGPort,
        CFGBackupServerDBID,
        CFGTimeout,
        CFGAttempts,
        CFGAppServerDBID,
        CFGConnProtocol,
        CFGTimoutLocal,
        CFGTimoutRemote,
        CFGMode,
        CFGID,
        CFGDescription,
        CFGTransportParams,
        CFGVersion,
        CFGPlaceDBID,
        CFGAgentLoginDBID,
        CFGWrapupTime,
        CFGSwitchDBID,
        CFGLoginCode,
        CFGNumber,
        CFGTServerDBID,
        CFGDisplayName,
        CFGEnumeratorDBID,
        CFGIsDefault,
        CFGLength, CFGFieldType, CFGIsNullable, CFGFormatDBID, CFGDBAccessDBID, CFGTableAccessDBID,
        CFGCallingListDBID, CFGShare, CFGIsActive
    };
}

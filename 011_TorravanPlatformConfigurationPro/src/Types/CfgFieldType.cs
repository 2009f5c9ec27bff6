namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgFieldType
    {
        CFGFTNoFieldType = 0,
        CFGFTRecordID = 1,
        CFGFTPhone = 2,
        CFGFTRecordType = 3,
        CFGFTRecordStatus = 4,
        CFGFTDialResult = 5,
        CFGFTNumberOfAttempts = 6,
        CFGFTScheduledTime = 7,
        CFGFTCallTime = 8,
        CFGFTFrom = 9,
        CFGFTUntil = 10,
        CFGFTTimeZone = 11,
        CFGFTCampaignID = 12,
        CFGFTAgentID = 13,
        CFGFTChainID = 14,
        CFGFTNumberInChain = 15,
        CFGFTCustomField = 16,
        CFGFTANI = 17,
        CFGFTLATA = 18,
        CFGFTNPA = 19,
        CFGFTNPA_NXX = 20,
        CFGFTStateCode = 21,
        CFGFTInfoDigits = 22,
        CFGFTCountryCode = 23,
        CFGFTPhoneType = 24,
        CFGFTGroupDBID = 25,
        CFGFTAppDBID = 26,
        CFGFTTreatments = 27,
        CFGFTMediaRefference = 28,
        CFGFTEmailSubject = 29,
        CFGFTEmailTemplateID = 30,
        CFGFTSwitchID = 31,
        CFGFTMaxFieldType = 32
    };
}

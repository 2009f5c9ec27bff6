/*
 * IVR platform codes 0 to 23 with explicit values, where several pairs share a value: 2, 13, 16
 * and 17 each carry two names. Each pair is one value at run time, so comparisons cannot tell the
 * two names apart and ToString may return either.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgIVRType
    {
        CFGIVRTNoIVRType = 0,
        CFGIVRTConversant = 1,
        CFGIVRTWVRForAIX = 2,
        CFGIVRTDirectTalk6000 = 2,
        CFGIVRTSyntellectVocalPoint = 3,
        CFGIVRTSyntellectPremier = 4,
        CFGIVRTSyntellectVista = 5,
        CFGIVRTVoiceTek = 6,
        CFGIVRTAgility = 7,
        CFGIVRTMeridianIntegrated = 8,
        CFGIVRTSymposiumOpen = 9,
        CFGIVRTEdify = 10,
        CFGIVRTBrite = 11,
        CFGIVRTShowNTel = 12,
        CFGIVRTIntervoiceBrite = 13,
        CFGIVRTIntervoice = 13,
        CFGIVRTPeriphonics = 14,
        CFGIVRTAmerex = 15,
        CFGIVRTWVRForWindows = 16,
        CFGIVRTDirectTalkNT = 16,
        CFGIVRTSelrebexVoicePlatform = 17,
        CFGIVRTeleraGVP = 17,
        CFGIVRTMPS = 18,
        CFGIVRTAspectCSS = 19,
        CFGIVRTMSSpeechServer = 20,
        CFGIVRTOtherIVRType = 21,
        CFGIVRTEnvox = 22,
        CFGIVRTMaxIVRType = 23
    };
}

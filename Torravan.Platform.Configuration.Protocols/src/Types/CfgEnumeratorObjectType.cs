/*
 * Enumerator object kinds: 0 means unknown and the rest start at 101 and count up implicitly, so
 * CFGEnumeratorServiceType is 102 and CFGMaxEnumeratorType is 112, leaving 1 to 100 unused.
 */
namespace Torravan.Platform.Configuration.Protocols.Types
{
    public enum CfgEnumeratorObjectType
    {
        CFGUnknownEnumeratorType = 0,
        CFGEnumeratorMediaType = 101,
        CFGEnumeratorServiceType,
        CFGEnumeratorCustomerSegment,
        CFGEnumeratorIVRTextToSpeechUsed,
        CFGEnumeratorIVRSpeechRecognitionUsed,
        CFGEnumeratorIVRApplicationName,
        CFGEnumeratorIVRTechnicalResult,
        CFGEnumeratorIVRTechnicalResultReason,
        CFGEnumeratorCaseID,
        CFGEnumeratorBusinessResult,
        CFGEnumeratorRootInteractionID,
        CFGMaxEnumeratorType
    };
}

/*
 * Numeric codes and strings for SIP recording requests. SIPActiveRecord lists the start, stop,
 * pause and resume codes. RequestPrivateServiceName holds the request and info codes for the bad
 * voice quality report. SIPScreenRecord holds the lowercase action words.
 */
using System;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    public enum SIPActiveRecord
    {
        /// <summary>
        /// Explicit values keep each member's number fixed even if members are reordered or added.
        /// </summary>
        UPFRONT_EXPLICIT_GSIP_RECORD_PAUSE = 6004,
        UPFRONT_EXPLICIT_GSIP_RECORD_RESUME = 6005,
        UPFRONT_IMPLICIT_GSIP_RECORD_PAUSE = 6007,
        UPFRONT_IMPLICIT_GSIP_RECORD_RESUME = 6008,
        GSIP_RECORD_START = 3013,
        GSIP_RECORD_STOP = 3014,
        GSIP_RECORD_PAUSE = 3015,
        GSIP_RECORD_RESUME = 3016
    }

    public static class RequestPrivateServiceName
    {
        //sip_server private request for sent agent's report
        public const int SIPTS_PRIVATE_REQUEST_BAD_VOICE_QUALITY = 3020;
        public const int SIPTS_PRIVATE_INFO_BAD_VOICE_QUALITY = 4019;
    }

    public static class SIPScreenRecord
    {
        public const String GSIP_RECORD_START = "start";
        public const String GSIP_RECORD_STOP = "stop";
        public const String GSIP_RECORD_PAUSE = "pause";
        public const String GSIP_RECORD_RESUME = "resume";
    }
}

/*
 * Declares only const string fields, grouped by name prefix into message, method, control and
 * remote function call constants. C# inlines const values at every use site, so code compiled
 * against an old value keeps it until that code is rebuilt.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Routing.Protocols.RoutingServer;

namespace Torravan.Platform.Routing.Protocol.RoutingServer.Internal
{
    /// <summary>
    /// The field defnition.
    /// </summary>
    internal static class RoutingServerDefinitions
    {
        /// <summary>
        /// Names ending in _KEY suggest field names, and the rest, such as R_REQUEST or
        /// R_RESPONSE_OK, suggest values. That split rests only on the names, since nothing here
        /// ties a value to a key.
        /// </summary>
        public const string R_MESSAGE_KEY = "R_MSG";
        public const string R_MESSAGE_TYPE_KEY = "R_TYPE";
        public const string R_REQUEST = "Request";
        public const string R_RESPONSE_TRYING = "Trying";
        public const string R_RESPONSE_OK = "OK";
        public const string R_RESPONSE_FAULT = "Error";
        public const string R_REF_ID_KEY = "R_REF";
        public const string R_ENVELOPE_KEY = "R_BODY";
        /// <summary>
        /// R_METHOD_NAME_KEY is listed together with three method-name values: R_RUN_STRATEGY,
        /// R_GET_TARGET and R_GET_STATISTICS.
        /// </summary>
        public const string R_METHOD_KEY = "Method";
        public const string R_METHOD_NAME_KEY = "Name";
        public const string R_RUN_STRATEGY = "RunStrategy";
        public const string R_GET_TARGET = "GetTarget";
        public const string R_GET_STATISTICS = "GetStatistics";
        public const string R_PARAMS_KEY = "Params";
        public const string R_STRATEGY_KEY = "Strategy";
        public const string R_TARGET_LIST_KEY = "TargetList";
        public const string R_WAIT_TIME_KEY = "WaitTime";
        public const string R_STATISTIC_KEY = "Statistic";
        public const string R_CRITERIA_KEY = "Criteria";
        public const string R_VIRTUAL_QUEUE_KEY = "VirtualQueue";
        public const string R_PRIORITY_KEY = "Priority";
        public const string R_CUSTOMER_ID_KEY = "CustomerID";
        public const string R_CONTEXT_KEY = "Context";
        public const string R_CALL_TYPE_KEY = "CallType";
        public const string R_THIS_QUEUE_KEY = "ThisQueue";
        public const string R_THIS_LOCATION_KEY = "ThisLocation";
        public const string R_OTHER_DN_KEY = "OtherDN";
        public const string R_ANI_KEY = "ANI";
        public const string R_DNIS_KEY = "DNIS";
        public const string R_CED_KEY = "CED";
        public const string R_MEDIA_TYPE_KEY = "MediaType";
        public const string R_USER_DATA_KEY = "UserData";
        public const string R_EXTENSIONS_KEY = "Extensions";
        public const string R_RESULT_KEY = "Result";
        /// <summary>
        /// Control constants have their own R_CTL_ prefix and a separate reference key,
        /// R_CTL_REF_ID_KEY, distinct from R_REF_ID_KEY, with Abort and Query listed as command
        /// values.
        /// </summary>
        public const string R_CTL_MESSAGE_KEY = "R_CTL_MSG";
        public const string R_CTL_CMD_KEY = "R_CTL_CMD";
        public const string R_CTL_CMD_ABORT = "Abort";
        public const string R_CTL_CMD_QUERY = "Query";
        public const string R_CTL_REF_ID_KEY = "R_CTL_REF";
        /// <summary>
        /// Remote function call keys use the R_RFC_ prefix. The two function values R_FUNC_UPDATE
        /// ("Update") and R_FUNC_UDATA ("UData") lack that prefix and differ only in spelling, so
        /// they are easy to confuse.
        /// </summary>
        public const string R_RFC_MESSAGE_KEY = "R_RFC_MSG";
        public const string R_RFC_IID_KEY = "R_RFC_IID";
        public const string R_RFC_FUNC_KEY = "R_RFC_NAME";
        public const string R_FUNC_UPDATE = "Update";
        public const string R_FUNC_UDATA = "UData";
        public const string R_RFC_PARAMS_KEY = "R_RFC_PARAMS";
        /// <summary>
        /// This key's value differs from R_RESULT_KEY's "Result", so a reader of a remote function
        /// call result must use this constant rather than the method-level one.
        /// </summary>
        public const string R_RFC_RESULT_KEY = "R_RFC_RESULT";
    }
}

/*
 * Converts configured not-ready action codes into the work mode and key/value payload for a
 * not-ready request, and matches received reason or extension data back to an action code name.
 * Both directions read the same settings from the "interaction-workspace" section of each code's
 * user properties: work mode, extension flag, the key to send, and whether the name replaces the
 * code as the value. GetActionCodeUtil builds the forward result for one code.
 * GetActionCodeUtilReverse builds each code's expected key and value, and GetActionCode compares
 * incoming data against those entries. Result objects come from the Unity container, so
 * IActionCodeUtil and IActionCodeUtilReverse must be registered there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Identity;

namespace Torravan.Desktop.Modules.Core.Model.Agents.ActionCode
{
    internal class ActionCodeManager: IActionCodeManager
    {
        /// <summary>
        /// Default payload key when no reason-extension-key is configured, except in the branch
        /// with no work mode and no extension flag, where the action code's name is the key.
        /// </summary>
        protected const string REASON_CODE_STR = "ReasonCode";
        protected const string AUX_WORK_STR = "aux-work";
        protected const string AFTER_CALL_WORK_STR = "after-call-work";
        protected const string WALK_AWAY_STR = "walk-away";
        /// <summary>
        /// User-properties section that holds every per-code setting read below.
        /// </summary>
        protected const string INTERACTION_WORKSPACE_SECTION = "interaction-workspace";
        protected const string WORK_MODE_KEY = "workmode";
        protected const string EXTENSION_KEY = "extensions";
        protected const string TRUE_STR = "true";

        /// <summary>
        /// Keys inside that section: a custom payload key, and a value selector where only the
        /// exact, case-sensitive text "name" sends the code's name instead of its code.
        /// </summary>
        protected const string REASON_EXTENSION_KEY = "reason-extension-key";
        protected const string REASON_EXTENSION_VALUE = "reason-extension-value";
        protected const string ACTION_CODE_NAME_STR = "name";
        protected const string ACTION_CODE_CODE_STR = "code";
        /// <summary>
        /// Chooses which collection carries the payload; it is lowercased before being compared
        /// with "reasons" or "extensions".
        /// </summary>
        protected const string REASON_EXTENSION_REQUEST_ATTRIBUTE = "reason-extension-request-attribute";
        protected const string EXTENSIONS_REQUEST_ATTRIBUTE_KEY = "extensions";
        protected const string REASONS_REQUEST_ATTRIBUTE_KEY = "reasons";

        private readonly IUnityContainer container;
        private readonly ILogger log;
        /// <summary>
        /// Default lets each branch pick its own target collection: the plain branch uses Reasons,
        /// and every work-mode or extension branch uses Extensions.
        /// </summary>
        private enum RequestAttribute
        {
            Default = 0,
            Reasons = 1,
            Extensions =2
        }

        public ActionCodeManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ActionCodeManager");
        }

        /// <summary>
        /// Linear search returning the first entry whose Code equals the given code exactly
        /// (ordinal, case-sensitive), or null when none matches.
        /// </summary>
        private static CfgActionCode GetActionCode(IList<CfgActionCode> notReadyActionCodes, string code)
        {
            foreach (CfgActionCode actionCode in notReadyActionCodes)
            {
                if (actionCode.Code.Equals(code))
                {
                    return actionCode;
                }
            }
            return null;
        }

        /// <summary>
        /// Settings are read first, then one branch is chosen in fixed order: no work mode and no
        /// extension flag, then aux-work, after-call-work, walk-away, and finally an extension flag
        /// of "true". A code that is not found, or has an unrecognised work mode without the flag,
        /// reaches the fallback at the end with WorkMode.Unknown and both collections null.
        /// </summary>
        public IActionCodeUtil GetActionCodeUtil(string codeIn, IList<CfgActionCode> list)
        {
            CfgActionCode actionCode = GetActionCode(list, codeIn);
            IActionCodeUtil ret = container.Resolve<IActionCodeUtil>();
            RequestAttribute request = RequestAttribute.Default;
            // Starts empty so an unknown code yields "" rather than null as its name.
            ret.Name = "";
            if (actionCode != null)
            {
                ret.Name = actionCode.Name;
                string code = actionCode.Code;
                string  workModeStr = null;
                string extensionFlag = null;
                string reasonExtensionKey = null;
                string reasonExtensionValue = null;
                string nameOrCodeFlag = null;
                if (actionCode.UserProperties != null)
                {
                    Torravan.Platform.Commons.Collections.KeyValueCollection kv = actionCode.UserProperties.GetAsKeyValueCollection(INTERACTION_WORKSPACE_SECTION);
                    if (kv != null)
                    {
                        workModeStr = (string)kv.Get(WORK_MODE_KEY);
                        extensionFlag = (string)kv.Get(EXTENSION_KEY);
                        reasonExtensionKey = (string)kv.Get(REASON_EXTENSION_KEY);
                        reasonExtensionValue = (string)kv.Get(REASON_EXTENSION_VALUE);
                        nameOrCodeFlag = (string) kv.Get(REASON_EXTENSION_REQUEST_ATTRIBUTE);
                        // Any value other than "reasons" or "extensions" leaves the request at
                        // Default.
                        if (!string.IsNullOrEmpty(nameOrCodeFlag))
                        {
                            if (REASONS_REQUEST_ATTRIBUTE_KEY.Equals(nameOrCodeFlag.ToLowerInvariant()))
                            {
                                request = RequestAttribute.Reasons;
                            }
                            else if (EXTENSIONS_REQUEST_ATTRIBUTE_KEY.Equals(nameOrCodeFlag.ToLowerInvariant()))
                            {
                                request = RequestAttribute.Extensions;
                            }
                        }
                    }
                }
                string sendKey = null;
                // The payload value defaults to the code as a string; branches may replace it with
                // an int or with the name.
                object sendValue = code;
                // Plain branch, example: code "12", name "Break", no settings gives {"Break":
                // "12"} in Reasons. With reason-extension-key "rk" and reason-extension-value
                // "name", it gives {"rk": "Break"}.
                if (string.IsNullOrEmpty(workModeStr) && string.IsNullOrEmpty(extensionFlag))
                {
                    KeyValueCollection reason = new KeyValueCollection();
                    if (string.IsNullOrEmpty(reasonExtensionKey))
                    {
                        sendKey = actionCode.Name;
                    }else
                    {
                        sendKey = reasonExtensionKey;
                    }
                    if ((reasonExtensionValue != null) && ACTION_CODE_NAME_STR.Equals(reasonExtensionValue))
                    {
                        sendValue = actionCode.Name;
                    }
                    reason.Add(sendKey, sendValue);
                    ret.WorkMode = WorkMode.Unknown;
                    // Only an explicit "extensions" request moves the payload; Default and Reasons
                    // both put it in Reasons.
                    switch(request)
                    { 
                        case RequestAttribute.Extensions:
                            ret.Reasons = null;
                            ret.Extensions = reason;
                            break;
                        default:
                            ret.Reasons = reason;
                            ret.Extensions = null;
                            break;
                    }

                    return ret;
                }
                // Aux-work needs a code that parses as an int with invariant culture, for example
                // "12" is sent as the int 12. A code such as "A1" throws, and the catch logs it
                // and resets the result to Unknown with no collections, though Name stays set. The
                // parse runs even when the name will replace the value.
                if (AUX_WORK_STR.Equals(workModeStr, StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        int codeInt = int.Parse(code, CultureInfo.InvariantCulture);
                        sendValue = codeInt;
                        KeyValueCollection reason = new KeyValueCollection();
                        if (string.IsNullOrEmpty(reasonExtensionKey))
                        {
                            sendKey = REASON_CODE_STR;
                        }
                        else
                        {
                            sendKey = reasonExtensionKey;
                        }
                        if ((reasonExtensionValue != null) && ACTION_CODE_NAME_STR.Equals(reasonExtensionValue))
                        {
                            sendValue = actionCode.Name;
                        }
                        reason.Add(sendKey, sendValue);
                        ret.WorkMode = WorkMode.AuxWork;
                        // From here on Default sends the payload in Extensions, and only a
                        // "reasons" request puts it in Reasons.
                        switch(request)
                        {
                            case RequestAttribute.Reasons:
                                ret.Reasons = reason;
                                ret.Extensions = null;
                            break;
                            default:
                                ret.Reasons = null;
                                ret.Extensions = reason;
                            break;
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        log.Warn("aux-work, apply a normal not ready  Exception", ex);
                        ret.WorkMode = WorkMode.Unknown;
                        ret.Reasons = null;
                        ret.Extensions = null;
                    }

                    return ret;
                }else if (AFTER_CALL_WORK_STR.Equals(workModeStr, StringComparison.OrdinalIgnoreCase))
                {
                    KeyValueCollection reason = new KeyValueCollection();
                    sendValue = code;
                    if (string.IsNullOrEmpty(reasonExtensionKey))
                    {
                        sendKey = REASON_CODE_STR;
                    }
                    else
                    {
                        sendKey = reasonExtensionKey;
                    }
                    if ((reasonExtensionValue != null) && ACTION_CODE_NAME_STR.Equals(reasonExtensionValue))
                    {
                        sendValue = actionCode.Name;
                    }
                    reason.Add(sendKey, sendValue);
                    ret.WorkMode = WorkMode.AfterCallWork;
                    switch(request)
                    {
                        case RequestAttribute.Reasons:
                            ret.Reasons = reason;
                            ret.Extensions = null;
                            break;
                        default:
                            ret.Reasons = null;
                            ret.Extensions = reason;
                            break;
                    }
                    return ret;
                }else if (WALK_AWAY_STR.Equals(workModeStr, StringComparison.OrdinalIgnoreCase))
                {
                    KeyValueCollection reason = new KeyValueCollection();
                    sendValue = code;
                    if (string.IsNullOrEmpty(reasonExtensionKey))
                    {
                        sendKey = REASON_CODE_STR;
                    }
                    else
                    {
                        sendKey = reasonExtensionKey;
                    }
                    if ((reasonExtensionValue != null) && ACTION_CODE_NAME_STR.Equals(reasonExtensionValue))
                    {
                        sendValue = actionCode.Name;
                    }
                    reason.Add(sendKey, sendValue);
                    ret.WorkMode = WorkMode.AfterCallWork;
                    switch (request)
                    {
                        case RequestAttribute.Reasons:
                            ret.Reasons = reason;
                            ret.Extensions = null;
                            break;
                        default:
                            ret.Reasons = null;
                            ret.Extensions = reason;
                            break;
                    }
                    return ret;
                }else if (TRUE_STR.Equals(extensionFlag, StringComparison.OrdinalIgnoreCase))
                {
                    KeyValueCollection reason = new KeyValueCollection();

                    if (string.IsNullOrEmpty(reasonExtensionKey))
                    {
                        sendKey = REASON_CODE_STR;
                    }
                    else
                    {
                        sendKey = reasonExtensionKey;
                    }

                    if ((reasonExtensionValue != null) && ACTION_CODE_NAME_STR.Equals(reasonExtensionValue))
                    {
                        sendValue = actionCode.Name;
                    }
                    
                    reason.Add(sendKey, sendValue);
                    ret.WorkMode = WorkMode.Unknown;
                    switch (request)
                    {
                        case RequestAttribute.Reasons:
                            ret.Reasons = reason;
                            ret.Extensions = null;
                            break;
                        default:
                            ret.Reasons = null;
                            ret.Extensions = reason;
                            break;
                    }

                    return ret;
                }
            }

            // Fallback for a code that is not found, or a configuration that no branch matched.
            ret.WorkMode = WorkMode.Unknown;
            ret.Reasons = null;
            ret.Extensions = null;
            return ret;
        }


        /// <summary>
        /// Strings are returned unchanged and boxed Int32 values are formatted with ToString, for
        /// example 12 gives "12". Any other type, such as a long, and null give "", so they can
        /// only match a configured value of "".
        /// </summary>
        protected static string ConvertToString(object value)
        {
            string ret = value as string;
            if (ret != null)
            {
                return ret;
            }
            if (value is Int32)
            {
                return value.ToString();
            }
            return "";
        }

        /// <summary>
        /// Same conversion applied to the Value of a DynamicKeyValue.
        /// </summary>
        protected static string ConvertToString(DynamicKeyValue value)
        {
            if (value.Value is string)
            {
                return (string)value.Value;
            }
            if (value.Value is Int32)
            {
                return value.Value.ToString();
            }
            return "";
        }

        /// <summary>
        /// Reverse lookup. Reasons are tried before extensions, and the first matching entry in
        /// list order wins. Returns "" for a null list or when nothing matches.
        /// </summary>
        public string GetActionCode(InteractionData reasons, InteractionData extensions, IList<CfgActionCode> list)
        {
            if (list == null)
            {
                return "";
            }
            // Codes whose reverse entry is null are skipped and can never be matched: aux-work
            // codes that are not integers, and configurations no branch recognises.
            List<IActionCodeUtilReverse> actionCodeUtilReverseList = new List<IActionCodeUtilReverse>();
            foreach(CfgActionCode actionCode in list)
            {
                IActionCodeUtilReverse actionCodeUtilReverse = GetActionCodeUtilReverse(actionCode);
                if (actionCodeUtilReverse != null)
                {
                    actionCodeUtilReverseList.Add(actionCodeUtilReverse);
                }
            }
            


            if (reasons != null)
            {
                IDynamicAttribute[] reasonsArray = reasons.AllValues();
                if (reasonsArray.Count() != 0)
                {
                    // Only the first reason attribute is used, and only its value is compared;
                    // keys are ignored. Example: reasons {"ReasonCode": 12} matches an aux-work
                    // entry with code "12", because both sides convert to "12".
                    string reasonsValue = ConvertToString((DynamicKeyValue)reasonsArray.First());
                    foreach(IActionCodeUtilReverse actionCodeUtilReverse in actionCodeUtilReverseList)
                    {
                        string cfgValue = ConvertToString(actionCodeUtilReverse.Value);
                        if (cfgValue.Equals(reasonsValue))
                        {
                            return actionCodeUtilReverse.Name;
                        }
                    }
                }
            }
            if (extensions != null)
            {
                IDynamicAttribute[] extenAttrArray = extensions.AllValues();
                if (extenAttrArray.Count() != 0)
                {
                    // Each entry looks up its own key in extensions, so different codes can be
                    // matched under different keys.
                    foreach (IActionCodeUtilReverse actionCodeUtilReverse in actionCodeUtilReverseList)
                    {
                        string reasonKey = actionCodeUtilReverse.Key;
                        if (!extensions.AllKeys.Contains(reasonKey))
                        {
                            // If the entry's key is absent, "ReasonCode" is looked up instead.
                            // Example: the plain-branch key "Break" is missing, so the value under
                            // "ReasonCode" is compared.
                            reasonKey = REASON_CODE_STR;
                        }
                        string extenValue = ConvertToString(extensions.GetElementAsObject(reasonKey));
                        string cfgValue = ConvertToString(actionCodeUtilReverse.Value);
                        if (cfgValue.Equals(extenValue))
                        {
                            return actionCodeUtilReverse.Name;
                        }
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Mirrors the branch order and key/value rules of GetActionCodeUtil but ignores the
        /// request attribute, so it records only the expected key and value. Returns null where the
        /// forward method would fall back or fail.
        /// </summary>
        protected IActionCodeUtilReverse GetActionCodeUtilReverse(CfgActionCode actionCode)
        {
            IActionCodeUtilReverse ret = container.Resolve<IActionCodeUtilReverse>();
            ret.Name = actionCode.Name;
            ret.Code = actionCode.Code;
            string code = actionCode.Code;
            string workModeStr = null;
            string extensionFlag = null;
            string reasonExtensionKey = null;
            string reasonExtensionValue = null;
            if (actionCode.UserProperties != null)
            {
                Torravan.Platform.Commons.Collections.KeyValueCollection kv = actionCode.UserProperties.GetAsKeyValueCollection(INTERACTION_WORKSPACE_SECTION);
                if (kv != null)
                {
                    workModeStr = (string)kv.Get(WORK_MODE_KEY);
                    extensionFlag = (string)kv.Get(EXTENSION_KEY);
                    reasonExtensionKey = (string)kv.Get(REASON_EXTENSION_KEY);
                    reasonExtensionValue = (string)kv.Get(REASON_EXTENSION_VALUE);
                }
            }
            string sendKey = null;
            object sendValue = code;
            if (string.IsNullOrEmpty(workModeStr) && string.IsNullOrEmpty(extensionFlag))
            {
                if (string.IsNullOrEmpty(reasonExtensionKey))
                {
                    sendKey = actionCode.Name;
                }
                else
                {
                    sendKey = reasonExtensionKey;
                }
                if ((reasonExtensionValue != null) && ACTION_CODE_NAME_STR.Equals(reasonExtensionValue))
                {
                    sendValue = actionCode.Name;
                }
                ret.Key = sendKey;
                ret.Value = sendValue;
                return ret;
            }
            if (AUX_WORK_STR.Equals(workModeStr, StringComparison.OrdinalIgnoreCase))
            {
                int codeInt = 0;
                // A non-integer aux-work code gives no entry rather than an error, so
                // GetActionCode skips it.
                if (!int.TryParse(code, out codeInt))
                {
                    return null;
                }
                // Stored as an int so that ConvertToString formats it the same way as an int value
                // received in reasons or extensions.
                sendValue = codeInt;
                if (string.IsNullOrEmpty(reasonExtensionKey))
                {
                    sendKey = REASON_CODE_STR;
                }
                else
                {
                    sendKey = reasonExtensionKey;
                }
                if ((reasonExtensionValue != null) && ACTION_CODE_NAME_STR.Equals(reasonExtensionValue))
                {
                    sendValue = actionCode.Name;
                }
                ret.Key = sendKey;
                ret.Value = sendValue;
                return ret;
            }
            if (AFTER_CALL_WORK_STR.Equals(workModeStr, StringComparison.OrdinalIgnoreCase))
            {
                sendValue = code;
                if (string.IsNullOrEmpty(reasonExtensionKey))
                {
                    sendKey = REASON_CODE_STR;
                }
                else
                {
                    sendKey = reasonExtensionKey;
                }
                if ((reasonExtensionValue != null) && ACTION_CODE_NAME_STR.Equals(reasonExtensionValue))
                {
                    sendValue = actionCode.Name;
                }
                ret.Key = sendKey;
                ret.Value = sendValue;
                return ret;
            }
            if (WALK_AWAY_STR.Equals(workModeStr, StringComparison.OrdinalIgnoreCase))
            {
                sendValue = code;
                if (string.IsNullOrEmpty(reasonExtensionKey))
                {
                    sendKey = REASON_CODE_STR;
                }
                else
                {
                    sendKey = reasonExtensionKey;
                }
                if ((reasonExtensionValue != null) && ACTION_CODE_NAME_STR.Equals(reasonExtensionValue))
                {
                    sendValue = actionCode.Name;
                }
                ret.Key = sendKey;
                ret.Value = sendValue;
                return ret;
            }
            if (TRUE_STR.Equals(extensionFlag, StringComparison.OrdinalIgnoreCase))
            {
                sendValue = code;
                if (string.IsNullOrEmpty(reasonExtensionKey))
                {
                    sendKey = REASON_CODE_STR;
                }
                else
                {
                    sendKey = reasonExtensionKey;
                }
                if ((reasonExtensionValue != null) && ACTION_CODE_NAME_STR.Equals(reasonExtensionValue))
                {
                    sendValue = actionCode.Name;
                }
                ret.Key = sendKey;
                ret.Value = sendValue;
                return ret;
            }
            return null;
        }

        /// <summary>
        /// Name-to-code lookup using ordinal string equality. The loop does not stop at a match, so
        /// with duplicate names the last entry's code is returned. Returns "" for an empty name, a
        /// null list or no match.
        /// </summary>
        public string GetActionCode(string actionCodeName, IList<CfgActionCode> list)
        {
            if (string.IsNullOrEmpty(actionCodeName))
            {
                return "";
            }
            string ret = "";
            if (list != null)
            {
                foreach (CfgActionCode actionCode in list)
                {
                    if (actionCode.Name == actionCodeName)
                    {
                        ret = actionCode.Code;
                    }
                }
            }
            return ret;
        }
    }
}

/*
 * Turns an error key and code into a localized Alert and publishes it on AlertEvent. Both public
 * methods look up a composed key in LanguageDictionary and read three attributes from it: the
 * message text, a level, and a flag saying whether to show the code. When the text is missing they
 * fall back to severity Error and level 0. Otherwise GetLevel, GetSeverity and
 * IsDisplayedErrorCode turn the level and flag into a level label, a severity and an optional
 * formatted code. PublishError fills the parameters in a fixed order of three, while
 * PublishChannelError takes the order from the caller.
 */
using System;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Tomers.WPF.Localization;

using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Core.Model.Alerts
{
    internal class ErrorCodeManager : IErrorCodeManager
    {
        /// <summary>
        /// Prefix joined with a level digit, e.g. "ErrorCode.Level2", to find the translated level
        /// label placed in the alert parameters.
        /// </summary>
        const string ErrorCodeLevel = "ErrorCode.Level";
        /// <summary>
        /// Key whose Text attribute formats the error code for display, with the code as argument
        /// 0.
        /// </summary>
        const string ErrorCodeFormat = "ErrorCode.Format";
        const string DisplayErrorCode = "DisplayErrorCode";
        /// <summary>
        /// Level used when the dictionary gives none or an unknown one; GetLevel and GetSeverity
        /// both read it as Error.
        /// </summary>
        const string DefaultLevel = "0";
        const string Level = "Level";

        /// <summary>
        /// Fallback when ErrorCode.Format has no translation: the code is shown as it is.
        /// </summary>
        const string DefaultCodeErrorFormat = "{0}";

        private IUnityContainer container;
        private ILogger log;
        /// <summary>
        /// Filled lazily by the EventAggregator property; the constructor leaves it null.
        /// </summary>
        private IEventAggregator eventAggregator;

        public ErrorCodeManager(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("ErrorCodeManager");
            if (log.IsDebugEnabled)
            {
                log.Debug( "ErrorCodeManager()");
            }
        }

        /// <summary>
        /// Publish a error message. For each message the client have to be provide a errorKey
        /// This key is constructed with the concatenation of the errorKey defined in ConfigurationManager and the
        /// errorCode.
        /// For this key need to be exist a message into the setting dictionary settings.xaml nammed errorKey_errcode.
        /// In the following sample errorKey is "CSP.ErrorCode" errorCode can be "3" (
        /// This message can have parameter:
        ///     * Params0: ErrorCode
        ///     * Params1: Default Message put by developer
        ///     * Params2: Severity defined into the setting
        /// This method publish a "Alert"
        /// Section of alert is Public
        /// Severity is SeverityType.Error
        /// Id of Alert is errorKey
        /// Parameters = an array array of object of size 3:
        ///     1) Error Code
        ///     2) Default Error message
        ///     3) The type of logging message [Error, Information, Warning or Track]
        ///     
        /// Foe a sample see the setting file setting.xaml
        /// <url key="CSP.ErrorCode2" value="AA {0} {1} {2}"/>
        /// </summary>
        /// <param name="errorKey"></param>
        /// <param name="errorCode"></param>
        /// <param name="defaultMessage"></param>
        public void PublishError(String errorKey, String errorCode, String defaultMessage, String section)
        {
            // A missing key or code ends the call after logging, and no alert is published.
            if (string.IsNullOrEmpty(errorKey))
            {
                log.Error( "Impossible to localize the message errorKey is not defined");
                return;
            }
            if (string.IsNullOrEmpty(errorCode))
            {
                log.Error( "Impossible to localize the message errorCode is not defined");
                return;
            }
            String messageFormat = "";
            String level = DefaultLevel;
            String displayErrorCode = "1";

            // The lookup key is errorKey followed directly by errorCode, e.g. "CSP.ErrorCode" and
            // "3" give "CSP.ErrorCode3"; the same key serves all three attribute lookups.
            String stringKeyMessage = String.Format(String.Format("{0}{1}", errorKey, errorCode));
            try
            {
                // Text, Level and DisplayErrorCode all come from the same entry; if any lookup
                // throws, the call logs and returns without an alert.
                messageFormat = LanguageDictionary.Current.Translate<String>(stringKeyMessage, "Text");
                level = LanguageDictionary.Current.Translate<string>(stringKeyMessage, Level);
                displayErrorCode = LanguageDictionary.Current.Translate<string>(stringKeyMessage, DisplayErrorCode);
            }
            catch (Exception e)
            {
                log.Error(  "PublishError errorKey:'" + errorKey + "'  errorCode:'" + errorCode + "', Exception", e);
                return;
            }
            // Untranslated message: publish a generic Error alert whose parameters are the raw
            // code, the caller's default message and the level-0 label.
            if (String.IsNullOrEmpty(messageFormat))
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("The message {0} is not localized", stringKeyMessage);
                }

                String errorCodeText = LanguageDictionary.Current.TranslateFormat(ErrorCodeFormat, "Text", errorCode);
                if (errorCodeText == null)
                {
                    errorCodeText = String.Format(DefaultCodeErrorFormat, errorCode);
                }
                // GetLevel(null) yields "0", so this reads "ErrorCode.Level0"; without a
                // translation the label is the literal "Error".
                String messageLevelErrorCodeFormat =
                    LanguageDictionary.Current.TranslateFormat(
                        String.Format("{0}{1}", ErrorCodeLevel, GetLevel(null)), "Text");
                if (messageLevelErrorCodeFormat == null)
                {
                    messageLevelErrorCodeFormat = "Error";
                }
             
                // Severity is fixed to Error on this path. The Id is the caller's errorKey, not
                // the composed lookup key.
                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new Alert
                                                         {
                                                             Section = section,
                                                             Severity = Torravan.Desktop.Infrastructure.Events.SeverityType.Error,
                                                             Id = errorKey,
                                                             Target = "Text",
                                                             Parameters = new object[] {errorCode,defaultMessage, messageLevelErrorCodeFormat  }
                                                         });
                return;
            }
            {
                // Reached only when the message text was found, because the untranslated branch
                // returns.
                String messageLevelErrorCodeFormat = "";
                // A level outside "0" to "3", e.g. "7", is read as "0", so the label key becomes
                // "ErrorCode.Level0".
                messageLevelErrorCodeFormat =
                    LanguageDictionary.Current.TranslateFormat(
                        String.Format("{0}{1}", ErrorCodeLevel, GetLevel(level)), "Text");
                if (messageLevelErrorCodeFormat == null)
                {
                    messageLevelErrorCodeFormat = "Error";
                }
                String errorCodeText = "";
                // The code text stays empty when the flag hides it; it is filled when the flag is
                // "1", null or empty.
                if (IsDisplayedErrorCode(displayErrorCode))
                {
                    errorCodeText = LanguageDictionary.Current.TranslateFormat(ErrorCodeFormat, "Text", errorCode);
                    if (errorCodeText == null)
                    {
                        errorCodeText = String.Format(DefaultCodeErrorFormat, errorCode);
                    }
                }
                // Parameters are the formatted code or an empty string, the translated text, then
                // the level label. Severity follows the level, e.g. "1" gives Warning and "7"
                // gives Error.
                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new Alert
                                                         {
                                                             Section = section,
                                                             Severity = GetSeverity(level),
                                                             Id = errorKey,
                                                             Target = "Text",
                                                             Parameters = new object[] { errorCodeText, messageFormat,messageLevelErrorCodeFormat }
                                                         });
            }
        }

        /// <summary>
        /// PublishChannelError
        /// </summary>
        /// <param name="name">Add the name for any kind of chanel</param>
        /// <param name="formatKey"></param>
        /// <param name="orderKey"></param>
        /// <param name="errorCode"></param>
        /// <param name="errorDescriptionKey"></param>
        /// <param name="defaultDescription"></param>
        /// <param name="section"></param>
        public void PublishChannelError(String name, String formatKey, IErrorCodeManagerHelper[] orderKey, String errorCode,
                                           String errorDescriptionKey, String defaultDescription, String section)
        {
            // formatKey becomes the alert Id, so without it nothing is published.
            // errorDescriptionKey is not checked: a null one leaves just the code as the lookup
            // key.
            if (string.IsNullOrEmpty(formatKey))
            {
              
                log.Error(  "Impossible to localize the message formatKey is not defined");
                return;
            }
            if (string.IsNullOrEmpty(errorCode))
            {
              
                log.Error( "Impossible to localize the message errorCode is not defined");
                return;
            }

            // The description key is errorDescriptionKey followed directly by errorCode, built the
            // same way as in PublishError.
            String stringKeyMessage = String.Format(String.Format("{0}{1}", errorDescriptionKey, errorCode));
            String errorDescription = "";
            String level = DefaultLevel;
            String displayErrorCode = "1";
            String messageLevelErrorCodeFormat = "";
            String errorCodeText = "";
            // Built up front; severity and parameters are set below depending on which branch
            // runs.
            Alert alert = new Alert{Section=section,Id=formatKey,Target="Text" } ;
            try
            {
                errorDescription = LanguageDictionary.Current.Translate<String>(stringKeyMessage, "Text");
                level = LanguageDictionary.Current.Translate<string>(stringKeyMessage, Level);
                displayErrorCode = LanguageDictionary.Current.Translate<string>(stringKeyMessage, DisplayErrorCode);
            }
            catch (Exception e)
            {
              
                log.Error(  "PublishError formatKey'" + formatKey + "' errorDescriptionKey:'" + errorDescriptionKey + "'  errorCode:'" + errorCode + "', Exception",e);
                return;
            }
            // Untranslated branch: the description falls back to defaultDescription, severity is
            // Error, and the label comes from level 0. The formatted code is always filled here,
            // unlike the translated branch, which honours the display flag.
            if (String.IsNullOrEmpty(errorDescription))
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("The message {0} is not localized", stringKeyMessage);
                }
                errorCodeText = LanguageDictionary.Current.TranslateFormat(ErrorCodeFormat, "Text", errorCode);
                if (errorCodeText == null)
                {
                    errorCodeText = String.Format(DefaultCodeErrorFormat, errorCode);
                }
                messageLevelErrorCodeFormat =
                    LanguageDictionary.Current.TranslateFormat(
                        String.Format("{0}{1}", ErrorCodeLevel, GetLevel(null)), "Text");
                if (messageLevelErrorCodeFormat == null)
                {
                    messageLevelErrorCodeFormat = "Error";
                }
                alert.Severity = Torravan.Desktop.Infrastructure.Events.SeverityType.Error;
                errorDescription = defaultDescription;
            }
            else
            {
                messageLevelErrorCodeFormat =
                    LanguageDictionary.Current.TranslateFormat(
                       String.Format("{0}{1}", ErrorCodeLevel, GetLevel(level)), "Text");
                if (messageLevelErrorCodeFormat == null)
                {
                    messageLevelErrorCodeFormat = "Error";
                }
                errorCodeText = "";
                // Same display rule as PublishError: a null, empty or "1" flag shows the code, and
                // anything else leaves it empty.
                if (IsDisplayedErrorCode(displayErrorCode))
                {
                    errorCodeText = LanguageDictionary.Current.TranslateFormat(ErrorCodeFormat, "Text", errorCode);
                    if (errorCodeText == null)
                    {
                        errorCodeText = String.Format(DefaultCodeErrorFormat, errorCode);
                    }
                }
                alert.Severity = GetSeverity(level);
            }
            
            // One parameter per orderKey entry, in that order, so orderKey must not be null. For
            // example, {Name, ErrorCode, ErrorDescription} gives {name, code text, description}. A
            // repeated entry repeats its value, and an unrecognised one yields an empty string.
            object[] param = new object[orderKey.Length];
            int i = 0;
           

            foreach(var item in orderKey)
            {
                switch (item)
                {
                    case IErrorCodeManagerHelper.ErrorCode:
                        param[i] = errorCodeText;
                        break;
                    case IErrorCodeManagerHelper.ErrorDescription:
                        param[i] = errorDescription;
                        break;
                    case IErrorCodeManagerHelper.Level:
                        param[i] = messageLevelErrorCodeFormat;
                        break;
                    case IErrorCodeManagerHelper.Name:
                        param[i] = name;
                        break;
                    default:
                        param[i] = "" ;
                        break;
                }
                i++;
            }
            alert.Parameters = param;
            container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(alert);
        }
        
        #region private_method

        /// <summary>
        /// Resolves the aggregator from the container on first access and caches it in the field.
        /// </summary>
        private IEventAggregator EventAggregator
        {
            get
            {
                if (eventAggregator == null)
                {
                    eventAggregator = container.Resolve<IEventAggregator>();
                }
                return eventAggregator;
            }
        }

        /// <summary>
        /// Normalises a level to one of "0" to "3"; null, empty and every other value map to "0".
        /// The result only builds ErrorCode.Level keys.
        /// </summary>
        private string GetLevel(string level)
        {
            if (string.IsNullOrEmpty(level))
            {
                return "0";
            }
            switch (level)
            {
                case "0":
                case "1":
                case "2":
                case "3":
                    return level;
                default:
                    return DefaultLevel;
            }
        }

        /// <summary>
        /// "1" gives Warning, "2" Information and "3" Track; "0", null, empty and unknown values
        /// give Error, matching GetLevel's fallback to "0".
        /// </summary>
        private SeverityType GetSeverity(string level)
        {
            if (string.IsNullOrEmpty(level))
            {
                return Torravan.Desktop.Infrastructure.Events.SeverityType.Error;
            }
            switch (level)
            {
                case "1":
                    return SeverityType.Warning;
                case "2":
                    return SeverityType.Information;
                case "3":
                    return SeverityType.Track;
                default:
                    return Torravan.Desktop.Infrastructure.Events.SeverityType.Error;
            }
        }

        /// <summary>
        /// Null, empty or "1" show the code. "0" and every other value hide it, so a value like
        /// "yes" hides it too.
        /// </summary>
        private bool IsDisplayedErrorCode(string displayErrorCode)
        {
            if (string.IsNullOrEmpty(displayErrorCode))
            {
                return true;
            }
            switch (displayErrorCode)
            {
                case "0":
                    return false;
                case "1":
                    return true;
                default:
                    return false;
            }
        }

        #endregion


    }
}

/*
 * An exception that carries a typed error code and the parameters used to build its message. Each
 * constructor computes the base message through GetMessage before it stores the code and
 * parameters. The analyzer keys its localized text on that code and parameters rather than on
 * Message. The class is marked Serializable.
 */
using System;
using System.Globalization;

namespace Torravan.Desktop.Modules.Core.IWException
{
    [Serializable]
    public class InteractionWorkspaceException : Exception
    {
        private InteractionWorkspaceExceptionErrorCode m_errorCode;
        /// <summary>
        /// This holds the caller's array reference, so later changes to that array show through
        /// Parameters.
        /// </summary>
        private object[] m_parameters;

        /// <summary>
        /// A call that passes only a code binds to the code-only overload, not this params form, so
        /// Parameters is null for such calls.
        /// </summary>
        public InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode errorCode, params object[] parameters)
            : base(GetMessage(errorCode, parameters))
        {
            this.m_errorCode = errorCode;
            this.m_parameters = parameters;
        }

        public InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode errorCode)
            : base(GetMessage(errorCode, null))
        {
            this.m_errorCode = errorCode;
            this.m_parameters = null;
        }

        public InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode errorCode, object[] parameters, Exception innerException)
            : base(GetMessage(errorCode, parameters), innerException)
        {
            this.m_errorCode = errorCode;
            this.m_parameters = parameters;
        }

        public InteractionWorkspaceExceptionErrorCode ErrorCode
        {
            get { return this.m_errorCode; }
        }

        public object[] Parameters
        {
            get { return this.m_parameters; }
        }

        /// <summary>
        /// Codes with a '{0}' template insert the first parameter using invariant culture, and
        /// extra parameters are ignored. Example: PlaceUnknown with {"P100"} gives "The place
        /// 'P100' has not been found in the configuration server". For these codes, a null array
        /// makes string.Format throw ArgumentNullException and an empty array makes it throw
        /// FormatException, so the exception cannot be constructed.
        /// </summary>
        protected static string GetMessage(InteractionWorkspaceExceptionErrorCode errorCode, object[] parameters)
        {
            switch (errorCode)
            {
                case InteractionWorkspaceExceptionErrorCode.Unknown:
                    return "Error Unknown";
                case InteractionWorkspaceExceptionErrorCode.ConfigAgentMustBeReloaded:
                    return "The Agent must be loaded";
                case InteractionWorkspaceExceptionErrorCode.ConfigServerNotConnected:
                    return "The ConfigurationService must be connected";
                case InteractionWorkspaceExceptionErrorCode.ApplicationUnknown:
                    return string.Format(CultureInfo.InvariantCulture, "The application '{0}' has not been found in the configuration server", parameters);
                case InteractionWorkspaceExceptionErrorCode.AgentUnknown:
                    return string.Format(CultureInfo.InvariantCulture, "The person '{0}' has not been found in the configuration server", parameters);
                case InteractionWorkspaceExceptionErrorCode.PlaceUnknown:
                    return string.Format(CultureInfo.InvariantCulture, "The place '{0}' has not been found in the configuration server", parameters);
                case InteractionWorkspaceExceptionErrorCode.DnNoRegistered:
                    return string.Format(CultureInfo.InvariantCulture, "Cannot Registered the DN '{0}'", parameters);
                case InteractionWorkspaceExceptionErrorCode.NoPermission:
                    return string.Format(CultureInfo.InvariantCulture, "The acces privileges of '{0}' are insufficient", parameters);
                case InteractionWorkspaceExceptionErrorCode.NotAgent:
                    return string.Format(CultureInfo.InvariantCulture, "The '{0}' is not defined as agent", parameters);
                case InteractionWorkspaceExceptionErrorCode.MissingConnectionInformation:
                    return string.Format(CultureInfo.InvariantCulture, "Not found connection information about application '{0}'", parameters);
                case InteractionWorkspaceExceptionErrorCode.MissingConfigurationInformation:
                    return string.Format(CultureInfo.InvariantCulture, "Not found configuration information about configuration '{0}'", parameters);
                // Codes without a case, including values outside the enum, give an empty message.
                default:
                    return "";
            }
        }
    }
}

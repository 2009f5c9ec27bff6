/*
 * Turns a signature option into signature parameters for a standard-response command. The
 * constructor resolves a named child logger and a standard-response handler from the Unity
 * container. The signature command's Execute reads "SignatureOptionValue" and requires the
 * "response:" prefix. It looks up the response by the path after that prefix, checks that it is
 * available to the agent, and writes either an "error" dictionary or the response's parameters
 * back under "SignatureParameters". Execute returns false on every path, so callers learn the
 * outcome only from the parameters dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Contact;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.StandardResponse
{
	#region IElementOfCommand

	
        
	/// <summary>
	/// Base for the standard-response commands; it holds the container, logger and handler that
	/// subclasses use in Execute.
	/// </summary>
	internal class StandardResponseCommand: IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
		protected IStandardResponseHandling standardResponseHandling;

		/// <summary>
		/// Both services are resolved once here, so the handler stays whatever the container gave
		/// at construction.
		/// </summary>
		public StandardResponseCommand(IUnityContainer container)
        {
            this.container = container;

			// initialize log
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("StandardResponseCommand");
		    standardResponseHandling = container.Resolve<IStandardResponseHandling>();
        }

        #region IElementOfCommand, implements IInitializableComponent

        public virtual string Name { get; set; }

		#endregion

		#region ICommand, | override

        /// <summary>
        /// The default does nothing and leaves the parameters untouched.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
	        return false;
        }

        #endregion
    }


	#endregion
	#region AddSignatureParametersStandardResponseCommand

	[ElementOfCommand(parameters = "SignatureOptionValue: System.string|\r\n                ESDKInboundEmail: Torravan.Enterprise.Model.Interaction")]
    internal class AddSignatureParametersStandardResponseCommand : StandardResponseCommand
    {
        public AddSignatureParametersStandardResponseCommand(IUnityContainer container) : base(container)
        {
        }

		#region IElementOfCommand, implements IInitializableComponent

		public override string Name
		{
            // The fixed name is returned whatever is assigned through the inherited setter.
            get { return "AddSignatureParametersStandardResponseCommand"; }
        }

		#endregion

		#region ICommand, implements IInitializableComponent

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
            log.Info("[.Email.Sign.] AddSignatureParametersStandardResponseCommand");
		    // With no handler, the caller's dictionary is left unchanged and no error is reported.
		    if (standardResponseHandling == null)
                return false;


            // A missing value or a value that is not a string becomes null, which the check below
            // treats like an empty option.
            string EmailSignatureOptionValue = parameters.TryGetValue("SignatureOptionValue") as string;
		    if (string.IsNullOrEmpty(EmailSignatureOptionValue))
		    {
		        log.Debug("[.Email.Sign.] AddSignatureParametersStandardResponseCommand : no SignatureOptionValue parameter");
                return false;
		    }
            log.Debug("[.Email.Sign.] AddSignatureParametersStandardResponseCommand... EmailSignatureOptionValue = " + EmailSignatureOptionValue);

            string toCheck = "response:";
            // The prefix test ignores case, but the path keeps its case: "Response:Sigs/Default"
            // gives "Sigs/Default" because Substring cuts the original string at the prefix length
            // of 9.
            if (!EmailSignatureOptionValue.ToLower().StartsWith(toCheck))
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersStandardResponseCommand: option doesn't starts with response:");
                return false;
            }
            IDictionary<string, object> paramList = new Dictionary<string, object>();

            string fullPathname = EmailSignatureOptionValue.Substring(toCheck.Length);
            if (string.IsNullOrEmpty(fullPathname))
            {
                log.Debug("[.Email.Sign.] GetSignatureParametersFromFile return NULL: option only contains response:");
                // The localized message takes the option name as its argument, and the English
                // text is used when the lookup yields null.
                paramList["error"] = LanguageDictionary.Current.TranslateFormat("StandardResponse.EmailResponseSignatureError.LocationMissing", "Text", new object[] { "email.signature" })
                    ?? "response location is missing in Option 'email.signature'";
                // The error dictionary replaces any earlier "SignatureParameters" entry, so a
                // caller can tell a failure by the "error" key.
                parameters["SignatureParameters"] = paramList;
                return false;
            }
            IStandardResponse standardResponse = standardResponseHandling.GetStandardResponseFromFullPathName(fullPathname);
            if (standardResponse == null)
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersStandardResponseCommand : standard response NOT FOUND!! ");
                paramList["error"] = LanguageDictionary.Current.TranslateFormat("StandardResponse.EmailResponseSignatureError.ResponseNotFound", "Text", new object[] { fullPathname, "email.signature" })
                    ?? "response '" + fullPathname + "' defined in option 'email.signature' not found in Standard Responses Library";
                parameters["SignatureParameters"] = paramList;
                return false;
            }

            string reason = "";
            // The reason filled in by the availability check is logged and passed on as the third
            // argument of the error message.
            if (!ResponsesViewModel.IsResponseAvailableForAgent(standardResponse, out reason))
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersStandardResponseCommand : standard response but... " + reason);
                paramList["error"] = LanguageDictionary.Current.TranslateFormat("StandardResponse.EmailResponseSignatureError.ResponseNotAvailableForAgent", "Text", new object[] { fullPathname, "email.signature", reason })
                    ?? "response '" + fullPathname + "' defined in option 'email.signature' not avaolable for Agent (" + reason + ")";
                parameters["SignatureParameters"] = paramList;
                return false;
            }

            var sirecipeValues = standardResponseHandling.GetStandardResponseParametersToInsert(standardResponse);
            // A null result leaves "SignatureParameters" unset, with no error entry, which callers
            // see the same as having no signature parameters.
            if (sirecipeValues != null)
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersStandardResponseCommand()... add EmailSignature parameters from response to the command parameters");
                parameters["SignatureParameters"] = sirecipeValues;
            }
            return false;
		}
	    #endregion
	}

    #endregion
	#region StandardResponseHandling

	/// <summary>
	/// Holds only a string constant, so it serves as a shared name and is never instantiated.
	/// </summary>
	public abstract class StandardResponseHandlingEvent

	{
		public const string StandardResponseHandling = "StandardResponseHandling";
	}

	#endregion StandardResponseHandling
	#region ActionUCS

	/// <summary>
	/// Like the class above, it exists only to hold a shared string constant.
	/// </summary>
	public abstract class ActionUCS

	{
		public const string UCSConnection = "UCSConnection";
	}

	#endregion
}

/*
 * Turns the EmailSignature option into a signature entry in the command parameters. If the option
 * is empty, nothing is added. A value starting with "file:" (any letter case) is read as a path,
 * and the signature parameters loaded from that file go under "SignatureParameters". Loading the
 * file needs an enterprise agent, taken first from the command parameter's agent after it is
 * refreshed from configuration, and otherwise from the container's host agent. Any other option
 * value is stored unchanged under "SignatureOptionValue". CreateNewOutboundEmailCommand reads
 * "SignatureParameters" with an `as Dictionary<string, object>` cast, so it only picks the value
 * up when the stored object has that concrete type.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    using Torravan.Enterprise.Model.Interaction;
    using Model;



    [ElementOfCommand(parameters =
        "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia"
    )]
    class AddSignatureParametersMediaEmailCommand : MediaEmailCommand
    {
		#region Constructor //////////////////////////////////////////

        public AddSignatureParametersMediaEmailCommand(IUnityContainer container)
            : base(container)
        {
        }
        #endregion

        #region Implementation of IElementOfCommand ///////////////////

        /// <summary>
        /// Executes the element.
        /// add one command parameter called "SignatureParameters".
        /// This parameter is a dictionary<string, object> built from
        ///   1/ the email signature file located by the path written in the option EmailSignature
        ///   2/ the formatted value of the option EmailSignature if this option is not a file
        ///                or
        ///   1+2/ no parameter if no option EmailSignature
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater">The progress updater.</param>
        /// <returns></returns>

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // Every path of this method returns false, including the one where nothing is added.
            log.Info("AddSignatureParametersMediaEmailCommand");

            string emailSignatureOptionValue = OpenMediaOptions.Default.EmailSignature;
            // Null and empty are treated the same: no signature key is written at all.
            if (string.IsNullOrEmpty(emailSignatureOptionValue))
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersMediaEmailCommand... no EmailSignature Option ");
                return false;
            }
            else
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersMediaEmailCommand... EmailSignatureOptionValue = " + emailSignatureOptionValue);
            }

            string emailSignatureFilePrefix = "file:";
            // Only the comparison is lowercased. For example, "File:C:\sig.html" matches, and the
            // path kept below is "C:\sig.html" with its original case.
            if (emailSignatureOptionValue.ToLower().StartsWith(emailSignatureFilePrefix))
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersMediaEmailCommand... EmailSignature Option Starts with file:... ");
                // CommandParameter is optional here. Without it, the agent comes only from the
                // fallback below.
                IMediaOpenMedia parameter = (parameters.TryGetValue("CommandParameter") as IMediaOpenMedia);
                Enterprise.Agent.IAgent entrepriseAgent = null;
                if (parameter != null) {
                    entrepriseAgent = parameter.EntrepriseAgent;

                    // workarround: set EmailSignature property to agent object (client) with the values retrieved from the entreprise agent configuration ...
                    IAgent hostAgent = container.Resolve<IAgent>();
                    if (hostAgent != null)
                    {
                        // The agent returned by the update replaces the one taken from the
                        // parameter, so the file lookup uses the configuration-refreshed agent.
                        entrepriseAgent = hostAgent.UpdateEnterpriseAgentWithConfig(entrepriseAgent);
                    }
                }

                // This fallback runs when there was no parameter, when the parameter had no
                // enterprise agent, or when the update returned null.
                if (entrepriseAgent == null) {
                    IAgent hostAgent = container.Resolve<IAgent>();
                    if (hostAgent != null)
                    {
                        entrepriseAgent = hostAgent.EnterpriseAgent;
                    }
                }

                // The prefix length is 5, so everything after "file:" is kept as the path, spaces
                // included.
                string emailSignatureFilePath = emailSignatureOptionValue.Substring(emailSignatureFilePrefix.Length);
                IDictionary<string, object> signatureParameters = 
                        EmailUtils.GetSignatureParametersFromFile(emailSignatureFilePath, null, entrepriseAgent, container, log);

                // A null or empty result leaves the parameters untouched, so later steps see no
                // "SignatureParameters" key at all.
                if (signatureParameters != null && signatureParameters.Count > 0)
                {
                    log.Debug("[.Email.Sign.] AddSignatureParametersMediaEmailCommand... "
                            + "add EmailSignature parameters from file to the command parameters");
                    parameters["SignatureParameters"] = signatureParameters;
                }
            }
            else
            {
                log.Debug("[.Email.Sign.] AddSignatureParametersMediaEmailCommand... "
                        + "EmailSignature Option not a file, add Option value to the command parameters");
                // The raw option value is stored as-is, with no prefix handling and no formatting.
                parameters["SignatureOptionValue"] = emailSignatureOptionValue;
            }

            return false;
        }
        #endregion
    }
}

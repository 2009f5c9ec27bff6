/*
 * Forwards a request to change the media state reason to the identity service, taking the agent,
 * device, reason and extensions from the command's parameter dictionary. The outcome goes back
 * through the same dictionary as the string "True" or "False" under "ReturnCommandValue", and
 * Execute itself returns false on every path.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Microsoft.Practices.Unity;
using IAgent = Torravan.Enterprise.Agent.IAgent;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{

    /// <summary>
    /// The attribute's pipe-separated list names the parameter keys and types this command
    /// declares, and Execute reads exactly these four keys.
    /// </summary>
    [ElementOfCommandAttribute(
        parameters = @"EnterpriseAgent: Torravan.Enterprise.Agent.IAgent|
                Device: Torravan.Enterprise.Model.Device.IDevice|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection"
    )]
    class ChangeStateReasonOpenMediaCommand : MediaOpenMediaCommand
    {
        /// <summary>
        /// The container is only handed to the base class, which is where the log and
        /// identityService members used by Execute come from.
        /// </summary>
        public ChangeStateReasonOpenMediaCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Reason changes are reported as successful unless ChangeMediaStateReason throws. Its
        /// result is not examined.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info(@"ChangeStateReasonOpenMediaCommand");

            try
            {
                // The value is the string form of the bool, "True", not a bool, so readers of this
                // key have to compare strings.
                parameters["ReturnCommandValue"] = true.ToString();
                // Missing parameters are passed as null, so any validation is left to the identity
                // service.
                identityService.ChangeMediaStateReason(
                    parameters.TryGetValue(@"EnterpriseAgent") as IAgent,
                    parameters.TryGetValue(@"Device") as IDevice,
                    parameters.TryGetValue(@"Reason") as KeyValueCollection,
                    parameters.TryGetValue(@"Extensions") as KeyValueCollection);
            }
            catch (Exception ex)
            {
                log.Error(@"ChangeStateReasonOpenMediaCommand, Exception", ex);
                parameters["ReturnCommandValue"] = false.ToString();
            }
            return false;
        }

    }
}

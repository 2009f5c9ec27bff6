/*
 * Sends a not-ready request for multimedia to the identity service, with the agent, device, reason
 * and extensions found in the parameter dictionary. "ReturnCommandValue" is set to "True" and
 * stays so unless the call throws. In that case the exception is logged and the value becomes
 * "False". Execute returns false either way.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Device;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Microsoft.Practices.Unity;
using IAgent = Torravan.Enterprise.Agent.IAgent;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{

    /// <summary>
    /// Execute takes Device, Reason and Extensions from this list. An entry whose value is not of
    /// the listed type reaches the service as null through the as casts.
    /// </summary>
    [ElementOfCommandAttribute(
        parameters = @"Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                DevicePlace:Torravan.Enterprise.Model.Device.IDevice|
                Device:Torravan.Enterprise.Model.Device.IDevice|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection { reasonName: System.String, reasonDescription: System.String, reasonCode: System.Int32 }|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection"
    )]
    class NotReadyOpenMediaCommand : MediaOpenMediaCommand
    {

        public NotReadyOpenMediaCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Outcome is "False" only if the service call throws. Whatever it returns is ignored.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info(@"NotReadyOpenMediaCommand");

            try
            {
                // Written before the call, so the catch below is the only place that can change it
                // to "False".
                parameters["ReturnCommandValue"] = true.ToString();
                // "EnterpriseAgent" is read here, although the attribute lists Channel and
                // DevicePlace instead.
                identityService.NotReadyMultimedia(
                    parameters.TryGetValue(@"EnterpriseAgent") as IAgent,
                    parameters.TryGetValue(@"Device") as IDevice,
                    parameters.TryGetValue(@"Reason") as KeyValueCollection,
                    parameters.TryGetValue(@"Extensions") as KeyValueCollection);
            }
            catch (Exception ex)
            {
                log.Error(@"NotReadyOpenMediaCommand, Exception", ex);
                parameters["ReturnCommandValue"] = false.ToString();
            }
            // The returned bool is false on both paths, so only the dictionary entry tells success
            // from failure.
            return false;
        }
    }
}

/*
 * Sends a ready request for an agent's multimedia device through the identity service. The device
 * is read and logged before the try block, then passed to the service together with the agent,
 * reason and extensions from the parameter dictionary. The response envelope only feeds a debug
 * log line. "ReturnCommandValue" is "True" unless an exception is caught, and Execute returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Device;
using System.Runtime.CompilerServices;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Envelope;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    [ElementOfCommandAttribute(parameters = @"Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                DevicePlace:Torravan.Enterprise.Model.Device.IDevice|
                Device:Torravan.Enterprise.Model.Device.IDevice|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection { reasonName: System.String, reasonDescription: System.String, reasonCode: System.Int32 }|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class ReadyOpenMediaCommand : MediaOpenMediaCommand
    {

        public ReadyOpenMediaCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// The outcome goes to "ReturnCommandValue" as "True" or "False", and the returned bool is
        /// false on every path.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // Read before the try block so the log line can name the device. A null device is
            // logged as "Device null".
            IDevice device = parameters.TryGetValue(@"Device") as IDevice;
            // This line is outside the try, so the catch below does not cover it.
            log.InfoFormat(@"ReadyOpenMediaCommand {0}", device != null ? device.Name : "Device null");

            try
            {
                // Set before the call. Only an exception changes it to "False", including one
                // raised while reading the response for the debug log.
                parameters[@"ReturnCommandValue"] = true.ToString();
                // Passes a fixed 10000 and a null final argument. "EnterpriseAgent" is read even
                // though the attribute does not list it.
                IEnvelope<IAgent> response = identityService.ReadyMultimedia(
                    parameters.TryGetValue(@"EnterpriseAgent") as IAgent,
                    device as IDevice,
                    parameters.TryGetValue(@"Reason") as KeyValueCollection,
                    parameters.TryGetValue(@"Extensions") as KeyValueCollection,
                    10000,
                    null);

                // The response is only used for logging. A null or empty response still leaves
                // "ReturnCommandValue" as "True".
                if ((response != null) && (response.Body != null) && (response.Header.CurrentContext != null))
                {
                    // Reads the "ReferenceId" entry of the context message by string key. The
                    // checks above do not cover msg itself, so a null msg throws here and the
                    // catch writes "False".
                    log.DebugFormat(@"Sending ReadyMultimedia Device:'{0}', ReferenceID:'{1}'", device != null ? device.Name : "Device null", response.Header.CurrentContext.msg[@"ReferenceId"]);
                }
            }
            catch (Exception ex)
            {
                log.Error(@"ReadyOpenMediaCommand, Exception", ex);
                // The exception is logged before the value is overwritten, so the cause is kept in
                // the log.
                parameters[@"ReturnCommandValue"] = false.ToString();
            }
            return false;
        }
    }
}

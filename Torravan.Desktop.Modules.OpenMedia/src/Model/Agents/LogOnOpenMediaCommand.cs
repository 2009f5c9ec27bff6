/*
 * Adds a multimedia device through the device service, with the channel, device and device place
 * from the parameter dictionary, a constant true flag, and the reason and extensions. Only an
 * exception turns "ReturnCommandValue" from "True" into "False", and Execute returns false
 * whatever happens.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{

    /// <summary>
    /// Execute reads every key declared here, and passes Channel, Device and DevicePlace in that
    /// order.
    /// </summary>
    [ElementOfCommandAttribute(
        parameters = @"Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                DevicePlace: Torravan.Enterprise.Model.Device.IDevice|
                Device: Torravan.Enterprise.Model.Device.IDevice|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection { reasonName: System.String, reasonDescription: System.String, reasonCode: System.Int32 }|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection"
    )]
    class LogOnOpenMediaCommand : MediaOpenMediaCommand
    {

        /// <summary>
        /// Only forwards the container to the base class, which supplies the log and deviceService
        /// used below.
        /// </summary>
        public LogOnOpenMediaCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Success only means AddDeviceMultimedia did not throw. Its result is not inspected.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info(@"LogOnOpenMediaCommand");

            try
            {
                // Stored as the string "True" rather than a bool, so readers of the key must
                // compare strings.
                parameters["ReturnCommandValue"] = true.ToString();
                // The fourth argument is passed as a constant true for every logon made through
                // this command.
                deviceService.AddDeviceMultimedia(
                    parameters.TryGetValue(@"Channel") as IClientChannel,
                    parameters.TryGetValue(@"Device") as IDevice,
                    parameters.TryGetValue(@"DevicePlace") as IDevice,
                    true,
                    parameters.TryGetValue(@"Reason") as KeyValueCollection,
                    parameters.TryGetValue(@"Extensions") as KeyValueCollection);
            }
            catch (Exception ex)
            {
                log.Error(@"LogOnOpenMediaCommand, Exception", ex);
                // The exception is logged first, so the failure detail is in the log while the
                // caller only sees "False".
                parameters["ReturnCommandValue"] = false.ToString();
            }
            return false;
        }
    }
}

/*
 * Removes a multimedia device through the device service, using the channel, device, device place,
 * reason and extensions taken from the parameter dictionary. An optional "Media" entry is read
 * only for logging. Failures go to the log and nowhere else: no result key is set, and Execute
 * returns false either way.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Envelope;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{

    /// <summary>
    /// Execute reads all six parameters declared here. "Media" is the only one that is not passed
    /// to the service.
    /// </summary>
    [ElementOfCommandAttribute(
        parameters = @"Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                DevicePlace: Torravan.Enterprise.Model.Device.IDevice|
                Device: Torravan.Enterprise.Model.Device.IDevice|
				Media:  Selrebex.Torravan.Desktop.Modules.Core.Model.Agents.IMedia|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection { reasonName: System.String, reasonDescription: System.String, reasonCode: System.Int32 }|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection"
    )]
    class LogOffOpenMediaCommand : MediaOpenMediaCommand
    {
        public LogOffOpenMediaCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Unlike the other commands, this one never writes "ReturnCommandValue", not even when it
        /// fails.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info(@"LogOffOpenMediaCommand");

            try
            {
                // The as cast gives null both when the value is absent and when it is not an
                // IMedia, and either case just skips the log line.
                IMedia media = parameters.TryGetValue(@"Media") as IMedia;
                // The media parameter is optional and is only used to log its LogSet.
                if (null != media)
                {
                    log.InfoFormat(@"LogOffOpenMediaCommand {0}", media.LogSet);
                }

                // The argument order is channel, then "Device", then "DevicePlace". Swapping the
                // two IDevice entries would still compile, since they share a type.
                deviceService.RemoveDeviceMultimedia(
                    parameters.TryGetValue(@"Channel") as IClientChannel,
                    parameters.TryGetValue(@"Device") as IDevice,
                    parameters.TryGetValue(@"DevicePlace") as IDevice,
                    parameters.TryGetValue(@"Reason") as KeyValueCollection,
                    parameters.TryGetValue(@"Extensions") as KeyValueCollection);
            }
            catch (Exception ex)
            {
                // The exception is logged only. The caller gets no failure signal.
                log.Error(@"LogOffOpenMediaCommand, Exception", ex);
            }

            // No result entry is written here, so a caller that reads "ReturnCommandValue" after
            // this command sees whatever was there before.
            return false;
        }
    }
}

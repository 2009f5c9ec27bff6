/*
 * Logs an agent out of a multimedia channel through the identity service, passing the agent,
 * channel, reason and extensions from the parameter dictionary. The outcome is reported only
 * through "ReturnCommandValue". It ends as "False" for a null envelope, for an "EventError" or
 * "ErrorEvent" message in the header context, or for any exception, and otherwise stays "True".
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
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Commons.Logging;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Microsoft.Practices.Unity;
using IAgent = Torravan.Enterprise.Agent.IAgent;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{

    /// <summary>
    /// The attribute lists Channel before EnterpriseAgent, but Execute passes the agent first to
    /// LogoutMultimedia. Entries are looked up by key, so the listed order does not affect lookup.
    /// </summary>
    [ElementOfCommandAttribute(
        parameters = @"Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                EnterpriseAgent: Torravan.Enterprise.Agent.IAgent|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection { reasonName: System.String, reasonDescription: System.String, reasonCode: System.Int32 }|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection"
    )]
    class LogOffPlaceOpenMediaCommand : MediaOpenMediaCommand
    {
        public LogOffPlaceOpenMediaCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Same result contract as the place logon: "ReturnCommandValue" carries the outcome, and
        /// Execute always returns false.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info(@"LogOffPlaceOpenMediaCommand");

            try
            {
                // Assume success. A null response, an error event or an exception turns this into
                // "False".
                parameters["ReturnCommandValue"] = true.ToString();
                // An entry of the wrong type reaches LogoutMultimedia as null because each lookup
                // goes through an as cast.
                var r = identityService.LogoutMultimedia(
                    parameters.TryGetValue(@"EnterpriseAgent") as IAgent,
                    parameters.TryGetValue(@"Channel") as IClientChannel,
                    parameters.TryGetValue(@"Reason") as KeyValueCollection,
                    parameters.TryGetValue(@"Extensions") as KeyValueCollection);

                // This branch and the next are independent ifs. The second one's r != null test
                // keeps a null envelope from being dereferenced.
                if (r == null)
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                // The header is only inspected when a response exists. An error-named event fails
                // the command, but unlike logon no root-cause code is recorded.
                if (r != null && r.Header.CurrentContext != null)
                {
                    // For example, a msg.Name of "ErrorEvent" fails the first comparison, matches
                    // the second and sets "False". Any other name matches neither, and the earlier
                    // "True" stays.
                    if (r.Header.CurrentContext.msg.Name.Equals("EventError", StringComparison.OrdinalIgnoreCase)
                        || r.Header.CurrentContext.msg.Name.Equals("ErrorEvent", StringComparison.OrdinalIgnoreCase))
                    {
                        parameters["ReturnCommandValue"] = false.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(@"LogOffPlaceOpenMediaCommand, Exception", ex);
                parameters["ReturnCommandValue"] = false.ToString();
            }

            return false;
        }
    }
}

/*
 * Turns do-not-disturb on for an agent on a multimedia channel through the identity service.
 * Execute takes four entries from the parameter dictionary, makes one service call and maps its
 * envelope to "True" or "False" under "ReturnCommandValue". A missing envelope, an error-named
 * event in the header context or a thrown exception each give "False". Callers read that entry,
 * because the bool returned is false in all cases.
 */
using System;
using System.Collections.Generic;
using System.Web;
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
using Torravan.Enterprise.Model.Envelope;
using IAgent = Torravan.Enterprise.Agent.IAgent;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    [ElementOfCommandAttribute(
        parameters = @"EnterpriseAgent: Torravan.Enterprise.Agent.IAgent|
                Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection { reasonName: System.String, reasonDescription: System.String, reasonCode: System.Int32 }|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection"
    )]
    class DNDOnOpenMediaCommand : MediaOpenMediaCommand
    {
        public DNDOnOpenMediaCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Result contract matches LogOffPlace: a null response, an "EventError"/"ErrorEvent"
        /// context or an exception sets "ReturnCommandValue" to "False".
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info(@"DNDOnOpenMediaCommand");
            try
            {
                // Written before the service call, so the entry exists even if SetDNDOnMultimedia
                // throws. The catch then replaces it.
                parameters["ReturnCommandValue"] = true.ToString();
                var r = identityService.SetDNDOnMultimedia(
                    parameters.TryGetValue(@"EnterpriseAgent") as IAgent,
                    parameters.TryGetValue(@"Channel") as IClientChannel,
                    parameters.TryGetValue(@"Reason") as KeyValueCollection,
                    parameters.TryGetValue(@"Extensions") as KeyValueCollection);

                // A null envelope is marked failed here, and the r != null guard on the next check
                // stops it from being dereferenced.
                if (r == null)
                {
                    parameters["ReturnCommandValue"] = false.ToString();
                }
                // A response whose context is null counts as success. Only a named error event
                // overrides it.
                if (r != null && r.Header.CurrentContext != null)
                {
                    // The two names are tested separately and matching ignores case, so
                    // "errorevent" fails the command too. If msg or its Name is null, this line
                    // throws and the catch reports "False".
                    if (r.Header.CurrentContext.msg.Name.Equals("EventError", StringComparison.OrdinalIgnoreCase)
                        || r.Header.CurrentContext.msg.Name.Equals("ErrorEvent", StringComparison.OrdinalIgnoreCase))
                    {
                        parameters["ReturnCommandValue"] = false.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(@"DNDOnOpenMediaCommand, Exception", ex);
                parameters["ReturnCommandValue"] = false.ToString();
            }
            // Returning false is the same on success and failure, so this value says nothing about
            // the outcome.
            return false;
        }

    }
}

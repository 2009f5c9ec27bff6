/*
 * Logs the agent into a multimedia channel through the identity service set up in
 * MediaOpenMediaCommand. It reports the outcome in the parameters dictionary, not in the return
 * value. The agent, channel, reason and extensions are read from parameters, together with an
 * optional DnDOn flag. "ReturnCommandValue" ends as the string "True" or "False", and an error
 * event also adds "RootCauseError".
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
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Services;
using IAgent = Torravan.Enterprise.Agent.IAgent;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{

    /// <summary>
    /// The parameters text lists the keys Execute reads, separated by '|'.
    /// </summary>
    [ElementOfCommandAttribute(
        parameters = @"EnterpriseAgent: Torravan.Enterprise.Agent.IAgent|
                Channel: Torravan.Enterprise.Model.Channel.IClientChanel|
                Reason: Torravan.Platform.Commons.Collections.KeyValueCollection { reasonName: System.String, reasonDescription: System.String, reasonCode: System.Int32 }|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection"
    )]
    class LogOnPlaceOpenMediaCommand : MediaOpenMediaCommand
    {
        public LogOnPlaceOpenMediaCommand(Microsoft.Practices.Unity.IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info(@"LogOnPlaceOpenMediaCommand");

            try
            {
                // Starts as "True"; each failure path below overwrites it with "False".
                parameters[@"ReturnCommandValue"] = true.ToString();
                // The "as" cast gives null when the entry is not an IAgentMultimedia, and later
                // steps check for that.
                IAgentMultimedia agentMultimedia = parameters.TryGetValue(@"AgentMultimedia") as IAgentMultimedia;

                bool dndOn = false;
                string correlatorData = string.Empty;

                if (parameters.ContainsKey(@"DnDOn"))
                {
                    try
                    {
                        // Unboxing a null or non-bool value throws, and the empty catch swallows
                        // it, leaving dndOn false and correlatorData empty.
                        dndOn = (bool)parameters[@"DnDOn"];
                        if (agentMultimedia != null)
                        {
                            // Produces "DnDOn" followed by a new GUID. It is made only when an
                            // agent object exists; otherwise the login is sent with an empty
                            // correlator.
                            correlatorData = string.Format(@"DnDOn{0}", Guid.NewGuid().ToString());
                            agentMultimedia.ResotreInteractionCorrelatorData = correlatorData;
                        }
                    }
                    catch
                    {
                    }
                }

                log.InfoFormat(@"LogOnPlaceOpenMediaCommand request DndOn:'{0}' [{1}]", dndOn, correlatorData);
                IEnvelope<IAgent> response = identityService.LoginMultimedia(
                    parameters.TryGetValue(@"EnterpriseAgent") as IAgent,
                    parameters.TryGetValue(@"Channel") as IClientChannel,
                    parameters.TryGetValue(@"Reason") as KeyValueCollection,
                    parameters.TryGetValue(@"Extensions") as KeyValueCollection,
                    dndOn,
                    correlatorData);

                // A null response marks failure, and the error check below is guarded against
                // null.
                if (response == null)
                {
                    parameters[@"ReturnCommandValue"] = false.ToString();
                }
                else if (response.Body != null && agentMultimedia != null)
                {
                    // Takes the initial media state from the response body for the agent's own
                    // channel.
                    agentMultimedia.InitMediaState = response.Body.State(agentMultimedia.Channel);
                }

                // This check runs even after a state was stored, so a response with a body can
                // still end as "False".
                if (response != null && response.Header.CurrentContext != null)
                {
                    // Either event name, in any letter case, counts as an error.
                    if (response.Header.CurrentContext.msg.Name.Equals("EventError", StringComparison.OrdinalIgnoreCase)
                        || response.Header.CurrentContext.msg.Name.Equals("ErrorEvent", StringComparison.OrdinalIgnoreCase))
                    {
                        parameters[@"ReturnCommandValue"] = false.ToString();

                        // Stays -1 unless the message is named "EventError" and really is an
                        // EventError instance.
                        parameters[@"RootCauseError"] = -1; //Impossible to determine a valid value
                        if (response.Header.CurrentContext.msg.Name.Equals("EventError", StringComparison.OrdinalIgnoreCase))
                        {
                            var eventError = response.Header.CurrentContext.msg as EventError;
                            if(null != eventError)
                            {
                                parameters[@"RootCauseError"] = eventError.ErrorCode;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into "False" rather than propagated.
                log.Error(@"LogOnPlaceOpenMediaCommand, Exception", ex);
                parameters[@"ReturnCommandValue"] = false.ToString();
            }

            // Always returns false, so callers must read "ReturnCommandValue" to learn the
            // outcome.
            return false;
        }
    }
}

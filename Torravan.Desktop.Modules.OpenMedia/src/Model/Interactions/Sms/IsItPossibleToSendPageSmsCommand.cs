/*
 * Checks, before a new outbound SMS, that an outbound queue is available. A queue already given in
 * the parameters is accepted without checks. Otherwise the sms.outbound-queue option is read. When
 * the configuration service is connected and the agent has a person record, the option's value is
 * looked up as a script object in the working tenant. A missing option or a missing object
 * publishes a warning alert, sets IsItPossibleToSendPageSms to false and returns true. Otherwise
 * the queue is written back to OutboundQueue for the next command and the method returns false.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Check if it is possible to launch a new outbound Sms
    /// </summary>
    [ElementOfCommand(parameters = "OutboundQueue: System.String")]
    internal class IsItPossibleToSendPageSmsCommand : MediaSmsCommand
    {
        public IsItPossibleToSendPageSmsCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Outbound queue exists on the configuration side
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("IsItPossibleToSendPageSmsCommand");

            String outboundQueue = parameters.TryGetValue("OutboundQueue") as string;
            // An explicit queue returns false at once, leaving IsItPossibleToSendPageSms and
            // OutboundQueue untouched.
            if (!String.IsNullOrEmpty(outboundQueue))
                return false;

            String eventId = null;
            object[] eventParameters = null;

            // When non-empty, AlertSection replaces the public section used for the alert below.
            string alertSection = parameters.TryGetValue("AlertSection") as String;

            outboundQueue = OpenMediaOptions.Default.SmsOutboundQueue;
            if (string.IsNullOrEmpty(outboundQueue))
            {
                log.ErrorFormat("IsItPossibleToSendPageSmsCommand : {0} IW option not defined to send sms page !", "sms.outbound-queue");
                eventId = "Warning.SmsActionAborted.OptionNotDefined";
                eventParameters = new object[] { "sms.outbound-queue" };
            }
            else
            {
                IConfigurationService configurationService = container.Resolve<IConfigurationService>();
                IAgent agent = container.Resolve<IAgent>();
                // All four conditions must hold for the lookup. If any fails, only a debug line is
                // logged, eventId stays null, and the option's value is accepted without
                // verification.
                if ((null != configurationService) && (configurationService.IsConnected) && (null != agent) && (null != agent.ConfPerson))
                {
                    CfgScriptQuery query = new CfgScriptQuery()
                    {
                        TenantDbid = configurationService.WorkingTenant,
                        Name = outboundQueue
                    };

                    // The query matches by name within the working tenant; a null result takes the
                    // not-found branch with the queue name and option name as alert parameters.
                    CfgScript cfgScript = configurationService.RetrieveObject<CfgScript>(query);
                    if (null == cfgScript)
                    {
                        log.ErrorFormat("IsItPossibleToSendPageSmsCommand : {0} IW option ( = {1})... queue not found on config side!", "sms.outbound-queue", outboundQueue);
                        eventId = "Warning.SmsActionAborted.ObjectNotFound";
                        eventParameters = new object[] { outboundQueue, "sms.outbound-queue" };
                    }
                }
                else
                {
                    if (log.IsDebugEnabled)
                        log.DebugFormat("IsItPossibleToSendPageSmsCommand : can't check  IW option {0}='{1}'on config side", "sms.outbound-queue", outboundQueue);
                }
            }

            // Only the two failure branches above set eventId, so a non-empty value means the
            // check failed.
            if (!String.IsNullOrEmpty(eventId))
            {
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                var alertSectionCustom = AlertSection.Public;
                if (!string.IsNullOrEmpty(alertSection))
                {
                    alertSectionCustom = alertSection;
                }
                var alert = new AlertWarning(alertSectionCustom)
                {
                    Id = eventId,
                    Target = "Text",
                    Parameters = eventParameters
                };
                eventAggregator.GetEvent<AlertEvent>().Publish(alert);

                parameters["IsItPossibleToSendPageSms"] = false;
                return true;
            }

            //for the next step
            parameters["OutboundQueue"] = outboundQueue;

            return false;
        }
    }
}

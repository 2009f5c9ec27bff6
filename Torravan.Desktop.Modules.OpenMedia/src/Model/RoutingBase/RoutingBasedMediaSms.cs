/*
 * Prepares a media-level SMS action that is not tied to an existing interaction; the only action
 * handled is creating a new outbound SMS in page mode. RequestToDo gathers the incoming entries
 * into a new forward dictionary and makes sure the user data carries case and bundle ids and the
 * agent's owner id. It then writes the chosen command chain and that dictionary back into the
 * caller's parameters without running the command. It implements
 * IRoutingBaseMediaOpenMediaExtension, the interface RoutingBaseMediaOpenMedia resolves by media
 * identity, and does not subscribe with the routing manager itself.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase
{
    class RoutingBasedMediaSms : IRoutingBasedMediaSms ,IRoutingBaseMediaOpenMediaExtension
    {
        private IChainOfCommand CreateNewOutboundEmailCommand { get; set; }

        /// <summary>
        /// Resolved from the container on first read, which happens when RequestToDo stamps the
        /// owner id, and cached afterwards.
        /// </summary>
        private IAgent Agent
        {
            get
            {
                if (agent == null)
                {
                    agent = container.Resolve<IAgent>();
                }
                return agent;
            }
        }
        private readonly ICommandManager commandManager;
        private ILogger log;
        private IAgent agent;

        private IUnityContainer container;
      
        /// <summary>
        /// Overwritten by every RequestToDo call with the target name and the OwnerId entry.
        /// </summary>
        protected string targetType;
        protected string employeeId;


        public RoutingBasedMediaSms(
      IUnityContainer container
            , IRoutingBasedManager routingBaseManager
            , IEventAggregator aggregator
            , IConfigurationService configurationService
            , ICommandManager commandManager
            , ILogger log)
        {

            this.container = container;
            this.commandManager = commandManager;
            this.log = log.CreateChildLogger("RoutingBasedMediaSms");
            if (log.IsDebugEnabled)
            {
                this.log.Debug("RoutingBasedMediaSms()");
            }
            CreateNewOutboundEmailCommand = null;

        }

        public string Name
        {
            get { return GetType().ToString(); }
        }

        /// <summary>
        /// Returns true only for CreateNewOutboundPageSms; the command and its arguments come back
        /// through parameters, not through the return value.
        /// </summary>
        public bool RequestToDo(string request, RoutingBasedTarget target, IDictionary<string, object> parameters)
        {

            log.InfoFormat("Request:'{0}' Target:{1}", request.ToString(), target.ToString());


            targetType = target.ToString();
            employeeId = parameters.TryGetValue("OwnerId") as string;

            IMediaOpenMedia medis = parameters.TryGetValue("CommandParameter") as IMediaOpenMedia;
            String destination = parameters.TryGetValue("Destination") as string;
            parameters.TryGetValue("AlertSection");
            String targetId = parameters.TryGetValue("TargetValue") as string;
            // A missing or non-string TargetValue is logged and replaced with an empty string.
            if (string.IsNullOrEmpty(targetId))
            {
                log.Warn("The targetId is null or not a string");
                targetId = "";
            }
            else
            {
                if (log.IsDebugEnabled)
                    log.DebugFormat("The targetId is '{0}'", targetId);
            }

            // Without media the call ends here, before parameters is changed.
            if (medis == null)
            {
                log.Error("No Media");
                return false;
            }

            IDictionary<String, Object> fwdParameter = new Dictionary<String, Object>();


            KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;

            // For a Contact target, a non-empty TargetId is stored in user data under the
            // interaction contact id key, creating the collection if none was passed.
            if (target.Equals(RoutingBasedTarget.Contact))
            {
                //Check for Contact submit
                String contactId = parameters.TryGetValue("TargetId") as string;
                if (!string.IsNullOrEmpty(contactId))
                {
                    if (userData == null) userData = new KeyValueCollection();
                    userData.Add(Torravan.Enterprise.Interaction.OpenMediaInteraction.INTERACTION_CONTACTID, contactId);
                }
            }

            if (userData != null)
            {
                // Existing IW_CaseUid and IW_BundleUid values are kept and only missing ones get a
                // fresh GUID; a missing collection gets both.
                if (!userData.ContainsKey("IW_CaseUid"))
                    userData.Add("IW_CaseUid", Guid.NewGuid().ToString());

                if (!userData.ContainsKey("IW_BundleUid"))
                    userData.Add("IW_BundleUid", Guid.NewGuid().ToString());
            }
            else
            {
                userData = new KeyValueCollection();
                userData.Add("IW_CaseUid", Guid.NewGuid().ToString());
                userData.Add("IW_BundleUid", Guid.NewGuid().ToString());
            }


            // The indexer sets the owner to the logged-in agent's DBID whatever the collection
            // held; the incoming OwnerId entry only goes to employeeId.
            userData["OwnerId"] = Agent.ConfPerson.DBID;
            fwdParameter.Add("CommandParameter", medis);
            // Entries are copied as read, without type checks; Destination is forwarded under
            // DestinationPhoneNumber and RecentMediaType is fixed to sms.
            fwdParameter.Add("Subtype", parameters.TryGetValue("Subtype"));

            fwdParameter.Add("DestinationPhoneNumber", destination);
            fwdParameter.Add("SourcePhoneNumber", parameters.TryGetValue("SourcePhoneNumber"));


            fwdParameter.Add("UserData", userData);
            fwdParameter.Add("Reason", parameters.TryGetValue("Reason"));
            fwdParameter.Add("Extensions", parameters.TryGetValue("Extensions"));
            fwdParameter.Add("RecentIndex", parameters.TryGetValue("RecentIndex"));
            fwdParameter.Add("RecentMediaStatus", parameters.TryGetValue("RecentMediaStatus"));
            fwdParameter.Add("RecentMediaType", "sms");

            fwdParameter.Add("CorrelatorData", parameters.TryGetValue("CorrelatorData"));
            fwdParameter.Add("ParentInteractionId", parameters.TryGetValue("ParentInteractionId"));

            fwdParameter.Add("AlertSection", parameters.TryGetValue("AlertSection"));

            fwdParameter.Add("DisplayObject", parameters.TryGetValue("DisplayObject"));
            fwdParameter.Add("AdditionalTargetInformation", parameters.TryGetValue("AdditionalTargetInformation"));


            // Written as the string False before the request is matched, so the caller's
            // dictionary carries it even when the request is unknown and false is returned.
            parameters["RoutingBaseStrategy"] = false.ToString();

            bool ok = false;
            IChainOfCommand command = null;

            switch (request)
            {

                case "CreateNewOutboundPageSms":
                    {
                        command = commandManager.GetChainOfCommandByName("MediaSmsCreateNewOutboundPageMode");
                        ok = true;
                        break;
                    }
            }
            if (ok)
            {
                
                // The two result entries are set only for a recognized request.
                parameters["RoutingBaseCommandParameters"] = fwdParameter;
                parameters["RoutingBaseCommand"] = command;
            }

            return ok;
        }

    }
}

/*
 * Turns a request to create an outbound email into a named chain of command plus the parameters it
 * needs, without running it. RequestToDo reads the caller's dictionary and builds UserData with
 * the recipient list, an optional contact id, and case and bundle ids. It also collects
 * pass-through values into a new dictionary. For "CreateNewOutboundEmail" only, it writes that
 * dictionary and the chain back into the caller's dictionary under "RoutingBaseCommandParameters"
 * and "RoutingBaseCommand" and returns true; every other request returns false. Unlike the
 * interaction classes, it implements its interface directly instead of deriving from
 * RoutingBasedOpenMedia.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Protocols;
using Torravan.Enterprise.Interaction;

namespace Torravan.Desktop.Modules.OpenMedia.Model.RoutingBase
{
    /// <summary>Addtional RoutingBase events for openmedia</summary>
    class RoutingBasedMediaEmail : IRoutingBasedMediaEmail
    {
        /// <summary>
        /// Source of the named chain returned for a supported request.
        /// </summary>
        private ICommandManager commandManager;
        private ILogger log;
        #region Elements of command

        /// <summary>
        /// Gets or sets the create new outbound email command.
        /// </summary>
        /// <value>The create new outbound email command.</value>
        private IChainOfCommand CreateNewOutboundEmailCommand { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutingBasedMediaEmail"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="routingBaseManager">The routing base manager.</param>
        /// <param name="aggregator">The aggregator.</param>
        /// <param name="configurationService">The configuration service.</param>
        public RoutingBasedMediaEmail(IUnityContainer container,
            IRoutingBasedManager routingBaseManager,
            IEventAggregator aggregator, 
            IConfigurationService configurationService,
            ICommandManager commandManager, 
            ILogger log)
        {
            
            this.commandManager = commandManager;
            this.log = log.CreateChildLogger("RoutingBasedMediaEmail");
            if (log.IsDebugEnabled) this.log.Debug("RoutingBasedMediaEmail()");

            CreateNewOutboundEmailCommand = null;
            
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            // Full type name of the runtime type, including its namespace.
            get { return this.GetType().ToString(); }
        }

        /// <summary>
        /// Both fields are overwritten on each RequestToDo call, so they hold the target and owner
        /// of the most recent request.
        /// </summary>
        protected string targetType;
        protected string employeeId;

        #region implementation of IRoutingBasedOpenMedia
        /// <summary>
        /// Reads the request and determines the type of request.
        /// Returns the chain of command to execute.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="target">The target.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public bool RequestToDo(string request, RoutingBasedTarget target, IDictionary<string, object> parameters)
        {
            // request must be non-null, since ToString is called on it before anything else.
            log.InfoFormat("Request:'{0}' Target:{1}", request.ToString(), target.ToString());

            targetType = target.ToString();
            // A missing or non-string "OwnerId" value leaves employeeId null.
            employeeId = parameters.TryGetValue("OwnerId") as string;
            
            IMediaOpenMedia commadParameter = parameters.TryGetValue("CommandParameter") as IMediaOpenMedia;
            string destination = parameters.TryGetValue("Destination") as string;
            string destmail = destination;
            string alertSection = parameters.TryGetValue("AlertSection") as string; 
            // targetId is used only in the log lines; a missing or empty value is logged as a
            // warning and replaced with "".
            string targetId = parameters.TryGetValue("TargetValue") as string;

            if (string.IsNullOrEmpty(targetId))
            {
                log.Warn("The targetId is null or not a string");
                targetId = "";
            }
            else
            {
                if (log.IsDebugEnabled) log.DebugFormat("The targetId is '{0}'", targetId);
            }


            // The "CommandParameter" entry must be an IMediaOpenMedia; without it the request
            // fails before anything is written back to the caller's dictionary.
            if (commadParameter == null)
            {
                log.Error("No Media");
                return false;
            }


            IDictionary<string, object> subCommandParameters = new Dictionary<string, object>();
            // UserData starts from the caller's "UserData" entry when that entry is a
            // KeyValueCollection; the entries below are added to that collection.
            var UserData = parameters.TryGetValue("UserData") as KeyValueCollection;
            string mailto = parameters.TryGetValue("Destination") as string;
            if (!string.IsNullOrEmpty(mailto))
            {
                if (UserData == null)
                {
                    UserData = new KeyValueCollection();
                }
                if (!string.IsNullOrEmpty(mailto) && mailto.Contains(';'))
                {
                    mailto = mailto.Replace(';', ',');
                }
                UserData.Add(EmailInteraction.MAIL_TO, mailto);
            }

            string contactId;

            // For a contact target the contact id comes from "TargetId", not "TargetValue", and is
            // stored under the interaction contact id key only when it is non-empty.
            if (target == RoutingBasedTarget.Contact)
            {
                contactId = parameters.TryGetValue("TargetId") as string;
                if (!string.IsNullOrEmpty(contactId))
                {
                    if (UserData == null)
                    {
                        UserData = new KeyValueCollection();
                    }
                    UserData.Add(Torravan.Enterprise.Interaction.OpenMediaInteraction.INTERACTION_CONTACTID, contactId);
                }
                log.Info("Request:'" + request.ToString() + "'' To:'" + mailto + "' ContactId:'" + contactId + "'  Target:'" + targetId + "' Target Type:'" + targetType + "'");
            }
            else
            {
                log.Info("Request:'" + request.ToString() + "'' To:'" + mailto + "'  Target:'" + targetId + "' Target Type:'" + targetType + "'");
            }


            // Case and bundle ids are generated as new GUID strings only when absent, so ids
            // supplied by the caller are kept; when there is no UserData at all, a fresh
            // collection gets both.
            if (UserData != null)
            {
                if (!UserData.ContainsKey("IW_CaseUid"))
                {
                    UserData.Add("IW_CaseUid", Guid.NewGuid().ToString());
                }
                if (!UserData.ContainsKey("IW_BundleUid"))
                {
                    UserData.Add("IW_BundleUid", Guid.NewGuid().ToString());
                }
                
            }
            else
            {
                UserData = new KeyValueCollection();
                UserData.Add("IW_CaseUid", Guid.NewGuid().ToString());
                UserData.Add("IW_BundleUid", Guid.NewGuid().ToString());
            }

            // handling command...
            subCommandParameters.Add("CommandParameter", commadParameter);
            // Optional entries absent from the caller's dictionary are passed on as null; the
            // recent-history media type is fixed to "email".
            subCommandParameters.Add("Destination", destmail);
            subCommandParameters.Add("UserData", UserData);
            subCommandParameters.Add("Reasons", parameters.TryGetValue("Reasons"));
            subCommandParameters.Add("Extensions", parameters.TryGetValue("Extensions"));
            subCommandParameters.Add("RecentIndex", parameters.TryGetValue("RecentIndex"));
            subCommandParameters.Add("RecentMediaStatus", parameters.TryGetValue("RecentMediaStatus"));
            subCommandParameters.Add("RecentMediaType", "email");
            subCommandParameters.Add("CorrelatorData", parameters.TryGetValue("CorrelatorData"));
            subCommandParameters.Add("ParentInteractionId", parameters.TryGetValue("ParentInteractionId"));
            subCommandParameters.Add("AdditionalTargetInformation", parameters.TryGetValue("AdditionalTargetInformation"));
            subCommandParameters.Add("DisplayObject", parameters.TryGetValue("DisplayObject"));
            // Written into the caller's dictionary for every request that reaches this point,
            // supported or not; bool.ToString gives "False".
            parameters["RoutingBaseStrategy"] = false.ToString();

            bool requested = false;
            IChainOfCommand newInteractionCommand = null;

            // "CreateNewOutboundEmail" is the only request this class handles.
            switch (request)
            {
                case "CreateNewOutboundEmail":
                    newInteractionCommand = commandManager.GetChainOfCommandByName("MediaEmailCreateNewOutboundEmail");
                    requested = true;
                    break;
            }
            
            // Only a supported request publishes the command and its parameters back to the
            // caller.
            if (requested)
            {
                parameters["RoutingBaseCommandParameters"] = subCommandParameters;
                parameters["RoutingBaseCommand"] = newInteractionCommand;
            }
            // return true if the request is supported

            return requested;
        }

        #endregion

    } // class
        

}

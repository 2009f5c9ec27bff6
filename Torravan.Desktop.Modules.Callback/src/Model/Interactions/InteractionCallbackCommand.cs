/*
 * Base class for the callback command elements. When constructed it resolves a logger and the
 * enterprise callback service from the container, and it offers helpers that derived commands
 * share. The default Execute does nothing and returns false, so derived commands override it. The
 * helpers publish warning alerts through the event aggregator and check that a queue option names
 * a configured script, raising an alert when it does not.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Core.Model;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Callback.Model.Interactions
{
    public class InteractionCallbackCommand : IElementOfCommand
    {
        protected const int timeout = 10000;

        /// <summary>
        /// Logger for this module.
        /// </summary>
        protected ILogger log;

        /// <summary>
        /// The container.
        /// </summary>
        protected readonly IUnityContainer container;

        protected Torravan.Enterprise.Services.ICallbackService callbackService;

        /// <summary>
        /// Static, so the agent resolved by the first instance that reads Agent is shared by every
        /// instance of every derived command.
        /// </summary>
        private static IAgent agent;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractionCallbackCommand"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public InteractionCallbackCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("InteractionCallbackCommand");

            // The provider is used without a null check, so callbackService is always taken from
            // it under the name callbackService.
            IEnterpriseServiceProvider services = container.Resolve<IEnterpriseServiceProvider>();
            callbackService = services.Resolve<ICallbackService>("callbackService");
        }

        protected IAgent Agent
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

        #region IElementOfCommand

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Executes the specified parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="progressUpdater">The progress updater.</param>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            return false;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Alerts go to the interaction's CaseId section, or to the public section when no
        /// interaction is given.
        /// </summary>
        public void SendAlertEvent(IInteraction interaction, string messageId, string messageTarget, object[] messageParameters)
        {
            IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
            string interactionId = Torravan.Desktop.Infrastructure.Events.AlertSection.Public;
            if (interaction != null)
            {
                interactionId = interaction.CaseId;
            }

            eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(interactionId) { Id = messageId, Target = messageTarget, Parameters = messageParameters });
        }

        /// <summary>
        /// Returns true when it raised a warning and false otherwise. Example: an empty optionValue
        /// raises OptionNotDefined with the option name and returns true. A value that names no
        /// script in the working tenant raises OptionScriptValueNotFound and returns true. A found
        /// script, or a configuration service that is absent or disconnected, returns false with no
        /// alert.
        /// </summary>
        public bool IsActionQueueOptionDefined(IInteraction interaction, string actionName, string optionName, string optionValue)
        {
            log.Debug("IsActionQueueOptionDefined : Action = " + actionName + ", OptionName = " + optionName + ", OptionValue = " + optionValue);

            string messageId = null;
            object[] messageParameters = null;

            if (string.IsNullOrEmpty(optionValue))
            {
                log.Error("IsActionQueueOptionDefined : " + optionName + " IW option not defined to " + actionName + " callback !");
                messageId = "Warning.EmailActionAborted.OptionNotDefined";
                messageParameters = new object[] { optionName };
            }
            else
            {
                IConfigurationService configurationService = container.Resolve<IConfigurationService>();

                if ((configurationService != null) && (configurationService.IsConnected))
                {
                    // The script is looked up by name within the working tenant only.
                    Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgScriptQuery q =
                        new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgScriptQuery()
                        {
                            TenantDbid = configurationService.WorkingTenant,
                            Name = optionValue
                        };

                    CfgScript script = configurationService.RetrieveObject<CfgScript>(q);
                    if (script == null)
                    {
                        log.Error("IsActionQueueOptionDefined : " + optionName + " IW option ( = " + optionValue + ")... queue not found on config side!");
                        messageId = "Warning.EmailActionAborted.OptionScriptValueNotFound";
                        messageParameters = new object[] { optionValue, optionName };
                    }
                }
                else
                {
                    log.Debug("IsActionQueueOptionDefined : can't check " + optionName + "  IW option value ( = " + optionValue + ") on config side");
                }
            }

            // Every warning is shown with target Text and the parameters chosen above.
            if (!string.IsNullOrEmpty(messageId))
            {
                SendAlertEvent(interaction, messageId, "Text", messageParameters);

                return true;
            }

            return false;
        }

        #endregion
    }
}

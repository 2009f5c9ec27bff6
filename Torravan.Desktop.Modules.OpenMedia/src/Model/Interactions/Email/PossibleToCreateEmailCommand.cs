/*
 * Gates the creation of a new e-mail on the default outbound queue option. It first requires an
 * open contact-server connection. It then reads email.default-queue and, when configuration is
 * connected, looks that name up as a script object in the working tenant. Either failure sets an
 * alert id and its format arguments. One shared block then turns them into a stored
 * multi-interaction failure or a published warning. A true result stops the chain, and false lets
 * creation go on.
 */
using System.Collections.Generic;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Infrastructure.Commands;

using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
    /// <summary>
    /// Checks that email.default-queue is set and exists in configuration before a new e-mail is
    /// created. It returns true to stop the chain and alerts the agent.
    /// </summary>
    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.IInteractionInboundEmail")]
    internal class PossibleToCreateEmailCommand : InteractionEmailCommand
    {
        public PossibleToCreateEmailCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PossibleToCreateEmailCommand");
            // Null when no inbound e-mail is passed, as for a brand-new message. It is used only
            // to choose where the alert is published.
            var interactionEmail = parameters.TryGetValue("CommandParameter") as IInteractionInboundEmail;

            // The whole parameters dictionary is passed here, not the e-mail, because
            // CommandParameter may be absent for a new e-mail.
            if (!this.IsUcsConnectionOpened("PossibleToCreateEmailCommand", parameters))
            {
                // Stops the chain before any option is read, and this method raises no alert of
                // its own for this case.
                return true;
            }

            string outboundQueue = OpenMediaOptions.Default.EmailDefaultQueue;

            // Stays null when every check passes. A non-null id is what makes the method return
            // true below, and alertParameters holds the values substituted into that alert's text.
            string alertId = null;

            object[] alertParameters = null;

            if (string.IsNullOrEmpty(outboundQueue))
            {
                log.Error("PossibleToCreateEmailCommand : email.default-queue IW option not defined to create a new email !"); 

                alertId = "Warning.EmailActionAborted.OptionNotDefined";
                // The only format argument is the option name, so the warning can say which option
                // is missing.
                alertParameters = new object[] { "email.default-queue" };
            }
            else
            {
                var configuration = container.Resolve<IConfigurationService>();
                // When configuration is disconnected, the queue cannot be verified and creation is
                // allowed.
                if (configuration != null && configuration.IsConnected)
                {
                    // The queue is looked up by name among the script objects of the working
                    // tenant. For example, email.default-queue = "Q1" queries the script named Q1.
                    var queueQuery = new CfgScriptQuery
                                         {
                                             TenantDbid = configuration.WorkingTenant,
                                             Name = outboundQueue
                                         };

                    var queueDbQueue = configuration.RetrieveObject<Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgScript>(queueQuery);
                    // A null result means no script with that name exists in the tenant, so the
                    // option points nowhere.
                    if (queueDbQueue == null)
                    {
                        log.Error("PossibleToCreateEmailCommand : email.default-queue IW option ( = " + outboundQueue + ")... queue not found on config side!");

                        alertId = "Warning.EmailActionAborted.OptionScriptValueNotFound";
                        // Arguments go in the order value, then option name, unlike the
                        // single-argument alert above.
                        alertParameters = new object[] { outboundQueue, "email.default-queue" };
                    }
                }
                else
                {
                    log.Debug("PossibleToCreateEmailCommand : can't check outbound-queue IW option value ( = " + outboundQueue + ") on config side");
                }

            }

            if (!string.IsNullOrEmpty(alertId))
            {
                // The text is translated here because the multi-interaction path stores a finished
                // message, while the alert below carries only the id and its parameters.
                string message = LanguageDictionary.Current.TranslateFormat(alertId, "Text", alertParameters);

                // In a multi-interaction context the failure message is stored instead, and no
                // alert is published.
                if (!MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, message))
                {
                    var eventAggregator = container.Resolve<IEventAggregator>();
                    // With no inbound e-mail there is no case, so the alert goes to the public
                    // section.
                    if (interactionEmail == null)
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public)
                                                                       {
                                                                           Id = alertId,
                                                                           Target = "Text",
                                                                           Parameters = alertParameters
                                                                       }
                        );
                    }
                    else
                    {
                        eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(interactionEmail.CaseId)
                                                                       {
                                                                           Id = alertId,
                                                                           Target = "Text",
                                                                           Parameters = alertParameters
                                                                       }
                        );
                    }

                }
                // Returns true whether the failure was stored or published, so creation never
                // proceeds once an alert id is set.
                return true;
            }

            // No alert id means the queue is set and either found or unverifiable, so the chain
            // continues and the e-mail is created.
            return false;
        }
    }
}

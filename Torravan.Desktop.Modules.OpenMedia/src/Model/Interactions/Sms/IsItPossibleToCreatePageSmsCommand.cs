/*
 * Checks whether a new SMS page can be created and, if not, raises a warning alert. Execute runs
 * two checks in order, and each records a localized message id and its format arguments on
 * failure. First, when no SourcePhoneNumber is given, it asks the from-number manager for sender
 * numbers and writes the first one back into the parameters. Second, if nothing failed yet, it
 * checks that the sms.default-queue option is set and, when configuration is reachable, that a
 * script object of that name exists in the working tenant. A recorded message is published as an
 * AlertWarning, IsItPossibleToSendPageSms is set to false and true is returned; otherwise false is
 * returned.
 */
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.FromNumber;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Command to determine business potential to create a sms page
    /// </summary>
    [ElementOfCommand(parameters = "SourcePhoneNumber: System.String")]
    internal class IsItPossibleToCreatePageSmsCommand : MediaSmsCommand
    {
        public IsItPossibleToCreatePageSmsCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("IsItPossibleToCreatePageSmsCommand");
            // messageTextId stays null while the checks pass; once it is set, it skips the later
            // check and triggers the alert.
            string messageTextId = null;
            object[] messageTextIdParams = null;

            // Optional alert section; when it is null or empty the alert goes to
            // AlertSection.Public.
            string alertSection = parameters.TryGetValue("AlertSection") as string;

            //1) source phone number empty -> analysis option from numbers
            string sourcePhoneNumber = parameters.TryGetValue("SourcePhoneNumber") as string;
            // A caller-supplied number skips the from-number lookup entirely.
            if (string.IsNullOrEmpty(sourcePhoneNumber))
            {   
                var iSmsFromNumberManager = container.Resolve<ISmsFromNumberManager>();
                ISmsFromNumberResponse sendersResponse = iSmsFromNumberManager.GetFromNumbers();
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("IsItPossibleToCreatePageSmsCommand response:{0}", sendersResponse.ToString());
                }

                // Each listed error code maps to its own warning id. A non-No code outside these
                // four cases records nothing, so the queue check still runs and the source number
                // stays empty.
                if (sendersResponse.ErrorCode != ISmsFromNumberResponseError.No)
                {
                    switch (sendersResponse.ErrorCode)
                    {
                        case ISmsFromNumberResponseError.OptionEmpty:
                            messageTextId = "Warning.SmsActionAborted.OptionNotDefined";
                            // The option name is the only argument of the OptionNotDefined text.
                            messageTextIdParams = new object[] { iSmsFromNumberManager.OptionName };
                            if (log.IsDebugEnabled)
                            {
                                log.ErrorFormat("IsItPossibleToCreatePageSmsCommand : {0} IW option not defined to create a new sms page !", iSmsFromNumberManager.OptionName);
                            }
                            break;

                        case ISmsFromNumberResponseError.BusinessAttributeNotFound:
                            messageTextId = "Warning.SmsActionAborted.ObjectNotFound";
                            // The business attribute name is passed first and the option name
                            // second; the two cases below use the same order.
                            messageTextIdParams = new object[] { iSmsFromNumberManager.BusinessAttribute, iSmsFromNumberManager.OptionName };

                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("IsItPossibleToCreatePageSmsCommand : can't check  IW option {0}='{1}'on config side",
                                                iSmsFromNumberManager.OptionName,
                                                iSmsFromNumberManager.BusinessAttribute);
                            }
                            break;

                        case ISmsFromNumberResponseError.BusinessAttributeIsEmpty:
                            messageTextId = "Warning.SmsActionAborted.ObjectIsEmpty";
                            messageTextIdParams = new object[] { iSmsFromNumberManager.BusinessAttribute, iSmsFromNumberManager.OptionName };

                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("IsItPossibleToCreatePageSmsCommand : the business attribute {1} defines in {0} is empty",
                                                iSmsFromNumberManager.OptionName,
                                                iSmsFromNumberManager.BusinessAttribute);
                            }
                            break;

                        case ISmsFromNumberResponseError.BusinessAttributeValuesAreDisables:
                            messageTextId = "Warning.SmsActionAborted.ObjectContainsNoValidValues";
                            messageTextIdParams = new object[] { iSmsFromNumberManager.BusinessAttribute, iSmsFromNumberManager.OptionName };

                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("IsItPossibleToCreatePageSmsCommand : the business attribute {1} defines in {0} contains no valid values",
                                                iSmsFromNumberManager.OptionName,
                                                iSmsFromNumberManager.BusinessAttribute);
                            }
                            break;
                    }
                }
                else
                {
                    // Takes the first sender in the list and stores it in the shared dictionary,
                    // so code that later reads these parameters gets a source number.
                    sourcePhoneNumber = sendersResponse.SmsFromNumbers.First().PhoneNumber;
                    parameters["SourcePhoneNumber"] = sourcePhoneNumber;
                }
            }

            //2) check if default sms queue (DN of type queue) exists => Uses to create sms interaction
            if (string.IsNullOrEmpty(messageTextId))
            {
                // The option value is used as the name of the configuration script looked up
                // below.
                string serviceNumber = OpenMediaOptions.Default.SmsDefaultQueue;
                if (string.IsNullOrEmpty(serviceNumber))
                {
                    log.ErrorFormat("IsItPossibleToCreatePageSmsCommand : {0} IW option not defined to create a new sms page !",
                    "sms.default-queue");
                    messageTextId = "Warning.SmsActionAborted.OptionNotDefined";
                    messageTextIdParams = new object[] { "sms.default-queue" };
                }
                else
                {
                    var iConfigurationService = container.Resolve<IConfigurationService>();
                    var iAgentCurrent = container.Resolve<IAgent>();

                    // The lookup runs only when the configuration service is connected and the
                    // current agent has a person record. Otherwise the option value is only logged
                    // at debug level and the check passes.
                    if ((iConfigurationService != null) && (iConfigurationService.IsConnected) && (iAgentCurrent != null) && (iAgentCurrent.ConfPerson != null))
                    {
                        // Queries by tenant and name; for example, an option value Q1 is looked up
                        // as the script named Q1 in the working tenant.
                        var query = new CfgScriptQuery {
                            TenantDbid = iConfigurationService.WorkingTenant,
                            Name = serviceNumber
                        };

                        CfgScript script = iConfigurationService.RetrieveObject<CfgScript>(query);
                        if (script == null)
                        {
                            log.ErrorFormat("IsItPossibleToCreatePageSmsCommand : {0} IW option ( = {1})... queue not found on config side!",
                           "sms.default-queue", serviceNumber);

                            // The arguments are the queue value, then the option name, the same
                            // order as in the from-number ObjectNotFound case.
                            messageTextId = "Warning.SmsActionAborted.ObjectNotFound";
                            messageTextIdParams = new object[] { serviceNumber, "sms.default-queue" };
                        }
                    }
                    else if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("IsItPossibleToCreatePageSmsCommand : can't check  IW option {0}='{1}'on config side",
                                        "sms.default-queue",
                                        serviceNumber);
                    }
                }
            }
            
            
            if (!string.IsNullOrEmpty(messageTextId))
            {
                // The event aggregator is resolved only when an alert has to be published.
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();

                string _AlertSection = AlertSection.Public;
                if (!string.IsNullOrEmpty(alertSection))
                {
                    _AlertSection = alertSection;
                }

                // The alert carries the message id and its arguments for localized display through
                // the Text target.
                eventAggregator.GetEvent<AlertEvent>()
                       .Publish(new AlertWarning(_AlertSection)
                       {
                           Id = messageTextId,
                           Target = "Text",
                           Parameters = messageTextIdParams
                       });

                // The flag is written only on failure; on success this command does not set the
                // key.
                parameters["IsItPossibleToSendPageSms"] = false;
                return true;
            }
            
            // The checks passed, possibly with the queue check skipped because configuration was
            // not reachable.
            return false;
        }

    }
}

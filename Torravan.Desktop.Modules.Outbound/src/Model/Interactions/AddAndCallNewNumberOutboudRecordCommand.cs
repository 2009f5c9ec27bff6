/*
 * Adds a phone number to the outbound chain shown in a preview interaction and dials it at once.
 * Execute first checks the preview, its chain record and the source record. It then has the
 * outbound service create a record from the chain, fills it from the source record and the entered
 * number, adds it to the chain, and re-reads the chain to find the stored copy by phone number.
 * The found record and the refreshed chain replace those on the preview, user data is merged, and
 * a MakeCall request goes through the routing manager. The command that the request returns is
 * run, and the dialog is asked to close. Service failures reach the user through
 * sendAlertEventToDisplay in the caller's alert section.
 */
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using System.Windows;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;

using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.RoutingBase;
using Torravan.Enterprise.Interaction;
using Microsoft.Practices.Composite.Events;
using System.Windows.Threading;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Envelope;
using System;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Windows.Event;

namespace Torravan.Desktop.Modules.Outbound.Model.Interactions
{
    /// <summary>
    /// Declares the expected CommandParameter type; Execute also reads OutboundRecord,
    /// NewPhoneNumber, PhoneNumberSelectedType and AlertSection from the same dictionary.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Outbound.Model.Interactions.IInteractionPreview")]
    class AddAndCallNewNumberOutboudRecordCommand : OutboundCommand, IElementOfCommand
    {
        public AddAndCallNewNumberOutboudRecordCommand(IUnityContainer container) 
            : base(container)
        {
        }

        /// <summary>
        /// Returns true on every early exit, whether or not an alert is shown, and returns false
        /// only after the make-call command has run and the close-dialog event has been published.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("AddAndCallNewNumberOutboudRecordCommand");

            // A value of the wrong type becomes null through the as-cast and is rejected the same
            // way as a missing one.
            IInteractionPreview previewInteraction = parameters.TryGetValue("CommandParameter") as IInteractionPreview;
            if (previewInteraction == null)
            {
                log.Error("AddAndCallNewNumberOutboudRecordCommand... IInteractionPreview not found in CommandParameter");
                return true;
            }

            if (previewInteraction.OutboundChainRecord == null)
            {
                log.Error("AddAndCallNewNumberOutboudRecordCommand... previewInteraction.OutboundChainRecord is null");
                return true;
            }

            // The source record supplies the media type, time zone, custom and system fields and
            // the daily window that the new record inherits.
            IRecord fromRecord = parameters.TryGetValue("OutboundRecord") as IRecord;
            if (fromRecord == null)
            {
                log.Error("AddAndCallNewNumberOutboudRecordCommand... OutboundRecord not found in parameters");
                return true;
            }

            // May be null; it is used both as the section for error alerts and as the target of
            // the final close-dialog event.
            string alertSection = parameters.TryGetValue("AlertSection") as string;
            //-------------------------------------------------------------------------------------------------------------------
            // First step is to create a new record with same properties than the current selected Outbound record in Preview
            log.Debug("AddAndCallNewNumberOutboudRecordCommand...  First step is to create a new record");
            // The outbound service builds the new record from the preview's chain record; a null
            // result ends the command with the CreateRecordFails alert and no detail text.
            IRecord newRecord = outboundService.CreateRecord(previewInteraction.OutboundChainRecord);
            if (newRecord == null)
            {
                log.Debug("AddAndCallNewNumberOutboudRecordCommand... outboundService.CreateRecord returns null");
                sendAlertEventToDisplay(alertSection, "Outbound.NewNumberDialog.Error.CreateRecordFails", null);
                return true;
            }

            log.Debug("AddAndCallNewNumberOutboudRecordCommand...  New record initialized with current selected record properties ");
            newRecord.ContactMediaType = fromRecord.ContactMediaType;         
            newRecord.TimeZone = fromRecord.TimeZone;
            newRecord.TimeZoneOffset = fromRecord.TimeZoneOffset;
            // Custom and system fields are overwritten only when the source has them, so a null on
            // the source keeps whatever CreateRecord put there.
            if (fromRecord.CustomFields != null)
            {
                newRecord.CustomFields = fromRecord.CustomFields;
            }
            if (fromRecord.SystemFields != null)
            {
                newRecord.SystemFields = fromRecord.SystemFields;
            }

            string newPhoneNumber = parameters.TryGetValue("NewPhoneNumber") as string;
            // A missing or empty number leaves the phone number that CreateRecord set, but the
            // chain search below still compares against this raw parameter value.
            if (!string.IsNullOrEmpty(newPhoneNumber))
            {
                newRecord.PhoneNumber = newPhoneNumber;
            }
            newRecord.PhoneNumberType = (Torravan.Enterprise.Services.PhoneType)parameters.TryGetValue("PhoneNumberSelectedType");
            TimeSpan fromTimeOfCurrentDate = new TimeSpan(0, 0, 0);
            TimeSpan tillTimeOfCurrentDate = new TimeSpan(23, 59, 59);

            // The window becomes 00:00:00 = 0 and 23:59:59 = 23*3600 + 59*60 + 59 = 86399 seconds,
            // which is a full day. The source record's own window is applied only after the record
            // has been found in the chain.
            newRecord.DailyFrom = (int)fromTimeOfCurrentDate.TotalSeconds;
            newRecord.DailyUntil = (int)tillTimeOfCurrentDate.TotalSeconds;
             
            log.Debug("AddAndCallNewNumberOutboudRecordCommand... NewRecord [" + newPhoneNumber + ", " + newRecord.PhoneNumberType + ", " + newRecord.DailyFrom + ", " + newRecord.DailyUntil + "]... DEFAULT From/Till to get new record when calling GetChainedRecords !!");
            //-------------------------------------------------------------------------------------------------------------------
            // Second step is to add the new created record to the interction Chain
            log.Debug("AddAndCallNewNumberOutboudRecordCommand...  Second step is to add the new created record to the interction Chain (outboundService.AddRecord... Synchron)");
            // The record is added on the device of the preview's chain record. A null envelope
            // does not count as a failure, and execution goes on to the chain lookup.
            IEnvelope<IChainRecord> addRecordResult = outboundService.AddRecord(previewInteraction.OutboundChainRecord.Device, newRecord, null, null, 30000);
            if (addRecordResult != null)
            {
                // Only Error counts as a failure. Any other context state continues.
                ContextStateType stateContext = addRecordResult.Header.CurrentContext.ContextState;
                if (stateContext == ContextStateType.Error)
                {
                    log.Debug("AddAndCallNewNumberOutboudRecordCommand... outboundService.AddRecord ERROR: " + addRecordResult.Header.Message);
                    sendAlertEventToDisplay(alertSection, "Outbound.NewNumberDialog.Error.AddRecordFails", addRecordResult.Header.Message);
                  
                    return true;
                }
            }
            
            //--------------------------------------------------------------------------------------------
            // Last step is to get Chained Records to search for the new record added
            log.Debug("AddAndCallNewNumberOutboudRecordCommand...  Last step is to get Chained Records to search for the new record added");
            // The chain is re-read for the source record, not for the new one, and the new record
            // is then picked out of it by phone number alone.
            IEnvelope<IChainRecord> getChainRecordResult = outboundService.GetChainedRecords(previewInteraction.OutboundChainRecord.Device, fromRecord, null, null, 30000);
            IRecord createdRecordAddedToChain = null;
            IChainRecord outboundChainUpdated = null;
            // A null envelope skips the search and leaves createdRecordAddedToChain null, which
            // ends in the NewRecordNotFoundInChain alert below.
            if (getChainRecordResult != null)
            {
                ContextStateType stateContext = getChainRecordResult.Header.CurrentContext.ContextState;
                if (stateContext == ContextStateType.Error)
                {
                    log.Debug("AddAndCallNewNumberOutboudRecordCommand... outboundService.GetChainedRecords ERROR: " + getChainRecordResult.Header.Message);
                    sendAlertEventToDisplay(alertSection, "Outbound.NewNumberDialog.Error.GetChainedRecordsFails", getChainRecordResult.Header.Message);
                     
                    return true;
                }
                
                // Body is read without a null check once the state is not Error.
                outboundChainUpdated = getChainRecordResult.Body;
                if (outboundChainUpdated.Records != null
                    && outboundChainUpdated.Records.Count > 0)
                {

                    // The first record whose PhoneNumber is ordinally equal to newPhoneNumber is
                    // taken. If an earlier record in the list already has that number, it is the
                    // one chosen.
                    foreach (IRecord r in outboundChainUpdated.Records)
                    {
                        if (r.PhoneNumber == newPhoneNumber)
                        {
                            log.Debug("AddAndCallNewNumberOutboudRecordCommand... new record added found in the updated chain ! ");

                            createdRecordAddedToChain = r;
                            break;
                        }
                        else
                        {
                            log.Debug("AddAndCallNewNumberOutboudRecordCommand... search for the new record added in the updated chain... rc# = " + r.PhoneNumber + " != " + newPhoneNumber);
                        }
                    }
                }
                else
                {
                    log.Debug("AddAndCallNewNumberOutboudRecordCommand... outboundChainUpdated.Records == null... or outboundChainUpdated.Records.Count = 0");
                }
            }

            // Reached for a null chain envelope, a null or empty record list, or a list with no
            // matching number.
            if (createdRecordAddedToChain == null)
            {
                log.Debug("AddAndCallNewNumberOutboudRecordCommand... new record added NOT found in the updated chain ! ");
                sendAlertEventToDisplay(alertSection, "Outbound.NewNumberDialog.Error.NewRecordNotFoundInChain", null);
                
                return true;
            }


            // Check if From/Till is up to date ...
            if (createdRecordAddedToChain.DailyFrom != fromRecord.DailyFrom)
            {
                // Example: with a source window of 28800 to 64800, the found record, which was
                // added with 0 to 86399, gets 28800 here and 64800 in the Until block below; equal
                // values are left as they are.
                createdRecordAddedToChain.DailyFrom = fromRecord.DailyFrom;
                log.Debug("AddAndCallNewNumberOutboudRecordCommand... record[" + createdRecordAddedToChain.PhoneNumber + ", From: " + createdRecordAddedToChain.DailyFrom + "... From UPDATED after call to GetChainedRecords before calling it");

            }
            else
            {
                log.Debug("AddAndCallNewNumberOutboudRecordCommand... createdRecordAddedToChain.DailyFrom == from ( = " + fromRecord.DailyFrom + "), no need to update the new record!");
            }

            if (createdRecordAddedToChain.DailyUntil != fromRecord.DailyUntil)
            {
                createdRecordAddedToChain.DailyUntil = fromRecord.DailyUntil;
                log.Debug("AddAndCallNewNumberOutboudRecordCommand... record[" + createdRecordAddedToChain.PhoneNumber + ", From: " + createdRecordAddedToChain.DailyUntil + "... Till UPDATED after call to GetChainedRecords before calling it");

            }
            else
            {
                log.Debug("AddAndCallNewNumberOutboudRecordCommand... createdRecordAddedToChain.DailyUntil == till ( = " + fromRecord.DailyUntil + "), no need to update the new record!");
            }


            //---------------------------------------------------------------------------------------------
            // Finalizing by changing record seleted in preview and calling it
            // Attach new IChainRecord and IRecord to previewInteraction (copy of OutboundRecord is used in OutboundContactInitPreviewCommand... to Log the call ...)...
            log.Debug("AddAndCallNewNumberOutboudRecordCommand...  update previewInteraction with chain updated and record added");
            // Both the selected record and the chain on the preview are replaced, so anything that
            // reads the preview afterwards sees the added record and the refreshed chain.
            previewInteraction.OutboundRecord = createdRecordAddedToChain;
            previewInteraction.OutboundChainRecord = outboundChainUpdated;
            

            log.Debug("AddAndCallNewNumberOutboudRecordCommand...  Very last step is to to call the new record added");
            
            IMediaVoice voiceMedia = null;
            // Takes the first media of the agent's place whose type is MediaVoice, which has voice
            // capacity, is in service and is logged on. A match that is not an IMediaVoice still
            // ends the loop and leaves voiceMedia null.
            foreach (IMedia media in container.Resolve<IAgent>().Place.ListOfMedia)
            {
                if ("MediaVoice" == media.Type && media.IsMediaCapacity("voice") && !media.IsOutOfService && !media.IsLogOff)
                {
                    voiceMedia = media as IMediaVoice;
                    break;
                }
            }

            // Unlike the service failures above, this exit shows no alert to the user, only an
            // error log.
            if (voiceMedia == null)
            {
                log.Error("AddAndCallNewNumberOutboudRecordCommand... no voice media found to call the new number");
                return true;
            }

            IRoutingBasedTargetObject voice = container.Resolve<IRoutingBasedTargetObject>();

            {

                // The new number is passed as the target id, destination and target value, and the
                // preview interaction is passed along under Interaction.
                Dictionary<string, object> cmdParameters = new Dictionary<string, object>();
                cmdParameters.Add("CommandParameter", voiceMedia);
                cmdParameters.Add("TargetId", newPhoneNumber);
                cmdParameters.Add("OwnerId", container.Resolve<IAgent>().ConfPerson.EmployeeID);                                      
                cmdParameters.Add("Destination", newPhoneNumber);  
                cmdParameters.Add("TargetValue", newPhoneNumber);                
                cmdParameters.Add("Interaction", previewInteraction);

                // UserData field contains extra data = Chain Data...
                KeyValueCollection chainUdata;
                if (createdRecordAddedToChain.UserData != null)
                {
                    // The record's existing user data forms the base collection. Keys from the
                    // preview's attached data are added only where they are missing, so chain
                    // values win on a clash.
                    chainUdata = (KeyValueCollection)createdRecordAddedToChain.UserData;
                }
                else
                {
                    chainUdata = new KeyValueCollection();
                }

                KeyValueCollection interactionUdata = previewInteraction.GetAllAttachedData();
                foreach (string key in interactionUdata.AllKeys)
                {
                    if (!chainUdata.ContainsKey(key))
                    {
                        chainUdata[key] = interactionUdata[key];
                    }
                }
                // These two keys are always set from the preview's case and bundle ids, whatever
                // the chain or interaction data held before.
                chainUdata["IW_CaseUid"] = previewInteraction.CaseId;
                chainUdata["IW_BundleUid"] = previewInteraction.BundleId;
              
                // Contact.Id is used only when it is a non-empty string; it then sets ContactId
                // and is also passed as RecentIndex.
                if (previewInteraction.UserData != null && previewInteraction.UserData.ContainsKey("Contact.Id"))
                {
                    string contactId = previewInteraction.UserData["Contact.Id"] as string;
                    if (!string.IsNullOrEmpty(contactId))
                    {
                        chainUdata["ContactId"] = previewInteraction.UserData["Contact.Id"];
                        cmdParameters.Add("RecentIndex", contactId);
                    }
                }

                // Add IW Service parent interactions... for CallView  attached data ...
                if (previewInteraction.EntrepriseInteractionCurrent != null)
                {
                    // Only the current enterprise interaction's id is stored, replacing any
                    // earlier value under this key.
                    chainUdata["IW_ParentInteractionsUCS"] = previewInteraction.EntrepriseInteractionCurrent.Id;
                }

                log.Debug("AddAndCallNewNumberOutboudRecordCommand : UserData used for Voice Make Call Command");
                foreach (string key in chainUdata.Keys)
                {
                    log.Debug("AddAndCallNewNumberOutboudRecordCommand : key = " + key + ", value = " + chainUdata[key]);
                }

                // From/Till mmust be up to date with data filled from NewNumberDialog dialog : GSW_FROM/GSW_UNTIL is in new created interaction chain...
                if (chainUdata.ContainsKey("GSW_FROM"))
                {
                    // GSW_FROM and GSW_UNTIL are corrected only when already present; absent keys
                    // are not added. The stored value is unboxed as int, so a stored 0 against a
                    // source DailyFrom of 28800 is replaced by 28800.
                    int currentFrom = (int)chainUdata["GSW_FROM"];
                    if (currentFrom != fromRecord.DailyFrom)
                    {
                        chainUdata["GSW_FROM"] = fromRecord.DailyFrom;
                        log.Debug("AddAndCallNewNumberOutboudRecordCommand : UserData contains key GSW_FROM... not same as value entered in New Number dialog... update it!");
                    }
                    else
                    {
                        log.Debug("AddAndCallNewNumberOutboudRecordCommand : UserData contains key GSW_FROM... same as value entered in New Number dialog... no need to update it!");

                    }
                }

                if (chainUdata.ContainsKey("GSW_UNTIL"))
                {
                    int currentTill = (int)chainUdata["GSW_UNTIL"];
                    if (currentTill != fromRecord.DailyUntil)
                    {
                        chainUdata["GSW_UNTIL"] = fromRecord.DailyUntil;
                        log.Debug("AddAndCallNewNumberOutboudRecordCommand : UserData contains key GSW_UNTIL... not same as value entered in New Number dialog... update it!");
                    }
                    else
                    {
                        log.Debug("AddAndCallNewNumberOutboudRecordCommand : UserData contains key GSW_UNTIL... same as value entered in New Number dialog... no need to update it!");

                    }
                }

                // Reasons and Extensions are passed as explicit null entries rather than being
                // left out.
                cmdParameters.Add("UserData", chainUdata);
                cmdParameters.Add("Reasons", null);
                cmdParameters.Add("Extensions", null);


                // RequestToDo receives the same dictionary, and for the checks below to pass it
                // must add RoutingBaseCommand as an IChainOfCommand. A false result ends the
                // command with only an error log and no user alert.
                bool possibleDoAction = container.Resolve<IRoutingBasedManager>().RequestToDo(
                    "MakeCall",
                    RoutingBasedTarget.Call,
                    cmdParameters);

                if (!possibleDoAction)
                {
                    log.Error("AddAndCallNewNumberOutboudRecordCommand... MakeCall is not available : possibleDoAction = false");
                    return true;
                }

                // Retrieve ICommand to run make call command... with Outbound Chained Record Data inside ...
                if (!cmdParameters.ContainsKey("RoutingBaseCommand"))
                {
                    log.Error("AddAndCallNewNumberOutboudRecordCommand... MakeCall is not available : cmdParameters doesn't key RoutingBaseCommand");
                    return true;
                }
                IChainOfCommand makeCallCommand = cmdParameters["RoutingBaseCommand"] as IChainOfCommand;
                if (makeCallCommand == null)
                {
                    log.Error("AddAndCallNewNumberOutboudRecordCommand... MakeCall is not available : RoutingBaseCommand is null ");
                    return true;
                }
                
                // RoutingBaseCommandParameters
                Dictionary<string, object> extraParameters = cmdParameters["RoutingBaseCommandParameters"] as Dictionary<string, object>;

                // The make-call command's own return value is not examined; the dialog is closed
                // and false is returned either way.
                makeCallCommand.Execute(extraParameters);
                
                // All ok !! close dialog  AddOutboundRecordNumberView !
                IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                // The caller's AlertSection serves as both source and target of the event, which
                // carries the single action CloseAddOutboundRecordNumberDialog with no parameters.
                eventAggregator.GetEvent<GenericViewEvent>().Publish(
                          new GenericEvent()
                          {
                              SourceId = alertSection,
                              Target = alertSection,
                              TargetId = null,
                              Action = new[]{new GenericAction()
                                {
                                    Action = "CloseAddOutboundRecordNumberDialog",
                                    Parameters = null
                                }
                                            
                           }
                      });
                return false;
            }
         }

        /// <summary>
        /// Publishes an AlertError to the given section, using the message key as its Id. A null or
        /// empty detail gives an empty parameter array; otherwise the detail, such as an envelope
        /// header message, is the only parameter.
        /// </summary>
        private void sendAlertEventToDisplay(string alertSection, string errorMsgDicoId, string errorDetail)
        {
            log.Debug("[.outbound.##.] sendAlertEventToDisplay... send event to display ERROR message in alertSection : " + alertSection);
            object[] parameters = null;
            if (string.IsNullOrEmpty(errorDetail))
            {
                parameters = new object[0];
            }
            else
            {
                parameters = new object[] { errorDetail };
            }
            IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
            eventAggregator.GetEvent<AlertEvent>().Publish(new AlertError(alertSection)
            {
                Id = errorMsgDicoId,
                Target = "Text",
                Parameters = parameters
            });
        }
    }
}

/*
 * Ends an open-media interaction's workflow from the desktop through three command classes. Each
 * class is a chain-of-command element whose Execute reads its inputs from a string-keyed parameter
 * dictionary, with the interaction under "CommandParameter". The two workflow commands look at the
 * first input queue of the enterprise interaction. When that queue list is missing or empty, or
 * its first entry is "__STOP__", they call openMediaService.StopProcessing; otherwise they call
 * PlaceInQueue to put the interaction back into that queue. Around either call they merge
 * disposition-code details into attached data and start a UCS stop or update chain. The first
 * works on the desktop IInteractionOpenMedia wrapper and registers a CloseInteraction context
 * under a correlator, while the second works on the enterprise interaction directly and reports
 * success or failure through MultipleInteractionsCommandContext; the close command asks
 * IInteractionManager to close an interaction by its id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Regions;
using Microsoft.Practices.Unity;

using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Enterprise.Services;
using System;
using Tomers.WPF.Localization;
using System.Windows.Documents;
namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Declares the inputs this command reads as a pipe-separated list of name: type pairs; Execute
    /// reads CommandParameter and Workflow, and also the keys Reason, Extensions and CorrelatorData
    /// from the same dictionary.
    /// </summary>
    [ElementOfCommand(
         parameters=@"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia|
                Workflow: System.String|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
   
     public class InteractionOpenMediaWorkflowCommand : InteractionOpenMediaCommand
    {
        #region InteractionOpenMediaWorkflowCommand
        /// <summary>
        /// The container is handed to the base command; Execute uses it on each call to resolve the
        /// command manager, context manager and event aggregator.
        /// </summary>
        public InteractionOpenMediaWorkflowCommand(IUnityContainer container)
            : base(container)
        {
        }

        private delegate void InteractionWorkflowDelegate( IDictionary<string, object>  parameters);
        private void InteractionWorkflow(IDictionary<string, object> parameters)
        {
            var button = parameters.TryGetValue("Button") as Button;
             ContextMenu menu = new ContextMenu();
             MenuItem item = new MenuItem();
            item.Header = "toto" ;
            menu.Items.Add(item);
            menu.PlacementTarget = button;
            menu.IsOpen = true;
            menu.StaysOpen = false;
        }

         /// <summary>
         /// Returns false on each normal path, including every early exit, and true only when
         /// something inside the try block throws. Both the wrapper and its
         /// EntrepriseOpenMediaInteractionCurrent must be non-null, or the command logs an error
         /// and stops.
         /// </summary>
         public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
          {

              log.Info("InteractionOpenMediaWorkflowCommand" );
              // Interaction to connect is defined by the parameters with the key "CommandParameter". 
              IInteractionOpenMedia iwOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;


              if (iwOpenMedia == null || iwOpenMedia.EntrepriseOpenMediaInteractionCurrent == null)
              {
                  log.Error("InteractionOpenMediaWorkflowCommand iwOpenMedia is null");
                  return false;
              }

              // if no workflow - return (for unit test)
              if (parameters.ContainsKey("Workflow") && parameters["Workflow"] as string == "No")
              {
                  // A Workflow value of exactly "No" skips all service calls; any other value, or
                  // no Workflow key, goes on. The == on strings is ordinal and case-sensitive, so
                  // "no" does not skip.
                  log.InfoFormat("InteractionOpenMediaWorkflowCommand,interaction {0} find no workflow", iwOpenMedia);
                  return false;
              }


              // interaction is the enterprise object behind the wrapper: its IsInWorkflow flag and
              // queues drive the rest, while the wrapper supplies user data, the disposition code
              // and the media type.
              IOpenMediaInteraction interaction = iwOpenMedia.EntrepriseOpenMediaInteractionCurrent;
              // The marker is written before the try block, so it stays on the wrapper even when
              // the interaction is already out of workflow or a later call throws.
              iwOpenMedia.UserData["InteractionOpenMediaWorkflowCommand"] = "StopWorkflow";

              try
              {
                  // An interaction that has already left the workflow is not stopped or requeued;
                  // the command hands over to the close chain and returns without calling the
                  // service.
                  if (!interaction.IsInWorkflow)
                  {
                      log.DebugFormat("InteractionOpenMediaWorkflowCommand, interaction {0} is already not in workflow anymore", iwOpenMedia);

                      // If the interaction is already not on the workflow, switch on close interaction command
                      IChainOfCommand closeCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaClose");
                      if (closeCommand != null)
                      {
                          log.DebugFormat("InteractionOpenMediaWorkflowCommand Launch OpenMediaInteractionCloseinteraction Command {0}", iwOpenMedia);
                          // The close chain runs asynchronously and Execute returns without
                          // waiting; the callback only calls EndExecute to complete the call. If
                          // no chain is registered under that name, nothing is closed here.
                          closeCommand.BeginExecute(new Dictionary<string, object> { { "CommandParameter", iwOpenMedia } }, ar =>
                          {
                              closeCommand.EndExecute(ar);
                          }, null);
                      }

                      return false;
                  }


                  string correlatorData = parameters.TryGetValue("CorrelatorData") as string;
                  // The context records that the interaction should end Completed with a
                  // CloseInteraction command. AddContext stores it under the incoming
                  // CorrelatorData, which may be null, and returns the correlator that is then
                  // passed to StopProcessing or PlaceInQueue, so the request carries this context.
                  InteractionOpenMedia.CommandInteractionOpenMediaContext context = new InteractionOpenMedia.CommandInteractionOpenMediaContext();
                  context.State = InteractionStateType.Completed;
                  context.Command = InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction;
                  correlatorData = container.Resolve<IContextManager>().AddContext(correlatorData, "CommandInteractionOpenMediaContext", context);

                  log.DebugFormat("Request CloseInteraction Command {0} , correlatorData:{1}", iwOpenMedia, correlatorData);

                  KeyValueCollection userData;

                  // Test Input==__STOP__ ?
                  bool isInputStop = true;
                  // isInputStop starts true and becomes false only when InputQueues is non-null
                  // and non-empty and its first entry is not "__STOP__". For example, null, [] or
                  // ["__STOP__", "q2"] lead to StopProcessing, while ["q1", "q2"] leads to
                  // PlaceInQueue into "q1". stopQueue keeps that first entry as the target queue.
                  string stopQueue = null;
                  ICollection<string> listQueueIn = interaction.InputQueues;
                   if (listQueueIn != null)
                  {
                      StringBuilder strbListQueue = new StringBuilder();
                      foreach (string str in listQueueIn)
                           strbListQueue.AppendLine("\tQueue:" + str);
                      // The input queue listing only goes to the log; the choice below depends on
                      // the first entry alone.
                      log.DebugFormat("List of Input Queue[s]:\n" + strbListQueue.ToString());

                      if (listQueueIn.Count > 0)
                      {
                          stopQueue = listQueueIn.First();
                          if (!"__STOP__".Equals(stopQueue))
                              isInputStop = false;
                      }
                  }
                  
                  // Output queues are read only when debug logging is on, and only for the log.
                  if (log.IsDebugEnabled)
                  {
                      // Log list output queue
                       ICollection<string> listQueueOut = interaction.OutputQueues;
                      if (listQueueOut!= null)
                      {
                          StringBuilder strbListQueue = new StringBuilder();
                          foreach (string str in listQueueOut)
                          strbListQueue.AppendLine("\tQueue:" + str);
                          log.DebugFormat("List of OutPut Queue[s]:\n" + strbListQueue.ToString());
                      }
                  }

                              


                  if (isInputStop)
                  {
                      IChainOfCommand stopProcessingUCSCommand = null;
                      IDictionary<string, object> ucsparameters = null;
                      //Update Attached data 
                      if (iwOpenMedia.UserData.ContainsKey("Contact.InteractionUCSId"))
                      {
                          // The UCS stop chain is looked up only when UserData holds a UCS
                          // interaction id. Without that key, stopProcessingUCSCommand stays null
                          // and only the service StopProcessing runs.
                          stopProcessingUCSCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaUCSStopProcessing");
                          ucsparameters = new Dictionary<string, object>();
                          // The UCS id is cast with as string, so a value of another type is
                          // passed on as null.
                          ucsparameters["CommandParameter"] = iwOpenMedia.UserData["Contact.InteractionUCSId"] as string;
                          ucsparameters["MediaType"] = iwOpenMedia.MediaType;
                          // Save  AttachedDataInformation
                          if (OpenMediaOptions.Default.InteractionAttachedDataInformationIsEnable(iwOpenMedia.MediaType))
                          {
                              // UserData is added to the UCS parameters only when the
                              // attached-data-information option is on for this media type. The
                              // current attached data is copied in, and an empty collection is
                              // used when none comes back.
                              userData = iwOpenMedia.GetAllAttachedData();
                              if (userData == null)
                                  userData = new KeyValueCollection();

                              KeyValueCollection attachedDataInformation = iwOpenMedia.AttachedDataInformation;

                             

                              // Save DC.
                              if (iwOpenMedia.DispositionCode != null)
                              {
                                  // The disposition key, its label and each named value are added
                                  // under DispositionCode.* and DispositionCodeValues.<name>,
                                  // skipping values whose Name is null or empty. For example, a
                                  // value named Reason with display name Billing becomes
                                  // DispositionCodeValues.Reason = Billing.
                                  attachedDataInformation.Add("DispositionCode.Key", iwOpenMedia.DispositionCode.CodeKeyName);
                                  attachedDataInformation.Add("DispositionCode.Label", iwOpenMedia.DispositionCode.Label);
                                  foreach (IDispositionCodeValue dcv in iwOpenMedia.DispositionCode.ListOfDispositionCodeValue)
                                  {
                                      if (!string.IsNullOrEmpty(dcv.Name))
                                          attachedDataInformation.Add("DispositionCodeValues." + dcv.Name, dcv.DisplayName);
                                  }
                              }

                              // The disposition details are nested under the single key
                              // IWAttachedDataInformation instead of being merged into the top
                              // level of userData.
                              userData["IWAttachedDataInformation"] = attachedDataInformation;
                              ucsparameters["UserData"] = userData;
                          }
                      }
                      log.DebugFormat("InteractionOpenMediaWorkflowCommand, openMediaService.StopProcessing {0}", interaction.Id);
                      // StopProcessing receives the Reason and Extensions collections, each null
                      // when absent or of another type, together with the base timeout and the
                      // correlator registered above.
                      openMediaService.StopProcessing(interaction,
                          parameters.TryGetValue("Reason") as KeyValueCollection,
                          parameters.TryGetValue("Extensions") as KeyValueCollection, timeout, correlatorData);

                      // After stop processing is requested, the interactions list view is told to
                      // update this interaction by id with a MarkDone historic message. In this
                      // command the update is published only on the stop branch, not after
                      // PlaceInQueue.
                      container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(new GenericEvent
                      {
                          SourceId = null,
                                                Target = "ContainerView",
                          TargetId = "InteractionsList",
                          Action =
                              new[]
                                                            {
                                                                new GenericAction()
                                                                    {
                                                                        Action = "InteractionUpdated",
                                                                        Parameters =
                                                                            new object[]
                                                                                {                                                                            


                                                                                    new Dictionary<string, object>
                                                                                        {
                                                                                            {
                                                                                                "InteractionIdToUpdate",
                                                                                                interaction.Id
                                                                                            },
                                                                                            {
                                                                                                "HistoricMessage",
                                                                                                new Dictionary<string, object>
                                                                                                    {
                                                                                                        {"HistoricMessage", "MarkDone"}
                                                                                                    }
                                                                                            }
                                                                                        }
                                                                            }
                                                                    }
                                                            }
                      });
                      // The notepad text is gathered after the service call and before the UCS
                      // stop chain starts, which receives it as NotePad.
                      string notePad = null;

                      // A push-preview interaction takes its notepad text from ViewData; any other
                      // interaction reads the INotepadViewModel kept in UserData.
                      if (iwOpenMedia.Type == "InteractionPushPreview"
                          && iwOpenMedia.ViewData.ContainsKey("NotepadView_Text"))
                      {
                          notePad = (iwOpenMedia.ViewData["NotepadView_Text"] as string);
                          log.Debug("InteractionOpenMediaWorkflowCommand, iwOpenMedia is InteractionPushPreview.. get notepad from INotepadViewModel, notePad = " + notePad);
                      }
                      else
                          if (Application.Current != null)
                              Application.Current.Dispatcher.Invoke(new Action(delegate ()
                              {
                                  // Dispatcher.Invoke runs this delegate on the UI thread and
                                  // blocks until it ends, so notePad is set before it is used
                                  // below. When Application.Current is null, notePad stays null.
                                  var notepadViewModel = iwOpenMedia.UserData.TryGetValue("NotepadViewModel") as INotepadViewModel;
                                  if (notepadViewModel != null)
                                  {
                                      notePad = notepadViewModel.Text;
                                      log.Debug("InteractionOpenMediaWorkflowCommand, notepadViewModel.Text = " + notePad);
                                  }
                                  else
                                      log.Debug("InteractionOpenMediaWorkflowCommand, no INotepadViewModel in iwOpenMedia.UserData ");
                              }));



                      // The UCS stop chain starts only when it was found above, and always after
                      // StopProcessing has been called.
                      if (stopProcessingUCSCommand != null)
                      {
                          ucsparameters["NotePad"] = notePad;
                          // Execute does not wait for the UCS chain; EndExecute in the callback
                          // only completes the asynchronous call.
                          stopProcessingUCSCommand.BeginExecute(ucsparameters, ar =>
                          {
                              stopProcessingUCSCommand.EndExecute(ar);
                          }, null);
                      }

                  }
                  else
                  {
                      // The first input queue is a real queue, so the interaction goes back into
                      // it. Unlike the stop branch, the UCS update chain is looked up whether or
                      // not a UCS id exists.
                      IChainOfCommand interactionOpenMediaUCSUpdateCommand = null;
                      IDictionary<string, object> ucsparameters = null;
                      //Update Attached data 
                      interactionOpenMediaUCSUpdateCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaUCSUpdate");
                      // Save  AttachedDataInformation
                      if (OpenMediaOptions.Default.InteractionAttachedDataInformationIsEnable(iwOpenMedia.MediaType))
                      {

                          // Here the disposition details are added directly into the wrapper's
                          // AttachedDataInformation collection. That collection is then stored on
                          // the interaction as attached data under IWAttachedDataInformation,
                          // instead of being handed to the UCS chain.
                          userData = iwOpenMedia.AttachedDataInformation;

                         

                          // Save DC.
                          if (iwOpenMedia.DispositionCode != null)
                          {
                              userData.Add("DispositionCode.Key", iwOpenMedia.DispositionCode.CodeKeyName);
                              userData.Add("DispositionCode.Label", iwOpenMedia.DispositionCode.Label);
                              foreach (IDispositionCodeValue dcv in iwOpenMedia.DispositionCode.ListOfDispositionCodeValue)
                              {
                                  if (!string.IsNullOrEmpty(dcv.Name))
                                      userData.Add("DispositionCodeValues." + dcv.Name, dcv.DisplayName);
                              }
                          }
                          iwOpenMedia.SetAttachedData("IWAttachedDataInformation", userData);
                      }
                      if (interactionOpenMediaUCSUpdateCommand != null)
                      {
                          ucsparameters = new Dictionary<string, object>();
                          ucsparameters["CommandParameter"] = iwOpenMedia;

                          // The UCS update runs synchronously and gets the whole wrapper, so it
                          // finishes before PlaceInQueue is called.
                          interactionOpenMediaUCSUpdateCommand.Execute(ucsparameters);
                      }
                      log.DebugFormat("InteractionOpenMediaWorkflowCommand, openMediaService.PlaceInQueue {0} {1}", stopQueue, interaction.Id);
                      // PlaceInQueue sends the interaction to stopQueue, the first input queue,
                      // with the same reason, extensions, timeout and correlator as the stop path.
                      openMediaService.PlaceInQueue(interaction, stopQueue,
                          parameters.TryGetValue("Reason") as KeyValueCollection,
                          parameters.TryGetValue("Extensions") as KeyValueCollection, timeout, correlatorData);
                  }
             
              }
              catch (Exception exception)
              {
                  // Any exception inside the try block, from a service call, the UCS update or the
                  // view-model read, is logged with the interaction and makes the result true.
                  log.Error("InteractionOpenMediaWorkflowCommand StopProcessing or PlaceInQueue , Exception " + interaction,
                            exception);
                  return true;
              }
              return false;
          }
         
        #endregion
    }
     /// <summary>
     /// Declares the inputs this command reads. Execute also reads Reason and Extensions, and it
     /// expects the enterprise interaction itself under CommandParameter, not the desktop wrapper.
     /// </summary>
     [ElementOfCommand(parameters= @"CommandParameter: Torravan.Enterprise.Model.Interaction.IIOpenMediaInteraction|
                Workflow: System.String|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection|
                AttachedDataInformation: Torravan.Desktop.Modules.Core.Model.Interactions.IDispositionCode|
                DispositionCode: Torravan.Platform.Commons.Collections.KeyValueCollection|
                DispositionCodeToSet: System.String")]
    internal class InteractionOpenMediaEskdWorkflowCommand : InteractionOpenMediaCommand
    {
        #region InteractionOpenMediaEskdWorkflowCommand
        public InteractionOpenMediaEskdWorkflowCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Records its outcome through MultipleInteractionsCommandContext: success when it skips or
        /// finishes, and failure with a localized message when an exception is caught. It returns
        /// true only for a missing interaction or a caught exception.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionOpenMediaEskdWorkflowCommand");
            // Interaction to connect is defined by the parameters with the key "CommandParameter". 
            IOpenMediaInteraction interaction = parameters.TryGetValue("CommandParameter") as IOpenMediaInteraction;

            if (interaction == null)
            {
                log.Error("InteractionOpenMediaEskdWorkflowCommand esdkOpenMedia is null");
                return true;
            }
            // if no workflow - return (for unit test)
            if (parameters.ContainsKey("Workflow") && parameters["Workflow"] as string == "No")
            {
                // A Workflow value of "No" still records success in the multiple-interactions
                // context, so the caller sees the interaction as handled.
                log.Info("InteractionOpenMediaEskdWorkflowCommand, find no workflow");
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
                return false;
            }

            try
            {
                // An interaction already out of workflow counts as success with no service call
                // and, unlike the wrapper-based command, no close chain is started.
                if (!interaction.IsInWorkflow)
                {
                    log.Debug("InteractionOpenMediaEskdWorkflowCommand, interaction is already not in workflow anymore");
                    MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
                    return false;
                }

                // Test Input==__STOP__ ?
                bool isInputStop = true;
                string stopQueue = null;
                ICollection<string> listQueueIn = interaction.InputQueues;
                // Same queue rule as the wrapper-based command: a null or empty InputQueues list,
                // or a first entry of __STOP__, means stop processing; otherwise the interaction
                // is put back into the first queue.
                if (listQueueIn != null && listQueueIn.Count > 0)
                {
                    stopQueue = listQueueIn.First();
                    if (!"__STOP__".Equals(stopQueue))
                        isInputStop = false;
                }
                if (isInputStop)
                {
                    IChainOfCommand stopProcessingUCSCommand = null;
                    IDictionary<string, object> ucsparameters = null;
                    //Update Attached data 
                    stopProcessingUCSCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaUCSStopProcessing");
                    // All attached-data work on the stop path happens only when the UCS stop chain
                    // exists, since its only consumer is that chain; StopProcessing itself is
                    // called either way.
                    if (stopProcessingUCSCommand != null)
                    {
                        ucsparameters = new Dictionary<string, object>();
                        // The UCS chain gets the interaction id and its sub-media type, not the
                        // interaction object.
                        ucsparameters["CommandParameter"] = interaction.Id;
                        ucsparameters["MediaType"] = interaction.IdType.SubMediaType;
                        // Save  AttachedDataInformation
                        KeyValueCollection userData = openMediaService.GetAttachedData(interaction);
                        // Attached-data information and the disposition code come from the
                        // caller's parameters. Either may be missing, and that is only logged.
                        KeyValueCollection attachedDataInformation = parameters.TryGetValue("AttachedDataInformation") as KeyValueCollection;
                        if (attachedDataInformation == null)
                        {
                            log.Debug("InteractionOpenMediaEskdWorkflowCommand attachedDataInformation is null");
                        }

                        IDispositionCode dispositionCode = parameters.TryGetValue("DispositionCode") as IDispositionCode;
                        if (dispositionCode == null)
                        {
                            log.Debug("InteractionOpenMediaEskdWorkflowCommand dispositionCode is null");
                        }
                        string dispositionCodeToSet = parameters.TryGetValue("DispositionCodeToSet") as string;

                        // Disposition details are set through the indexer under the same
                        // DispositionCode.* keys, and the information collection is created when
                        // the caller gave none but a disposition code exists. For example, with no
                        // AttachedDataInformation and a code keyed Status labelled Done, the new
                        // collection holds DispositionCode.Key = Status and DispositionCode.Label
                        // = Done.
                        if (OpenMediaOptions.Default.InteractionAttachedDataInformationIsEnable(interaction.IdType.SubMediaType))
                        {
                             // Save DC.
                            if (dispositionCode != null)
                            {

                                // Add entry dispositionCode
                                if (attachedDataInformation == null)
                                    attachedDataInformation = new KeyValueCollection();

                                attachedDataInformation["DispositionCode.Key"] = dispositionCode.CodeKeyName;
                                attachedDataInformation["DispositionCode.Label"] = dispositionCode.Label;
                                foreach (IDispositionCodeValue dcv in dispositionCode.ListOfDispositionCodeValue)
                                {
                                    if (!string.IsNullOrEmpty(dcv.Name))
                                        attachedDataInformation["DispositionCodeValues." + dcv.Name] = dcv.DisplayName;
                                }
                            }

                            
                            // A non-null information collection is nested under
                            // IWAttachedDataInformation, and userData is created if the service
                            // returned none.
                            if (attachedDataInformation != null)
                            {
                                if (userData == null)
                                    userData = new KeyValueCollection();

                                userData["IWAttachedDataInformation"] = attachedDataInformation;
                            }
                        }

                        // set DC
                        if (dispositionCode != null && dispositionCode.CodeKeyName != null )
                        {
                            // The disposition code's key is also written at the top level of
                            // userData: it is set to DispositionCodeToSet when one is given, for
                            // example Status = Resolved, and removed when DispositionCodeToSet is
                            // null. This step runs whether or not the attached-data-information
                            // option is on.
                            if (dispositionCodeToSet != null)
                            {
                                // Add entry dispositionCode.CodeKeyName = Status
                                if (userData == null)
                                    userData = new KeyValueCollection();

                                userData[dispositionCode.CodeKeyName] = dispositionCodeToSet;
                                log.Debug("InteractionOpenMediaEskdWorkflowCommand... set DC to set to UserData: " + dispositionCode.CodeKeyName + " = " + dispositionCodeToSet);
                            }
                            else
                            {
                                if (userData != null)
                                {
                                    // Remove entry dispositionCode.CodeKeyName
                                    userData.Remove(dispositionCode.CodeKeyName);
                                    log.Debug("InteractionOpenMediaEskdWorkflowCommand... remove DC (DC to set is null) from UserData(key = " + dispositionCode.CodeKeyName + ")");
                                }

                            }
                        }


                        // UserData is added to the UCS parameters only when some step produced it;
                        // otherwise the chain gets only the id and the media type.
                        if (userData != null)
                        {
                            ucsparameters["UserData"] = userData;
                        }
                    }

                    log.DebugFormat("InteractionOpenMediaEskdWorkflowCommand, openMediaService.StopProcessing {0}", interaction.Id);
                    // Unlike the wrapper-based command, no timeout or correlator is passed here
                    // and no context is registered first.
                    openMediaService.StopProcessing(interaction,
                        parameters.TryGetValue("Reason") as KeyValueCollection,
                        parameters.TryGetValue("Extensions") as KeyValueCollection);

                    // The UCS stop chain starts after StopProcessing, runs asynchronously and is
                    // not awaited.
                    if (stopProcessingUCSCommand != null)
                    {
                        stopProcessingUCSCommand.BeginExecute(ucsparameters, ar =>
                        {
                            stopProcessingUCSCommand.EndExecute(ar);
                        }, null);
                    }
                }
                else
                {
                    IChainOfCommand interactionOpenMediaEsdkUCSUpdateCommand = null;
                    IDictionary<string, object> ucsparameters = null;
                    //Update Attached data 
                    interactionOpenMediaEsdkUCSUpdateCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionOpenMediaEsdkUCSUpdate");
                    // The UCS update parameters, including all attached data from
                    // InteractionOpenMedia.GetAllAttachedData, are built before PlaceInQueue. The
                    // chain itself starts afterwards and asynchronously, whereas the wrapper-based
                    // command runs its update synchronously beforehand.
                    if (interactionOpenMediaEsdkUCSUpdateCommand != null)
                    {
                        // Save  AttachedDataInformation
                        KeyValueCollection userData = InteractionOpenMedia.GetAllAttachedData(container.Resolve<IObjectContainer>() , interaction);

                        ucsparameters = new Dictionary<string, object>();
                        ucsparameters["CommandParameter"] = interaction.Id;
                        ucsparameters["OpenMediaInteractionAttachedData"] = userData;
                    }
                    log.DebugFormat("InteractionOpenMediaEskdWorkflowCommand, openMediaService.PlaceInQueue {0} {1}", stopQueue, interaction.Id);
                    openMediaService.PlaceInQueue(interaction, stopQueue,
                        parameters.TryGetValue("Reason") as KeyValueCollection,
                        parameters.TryGetValue("Extensions") as KeyValueCollection);

                    if (interactionOpenMediaEsdkUCSUpdateCommand != null)
                    {
                        interactionOpenMediaEsdkUCSUpdateCommand.BeginExecute(ucsparameters, ar =>
                        {
                            interactionOpenMediaEsdkUCSUpdateCommand.EndExecute(ar);
                        }, null);
                    }
                }

                // In this command the InteractionUpdated event with MarkDone is published after
                // either branch, and success is recorded only after that.
                container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(new GenericEvent
                {
                    SourceId = null,
                    Target = "ContainerView",
                    TargetId = "InteractionsList",
                    Action =
                        new[]
                        {
                            new GenericAction()
                            {
                                Action = "InteractionUpdated",
                                Parameters =
                                    new object[]
                                                                {                                                                            


                                                                    new Dictionary<string, object>
                                                                        {
                                                                            {
                                                                                "InteractionIdToUpdate",
                                                                                interaction.Id
                                                                            },
                                                                            {
                                                                                "HistoricMessage",
                                                                                new Dictionary<string, object>
                                                                                    {
                                                                                        {"HistoricMessage", "MarkDone"}
                                                                                    }
                                                                            }
                                                                        }
                                                                }
                            }
                        }
                });

                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextSuccess(container, parameters);
                return false;
            }
            catch (Exception exception)
            {

                // The failure text is localized: a generic exception reason is formatted into the
                // ActionFailed message, and that message is stored as this interaction's failure
                // before the method returns true.
                string reason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text");
                string text = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", reason);
                log.Error("InteractionOpenMediaEskdWorkflowCommand StopProcessing or PlaceInQueue, Exception " + interaction,
                            exception);
                MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(container, parameters, text);
                return true;
            }
        }

        

        #endregion
    }


    /// <summary>
    /// Declares the single input: the desktop interaction wrapper under CommandParameter.
    /// </summary>
    [ElementOfCommand(
      parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia"
      )]

    public class InteractionOpenMediaCloseCommand : InteractionOpenMediaCommand
    {
        #region InteractionOpenMediaCloseCommand

        public InteractionOpenMediaCloseCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// When the AutoCloseInteraction key is present, whatever its value, the close is skipped;
        /// otherwise the interaction manager closes the interaction. Both paths return false.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionOpenMediaCloseCommand");

            // Interaction to close is defined by the parameters with the key "CommandParameter". 
            IInteractionOpenMedia iwOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia; 

            if (parameters.ContainsKey("AutoCloseInteraction"))
            {
                log.InfoFormat("Command Close is ignored Interaction:'{0}'", iwOpenMedia);
                return false;
            }

            log.InfoFormat("Close Interaction:'{0}'", iwOpenMedia);
            // Closing goes through IInteractionManager using only the wrapper's InteractionId, not
            // the wrapper object.
            container.Resolve<IInteractionManager>().CloseInteraction(iwOpenMedia.InteractionId);

            return false;
        }

        #endregion
    }

   }

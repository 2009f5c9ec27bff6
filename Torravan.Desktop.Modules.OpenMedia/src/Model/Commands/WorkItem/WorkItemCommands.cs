using System;
using System.Collections.Generic;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using IOpenMedia = Torravan.Platform.OpenMedia.Protocols;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.WorkItem;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.ServiceModel;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise;
using Torravan.Enterprise.Extensions;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using System.Linq;
using Torravan.Desktop.Modules.OpenMedia.Model;
using System.Windows.Threading;
using System.Windows;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Commands.WorkItem
{
	class WorkItemCommand : IElementOfCommand
	{
		protected readonly IUnityContainer container;
		protected ILogger log;
		protected IOpenMediaService openMediaService;
		protected IChannelService channelService;

		public WorkItemCommand(IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("WorkItemCommand");

			IEnterpriseServiceProvider entrepriseServiceProvider = container.Resolve<IEnterpriseServiceProvider>();
			channelService = entrepriseServiceProvider.Resolve<IChannelService>("channelService");
			openMediaService = entrepriseServiceProvider.Resolve<IOpenMediaService>("openmediaService");
		}

		public virtual string Name
		{
			get;
			set;
		}

		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			return false;
		}
	}

	/// <summary>
	/// This command checks the workitem IW workbin options.
	/// Expected input parameters (passed through the dictionary interface)
	///   {
	///		"WorkbinId", String,                                               not null
	///		"WorkbinOptionName", String,                                     not null
	///		"CommandParameter", Torravan.Desktop.Modules.OpenMedia.Model.Interaction.IInteractionOpenMedia
	///	}
	/// </summary>
	[ElementOfCommand(parameters = @"WorkbinId: System.String|
                WorkbinOptionName: System.String|
                CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interaction.IInteractionOpenMedia")]
	class IsWorkItemWorkbinDefinedCommand : WorkItemCommand
	{
		/// <summary>
		/// The Constructor
		/// </summary>
		/// <param name="container">The IUnityContainer to resolve type.</param>
		public IsWorkItemWorkbinDefinedCommand(IUnityContainer container) : base(container)
		{
		}

		public override string Name
		{
			get
			{
				return "IsWorkItemWorkbinDefined";
			}
		}

		/// <summary>
		/// Execution method.
		/// </summary>
		/// <param name="parameters">The dictionary with parameters that were defined in the command's configuration.</param>
		/// <param name="progressUpdater">The user interface to update the progress acknowledgement of this command.</param>
		/// <returns>Return 'true' if this command is asynchronous, else 'false' if it is synchronous.</returns>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("IsWorkItemWorkbinDefinedCommand");
			String WorkbinId = parameters.TryGetValue("WorkbinId") as String;
			String OptionName = parameters.TryGetValue("WorkbinOptionName") as String;
			IInteractionOpenMedia interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;
			String fbError = null;
			Object[] fbParameters = null;

			// A missing WorkbinId means the option is not configured; the alert carries the option
			// name only.
			if (String.IsNullOrEmpty(WorkbinId))
			{
				log.Error("IsWorkItemWorkbinDefinedCommand : " + OptionName + " IW option not defined to apply workitem to workbin!");
				fbError = "Warning.EmailActionAborted.OptionNotDefined";
				fbParameters = new Object[] { OptionName };
			}
			else
			{
				IWorkbinsCollection workbinsCollection = container.Resolve<IWorkbinsCollection>("WorkbinsCollection");

				// Without a workbins collection the id cannot be verified and the check passes.
				if (workbinsCollection != null)
				{
					IWorkbinObject workbin = workbinsCollection.GetIWWorkbinByScriptName(WorkbinId);
					if (workbin == null)
					{
						log.Error("IsWorkItemWorkbinDefinedCommand : " + OptionName + " IW option ( = " + WorkbinId + ")... workbin not found on config side!");
						fbError = "Warning.EmailActionAborted.OptionScriptValueNotFound";
						fbParameters = new Object[] { WorkbinId, OptionName };
					}
				}
				else
				{
					log.Debug("IsWorkItemWorkbinDefinedCommand : can't check " + OptionName + " IW option value ( = " + WorkbinId + ") on config side");
				}
			}

			if (!String.IsNullOrEmpty(fbError))
			{
				IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
				if (interaction == null)
					eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public) { Id = fbError, Target = "Text", Parameters = fbParameters });
				else
					eventAggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(interaction.CaseId) { Id = fbError, Target = "Text", Parameters = fbParameters });

				// Result false with a true return stops the chain and reports the failure to the
				// caller.
				parameters["Result"] = false;

				return true;
			}

			return false;
		}
	}


	/// <summary>
	/// This command sets the  WorkbinId and WorkbinOptionName parameters for the workitem in progress workbin declared on the corresponding Media Type group on the IW plugin.
	/// Expected input parameters (passed through the dictionary interface)
	///   {
	///		"WorkbinId", process output String “variable”,                                               not null
	///		"WorkbinOptionName", process output String  “variable”,                                     not null
	///		"CommandParameter", Torravan.Desktop.Modules.OpenMedia.Model.Interaction.IInteractionOpenMedia
	///	}
	/// </summary>
	[ElementOfCommand(parameters = @"WorkbinId: System.String  output parameter|
                WorkbinOptionName: System.String,  output parameter|
                CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interaction.IInteractionOpenMedia")]
	class SetWorkItemWorkbinDefinitionCommand : WorkItemCommand
	{
		/// <summary>
		/// The Constructor
		/// </summary>
		/// <param name="container">The IUnityContainer to resolve type.</param>
		public SetWorkItemWorkbinDefinitionCommand(IUnityContainer container) : base(container)
		{
		}

		/// <summary>
		/// Execution method.
		/// </summary>
		/// <param name="parameters">The dictionary with parameters that were defined in the command's configuration.</param>
		/// <param name="progressUpdater">The user interface to update the progress acknowledgement of this command.</param>
		/// <returns>Return 'true' if this command is asynchronous, else 'false' if it is synchronous.</returns>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("SetWorkItemWorkbinDefinitionCommand");

			IInteractionOpenMedia interaction = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;

			try
			{
				if (interaction != null)
				{
					// Values already supplied by the caller are kept; only missing ones are filled
					// from the media type's in-progress workbin options.
					if (!parameters.ContainsKey("WorkbinId"))
					{
						// Add WorkbinId parameter depends of MediaType.
						String workbinId = WorkbinsOptions.Default.GetInProgressWorkbinId(interaction.MediaType);
						parameters["WorkbinId"] = workbinId;

						if (log.IsDebugEnabled)
							log.DebugFormat("Add WorkbinId {0} for MediaType:{1}", workbinId, interaction.MediaType);
					}

					if (!parameters.ContainsKey("WorkbinOptionName"))
					{
						// Add WorkbinOptionName parameter depends of MediaType.
						String workbinOptionName = WorkbinsOptions.Default.GetInProgressWorkbinOptionName(interaction.MediaType);
						parameters["WorkbinOptionName"] = workbinOptionName;

						if (log.IsDebugEnabled)
							log.DebugFormat("Add WorkbinOptionName {0} for MediaType:{1}", workbinOptionName, interaction.MediaType);
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are only logged and the chain continues, so a later step may see no
				// WorkbinId.
				log.Error("SetWorkItemWorkbinDefinitionCommand , Exception", ex);
			}

			// Asynchronous execution (False: exit the command, True: continue command execution)
			return false;
		}
	}

	/// <summary>
	/// InteractionWorkItemSearchAndMoveToWorkbinCommand
	/// The command will search the MediaTypeInProgressWorkbinId (from IW the option InProgressIWWorkbin)
	/// and then launch the InteractionWorkItemMoveToWorkbin command
	/// </summary>
	class InteractionWorkItemSearchAndMoveToWorkbinCommand : WorkItemCommand
	{
		/// <summary>
		/// The Constructor
		/// </summary>
		/// <param name="container">The IUnityContainer to resolve type.</param>
		public InteractionWorkItemSearchAndMoveToWorkbinCommand(IUnityContainer container) : base(container)
		{
		}
		public override string Name
		{
			get
			{
				return "InteractionWorkItemSearchAndMoveToWorkbinCommand";
			}
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			try
			{
				ICommandManager commandManager = container.Resolve<ICommandManager>();
				IChainOfCommand command = commandManager.GetChainOfCommandByName("InteractionWorkItemMoveToWorkbin");
				if (command != null)
				{
					IInteractionOpenMedia workItem = parameters["CommandParameter"] as IInteractionOpenMedia;
					if (workItem != null)
					{
						// The caller's parameters are copied so that the in-progress workbin
						// values do not overwrite the caller's own WorkbinId and
						// WorkbinOptionName.
						Dictionary<string, object> moveParameters = new Dictionary<string, object>(parameters);
						moveParameters["WorkbinId"] = WorkbinsOptions.Default.GetInProgressWorkbinId(workItem.MediaType);
						moveParameters["WorkbinOptionName"] = WorkbinsOptions.Default.GetInProgressWorkbinOptionName(workItem.MediaType);
						// The move chain runs with the copy, so its Result is not written back to
						// the caller's dictionary.
						command.Execute(moveParameters);
					}
				}
			}
			catch (Exception ex)
			{
				parameters["Result"] = false;
				log.ErrorFormat("InteractionWorkItemSearchAndMoveToWorkbinCommand for Workitem exception : {0}", ex.ToString());

				return true;
			}

			// Result is true even when no move chain or workitem was found; only an exception
			// yields false.
			parameters["Result"] = true;

			return false;
		}
	}

	/// <summary>
	/// This command offer a confirmation message box in case you are marking Done a WorkItem.
	/// Expected input parameters (passed through the dictionary interface)
	///   {
    ///       "ActionToConfirm", String,  //WorkitemAction
    ///       "ConfirmParentWindow", System.Window.Window
	///	  }
	/// </summary>
	[ElementOfCommand(parameters = @"ActionToConfirm: System.String|
                                    ConfirmParentWindow: System.Window.Window")]

    class ConfirmWorkitemCommand : WorkItemCommand
	{
		/// <summary>
		/// The Constructor
		/// </summary>
		/// <param name="container">The IUnityContainer to resolve type.</param>
		public ConfirmWorkitemCommand(IUnityContainer container) : base(container)
		{
		}

        public override string Name
        {
            get
            {
                return "ConfirmWorkitemCommand";
            }
        }

        private delegate Window GetConfirmParentWindowDelagate(IDictionary<string, object> parameters);

        private Window GetConfirmParentWindow(IDictionary<string, object> parameters)
        {
            if (Application.Current == null)
                return null;
            // Reading MainWindow must happen on the UI thread, so a call from another thread is
            // re-run there synchronously.
            if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
                return Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new GetConfirmParentWindowDelagate(GetConfirmParentWindow), parameters) as Window;
            Window win = parameters.TryGetValue("ConfirmParentWindow") as Window;
            if (win == null)
            {
                win = System.Windows.Application.Current.MainWindow;
            }
            return win;
        }

        /// <summary>
        /// Execution method.
        /// </summary>
        /// <param name="parameters">The dictionary with parameters that were defined in the command's configuration.</param>
        /// <param name="progressUpdater">The user interface to update the progress acknowledgement of this command.</param>
        /// <returns>Return 'true' if this command is asynchronous, else 'false' if it is synchronous.</returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("ConfirmWorkitemCommand");

            String actionToConfirm = parameters.TryGetValue("ActionToConfirm") as String;
			// An empty ActionToConfirm means no confirmation is needed, so the chain continues.
			if (String.IsNullOrEmpty(actionToConfirm))
			{
                log.Debug("ConfirmWorkitemCommand: no ActionToConfirm parameter (confirmation not needed, already done)");
                return false;
			}

            Window confirmParentWindow = GetConfirmParentWindow(parameters);
            bool confirmed = true;
            if (confirmParentWindow != null)
            {
                // Find Message to display
                String confirmMessage = null;
                // Only MarkDoneWorkitem has a message; any other action ends up on the no-message
                // path.
                switch (actionToConfirm)
                {
                    case "MarkDoneWorkitem":
                        confirmMessage = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture).Translate("Workbins.Workitem.MessageBoxConfirmMarkDone", "String", "Are you sure you want to Mark this interaction as Done?", typeof(string)) as string;
                        break;
                }

                if (String.IsNullOrEmpty(confirmMessage))
                {
                    log.Error("ConfirmWorkitemCommand: no message found for ActionToConfirm = " + actionToConfirm);
                    // Returning true here stops the chain even though no question was asked.
                    return true; //continue
                }

                // Confirm
                IWMessageBoxResult result = IWMessageBoxResult.OK;
                // The message box is shown on the parent window's own dispatcher and blocks until
                // the agent answers.
                confirmParentWindow.Dispatcher.Invoke((Action)(() =>
                {
                    result = IWMessageBoxView.Show(confirmParentWindow,
                                          confirmMessage,
                                          IWMessageBoxButtons.YesNo, MessageBoxIcon.None);
                    confirmed = (result == IWMessageBoxResult.Yes);
                    IWMessageBoxView.DestroyBoxResult();
                }));
            }
            // Confirmed is false only for No; with no parent window it stays true, so the action
            // proceeds unconfirmed.
            return !confirmed;
		}
	}

    /// <summary>
    /// This processes the "MarkDoneWorkitem" action: call infra command to silently mark done a workitem interaction.
    /// Expected input parameters (passed through the dictionary interface)
    ///   {
    ///       "CommandParameters", workitem ID, String
    ///       "WorkbinId", String
    ///       "DispositionMissingErrorMessage", String optional (Needed for multiple workitems selection disposition handling)
    ///   }
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: System.String|
                WorkbinId: System.String")]
    class MarkDoneIdWorkitemCommand : WorkItemCommand
    {
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="container">Context</param>
      public MarkDoneIdWorkitemCommand(IUnityContainer container) : base(container) { }

      /// <summary>
      /// Execute Command
      /// </summary>
      /// <param name="parameters">Input parameters</param>
      /// <param name="progressUpdater">Command progress updater</param>
      /// <returns>True if executed synchronously</returns>
      public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
      {
          log.Info("MarkDoneIdWorkitemCommand");

          string workitemId = parameters.TryGetValue("CommandParameter") as String;
          // Without a workitem id nothing can be pulled, so the chain stops.
          if (string.IsNullOrEmpty(workitemId))
          {
              log.Error("MarkDoneIdWorkitemCommand : workitemId in CommandParameter is null or empty ");
              return true; //synchronous=>continue
          }

          string workbinId = parameters.TryGetValue("WorkbinId") as String;
          if (string.IsNullOrEmpty(workbinId))
          {
              log.Debug("MarkDoneIdEmailCommand : workbinId is null or empty ");
              workbinId="";
          }

         string dispositionMissingErrorMessage  = parameters.TryGetValue("DispositionMissingErrorMessage") as String;

          
          //push a correlator object for the update event
          IContextManager contextManager = container.Resolve<IContextManager>();

          String correlatorData = null;

          try
          {
              // The StopProcessing context travels with the pull's correlator data; the update
              // event of this workitem reads it to flag the mandatory disposition code.
              SilentWorkflowWorkitemContext silentWorkflowCommandContext = new SilentWorkflowWorkitemContext();
              silentWorkflowCommandContext.workitemId = workitemId; 
              silentWorkflowCommandContext.Command = SilentWorkflowWorkitemCommand.StopProcessing;
              
              // Each AddContext returns the correlator to use next, so the contexts are chained in
              // order onto one value.
              correlatorData = contextManager.AddContext(correlatorData, "SilentWorkflowWorkitemContext", silentWorkflowCommandContext);
              correlatorData = MultipleInteractionsCommandContext.SaveMultipleInteractionsCommandContextIdWithCorrelatorData(contextManager, parameters, correlatorData);

              if (!string.IsNullOrEmpty(dispositionMissingErrorMessage))
              correlatorData = contextManager.AddContext(correlatorData, "DispositionMissingErrorMessage", dispositionMissingErrorMessage);


              log.Debug("[.WorkItem.SilentWorkflow.] MarkDoneIdWorkflowCommand :   correlatorData = SilentWorkflowWorkitemCommand.StopProcessing ");
             
              IAgentMultimedia agentMultimediaManager = container.Resolve<IAgentMultimedia>();
              Torravan.Enterprise.Model.Device.IDevice place = null;
              // The multimedia device place is preferred; otherwise the place of the first
              // open-media entry in the agent's place is used.
              if (agentMultimediaManager != null && agentMultimediaManager.DevicePlace != null)
              {
                  place = agentMultimediaManager.DevicePlace;
              }
              else
              {
                  // Get place first media used
                  IAgent agent = container.Resolve<IAgent>();
                  if (agent != null && agent.Place != null)
                  {
                      foreach (Desktop.Modules.Core.Model.Agents.IMedia media in agent.Place.ListOfMedia)
                      {
                          IMediaOpenMedia openMedia = media as IMediaOpenMedia;
                          if (openMedia != null)
                          {
                              place = openMedia.AgentMultimedia.DevicePlace;
                              break;
                          }
                      }
                  }
              }


              if (place != null)
              {
                  IClientChannel channel = channelService.GetChannel(place);

                  // The pull is asynchronous with a 5000 timeout; a failed context is only
                  // reported to the multiple-interactions context from the callback, after Execute
                  // has already returned false.
                  openMediaService.BeginPull(channel, place, workitemId, null, null, 5000, ar =>
                  {
                      IEnvelope<Torravan.Enterprise.Model.Interaction.IOpenMediaInteraction> rrr;
                      try
                      {
                          rrr = openMediaService.EndPull(ar);
                      }
                      catch (Exception ex)
                      {
                          String exMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text"));
                          log.Error("Can't pull workitem and stop processing. " + exMessage, ex);
                          MultipleInteractionsCommandContext.SetSingleInteractionCommandContextTemporaryFailure(contextManager, correlatorData, parameters, exMessage);
                          return;
                      }
                      if (rrr != null  &&  rrr.Header != null && rrr.Header.CurrentContext!=null && rrr.Header.CurrentContext.ContextState == ContextStateType.Failed)
                      {
                          String failureReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.PullFailed", "Text");
                          String failureMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", failureReason);
                          if (!string.IsNullOrEmpty(rrr.Header.Message))
                          {
                              failureMessage = failureMessage + " " + rrr.Header.Message;
                          }
                          log.Error("Can't pull workitem and stop processing. " + failureMessage);

                          MultipleInteractionsCommandContext.SetSingleInteractionCommandContextTemporaryFailure(contextManager, correlatorData, parameters, failureMessage);
                      }

                  }, null, correlatorData);
              }
              else
              {
                  String failureReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.NoPlace", "Text");
                  String failureMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.CannotPerform", "Text", failureReason);

                  log.Error(failureMessage);
                  MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, correlatorData, parameters, failureMessage);

                  // Without a place nothing is pulled, the failure is recorded for the
                  // multiple-selection context and the chain stops.
                  return true; //exit
              }
          }
          catch (System.Exception exception)
          {

              String failureReason = LanguageDictionary.Current.TranslateFormat("Warning.ActionAbortedReason.Exception", "Text");
              String failureMessage = LanguageDictionary.Current.TranslateFormat("Warning.ActionAborted.ActionFailed", "Text", failureReason);
              log.Error("MarkDoneIdWorkflowCommand id = " + workitemId + ", Exception ", exception);

              // On an exception correlatorData may still be null if the first AddContext failed.
              MultipleInteractionsCommandContext.SetSingleInteractionCommandContextFailure(contextManager, correlatorData, parameters, failureMessage);

              return true; //exit
          }
          return false;
      }
    }
}

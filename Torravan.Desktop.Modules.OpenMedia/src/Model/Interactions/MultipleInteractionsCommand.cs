/*
 * Runs one named chain of commands once for each interaction of a multi-selection and ties the
 * runs together through a shared MultipleInteractionsCommandContext stored in the context manager.
 * It first checks nbInteractions and SingleActionChainOfCommandName, resolves the chain, and on
 * the UI thread tells the target view (the workbins view or a contact-history container) that an
 * action started. It then reads the indexed interaction ids and media types, registers the shared
 * context and attaches a Callback that reports completion to the same view. Finally it builds one
 * parameter dictionary per interaction, copying every key that is not multi-select bookkeeping,
 * and hands each to the chain.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using System.Windows;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Windows.Event;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.WPFCommon;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// A command that performs a multiple interactions action.
    /// </summary>
    [ElementOfCommand(parameters = "nbInteractions: System.Int32|\r\n                interactionId + i: System.String|\r\n                mediaType + i: System.String|\r\n                BasicActionNameDicoId: System.String|\r\n                SingleActionChainOfCommandName: System.String")]
    class MultipleInteractionsCommand : InteractionOpenMediaCommand
    {

        /// <summary>
        /// Used only to find the workbins view in the WorkbinsContentMultiRegion region, once when
        /// the action starts and again in the completion callback.
        /// </summary>
        private readonly IViewManager viewManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultipleInteractionsCommand"/> 
        /// class.
        /// </summary>
        /// <param name="container">The container.</param>
        public MultipleInteractionsCommand(IUnityContainer container, IViewManager viewManager) :
            base(container)
        {
            this.viewManager = viewManager;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="parameters">The command specific parameters.</param>
        /// <param name="progressUpdater">The callback interface to update the progress.</param>
        /// <returns>true if command execution can continue for command chaining.</returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("MultipleInteractionsCommand");
            // Get and Check parameters
            // Number of interactions to perform action on
            if (!parameters.ContainsKey("nbInteractions"))
            {
                // Without a count there is nothing to run, so returning true stops the chain.
                log.Error("MultipleInteractionsCommand : nbInteractions not found in parameters");
                return true;
            }
            // Basic/common action Name
            var actionName = parameters.TryGetValue("BasicActionNameDicoId") as string;
            // A missing action name only logs a warning; the shared context is then created with a
            // null name.
            if (string.IsNullOrEmpty(actionName))
            {
                log.Warn("MultipleInteractionsCommand: BasicActionNameDicoId not found in parameters");
            }
            // Chain of command to perform on each selected interaction
            var chainCommandName = parameters.TryGetValue("SingleActionChainOfCommandName") as string;
            // Without the chain name no per-interaction work can run, so the chain stops here.
            if (string.IsNullOrEmpty(chainCommandName))
            {
                log.Error("MultipleInteractionsCommand: SingleActionChainOfCommandName not found in parameters");
                return true;
            }
            var commandManager = container.Resolve<ICommandManager>();
            // The single-action chain is resolved once and reused for every interaction.
            var chainCommand = commandManager.GetChainOfCommandByName(chainCommandName);
            if (chainCommand == null)
            {
                log.Error("MultipleInteractionsCommand: ChainOfCommand with name " + chainCommandName + " not found ");
                return true;
            }
            // The target decides which view hears about start and completion. It is not among the
            // filtered keys, so it is also passed on unchanged to each single-action chain.
            var warningMessageTarget = parameters.TryGetValue("WarningMessageTarget") as string;
            if (Application.Current != null)
            {
                var dispatcher = Application.Current.Dispatcher;
                // Invoke runs synchronously on the UI thread, so the view is told the action
                // started before any single-action chain is launched.
                dispatcher.Invoke(() =>
                {
                    if (!string.IsNullOrEmpty(warningMessageTarget))
                    {
                        // The workbins view needs an exact match, while any target that merely
                        // contains the contact-history section name is reached through an event.
                        if (warningMessageTarget.Equals(WorkbinsAlertSection.WorkbinsView))
                        {
                            var wWindow = viewManager.GetViewInRegion(null, "WorkbinsContentMultiRegion",
                                "WorkbinsView") as IWorkbinsView;
                            if (wWindow != null)
                            {
                                wWindow.ActionStarted();
                            }
                        }
                        else if (warningMessageTarget.Contains(ContactAlertSection.ContactHistory))
                        {
                            log.Debug("[.MultiSelect.] MultipleInteractionsCommand... Publish ActionStarted with TargetId = " + warningMessageTarget);
                            // ActionStarted is published with no parameters to the ContainerView
                            // whose id is the target itself.
                            container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                            {
                                SourceId = null,
                                Target = "ContainerView",
                                TargetId = warningMessageTarget,
                                Action = new[] { new GenericAction(){Action = "ActionStarted",
                                                                                       Parameters = new object[]{}
                            }}
                            });
                        }
                    }
                });
            }
            var autoRefresh = true;
            var autoRefreshParam = parameters.TryGetValue("DoNotAutoRefreshInteractionsList") as string;
            // Only the exact lowercase string disables refresh: "true" sets autoRefresh to false,
            // while "True" or a boolean object leaves it true.
            if (!string.IsNullOrEmpty(autoRefreshParam) && autoRefreshParam.Equals("true"))
            {
                autoRefresh = false;
            }
            // The presence of the key was checked above, but its value must be a boxed int, or
            // this cast throws.
            var nbInteractions = (int)parameters.TryGetValue("nbInteractions");
            log.Debug("[.MultiSelect.] MultipleInteractionsCommand: nbInteractions = " + nbInteractions);

            // Initialize my context
            var interactionIds = new List<string>();
            var mediaTypes = new List<string>();
            // Keys are zero-based: with nbInteractions = 2, interactionId0/mediaType0 and
            // interactionId1/mediaType1 are read. A missing key adds null, so both lists always
            // have exactly nbInteractions entries.
            for (var i = 0; i < nbInteractions; i++)
            {
                interactionIds.Add(parameters.TryGetValue("interactionId" + i) as string);
                mediaTypes.Add(parameters.TryGetValue("mediaType" + i) as string);
            }
            var multipleContext = new MultipleInteractionsCommandContext(actionName, interactionIds, mediaTypes);
            var contextManager = container.Resolve<IContextManager>();
            string contextId = null;
            // contextId starts null and takes the id the manager returns; the callback below and
            // every per-interaction chain refer to the context by this id.
            contextId = contextManager.AddContext(contextId, "MultipleInteractionsCommandContext", multipleContext);
            // The callback is set after the context is registered, so it captures the final
            // contextId. It repeats the start notification's target choice, reporting completion
            // instead, and always returns true.
            multipleContext.Callback = () =>
            {
                if (Application.Current != null)
                {
                    var dispatcher = Application.Current.Dispatcher;
                    dispatcher.Invoke(() =>
                    {
                        if (!string.IsNullOrEmpty(warningMessageTarget))
                        {
                            if (warningMessageTarget.Equals(WorkbinsAlertSection.WorkbinsView))
                            {
                                var wWindow = viewManager.GetViewInRegion(null, "WorkbinsContentMultiRegion",
                                    "WorkbinsView") as IWorkbinsView;
                                if (wWindow != null)
                                {
                                    // The workbins view receives only the context id and the
                                    // refresh flag and does its own reading of the results.
                                    wWindow.ActionCompleted(contextId, autoRefresh);
                                }
                            }
                            else if (warningMessageTarget.Contains(ContactAlertSection.ContactHistory))
                            {
                                // The context is fetched again by id; if it is no longer stored,
                                // nothing is published.
                                var context = contextManager.GetContext(contextId, "MultipleInteractionsCommandContext") as MultipleInteractionsCommandContext;
                                if (context == null)
                                {
                                    log.Debug("[.MultiSelect.] MultipleInteractionsCommand... no MultipleInteractionsCommandContext found in ContaxtManager with this Id");
                                    return;
                                }
                                log.Debug("[.MultiSelect.] MultipleInteractionsCommand... MultipleInteractionsCommandContext found !");
                                log.Debug("[.MultiSelect.] MultipleInteractionsCommand... Publish ActionCompleted with TargetId = " + warningMessageTarget);
                                // ActionCompleted carries, in order, the action display name, the
                                // number of per-interaction contexts, the number of failures and
                                // the refresh flag.
                                container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>().Publish(new GenericEvent()
                                {
                                    SourceId = null,
                                    Target = "ContainerView",
                                    TargetId = warningMessageTarget,
                                    Action = new[] { new GenericAction(){Action = "ActionCompleted",
                                                                                       Parameters = new object[]{
                            context.GetActionDisplayName(),
                            context.GetContextsCount(),
                            context.GetFailureResultsCount(),
                            autoRefresh
                            }}
                            }
                                });
                                // Clearing and removal happen only in the contact-history branch,
                                // and only after the results have been read into the event.
                                context.Clear(contextManager);
                                contextManager.RemoveContext(contextId, "MultipleInteractionsCommandContext");
                            }
                        }
                    });
                }
                return true;
            };
            // Initialize specific parameters for the single action to execute for each selected interaction (except theses one for multiselect)
            IDictionary<string, object> commandSpecificParams = new Dictionary<string, object>();
            // Multi-select bookkeeping is dropped by prefix. For example, {nbInteractions,
            // interactionId0, mediaType0, ConfirmMessageText, WarningMessageTarget, queue} keeps
            // only WarningMessageTarget and queue.
            foreach (var key in parameters.Keys)
            {
                // StartsWith also drops any other key sharing these prefixes, such as parentId3 or
                // mediaTypeLabel.
                if (key == "nbInteractions" || key.StartsWith("interactionId") || key.StartsWith("mediaType")
                    || key.StartsWith("parentId") || key.StartsWith("ActionToConfirm") || key.StartsWith("BasicActionNameDicoId")
                    || key.StartsWith("SingleActionChainOfCommandName") || key.StartsWith("ConfirmMessageText"))
                {
                    continue;
                }
                commandSpecificParams.Add(key, parameters.TryGetValue(key) as object);
            }

            // Execute action on each selected interaction
            // (with its Id and mediaType parameters)
            for (var i = 0; i < nbInteractions; i++)
            {
                var interactionId = interactionIds[i];
                var mediaType = mediaTypes[i];
                log.Debug("[.MultiSelect.] MultipleInteractionsCommand: calls chainOfCommand " + chainCommandName + " (mediaType: " + mediaType + ")");
                // Each interaction gets its own new dictionary, with its id as CommandParameter
                // plus its media type and the shared context id.
                var paramsCopy = new Dictionary<string, object>
                                     {
                                         { "CommandParameter", interactionId },
                                         {
                                             "mediaType",
                                             mediaType
                                         },
                                         { "MultipleInteractionsCommandContextId", contextId }
                                     };
                // Add specific parameters as well
                foreach (var key in commandSpecificParams.Keys)
                {
                    // The kept keys are added after the three fixed entries, and the same value
                    // objects are shared by every copy.
                    paramsCopy.Add(key, commandSpecificParams.TryGetValue(key));
                }

                // Chains are started in selection order, one call per interaction.
                Utils.ExecuteAsynchronousCommand(chainCommand, paramsCopy);
            }

            // Returning false lets the outer chain continue once every single-action chain has
            // been handed off.
            return false;
        }

    }

}

/*
 * Collects the results of one command run over several selected interactions and fires a callback
 * once every interaction has reported. An instance is built with the interaction ids and stored in
 * an IContextManager under a context id. That id reaches each per-interaction command through the
 * MultipleInteractionsCommandContextId parameter or, for asynchronous responses, through an entry
 * stored under correlator data. The static helpers find the instance by either route and call
 * SetInteractionContextResult, which counts the first real result of each interaction under a lock
 * and runs Callback on the WPF dispatcher thread when the count reaches the number of
 * interactions. Clear drops the per-interaction entries and any correlator entries kept after
 * temporary failures.
 */
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    public class MultipleInteractionsCommandContext
    {

        /// <summary>
        /// This lock guards the counters, the per-interaction entries and
        /// temporaryFailureCorrelatorDataCol in the constructor, SetInteractionContextResult and
        /// GetFailureResultsCount.
        /// </summary>
        private object lockThis = new object();

        /// <summary>
        /// This is a localization key, translated on each call to GetActionDisplayName.
        /// </summary>
        private string BasicActionNameDicoId = null;
        private ILogger log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("MultipleInteractionsCommandContext");
        /// <summary>
        /// The dictionary is keyed by interaction id, and each entry holds CommandResult.Unknown
        /// until a result arrives.
        /// </summary>
        private IDictionary<string, SingleContextInMultipleInteractionsCommand> ContextsByInteractionId = null;
        /// <summary>
        /// NbInteractions is fixed at construction. With the one-argument constructor it is 0 and
        /// the dictionary stays empty, so no result can ever count and the callback never fires.
        /// </summary>
        private int NbInteractions = 0;
        private int NbResultsReceived = 0;
        /// <summary>
        /// The callback runs once, when the first result of the last pending interaction arrives,
        /// and its return value is discarded.
        /// </summary>
        public Func<object> Callback = null;
        /// <summary>
        /// This collection holds correlator data kept after temporary failures so that Clear can
        /// remove those context entries. It is created on first use.
        /// </summary>
        public ICollection<String> temporaryFailureCorrelatorDataCol = null;

        public MultipleInteractionsCommandContext(string basicActionNameDicoId)
        {
            BasicActionNameDicoId = basicActionNameDicoId;
            ContextsByInteractionId = new Dictionary<string, SingleContextInMultipleInteractionsCommand>();
        }

        /// <summary>
        /// Empties the per-interaction entries and removes from contextManager each
        /// MultipleInteractionsCommandContextId entry kept after a temporary failure. The counters
        /// are not reset. The kept correlator entries stay in place if contextManager is null.
        /// </summary>
        public void Clear(IContextManager contextManager)
        {
            if (ContextsByInteractionId != null)
                ContextsByInteractionId.Clear();
            if (temporaryFailureCorrelatorDataCol != null && contextManager!= null)
            {
                foreach (string correlatorData in temporaryFailureCorrelatorDataCol)
                {
                    contextManager.RemoveContext(correlatorData, "MultipleInteractionsCommandContextId");
                }
                temporaryFailureCorrelatorDataCol.Clear();
            }
        }

        /// <summary>
        /// The two lists are paired by index, so a shorter media type list makes the indexer throw.
        /// A duplicate interaction id makes Dictionary.Add throw, and NbInteractions has already
        /// been set from the full list count by then.
        /// </summary>
        public MultipleInteractionsCommandContext(string basicActionNameDicoId, List<string> interactionIdsList, List<string> interactionMediaTypesList)
        {
            BasicActionNameDicoId = basicActionNameDicoId;
            ContextsByInteractionId = new Dictionary<string, SingleContextInMultipleInteractionsCommand>();
            lock(lockThis)
            {
                NbInteractions = interactionIdsList.Count;
                log.Debug("[.MultiSelect.] MultipleInteractionsCommandContext... NbInteractions = " + NbInteractions);
                for (int i = 0; i < NbInteractions; i++ )
                {
                    log.Debug("[.MultiSelect.] MultipleInteractionsCommandContext... ContextsByInteractionId[" + i + "] >> InteractionId = " + interactionIdsList[i]);
                    ContextsByInteractionId.Add(interactionIdsList[i], new SingleContextInMultipleInteractionsCommand()
                    {
                        InteractionMediaType = interactionMediaTypesList[i],
                        CommandResult = CommandResult.Unknown,
                        InformationMessage = null
                    });
                }
            }
        }

        /// <summary>
        /// Returns the count fixed at construction rather than the current number of entries, so
        /// the value is unchanged after Clear.
        /// </summary>
        public int GetContextsCount()
        {
            return NbInteractions;
        }

        /// <summary>
        /// Returns a new list copied from the keys, so callers can change it without touching the
        /// stored contexts.
        /// </summary>
        public List<string> GetInteractionIdsList()
        {
            List<string> interactionIdList = new List<string>();

            foreach (string interactionId in ContextsByInteractionId.Keys)
            {
                interactionIdList.Add(interactionId);                
            }
            return interactionIdList;
        }

        /// <summary>
        /// Returns null when no key was given; otherwise it returns the translated Text of that
        /// key.
        /// </summary>
        public string GetActionDisplayName()
        {
            string actionDisplayName = null;
            if(!String.IsNullOrEmpty(BasicActionNameDicoId))
            {
                actionDisplayName = LanguageDictionary.Current.TranslateFormat(BasicActionNameDicoId, "Text");
            }
            return actionDisplayName;
        }

        /// <summary>
        /// temporaryFailureCorrelatorDataToKeep is stored even when interactionId has no entry, so
        /// Clear can still remove it.
        /// </summary>
        public void SetInteractionContextResult(string interactionId, CommandResult commandResult, string informationMessage, string temporaryFailureCorrelatorDataToKeep)
        {
            log.Debug("[.MultiSelect.] SetInteractionContextResult...");
            bool execCallback = false;
            lock (lockThis)
            {
                if (!String.IsNullOrEmpty(temporaryFailureCorrelatorDataToKeep))
                {
                    if (temporaryFailureCorrelatorDataCol == null)
                        temporaryFailureCorrelatorDataCol = new Collection<string>();
                    temporaryFailureCorrelatorDataCol.Add(temporaryFailureCorrelatorDataToKeep);
                }
                var singleContext = ContextsByInteractionId.TryGetValue(interactionId);
                if (singleContext != null)
                {
                    // Only the first move of an interaction from Unknown to a known result is
                    // counted. For example, with three interactions: A Failure gives 1, a second
                    // result for A overwrites the result but stays at 1, B gives 2, and C gives 3,
                    // which equals NbInteractions and makes the callback due.
                    if ((singleContext.CommandResult == CommandResult.Unknown) && (commandResult != CommandResult.Unknown))
                    {
                        NbResultsReceived++;
                        if (NbResultsReceived == NbInteractions)
                            execCallback = true;
                    }

                    log.Debug("[.MultiSelect.] SetInteractionContextResult... context updated (results received: " + NbResultsReceived + " / " + NbInteractions + ") for interactionId = " + interactionId + "\n cmdResult = " + commandResult + "\n msg = " + informationMessage);
                    singleContext.CommandResult = commandResult;
                    // A null message keeps any earlier message, while the result itself is always
                    // overwritten.
                    if (informationMessage != null)
                        singleContext.InformationMessage = informationMessage;                    
                }
                else
                {
                    log.Debug("[.MultiSelect.] SetInteractionContextResult... context not found for interactionId = " + interactionId);
                }
            }
            // The callback runs after the lock is released. Dispatcher.Invoke blocks this thread
            // until the UI thread finishes, so holding the lock here would deadlock a callback
            // that calls GetFailureResultsCount.
            if(execCallback && (Callback != null))
            {
                // Without a WPF application there is no dispatcher, so the callback is skipped
                // entirely.
                if (Application.Current == null)
                    return;
                // From a background thread the callback is marshalled synchronously onto the UI
                // thread at Normal priority; on the UI thread it is called directly.
                if ((Application.Current != null) && (Application.Current.Dispatcher != null) && (!Application.Current.Dispatcher.CheckAccess()))
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, Callback);
                }
                else
                {
                    Callback();
                }
            }                
        }

        /// <summary>
        /// Returns the stored entry object itself, so changes made through it change this context.
        /// </summary>
        public SingleContextInMultipleInteractionsCommand GetInteractionContextResult(string interactionId)
        {
            log.Debug("[.MultiSelect.] GetInteractionContextResult...");
            return ContextsByInteractionId.TryGetValue(interactionId);
        }

        /// <summary>
        /// Counts the entries whose current result is Failure. An interaction whose temporary
        /// failure was later overwritten by a success is no longer counted.
        /// </summary>
        public int GetFailureResultsCount()
        {
            int count = 0;
            lock (lockThis)
            {
                foreach (SingleContextInMultipleInteractionsCommand context in ContextsByInteractionId.Values)
                {
                    if (context.CommandResult == CommandResult.Failure)
                        count++;
                }            
            }
            return count;
        }

        public static bool SetSingleInteractionCommandContextSuccess(IUnityContainer container, IDictionary<string, Object> commandParameters)
        {
            return SetSingleInteractionCommandContextResult(
                container, commandParameters, CommandResult.Success,
                null, false);
        }

        public static bool SetSingleInteractionCommandContextFailure(IUnityContainer container, IDictionary<string, Object> commandParameters, string informationMessage)
        {
            return SetSingleInteractionCommandContextResult(
                container, commandParameters, CommandResult.Failure,
                informationMessage, false);
        }


        /// <summary>
        /// Records Failure only when the context was built for more than one interaction, so a
        /// single-selection command leaves its entry unchanged.
        /// </summary>
        public static bool SetSingleInteractionCommandContextFailureOnlyIfMultipleSelection(IUnityContainer container, IDictionary<string, Object> commandParameters, string informationMessage)
        {
            return SetSingleInteractionCommandContextResult(
                container, commandParameters, CommandResult.Failure,
                informationMessage, true);
        }

        /// <summary>
        /// This method needs MultipleInteractionsCommandContextId in the parameters. The
        /// interaction id is looked up first as a string in CommandParameter, then as a string in
        /// InteractionId, and finally as the Id of an IInteraction in CommandParameter. It returns
        /// true only when a stored context was found and updated, and each missing piece returns
        /// false without throwing.
        /// </summary>
        private static bool SetSingleInteractionCommandContextResult(IUnityContainer container, IDictionary<string, Object> commandParameters, CommandResult commandResult, string informationMessage, bool onlyForMultipleSelection)
        {
            ILogger log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("MultipleInteractionsCommandContext");
            log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...");
            if (!commandParameters.ContainsKey("MultipleInteractionsCommandContextId"))
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...No MultipleInteractionContext in commandParameters... nothing to do!");
                return false;
            }
            string multipleInteractionsCommandContextId = commandParameters.TryGetValue("MultipleInteractionsCommandContextId") as string;
            if (String.IsNullOrEmpty(multipleInteractionsCommandContextId))
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...MultipleInteractionsCommandContextId value is null or empty in commandParameters");
                return false;
            }
            string interactionId = commandParameters.TryGetValue("CommandParameter") as string;
            if (String.IsNullOrEmpty(interactionId))
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...interactionId not found in CommandParameter Key, try in InteractionId key");
                interactionId = commandParameters.TryGetValue("InteractionId") as string;
            }
            if (String.IsNullOrEmpty(interactionId))
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...interactionId not found in InteractionId Key, try to get Torravan.Enterprise.Model.Interaction.IInteraction in CommandParameter");
                var openMediaInteraction = commandParameters.TryGetValue("CommandParameter") as Torravan.Enterprise.Model.Interaction.IInteraction;
                if (openMediaInteraction != null)
                {
                    interactionId = openMediaInteraction.Id;
                }
            }
            if (String.IsNullOrEmpty(interactionId))
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...interactionId not found in commandParameters !! Can't update context !!");
                return false;
            }
            IContextManager contextManager = container.Resolve<IContextManager>();
            var multipleInteractionsCommandContext = contextManager.GetContext(multipleInteractionsCommandContextId, "MultipleInteractionsCommandContext")
                                         as MultipleInteractionsCommandContext;
            if (multipleInteractionsCommandContext == null)
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...MultipleInteractionsContext(id: " + multipleInteractionsCommandContextId + ") not found in contextManager!");
                return false;
            }
            // GetContextsCount is the size given at construction, so a context built for one
            // interaction counts as a single selection.
            if(onlyForMultipleSelection && (multipleInteractionsCommandContext.GetContextsCount() <= 1))
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...MultipleInteractionsContext is a SingleSelection && onlyForMultipleSelection >> do not update result!");
                return false;
            }
            log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...MultipleInteractionsContext found in contextManager... calls SetInteractionContextResult");
            multipleInteractionsCommandContext.SetInteractionContextResult(interactionId, commandResult, informationMessage, null);
            return true;
        }

        /// <summary>
        /// Stores the context id under correlatorData so that an asynchronous response, which
        /// brings back only correlator data, can reach the context. The caller should send the
        /// string returned here, since it is what AddContext produced. Without a context id in the
        /// parameters, the input is returned unchanged.
        /// </summary>
        public static string SaveMultipleInteractionsCommandContextIdWithCorrelatorData(IContextManager contextManager, IDictionary<string, Object> commandParameters, string correlatorData)
        {
            ILogger log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("MultipleInteractionsCommandContext");
            log.Debug("[.MultiSelect.] SaveMultipleInteractionsCommandContextIdWithCorrelatorData...");
            if (!commandParameters.ContainsKey("MultipleInteractionsCommandContextId"))
            {
                log.Debug("[.MultiSelect.] SaveMultipleInteractionsCommandContextIdWithCorrelatorData... No MultipleInteractionsCommandContextId in command parameters... nothing to do!");
                return correlatorData;
            }
            string multipleInteractionsCommandContextId = commandParameters.TryGetValue("MultipleInteractionsCommandContextId") as string;
            if (String.IsNullOrEmpty(multipleInteractionsCommandContextId))
            {
                log.Debug("[.MultiSelect.] SaveMultipleInteractionsCommandContextIdWithCorrelatorData... MultipleInteractionsCommandContextId is null or empty!");
                return correlatorData;
            }
            log.Debug("[.MultiSelect.] SaveMultipleInteractionsCommandContextIdWithCorrelatorData... Add MultipleInteractionsCommandContextId in ContactManager with Correlator Data");
            return contextManager.AddContext(correlatorData, "MultipleInteractionsCommandContextId", multipleInteractionsCommandContextId);
        }

        /// <summary>
        /// These overloads serve asynchronous responses. The context id comes from the correlator
        /// entry when correlatorData is given, and otherwise from the parameters.
        /// </summary>
        public static bool SetSingleInteractionCommandContextSuccess(IContextManager contextManager, string correlatorData, IDictionary<string, Object> commandParameters)
        {
            return SetSingleInteractionCommandContextResult(
                contextManager, correlatorData, commandParameters, CommandResult.Success,
                null, false);
        }

        public static bool SetSingleInteractionCommandContextFailure(IContextManager contextManager, string correlatorData, IDictionary<string, Object> commandParameters, string informationMessage)
        {
            return SetSingleInteractionCommandContextResult(
                contextManager, correlatorData, commandParameters, CommandResult.Failure,
                informationMessage, false);
        }

        /// <summary>
        /// This also records Failure, but it keeps the correlator entry so a later response with
        /// the same correlator data can still reach the context. For example, Unknown to Failure
        /// counts 1, and a later Success overwrites the Failure while the count stays at 1.
        /// </summary>
        public static bool SetSingleInteractionCommandContextTemporaryFailure(IContextManager contextManager, string correlatorData, IDictionary<string, Object> commandParameters, string informationMessage)
        {
            return SetSingleInteractionCommandContextResult(
                contextManager, correlatorData, commandParameters, CommandResult.Failure,
                informationMessage, true);
        }

        /// <summary>
        /// With correlatorData, the context id is read from the context manager and
        /// bHaveToRemoveContex is set. Without it, the id comes from the parameters and nothing is
        /// removed. The interaction id is then looked up in the same three-step order as in the
        /// container overload.
        /// </summary>
        private static bool SetSingleInteractionCommandContextResult(IContextManager contextManager, string correlatorData, IDictionary<string, Object> commandParameters, CommandResult commandResult, string informationMessage, bool keepContext)
        {
            ILogger log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("MultipleInteractionsCommandContext");
            log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...");
            string multipleInteractionsCommandContextId = null;
            bool bHaveToRemoveContex = false;
            if (String.IsNullOrEmpty(correlatorData))
            {
                multipleInteractionsCommandContextId = commandParameters.TryGetValue("MultipleInteractionsCommandContextId") as string;
            }
            else 
            {
                multipleInteractionsCommandContextId = contextManager.GetContext(correlatorData, "MultipleInteractionsCommandContextId")
                                         as string;
                bHaveToRemoveContex = true;
            }
            if (String.IsNullOrEmpty(multipleInteractionsCommandContextId))
            {
                if (bHaveToRemoveContex)
                    log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult... MultipleInteractionsCommandContextId not found in ContextManager with CorrelatorData");
                else
                    log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...MultipleInteractionsCommandContextId value is null or empty in commandParameters");

                return false;
            }
            // The correlator entry is removed as soon as it is found, before the interaction and
            // context lookups, so it is gone even when those later steps return false.
            if (bHaveToRemoveContex)
            {
                if (!keepContext)
                {
                    log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult... remove MultipleInteractionsCommandContextId from ContextManager with CorrelatorData");
                    contextManager.RemoveContext(correlatorData, "MultipleInteractionsCommandContextId");
                } 
                else
                    log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult... DO NOT remove MultipleInteractionsCommandContextId from ContextManager with CorrelatorData... keep it to see if action succeed anyway!");
            }
            string interactionId = commandParameters.TryGetValue("CommandParameter") as string;
            if (String.IsNullOrEmpty(interactionId))
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...interactionId not found in CommandParameter Key, try in InteractionId key");
                interactionId = commandParameters.TryGetValue("InteractionId") as string;
            }
            if (String.IsNullOrEmpty(interactionId))
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...interactionId not found in InteractionId Key, try to get Torravan.Enterprise.Model.Interaction.IInteraction in CommandParameter");
                var openMediaInteraction = commandParameters.TryGetValue("CommandParameter") as Torravan.Enterprise.Model.Interaction.IInteraction;
                if (openMediaInteraction != null)
                {
                    interactionId = openMediaInteraction.Id;
                }
            }
            if (String.IsNullOrEmpty(interactionId))
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult...interactionId not found in commandParameters !! Can't update context !!");
                return false;
            }
            var multipleInteractionsCommandContext = contextManager.GetContext(multipleInteractionsCommandContextId, "MultipleInteractionsCommandContext")
                                         as MultipleInteractionsCommandContext;
            if (multipleInteractionsCommandContext == null)
            {
                log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult... no MultipleInteractionsCommandContext found in ContaxtManager with this Id");
                return false;
            }
            log.Debug("[.MultiSelect.] SetSingleInteractionCommandContextResult... MultipleInteractionsCommandContext found in ContaxtManager... calls SetInteractionContextResult");
            // Only a kept correlator is passed on, so it joins temporaryFailureCorrelatorDataCol
            // and Clear removes it later.
            if (bHaveToRemoveContex && keepContext)
                multipleInteractionsCommandContext.SetInteractionContextResult(interactionId, commandResult, informationMessage, correlatorData);
            else
                multipleInteractionsCommandContext.SetInteractionContextResult(interactionId, commandResult, informationMessage, null);
            return true;
        }

        /// <summary>
        /// Moves the context id from the correlator entry into the parameters and removes the
        /// entry, so the id is delivered only once. IDictionary.Add throws if the parameters
        /// already hold MultipleInteractionsCommandContextId. The same dictionary instance is
        /// returned.
        /// </summary>
        public static IDictionary<string, Object> AddMultipleInteractionsCommandContextIdToCommandParameters(IContextManager contextManager, string correlatorData, IDictionary<string, Object> commandParameters)
        {
            ILogger log = ContainerAccessPoint.Container.Resolve<ILogger>().CreateChildLogger("MultipleInteractionsCommandContext");
            log.Debug("[.MultiSelect.] AddMultipleInteractionsCommandContextIdToCommandParameters...");
            string multipleInteractionsCommandContextId = contextManager.GetContext(correlatorData, "MultipleInteractionsCommandContextId")
                                         as string;
            if (String.IsNullOrEmpty(multipleInteractionsCommandContextId))
            {
                log.Debug("[.MultiSelect.] AddMultipleInteractionsCommandContextIdToCommandParameters... no MultipleInteractionsCommandContextId found with this correlatorData");
            }
            else
            {
                log.Debug("[.MultiSelect.] AddMultipleInteractionsCommandContextIdToCommandParameters... MultipleInteractionsCommandContextId found with this correlatorData >> Add it to commandParameters ");
                commandParameters.Add("MultipleInteractionsCommandContextId", multipleInteractionsCommandContextId);
                contextManager.RemoveContext(correlatorData, "MultipleInteractionsCommandContextId");
            }
            return commandParameters;
        }
    }
}

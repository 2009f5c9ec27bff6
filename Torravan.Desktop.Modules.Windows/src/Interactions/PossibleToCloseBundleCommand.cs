/*
 * Holds three close-time checks. PossibleToCloseBundleCommand blocks closing a bundle in two
 * cases: when any interaction cannot be marked done, or when a mandatory disposition code has no
 * value. It then publishes a warning alert and, for disposition codes, a request to expand that
 * interaction's view. The two ValidateEditableData commands ask the case-data helper whether
 * interactions are closable, one for a whole bundle and one for a single interaction. Both skip
 * that check when "BackgroundChainExecution" is present. A rejection is reported by returning
 * true.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView.DispositionCodeView;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Desktop.Modules.Core.Configuration;
using Torravan.Platform.Commons.Logging;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionsBundle")]
    internal class PossibleToCloseBundleCommand : IElementOfCommand
    {
#region Members

        protected readonly IUnityContainer container;
        protected ILogger log;

        #endregion

        #region Constructor

        public PossibleToCloseBundleCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("PossibleToCloseBundleCommand");
        }

        #endregion

        #region IChainElement implementation

        public virtual string Name { get; set; }

        #endregion

        #region IElementOfCommand implementation

        /// <summary>
        /// Returns true with "Result" false on the first failed check. Otherwise it returns false
        /// with "Result" true, including when no bundle is given.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("PossibleToCloseBundleCommand");
            IInteractionsBundle interactionBundle = parameters.TryGetValue("CommandParameter") as IInteractionsBundle;
            if (interactionBundle != null)
            {
				bool disabledMarkDoneButton = false;
                // The loop does not stop early; a single interaction that cannot be marked done is
                // enough to raise the flag.
                foreach (IInteraction interaction in new List<IInteraction>(interactionBundle.Interactions))
                { 
                    if (!interaction.IsItPossibleToMarkDone)
                    {
                        disabledMarkDoneButton = true;
                    }
                }

                if (disabledMarkDoneButton)
                {
                    string id = "Windows.Warning.CannotMarkDoneCauseInteractionNonIdle";
                    IEventAggregator eventAggregator = container.Resolve<IEventAggregator>();
                    // The alert's Section is the bundle's case id, so the warning is tied to that
                    // case; it carries no text parameters.
                    eventAggregator.GetEvent<AlertEvent>().Publish(
                           new Alert
                           {
                               Severity = SeverityType.Warning,
                               Id = id,
                               Parameters = new object[] { },
                               Target = "Text",
                               Section = interactionBundle.CaseId,
                           });

                    parameters["Result"] = false;
                    return true;

                }
                else
                {
                    // This pass runs only when every interaction can be marked done, so at most
                    // one of the two warnings is published per call.
                    foreach (IInteraction interaction in new List<IInteraction>(interactionBundle.Interactions))
                    {
                        if (null != interaction.DispositionCode)
                        {
                            bool isMandatory = interaction.DispositionCode.IsMandatory;
                            if (interaction.Type == "InteractionVoice")
                            {
                                // For voice, a mandatory code that is read-only on idle is not
                                // enforced. With IsMandatory true and IsReadOnlyOnIdle true,
                                // isMandatory becomes false and an empty selection passes.
                                isMandatory = interaction.DispositionCode.IsMandatory && !interaction.DispositionCode.IsReadOnlyOnIdle;
                            }
                            // Only the first interaction missing a mandatory value is reported;
                            // later interactions are not checked.
                            if (isMandatory && null == interaction.DispositionCode.SelectedDispositionCodeValue)
                            {
                                parameters["Result"] = false;
                                //Expand
                                container.Resolve<IEventAggregator>().GetEvent<DispositionCodeEvent>().Publish(new DispositionCodeAlert { ExpandView = true, InteractionId = interaction.InteractionId });
                                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
                                   new AlertWarning(interaction.CaseId)
                                   {
                                       Id = "Warning.DispositionCode.IsMandatory",
                                       Parameters = new object[] { interaction.DispositionCode.Label },
                                       Target = "Text"
                                   });
                                return true;
                            }
                        }
                    }
                }
            }
            parameters["Result"] = true;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Unlike the bundle check above, this command never writes "Result"; its only output is the
    /// return value.
    /// </summary>
    public class ValidateEditableDataBundleCommand : IElementOfCommand
    {
        #region Fields

        protected readonly IUnityContainer container;
        protected ILogger log;
        protected Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.ICaseDataHelper caseDataHelper;

        #endregion
        #region IChainElement implementation

        public virtual string Name { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The case-data helper is resolved once here, so every Execute call on this object uses
        /// the same helper instance.
        /// </summary>
        public ValidateEditableDataBundleCommand(IUnityContainer container)
        {
            this.container = container;
            caseDataHelper = container.Resolve<Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.ICaseDataHelper>();
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("ValidateEditableDataBundleCommand");
        }

        #endregion

        #region IElementOfCommand implementation

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {

            log.Info("ValidateEditableDataBundleCommand");
            IInteractionsBundle interactionBundle = parameters.TryGetValue("CommandParameter") as IInteractionsBundle;

            // Only the presence of the key matters; its value is never read.
            bool isDone = parameters.ContainsKey("BackgroundChainExecution");

            if (interactionBundle != null && !isDone)
            {
                // Returns true when the helper reports that the bundle's interactions are not
                // closable.
                return !caseDataHelper.AreInteractionsClosable(new List<IInteraction>(interactionBundle.Interactions));
            }

            return false;

        }

        #endregion
    }

    public class ValidateEditableDataInteractionCommand : IElementOfCommand
    {
        #region Fields

        protected readonly IUnityContainer container;
        protected ILogger log;
        protected Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.ICaseDataHelper caseDataHelper;

        #endregion
        #region IChainElement implementation

        public virtual string Name { get; set; }

        #endregion

        #region Constructor

        public ValidateEditableDataInteractionCommand(IUnityContainer container)
        {
            this.container = container;
            caseDataHelper = container.Resolve<Torravan.Desktop.Modules.Windows.Views.Common.CaseDataView.ICaseDataHelper>();
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("ValidateEditableDataInteractionCommand");
        }

        #endregion

        #region IElementOfCommand implementation

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("ValidateEditableDataInteractionCommand");
            // Falls back to the "Interaction" key when "CommandParameter" does not hold an
            // interaction, so either key can carry it.
            IInteraction interaction = parameters.TryGetValue("CommandParameter") as IInteraction;
            if (interaction == null)
            {
                interaction = parameters.TryGetValue("Interaction") as IInteraction;
            }
            bool isDone = parameters.ContainsKey("BackgroundChainExecution");

            if (interaction != null && !isDone)
            {
                List<IInteraction> interactionList = new List<IInteraction>();
                interactionList.Add(interaction);
                bool hasNotEditableDataError = !caseDataHelper.AreInteractionsClosable(interactionList);
                // "Result" and the return value are always opposite: a closable interaction gives
                // "Result" true and a return of false.
                parameters["Result"] = !hasNotEditableDataError;
                return hasNotEditableDataError;
            }
            // With no interaction, or during a background run, closing is allowed.
            parameters["Result"] = true;
            return false;
        }

        #endregion
    }

}

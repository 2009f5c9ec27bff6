/*
 * Closes every interaction of a bundle passed as "CommandParameter". When an interaction type's
 * control extension names a pre-close chain, that chain runs instead; otherwise the interaction is
 * closed directly through the interaction manager. Each pre-close chain gets a copy of the
 * caller's parameters with the interaction swapped in. Selected keys the chain writes are copied
 * back so later readers of the same dictionary can see them. An explicit "Result" of false from
 * any pre-close chain stops the loop at once.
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

using Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView;

using CaseView = Torravan.Desktop.Modules.Windows.Views.Interactions.CaseView;


using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using System.Reflection.Emit;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    /// <summary>
    /// The attribute declares that the command expects an interactions bundle under
    /// "CommandParameter".
    /// </summary>
    [ElementOfCommandAttribute(parameters = "CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionsBundle")]
    internal class CloseBundleCommand : IElementOfCommand
    {
#region Members

        protected readonly IUnityContainer container;
        protected ILogger log;

        #endregion

        #region Constructor

        /// <summary>
        /// Resolves the logger and replaces it with a child logger named after the command, so
        /// every entry from Execute carries that name.
        /// </summary>
        public CloseBundleCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("CloseBundleCommand");
        }

        #endregion

        #region IChainElement implementation

        public virtual string Name { get; set; }

        #endregion

        #region IElementOfCommand implementation

        /// <summary>
        /// When the loop finishes, or when no bundle is given, this sets "Result" to true and
        /// returns false. When a pre-close chain reports false, it returns true and leaves "Result"
        /// untouched.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CloseBundleCommand");
            IInteractionsBundle interactionBundle = parameters.TryGetValue("CommandParameter") as IInteractionsBundle;
            Window confirmParentWindow = parameters.TryGetValue("ConfirmParentWindow") as Window;

            if (interactionBundle != null)
            {
                IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
                ICommandManager commandManager = container.Resolve<ICommandManager>();
                // Iterates a snapshot of the bundle's interactions, so the enumeration is not
                // broken if closing one changes the bundle's own collection.
                foreach (IInteraction interaction in new List<IInteraction>(interactionBundle.Interactions))
                {
                    try
                    {
                        // The extension is resolved by the interaction's type name as the named
                        // registration; if this throws, the catch below still closes the
                        // interaction.
                        IInteractionControlExtension interactionExtension = container.Resolve<IInteractionControlExtension>(interaction.Type);

                        if (!string.IsNullOrEmpty(interactionExtension.BeforeCloseCommand))
                        {
                            IChainOfCommand chainCloseInteraction = commandManager.GetChainOfCommandByName(interactionExtension.BeforeCloseCommand);
                            if (chainCloseInteraction != null)
                            {
                                // The copy keeps the pre-close chain from overwriting the caller's
                                // "CommandParameter" and "Result"; results are read back from the
                                // copy.
                                Dictionary<string, object> commandParameters = new Dictionary<string, object>(parameters);
                                commandParameters["CommandParameter"] = interaction;
                                if(confirmParentWindow != null)
                                {
                                    commandParameters["ConfirmParentWindow"] = confirmParentWindow;
                                }
                                chainCloseInteraction.Execute(commandParameters);

                                // These keys are copied back only when the caller lacks them, so
                                // if two interactions both set "RescheduledRecord", the first
                                // one's value is kept.
                                if (commandParameters.ContainsKey("RescheduledRecord") && !parameters.ContainsKey("RescheduledRecord"))
                                {
                                    parameters.Add("RescheduledRecord", commandParameters["RescheduledRecord"]);
                                }

                                if (commandParameters.ContainsKey("RescheduledRecordError") && !parameters.ContainsKey("RescheduledRecordError"))
                                {
                                    parameters.Add("RescheduledRecordError", commandParameters["RescheduledRecordError"]);
                                }

                                if (commandParameters.ContainsKey("RescheduledRecordTimeout") && !parameters.ContainsKey("RescheduledRecordTimeout"))
                                {
                                    parameters.Add("RescheduledRecordTimeout", commandParameters["RescheduledRecordTimeout"]);
                                }

                                if (commandParameters.ContainsKey("MandatoryCallResultMissingError") && !parameters.ContainsKey("MandatoryCallResultMissingError"))
                                {
                                    parameters.Add("MandatoryCallResultMissingError", commandParameters["MandatoryCallResultMissingError"]);
                                }

                                // The cast yields null when "Result" is absent or not a bool, and
                                // closing then goes on; only an explicit false stops it.
                                bool? result = commandParameters.TryGetValue("Result") as bool?;

                                if (result != null && result.HasValue)
                                {
                                    if (!result.Value)
                                    {
                                        return true;
                                    }
                                }
                            }
                            // When a pre-close chain is named, this method never closes the
                            // interaction itself, even if no chain by that name is found.
                            continue;
                        }

                        interactionManager.CloseInteraction(interaction.InteractionId);
                    }
                    catch (Exception exc)
                    {
                        // After an error the interaction is still closed so it does not stay open,
                        // and the loop continues with the next one.
                        parameters["Result"] = false;
                        log.Error("CloseBundleCommand Type:'" + interaction.Type + "', Exception", exc);
                        interactionManager.CloseInteraction(interaction.InteractionId);
                    }
                }
            }
            parameters["Result"] = true;
            return false;
        }

        #endregion
    }
}
